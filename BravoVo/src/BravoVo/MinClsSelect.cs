/*
 * Shows the child classes of a chosen parent class as a paged grid of labButtons and raises
 * eleClick when one is picked. The Load handler builds the grid once from the retail style's
 * column and row counts. LoadMinPageInfo then fetches and filters the list and resets to page one.
 * When the list overflows the grid, it turns the last two cells into previous and next buttons.
 * LoadMinInfo fills the cells for the current page. Callers need LoadMinPageInfo before
 * LoadMinInfo, and both need the grid from the Load handler. A cell's Name holds either a class Id
 * or one of the paging markers that ele_Click routes on.
 */
using JalnoVo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorraVik;
using TalleNia_Controls;
using BravoVo.App_Code;
using BravoVo.Properties;

namespace BravoVo
{
    /// <summary>
    /// 小类对象用户控件
    /// </summary>
    public partial class MinClsSelect : UserControl
    {
        /// <summary>
        /// Current page, 1-based; LoadMinPageInfo resets it to 1.
        /// </summary>
        private int minClsPage = 1;                   //小类对象页 
        /// <summary>
        /// Class cells per page: all grid cells, or two fewer when paging buttons are needed.
        /// </summary>
        private int minClsSize;                       //小类对象页中数量
        private TableLayoutPanel minClsPan;           //小类对象界面
        /// <summary>
        /// Child classes of the current parent, already filtered to the ones allowed for display.
        /// </summary>
        private List<ItemCls> minClsList = new List<ItemCls>();
        /// <summary>
        /// 点击大类事件
        /// </summary>
        [Category("自定义"), Description("点击大类事件")]
        public event EventHandler eleClick;

        public MinClsSelect()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 初始化控件位置
        /// </summary>
        private void MinClsSelect_Load(object sender, EventArgs e)
        {
            // The height is applied even when the grid is disabled. A zero column or row count
            // leaves minClsPan null, and every public member then returns early.
            this.Height = _SysSetting.RetailStyle.MinClsHeight;
            if (_SysSetting.RetailStyle.MinClsCount_Y == 0 || _SysSetting.RetailStyle.MinClsCount_X == 0)
                return;

            minClsPan = new TableLayoutPanel();
            minClsPan.ColumnCount = _SysSetting.RetailStyle.MinClsCount_X;
            minClsPan.RowCount = _SysSetting.RetailStyle.MinClsCount_Y;

            // Percent sizes use integer division, so 3 columns gives 33 each. TableLayoutPanel
            // shares percent space in proportion, so equal values still give equal cells.
            for (int i = 0; i < minClsPan.ColumnCount; i++)
                minClsPan.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100 / minClsPan.ColumnCount));
            for (int i = 0; i < minClsPan.RowCount; i++)
                minClsPan.RowStyles.Add(new RowStyle(SizeType.Percent, 100 / minClsPan.RowCount));

