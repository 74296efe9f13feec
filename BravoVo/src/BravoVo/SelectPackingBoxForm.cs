/*
 * Shows a list of packing boxes as a paged grid of nine tiles and returns the one the user picks.
 * The constructor copies the boxes into itemList, and Load records the count and draws the first
 * page. SetItemBoxList redraws from startIndex whenever the page buttons or F1/F2 move it. A tile
 * click or a digit key 1-9 looks up the box whose FlowId matches the tile's Name, stores it in
 * BoxId, BoxWeight and SelectMainBox, and closes with DialogResult.OK. Esc or the exit button
 * closes with Cancel and leaves those properties untouched.
 */
using JalnoVo;
using Quanerel.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BravoVo
{
    public partial class SelectPackingBoxForm : Form
    {
        /// <summary>
        /// Index in itemList of the first tile on the current page. It only moves in steps of nine
        /// from zero, so it stays a multiple of nine.
        /// </summary>
        private int startIndex = 0;
        /// <summary>
        /// Number of boxes, taken at Load. SetItemBoxList uses it to clamp the end of the page and
        /// to enable the page buttons.
        /// </summary>
        private int boxCount = 0;

        private string boxId;

        public string BoxId
        {
            get { return boxId; }
            set { boxId = value; }
        }
        private int boxWeight;

        public int BoxWeight
        {
            get { return boxWeight; }
            set { boxWeight = value; }
        }

        private JalnoVo.ItemBox selectMainBox;

        public JalnoVo.ItemBox SelectMainBox
        {
            get { return selectMainBox; }
            set { selectMainBox = value; }
        }

        /// <summary>
        /// The form's own list of the boxes. Later adds or removals in the caller's list do not
        /// reach this form.
        /// </summary>
        List<JalnoVo.ItemBox> itemList = new List<JalnoVo.ItemBox>();

        /// <summary>
        /// itemBoxList must not be null, since its Count is read. An empty list leaves itemList
        /// empty, so the grid shows no tiles and both page buttons are disabled.
        /// </summary>
        public SelectPackingBoxForm(List<JalnoVo.ItemBox> itemBoxList)
        {
            if (itemBoxList.Count > 0)
            {
                itemList.AddRange(itemBoxList);
            }
            InitializeComponent();
           
           
        }

        private void getBox_Load(object sender, EventArgs e)
        {
            boxCount = itemList.Count;
            SetItemBoxList();
        }

        /// <summary>
        /// Rebuilds the grid for the page starting at startIndex. For example, with 20 boxes and
        /// startIndex 18, listIndex becomes 27 and is clamped to 20. Two tiles are drawn, Up is
        /// enabled and Down is disabled.
        /// </summary>
        private void SetItemBoxList()
        {
            ItemBlockPanel.Controls.Clear();
            if (startIndex <= 0)
            {
                startIndex = 0;
            }

            var listIndex = startIndex + 9;
            if (listIndex >= boxCount)
            {
                listIndex = boxCount;
            }
            // The Enabled flags also guard paging: btn_up_Click and btn_down_Click return early
            // when their button is disabled, so startIndex cannot leave the list.
            btn_up.Enabled = startIndex > 0;
            btn_down.Enabled = listIndex < boxCount;

            var ItemIndex = 0;
            for (int i = startIndex; i < listIndex; i++)
            {
                // Tiles are numbered 1 to 9 within the page, matching the digit keys handled in
                // ProcessCmdKey.
                ItemIndex++;
                var labSelect = new BravoVo.UserControls.Btn.LabPackingBoxSelect();
                labSelect.Click += ele_Click;
                // The tile's Name carries the box's FlowId, which the click and key handlers use
                // to find the box again.
                labSelect.Name = itemList[i].FlowId;
                var labName = itemList[i].BoxName;
                var labSize = itemList[i].Size;
                var labWeight = itemList[i].Weight.ToString() + "g";
                labSelect.Margin = new Padding(8);
                labSelect.Dock = DockStyle.Fill;
                labSelect.SetStr(labName, labSize, labWeight, ItemIndex);

                // Places the k-th tile of the page (k = i - startIndex) at column k % 3 and row k
                // / 3, so k = 4 goes to column 1, row 1. Tiles are added in order after the Clear,
                // so Controls[k] is tile k for KeySelectNumber.
                ItemBlockPanel.Controls.Add(labSelect, BaseUtil.VarToInt((i - startIndex) % ItemBlockPanel.ColumnCount), BaseUtil.VarToInt((i - startIndex) / ItemBlockPanel.ColumnCount));
            }
        }
        /// <summary>
        /// Finds the clicked tile's box by comparing FlowId as strings. If FlowIds repeat, the
        /// first match in itemList wins. A tile whose Name matches no box does nothing.
        /// </summary>
        private void ele_Click(object sender, EventArgs e)
        {
            var ele = sender as BravoVo.UserControls.Btn.LabPackingBoxSelect;
            if (ele != null)
            {
                if (itemList.Where(a => BaseUtil.VarToStr(a.FlowId) == BaseUtil.VarToStr(ele.Name)).Count() > 0)
                {
                    var box = itemList.Where(a => BaseUtil.VarToStr(a.FlowId) == BaseUtil.VarToStr(ele.Name)).First();
                    boxId = box.FlowId;
                    BoxWeight = box.Weight;
                    SelectMainBox = box;
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// index is the zero-based tile position on the current page. Positions past the tiles
        /// shown are ignored, such as key 9 on a page with two boxes. The selection then follows
        /// the same steps as ele_Click.
        /// </summary>
        private void KeySelectNumber(int index)
        {
            if (index <= ItemBlockPanel.Controls.Count-1)
            {
                var ele = ItemBlockPanel.Controls[index] as BravoVo.UserControls.Btn.LabPackingBoxSelect;
                if (ele != null)
                {
                    if (itemList.Where(a => BaseUtil.VarToStr(a.FlowId) == BaseUtil.VarToStr(ele.Name)).Count() > 0)
                    {
                        var box = itemList.Where(a => BaseUtil.VarToStr(a.FlowId) == BaseUtil.VarToStr(ele.Name)).First();
                        boxId = box.FlowId;
                        BoxWeight = box.Weight;
                        SelectMainBox = box;
                        DialogResult = DialogResult.OK;
                        this.Close();
                    }
                }
            }
        }

        private void btn_close_Click(object sender, EventArgs e)
        { 
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Handles keys for the whole form before the focused control sees them. Keys 1-9 on the
        /// top row or the numeric keypad pick tiles 0-8. F1 and F2 page through the same handlers
        /// as the buttons, passing a null sender. Every key, handled or not, is still passed to the
        /// base method.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;//定义键盘按下代码
            const int WM_SYSKEYDOWN = 0x104;//定义系统键盘按下代码

            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    // Enter is matched only so that nothing happens here beyond the base handling.
                    case Keys.Enter:
                        break;
                    case Keys.Escape:
                        DialogResult = DialogResult.Cancel;
                        this.Close();
                        break;
                    case Keys.F1:
                        btn_up_Click(null,null);
                        break;
                    case Keys.F2:
                        btn_down_Click(null, null);
                        break;
                    case Keys.NumPad1:
                        KeySelectNumber(0);
                        break;
                    case Keys.NumPad2:
                        KeySelectNumber(1);
                        break;
                    case Keys.NumPad3:
                        KeySelectNumber(2);
                        break;
                    case Keys.NumPad4:
                        KeySelectNumber(3);
                        break;
                    case Keys.NumPad5:
                        KeySelectNumber(4);
                        break;
                    case Keys.NumPad6:
                        KeySelectNumber(5);
                        break;
                    case Keys.NumPad7:
                        KeySelectNumber(6);
                        break;
                    case Keys.NumPad8:
                        KeySelectNumber(7);
                        break;
                    case Keys.NumPad9:
                        KeySelectNumber(8);
                        break;
                    case Keys.D1:
                        KeySelectNumber(0);
                        break;
                    case Keys.D2:
                        KeySelectNumber(1);
                        break;
                    case Keys.D3:
                        KeySelectNumber(2);
                        break;
                    case Keys.D4:
                        KeySelectNumber(3);
                        break;
                    case Keys.D5:
                        KeySelectNumber(4);
                        break;
                    case Keys.D6:
                        KeySelectNumber(5);
                        break;
                    case Keys.D7:
                        KeySelectNumber(6);
                        break;
                    case Keys.D8:
                        KeySelectNumber(7);
                        break;
                    case Keys.D9:
                        KeySelectNumber(8);
                        break;
                    default:
                        break;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void btn_up_Click(object sender, EventArgs e)
        {
            if (!this.btn_up.Enabled)
            {
                return;
            }
            this.startIndex -= 9;
            this.SetItemBoxList();
        }

        private void btn_down_Click(object sender, EventArgs e)
        {
            if (!this.btn_down.Enabled)
            {
                return;
            }
            this.startIndex += 9;
            this.SetItemBoxList();
        }
    }
}
