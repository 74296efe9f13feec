/*
 * Shows a grid of Btn_Items buttons on the retail POS screen and reuses them as category,
 * preset-item and paging buttons. The constructor builds a blank xCount by yCount grid, and the
 * Load handler fills it from the branch's preset items and the parent item classes. Each filled
 * button has a one-letter prefix in Name that ele_Click reads to choose its action. A non-empty
 * showType marks a slot as in use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorraVik;
using MiraRen;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.UserControls.Btn;
using PelroTor;

namespace BravoVo.UserControls.RetailPos
{
    public partial class ItemInfoRetailList : UserControl
    {
        /// <summary>
        /// Raised by ele_Click only for buttons whose Name starts with C; the sender is that
        /// Btn_Items, so handlers can read the id after the prefix or its labels.
        /// </summary>
        public event EventHandler ItemClick;
        #region 变量
       
        /// <summary>
        /// Read only by Loadnullele during construction, so the grid stays 8 by 8 even if these are
        /// changed later.
        /// </summary>
        public int                  xCount   = 8 ;
        public int                  yCount   = 8 ;
        public int                  eleWidth;
        public int                  eleHeight;

        public int                  startPage;
        public int                  endPage;
        /// <summary>
        /// Name of a clicked A or B button without its prefix letter, e.g. A12 gives 12.
        /// </summary>
        public string eleId;
        #endregion
        public ItemInfoRetailList()
        {
          
            InitializeComponent();
            Loadnullele();
            ResumeLayout(false);
        }

        private void ItemInfoRetailList_Load( object sender, EventArgs e )
        {
            LoadMaxCls();
        }
        #region 方法

        /// <summary> 装配：根据行/列 生成元素，空元素 </summary>
        public void Loadnullele()
        {
            tab          = new TableLayoutPanel();
            tab.ColumnCount = xCount;
            tab.RowCount    = yCount;

            for ( int i = 0 ; i < xCount ; i++ ) {
                // Integer division: with 8 columns each style gets 12 percent. When the count is 0
                // the loop never runs, so it never divides.
                tab.ColumnStyles.Add( new ColumnStyle( SizeType.Percent, 100 / xCount ) );
            }
            for ( int j = 0 ; j < yCount ; j++ ) {
                tab.RowStyles.Add( new RowStyle( SizeType.Percent, 100 / yCount ) );
            }
            tab.Dock = DockStyle.Fill;
            Controls.Add(tab);
            // Buttons are added in order, 64 for 8 by 8. Later code depends on this order when it
            // takes the first free slots, the last button and the one before it.
            for ( int j = 0 ; j < ( xCount ) * ( yCount ) ; j++ ) {
                var ele = new Btn_Items { showType = string.Empty, Margin = new Padding( 1 ) };
                ele.Click += ele_Click;
                tab.Controls.Add( ele );
            }
        }

        public void LoadMaxCls()
        {
           var pItem= new ReserveItemSettingBiz().LoadAll(User.posBranchId);
           // If the branch has any preset items, the first free slot becomes the D entry that
           // opens them.
           var pBtns = tab.Controls.Cast<Btn_Items>().Where(a => a.showType == string.Empty).ToList();
            if (pItem != null&& pItem.Count ()>0)
            {
                var btn = pBtns[0];
                btn.showType = "1";
                btn.labStr1.Text = "预设商品";
                btn.Name = "D" + Guid.NewGuid().ToString();
                btn.btnBackColor   =SystemColors.ActiveCaption;
            }
            IList<ItemCls> lst =new ItemClsBLL().GetParentList();
            // Queried again so that the slot just taken by the preset entry is skipped. With
            // presets and 70 classes, classes 0 to 62 fill buttons 1 to 63.
            var btns = tab.Controls.Cast<Btn_Items>().Where(a => a.showType == string.Empty).ToList();
            // There are xCount*yCount buttons (64 by default), and this loop stops at
            // btns.Count, like the loop in LoadReserveItemInfo.
            for (var i = 0; i < lst.Count(); i++)
            {
                if (btns.Count <= i)
                {
                    break;
                }
                Btn_Items btn = btns[i];
                btn.showType = "1";
                btn.labStr1.Text = lst[i].ItemClsName;
                btn.Name = "A" + lst[i].Id;
                btn.btnBackColor = SystemColors.ActiveCaption;
            }   
        }
        private void ele_Click(object sender, EventArgs e )
        {
            string buttonName =(sender as Btn_Items).Name;
            // Blank slots do nothing. The empty-name check also keeps Substring from failing on a
            // zero-length name.
            if ( string.IsNullOrEmpty((sender as Btn_Items).showType) ) {
                return;
            }
            if ( string.IsNullOrEmpty( buttonName ) ) {
                return;
            }
            // The first letter of Name selects the action. Any other letter ends the handler.
            var s = buttonName.Substring( 0, 1 );
            switch ( s ) {
                case "A"://类别
                    eleId = buttonName.Remove( 0, 1 );
                    loadMinCls();
                    break;
                case "B"://子类
                    eleId = buttonName.Remove( 0, 1 );
                    loadItemInfo();
                    break;
                case "C"://商品
                    if ( ItemClick != null ) {
                        ItemClick( sender, e );
                    }
                    break;
                case "D"://预设商品
                    LoadReserveItemInfo();
                    break;
                case "Y"://上页
                    ItemTop();
                    break;
                case "Z"://下页
                    ItemNext();
                    break;
                default:
                    return;
            }
        }
        /// <summary>
        /// 预设商品
        /// </summary>
        public void LoadReserveItemInfo()
        {

            #region 清空控件

            // Frees each button whose Name contains B, C, Y or Z anywhere, not just as its first
            // letter. Only showType is cleared; the name and labels stay until a later fill
            // overwrites them.
            var sItens = tab.Controls.Cast<Btn_Items>().Where(a => a.Name.Contains( "B" )|| a.Name.Contains( "C" ) || a.Name.Contains( "Y" ) || a.Name.Contains( "Z" )).ToList();
            foreach ( var item in sItens ) {
                item.showType = string.Empty;
            }

            #endregion
            var rItens = new ReserveItemSettingBiz().LoadAll( User.posBranchId );
            // Preset items fill the free slots in order as showType 2 buttons named C plus the id,
            // so clicking one raises ItemClick.
            var bts = tab.Controls.Cast<Btn_Items>().Where(a => a.showType == string.Empty).ToList();
            
            for ( var i = 0 ; i < rItens.Count ; i++ ) {
                if ( bts.Count <= i ) {
                    break;
                }
                Btn_Items btn = bts[i];
                btn.showType = "2";
                btn.labStr2.Text = rItens[i].Id;
                btn.labStr3.Text = rItens[i].ItemName;
                btn.Name = "C" + rItens[i].Id;
                btn.BackColor = SystemColors.InactiveBorder;
            }
        }

        public void loadMinCls()
        {
        }

        public void loadItemInfo()
        {
        }

        #region 上下页

        public void loadNext()
        {
            // The last grid button becomes the next-page slot with prefix Z; the Guid only makes
            // the name distinct.
            Btn_Items btn = tab.Controls.Cast<Btn_Items>().Last();
            btn.showType = "1";
            btn.labStr1.Text = "下页";
            btn.Name = "Z" + Guid.NewGuid().ToString();
            btn.BackColor = SystemColors.ActiveCaption;
        }
        public void loadTop()
        {
            // The button just before the last becomes the previous-page slot with prefix Y.
            Btn_Items btn = tab.Controls[tab.Controls.Count-2] as Btn_Items;
            btn.showType = "1";
            btn.labStr1.Text = "上页";
            btn.Name = "Y" + Guid.NewGuid().ToString(); 
            btn.BackColor = SystemColors.ActiveCaption;
        }
        #endregion

        public void ItemNext()
        {

        }

        public void ItemTop()
        {

        }
        #endregion
    }
}