            FontConverter fc = new FontConverter();
            // One button per cell, each wired to ele_Click. They start with empty text, and
            // LoadMinInfo uses that to find free cells.
            for (int i = 0; i < minClsPan.ColumnCount * minClsPan.RowCount; i++)
            {
                labButton btn = new labButton();
                btn.Dock = DockStyle.Fill;
                btn.labForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MinClsLabColor);
                btn.Font = (Font)fc.ConvertFromString(_SysSetting.RetailStyle.MinClsLabFont);
                btn.Click += new EventHandler(ele_Click);
                btn.defaultColor = ColorTranslator.FromHtml(BravoVo.App_Code._SysSetting.RetailStyle.MinClsBackGround);
                btn.defaultForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MinClsLabColor);
                btn.Margin = new Padding(0, 1, 1, 0);

                btn.labText = string.Empty;
                btn.IsClickHeight = true;
                minClsPan.Controls.Add(btn);
            }

            minClsPan.Dock = DockStyle.Fill;
            minClsConPan.Controls.Add(minClsPan);
        }

        /// <summary>
        /// 加载小类翻页信息
        /// </summary>
        public void LoadMinPageInfo(string ClsId,string func)
        {
            if (_SysSetting.RetailStyle.MinClsCount_Y == 0 || _SysSetting.RetailStyle.MinClsCount_X == 0)
                return;

            // Reserve-only filtering applies only to the sales function, and only when the buffer
            // flag is set.
            bool isonlySaleReserveItem = (func == "PosSalesFlag" && BufferList.OnlySaleReserveItem);
            minClsPage = 1;
            minClsSize = minClsPan.ColumnCount * minClsPan.RowCount;
            this.minClsList = new ItemClsBLL().GetClsListByParent(ClsId,isonlySaleReserveItem);
            // Keeps only classes whose Id appears in BufferList.canShowCls.
            minClsList = minClsList.Where(c => BufferList.canShowCls.AsParallel().Contains(c.Id)).ToList();

            // Paging is needed only when the items exceed the cell count. For example, a 4x2 grid
            // with 10 classes gives 6 class cells per page plus previous and next.
            if (minClsList.Count() > minClsPan.ColumnCount * minClsPan.RowCount)
                minClsSize = minClsPan.ColumnCount * minClsPan.RowCount - 2;

            List<labButton> list = minClsPan.Controls.Cast<labButton>().ToList();

            // Clears every cell, including earlier paging buttons, so LoadMinInfo starts from
            // empty cells.
            foreach (labButton lab in list)
            {
                lab.BackgroundImage = null;
                lab.labText = string.Empty;
            }

            // The last two cells become paging buttons, and ele_Click recognises them by these
            // Name values. LoadMinInfo never reaches their empty labText, because a page fills at
            // most minClsSize earlier cells.
            if (minClsSize != minClsPan.ColumnCount * minClsPan.RowCount)
            {
                labButton lab = list[minClsPan.ColumnCount * minClsPan.RowCount - 2];
                lab.Name = "pageTop";
                lab.IsClickHeight = true;
                lab.Visible = true;
                lab.BackgroundImage = BravoVo.Properties.Resources.retailpre;
                lab.BackgroundImageLayout = ImageLayout.Center;
                lab.labText = "";
                lab = list[minClsPan.ColumnCount * minClsPan.RowCount - 1];
                lab.IsClickHeight = true;
                lab.Name = "pageDown";
                lab.Visible = true;
                lab.BackgroundImage = BravoVo.Properties.Resources.retailnext;
                lab.BackgroundImageLayout = ImageLayout.Center;
                lab.labText = "";
            }
        }

        /// <summary>
        /// 加载小类
        /// </summary>
        public void LoadMinInfo()
        {
            if (_SysSetting.RetailStyle.MinClsCount_Y == 0 || _SysSetting.RetailStyle.MinClsCount_X == 0)
                return;

            // Clears only class cells, so the paging buttons keep their images.
            foreach (labButton lab in minClsPan.Controls.Cast<labButton>().Where(a => !a.Name.Contains("pageDown") && !a.Name.Contains("pageTop")).ToList())
            {
                lab.BackgroundImage = null;
                lab.labText = string.Empty;
            }
            // The page shows items from listIndex up to count. On a short last page after the
            // first, the window shifts back so the page stays full. With 20 classes and 8 per
            // page, page 3 starts as 16..24 with blankCount 4, so items 12..19 are shown,
            // repeating four from page 2.
            int listIndex = (minClsPage - 1) * minClsSize;
            int count = minClsPage * minClsSize;
            int blankCount = count - minClsList.Count();

            if (blankCount > 0 && minClsPage > 1)
            {
                listIndex -= blankCount;
                count -= blankCount;
            }

            while (listIndex < count)
            {
                if (listIndex >= minClsList.Count()) break;

                // Takes the first cell that still shows empty text, so cells fill in control
                // order.
                labButton lab = minClsPan.Controls.Cast<labButton>().Where(a => a.labText == "").ToList().First();
                lab.SetControlVisible(true);
                lab.labText = minClsList[listIndex].ItemClsName;
                // Name holds the class Id, so the sender passed on through eleClick carries the
                // class.
                lab.Name = minClsList[listIndex].Id;
                listIndex++;
            }
        }
        /// <summary>
        /// 第一个小类id
        /// </summary>
        public string GetFirstMaxClsId
        {
            get
            {
                // Returns the first Id of the whole filtered list, not of the current page. It
                // returns empty when the grid is disabled or the list is empty.
                if (_SysSetting.RetailStyle.MinClsCount_X == 0 || _SysSetting.RetailStyle.MinClsCount_Y == 0)
                {
                    return "";
                }

                string stringvalue = string.Empty;
                if (minClsList != null && minClsList.Count() > 0)
                    stringvalue = minClsList.First().Id;

                return stringvalue;
            }
        }
        /// <summary>
        /// 点击上一页按钮
        /// </summary>
        private void MinClsPageTop_Click()
        {
            if (minClsPage > 1)
            {
                minClsPage--;
                LoadMinInfo();
            }
        }
        /// <summary>
        /// 点击下一页按钮
        /// </summary>
        private void MinClsPageDown_Click()
        {
            // Advances only while items remain past the current page. With 10 items and 6 per
            // page, page 1 moves on (6 < 10), but page 2 stops (12 >= 10).
            if (minClsPage * minClsSize < minClsList.Count())
            {
                minClsPage++;
                LoadMinInfo();
            }
        }
        /// <summary>
        /// 点击控件事件
        /// </summary>
        private void ele_Click(object sender, EventArgs e)
        {
            // Paging clicks are handled here and never raise eleClick.
            string name = (sender as labButton).Name;
            if (name == "pageTop")
            {
                MinClsPageTop_Click();
                return;
            }
            else if (name == "pageDown")
            {
                MinClsPageDown_Click();
                return;
            }
            // Without a subscriber, a class click changes no highlight.
            if (eleClick != null)
            {
                // Finds the previously highlighted class cell by matching its BackColor to the
                // configured selection color. It restores that cell before highlighting the
                // sender.
                var preBtn = minClsPan.Controls.Cast<labButton>()
                    .Where(a => !a.Name.Contains("pageDown") && !a.Name.Contains("pageTop") && a.BackColor == ColorTranslator.FromHtml(_SysSetting.RetailStyle.MinClsSelectColor)).ToList();
                if (preBtn != null && preBtn.Count() > 0)
                {
                    preBtn.First().BackColor = preBtn.First().defaultColor;
                    preBtn.First().labForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MinClsLabColor);
                }

                (sender as labButton).BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MinClsSelectColor);
                (sender as labButton).labForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MinClsSelectForeColor);
                eleClick(sender, e);
            }
        }
    }
}
