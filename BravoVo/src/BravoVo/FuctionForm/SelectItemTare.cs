/*
 * Shows a dialog with up to 20 tare tiles in a five-column grid and returns the tile the user
 * picks. The constructor takes the tare list, and the Load handler builds one tile for each entry.
 * The current selection is kept only as the tile whose BackColor equals the skin colour. Clicks,
 * the OK button, Enter and the arrow keys all read or move that highlight. Ok looks the chosen
 * tile up in the list by FlowId and ItemId, fills the public properties and closes with OK, while
 * Escape and the close button close with Cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.UserControls.Btn;
using Quanerel.Core;
using DorraVik;
using JalnoVo;
using MiraRen;
using BravoVo.UserControls;

namespace BravoVo.FuctionForm
{
    public partial class  SelectItemTare : Pageborder
    {
        /// <summary>
        /// 商品ID
        /// </summary>
        private string itemId;
        /// <summary>
        /// 获取或设置  商品ID
        /// </summary>
        public string ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }
        /// <summary>
        /// FlowId, ItemId, ItemTareWeight and SelectMainItemTare are set together only by Ok, just
        /// before the dialog closes with OK, so callers should read them after a DialogResult.OK.
        /// </summary>
        private double flowId;

        public double FlowId
        {
            get { return flowId; }
            set { flowId = value; }
        }
        private string itemTareWeight;

        public string ItemTareWeight
        {
            get { return itemTareWeight; }
            set { itemTareWeight = value; }
        }
        private JalnoVo.ItemTare selectMainItemTare;

        public JalnoVo.ItemTare SelectMainItemTare
        {
            get { return selectMainItemTare; }
            set { selectMainItemTare = value; }
        }
        /// <summary>
        /// Source of the tiles, the list Ok searches, and the bound used for arrow-key wrapping and
        /// range checks.
        /// </summary>
        private List<ItemTare> itemList = new List<ItemTare>();

        private System.Windows.Forms.BindingSource holdedRetailBindingSource;
        public SelectItemTare(List<ItemTare> mainItem = null, string title = "")
        {
            // With a null list, itemList stays empty and InitializeComponent is not run.
            if (mainItem != null)
            {
                itemList = mainItem;
                InitializeComponent();
            }
        }

        /// <summary>
        /// Builds the tiles when the form loads, each with its name, weight, ids, colours and a
        /// 1-based ControlIndex.
        /// </summary>
        private void getAssistant_Load(object sender, EventArgs e)
        {
            ///初始化最多20个商品皮重显示
            for (int i = 0; i < this.itemList.Count; i++)
            {
                labItemTareSelect ele = new labItemTareSelect();
                ele.Click += new EventHandler(ele_Click);
                ele.Name = itemList[i].Name;
                ele.FlowId = itemList[i].FlowId;
                ele.ItemId = itemList[i].ItemId;
                ///商品背景色
                ele.defaultColor = System.Drawing.ColorTranslator.FromHtml(_SysSetting.RetailStyle.ItemBackGround);
                ele.defaultLabColor = System.Drawing.ColorTranslator.FromHtml(_SysSetting.RetailStyle.ItemLabColor);
                ele.Margin = new System.Windows.Forms.Padding(2);
                ele.Dock = System.Windows.Forms.DockStyle.Fill;
                ele.SetStr(itemList[i].Name,itemList[i].Weight);
                // Places tile i at column i % ColumnCount and row i / ColumnCount, so with 5
                // columns i = 7 lands in column 2, row 1, and gets ControlIndex 8.
                this.ItemBlockPanel.Controls.Add(ele, BaseUtil.VarToInt(i % this.ItemBlockPanel.ColumnCount), BaseUtil.VarToInt(i / this.ItemBlockPanel.ColumnCount));

                // The first tile starts highlighted, so Enter, OK and the arrow keys have a
                // selection before any click.
                if (i == 0)
                {
                    ele.BackColor = System.Drawing.ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosSkinColor);
                }
                ele.ControlIndex = i + 1;
                // Stops after the twentieth tile (i = 19), which fills the four rows of five
                // cells; later entries in itemList get no tile.
                if (i == 19)
                    break;
            }
        }
        /// <summary>
        /// 点击皮重事件。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ele_Click(object sender, EventArgs e)
        {
            //单选
            List<labItemTareSelect> selectedControls = ItemBlockPanel.Controls.Cast<labItemTareSelect>().Where(a =>
                a.BackColor == System.Drawing.ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosSkinColor)).ToList();
            //选中的商品个数
            if (selectedControls != null && selectedControls.Count() > 0) //如果有选择其他任何一个 清掉上次的选择
            {
                // Because the selection lives only in BackColor, the old highlight is reset to
                // that tile's defaultColor before the clicked tile is painted.
                selectedControls.First().BackColor = selectedControls.First().defaultColor;
            }
         
            (sender as labItemTareSelect).BackColor = System.Drawing.ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosSkinColor);

            labItemTareSelect selectItemControl = (sender as labItemTareSelect);
            // A click confirms at once, because Ok closes the dialog when the tile matches an
            // entry.
            Ok( selectItemControl);
        }

        private void Ok(labItemTareSelect selectItemControl)
        {
            // FlowId and ItemId are compared through their VarToStr string forms. If no entry
            // matches, the dialog stays open and nothing is set.
            if (selectItemControl != null)
            {
                if (itemList.Any(a => BaseUtil.VarToStr(a.FlowId) == BaseUtil.VarToStr(selectItemControl.FlowId) &&
                 BaseUtil.VarToStr(a.ItemId) == BaseUtil.VarToStr(selectItemControl.ItemId)))
                {
                    var select = itemList.Where(a => BaseUtil.VarToStr(a.FlowId) == BaseUtil.VarToStr(selectItemControl.FlowId) &&
                        BaseUtil.VarToStr(a.ItemId) == BaseUtil.VarToStr(selectItemControl.ItemId)).First();
                    this.itemId = select.ItemId;
                    this.itemTareWeight = select.Weight;
                    this.flowId = select.FlowId;
                    this.selectMainItemTare = select;
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                }
            }
        }

        private void btn_close_Click(object sender, EventArgs e)
        {
            // Cancel leaves the public result properties as they were.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
        /// <summary>
        /// 左右箭头选择。加键盘事件
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // These are the Windows key-down message codes, and key-up messages fall straight
            // through to the base handler.
            int WM_KEYDOWN = 256;//按下
            int WM_SYSKEYDOWN = 260;//系统按下
            //判断按下的消息类型  
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        this.Close();
                        break;
                    case Keys.Enter:
                        List<labItemTareSelect> selectedControls1 = ItemBlockPanel.Controls.Cast<labItemTareSelect>().Where(a =>
                            a.BackColor == System.Drawing.ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosSkinColor)).ToList();
                        // Enter confirms only when exactly one tile is highlighted, the same rule
                        // btnOk_Click uses.
                        if (selectedControls1 != null && selectedControls1.Count == 1)
                        {
                            Ok(selectedControls1[0]);
                        }
                        break;
                    case Keys.Left:
                    case Keys.Up:
                    case Keys.Right:
                    case Keys.Down:
                        RemoveSelectItem(keyData);
                        break;
                }
            }
            // The base handler is always called, even after a key has been handled here.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// 键盘操作。选中商品皮重
        /// </summary>
        /// <param name="key"></param>
        private void RemoveSelectItem(Keys key)
        {
            List<labItemTareSelect> selectedControls = ItemBlockPanel.Controls.Cast<labItemTareSelect>().Where(a =>
                a.BackColor == System.Drawing.ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosSkinColor)).ToList();
            // The arrow keys need at least two tares and exactly one highlighted tile; otherwise
            // they do nothing.
            if (itemList != null && itemList.Count > 1 && selectedControls != null && selectedControls.Count == 1)
            {
                int currentIndex = selectedControls[0].ControlIndex;
                //当前选中的控件的位置
                var nextIndex = currentIndex;
                var moved = false;

                if (key == System.Windows.Forms.Keys.Right)
                {
                    // Right wraps from the last index back to 1, so with 6 tares index 6 goes to
                    // 1.
                    if (currentIndex == itemList.Count)
                    {
                        nextIndex = 1;
                        moved = true;
                    }
                    else
                    {
                        nextIndex = currentIndex + 1;
                        moved = nextIndex <= itemList.Count;
                    }
                }
                if (key == System.Windows.Forms.Keys.Down)
                {
                    // Down moves one row (ColumnCount positions) forward and stops at the end.
                    // With index 3, 5 columns and 6 tares, 8 > 6, so nothing moves.
                    nextIndex = currentIndex + this.ItemBlockPanel.ColumnCount;
                    moved = nextIndex <= itemList.Count;
                }
                if (key == System.Windows.Forms.Keys.Left)
                {
                    // Left wraps from 1 to itemList.Count, so with 6 tares index 1 goes to 6.
                    if (currentIndex == 1)
                    {
                        nextIndex = itemList.Count;
                        moved = true;
                    }
                    else
                    {
                        nextIndex = currentIndex - 1;
                        moved = currentIndex - 1 > 0;
                    }
                }
                if (key == System.Windows.Forms.Keys.Up)
                {
                    // Up subtracts one row. Moved is true for any index above 1, but a target of
                    // zero or less matches no tile. With 5 columns, index 3 gives -2 and nothing
                    // moves, while index 7 gives 2.
                    nextIndex = currentIndex - this.ItemBlockPanel.ColumnCount;
                    moved = currentIndex - 1 > 0;
                }
                if (moved)
                {
                    // The highlight moves only if exactly one tile carries the target index. With
                    // more than 20 tares, a wrap to itemList.Count finds no tile and the selection
                    // stays put.
                    var item = ItemBlockPanel.Controls.Cast<labItemTareSelect>().Where(a => a.ControlIndex == nextIndex).ToList();
                    //选中的商品个数
                    if (item != null && item.Count == 1)//如果有选择其他任何一个 清掉上次的选择
                    {
                        selectedControls[0].BackColor = selectedControls[0].defaultColor;
                        item[0].BackColor = System.Drawing.ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosSkinColor);
                    }
                }
            }
        }

        /// <summary>
        /// Confirms the single highlighted tile, the same way Enter does.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            List<labItemTareSelect> selectedControls = ItemBlockPanel.Controls.Cast<labItemTareSelect>().Where(a =>
                a.BackColor == System.Drawing.ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosSkinColor)).ToList();
            //选中的商品个数
            if (selectedControls != null && selectedControls.Count == 1)
            {
                Ok(selectedControls[0]);
            }
        }
    }
}
