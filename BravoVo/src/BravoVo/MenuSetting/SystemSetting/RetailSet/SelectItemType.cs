/*
 * Dialog for picking one of four item-tile display styles, previewed by tiles labItemSelect0 to
 * labItemSelect3. The selection lives only in the tiles' back colors: the selected tile is light
 * blue (219, 238, 255) and the others are Gainsboro. Tile 0 starts selected, as set in the
 * designer. Clicking a tile moves the highlight through SelectIndex. Enter or the confirm button
 * closes with DialogResult.OK, while Escape or the exit button closes without setting it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BravoVo.UserControls.Btn;
using Quanerel.Core;
using System.Drawing;

namespace BravoVo.MenuSetting.SystemSetting.RetailSet
{
    public partial class SelectItemType : BravoVo.FuctionForm.Pageborder
    {
        public labItemSelect selectItem
        {
            get
            {
                labItemSelect senderControl = null;
                // Returns the first tile whose back color is not Gainsboro, or null when no tile
                // is highlighted.
                var selectControls = tableLayoutPane.Controls.Cast<Control>().Where(a => a.Name.Contains("labItemSelect") && a.BackColor != Color.Gainsboro);
                if (selectControls != null && selectControls.Count() > 0)
                {
                    senderControl = selectControls.First() as labItemSelect;
                }
                return senderControl;
            }
        }
        public int SelectIndex
        {
            get
            {
                int selectIndex=0;
                var selectControls = tableLayoutPane.Controls.Cast<Control>().Where(a => a.Name.Contains("labItemSelect") && a.BackColor != Color.Gainsboro);
                if (selectControls != null && selectControls.Count() > 0)
                {
                    // The index is the last character of the tile name, so labItemSelect3 gives 3.
                    // This only works for single-digit names. With no highlighted tile, the result
                    // stays 0.
                    selectIndex=BaseUtil.VarToInt( selectControls.First().Name.Last().ToString());
                }
                return selectIndex;

            }
            set
            {
                var needControlsCount=tableLayoutPane.Controls.Cast<Control>().Where(a => a.Name.Contains("labItemSelect")).Count();
                // Out-of-range values wrap around. With four tiles, -1 becomes 3 and 4 becomes 0.
                if (value < 0)
                {
                    value = needControlsCount - 1;
                }
                if (value >= needControlsCount)
                {
                    value = 0;
                }
                var selectControls = tableLayoutPane.Controls.Cast<Control>().Where(a => a.Name.Contains("labItemSelect") && a.BackColor != Color.Gainsboro);
                if (selectControls != null && selectControls.Count() > 0)
                {
                    // The old highlight is cleared before the new one is set. This way the
                    // getters, which take the first non-Gainsboro tile, find the new selection.
                    selectControls.First().BackColor = Color.Gainsboro;
                }
                selectControls = tableLayoutPane.Controls.Cast<Control>().Where(a => a.Name == "labItemSelect" + value.ToString());
                if (selectControls != null && selectControls.Count() > 0)
                {
                    selectControls.First().BackColor = Color.FromArgb(219, 238, 255);
                }
            }
        }

        public SelectItemType()
        {
            InitializeComponent();
            // This is set after InitializeComponent, which sets IsShowPic to false on every tile,
            // so tile 3 previews with a picture.
            labItemSelect3.IsShowPic = true;
        }

        /// <summary>
        /// 各样式按“显示库存”设置预览
        /// </summary>
        public SelectItemType(bool isShowQty) : this()
        {
            foreach (labItemSelect lab in tableLayoutPane.Controls.OfType<labItemSelect>())
            {
                // Applies the caller's show-stock choice to every tile, so each style's preview
                // matches it.
                lab.IsShowQty = isShowQty;
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int WM_KEYDOWN = 256;
            int WM_SYSKEYDOWN = 260;
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        enterClose_Click(null, null);
                        break;
                    case Keys.Enter:
                        enterEnt_Click(null, null);
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void enterClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void enterEnt_Click(object sender, EventArgs e)
        {
                // DialogResult is set before Close, so the caller that showed the dialog can read
                // OK.
                this.DialogResult = DialogResult.OK;
                this.Close();
        }

        private void eleClick(object sender, EventArgs e)
        {
            if (sender != null)
            {
                var senderControl = sender as labItemSelect;
                // The clicked tile's name ends in its index, which SelectIndex uses to move the
                // highlight.
                this.SelectIndex = BaseUtil.VarToInt(senderControl.Name.Last().ToString());
            }
        }
    }
}
