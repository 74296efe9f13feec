/*
 * Shows the top-level item categories as a grid of buttons with paging, and raises eleClick when a
 * category button is pressed. LoadMaxCon fetches and filters the categories into maxClsList and
 * builds the button grid maxClsPan, but leaves the buttons blank; loadMaxClsInfo then writes the
 * current page's names and Ids into them. maxClsList, maxClsPan, maxClsSize and maxClsPage are
 * shared by every method, so LoadMaxCon has to run before loadMaxClsInfo, GetFirstMaxClsLblBtn or
 * the paging handlers. When the configured row or column count is zero, the control collapses to
 * zero height and most methods return at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JalnoVo;
using BravoVo.App_Code;
using DorraVik;
using TalleNia_Controls;
namespace BravoVo
{
    public partial class MaxClsSelect : UserControl
    {
        #region 私有属性
        /// <summary>
        /// 大类数量
        /// </summary>
        private int maxClsSize = 0;
        /// <summary>
        /// 大类当前页
        /// </summary>
        private int maxClsPage = 1;
        /// <summary>
        /// 大类
        /// </summary>
        private List<ItemCls> maxClsList = null;
        /// <summary>
        /// 大类组
        /// </summary>
        private TableLayoutPanel maxClsPan = null;
        #endregion

        #region 自定义事件
        /// <summary>
        /// Raised from MaxClsele_Click after the highlight has moved, with the clicked labButton as
        /// sender; its Name holds the category Id that loadMaxClsInfo wrote into it.
        /// </summary>
        [Category("自定义"), Description("点击大类事件")]
        public event EventHandler eleClick;
        #endregion

        public MaxClsSelect()
        {
            InitializeComponent();
        }

        public labButton GetFirstMaxClsLblBtn
        {
            get 
            {
                // Skips the cell named "x", the reserve-item entry, and needs maxClsPan to be
                // built already. Until loadMaxClsInfo has run, names are still blank.
                IEnumerable<labButton> d = (from labButton a in maxClsPan.Controls where a.Name != "x" select a);
                if (d != null && d.Count() > 0)
                {
                    return d.First();
                }
                return null;
            }
        }
        /// <summary>
        /// 大页面的高度
        /// </summary>
        private void MaxClsSelect_Load(object sender, EventArgs e)
        {
            // Zero rows or zero columns hides the control; the other methods use the same test to
            // return early.
            if (_SysSetting.RetailStyle.MaxClsCount_Y == 0 || _SysSetting.RetailStyle.MaxClsCount_X == 0)
            {
                this.Height = 0;
            }
            else
            {
                this.Height = _SysSetting.RetailStyle.MaxClsHeight;
            }
        }

        #region 加载大类表格
        /// <summary>
        /// 1行横向显示
        /// </summary>
        private void LoadmaxClsPan1()
        {
            if (_SysSetting.RetailStyle.MaxClsCount_Y == 0 || _SysSetting.RetailStyle.MaxClsCount_X == 0) return;
            // Builds one row of MaxClsCount_X cells. If there are more categories than cells, the
            // designer's separate PageTop and PageDown buttons are shown and one cell is dropped,
            // e.g. X=8 with 10 categories gives 7 category cells.
            maxClsSize = _SysSetting.RetailStyle.MaxClsCount_X;

            if (maxClsList.Count() > maxClsSize)
            {
                this.PageTop.IsClickHeight = true;
                this.PageDown.IsClickHeight = true;
                this.PageTop.Margin = new Padding(0, 0, 1, 0);
                this.PageDown.Margin = new Padding(0, 0, 1, 0);
                this.PageTop.Visible = true;
                this.PageDown.Visible = true;
                this.PageTop.defaultColor = this.PageDown.defaultColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MaxClsBackGround);
                this.PageTop.BackColor = this.PageDown.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MaxClsBackGround);
                maxClsSize--;
            }

            maxClsPan = new TableLayoutPanel();
            maxClsPan.ColumnCount = maxClsSize;
            maxClsPan.RowCount = _SysSetting.RetailStyle.MaxClsCount_Y;

            for (int i = 0; i < maxClsPan.ColumnCount; i++)
            {
                // The integer division truncates, e.g. 7 columns gives 14 percent each.
                maxClsPan.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100 / maxClsPan.ColumnCount));
            }
            maxClsPan.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            FontConverter f = new FontConverter(); //创建字型转换器对象
            for (int j = 0; j < maxClsSize; j++)
            {
                labButton _lab = new labButton();
                _lab.Dock = DockStyle.Fill;
                _lab.labForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MaxClsLabColor);
                _lab.Font = (Font)f.ConvertFromString(_SysSetting.RetailStyle.MaxClsLabFont);
                _lab.Click += new EventHandler(MaxClsele_Click);
                _lab.defaultColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MaxClsBackGround);
                _lab.defaultForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MaxClsLabColor);
                _lab.Margin = new Padding(0, 0, 1, 0);
                _lab.labText = string.Empty;
                _lab.IsClickHeight = true;
                maxClsPan.Controls.Add(_lab);
            }
            maxClsPan.Dock = DockStyle.Fill;
            maxClsPan.Margin = new Padding(0);
            maxClsPan.Padding = new Padding(0);
            ClsPage.Controls.Add(maxClsPan, 0, 0);
        }
        /// <summary>
        /// 两行横向
        /// </summary>
        private void LoadmaxClsPan2()
        {
            if (_SysSetting.RetailStyle.MaxClsCount_Y == 0 || _SysSetting.RetailStyle.MaxClsCount_X == 0) return;
            maxClsPan = new TableLayoutPanel();
            maxClsPan.ColumnCount = _SysSetting.RetailStyle.MaxClsCount_X;
            maxClsPan.RowCount = _SysSetting.RetailStyle.MaxClsCount_Y;
            for (int i = 0; i < maxClsPan.ColumnCount; i++)
            {
                maxClsPan.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100 / maxClsPan.ColumnCount));
            }
            for (int i = 0; i < maxClsPan.RowCount; i++)
            {
                maxClsPan.RowStyles.Add(new RowStyle(SizeType.Percent, 100 / maxClsPan.RowCount));
            }
            FontConverter f = new FontConverter(); //创建字型转换器对象
            // Creates X*Y blank buttons, which are placed in the order they are added; the index
            // lookups below depend on that order.
            for (int j = 0; j < maxClsPan.ColumnCount * maxClsPan.RowCount; j++)
            {
                labButton _lab = new labButton();
                _lab.Dock = DockStyle.Fill;
                _lab.labForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MaxClsLabColor);
                _lab.Font = (Font)f.ConvertFromString(_SysSetting.RetailStyle.MaxClsLabFont);
                _lab.Click += new EventHandler(MaxClsele_Click);
                _lab.defaultColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MaxClsBackGround);
                _lab.defaultForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MaxClsLabColor);
                _lab.Margin = new Padding(0, 0, 1, 0);
                _lab.labText = string.Empty;
                _lab.IsClickHeight = true;
                CtrlTool.AddChildCtrl(maxClsPan, _lab);
            }
            maxClsPan.Dock = DockStyle.Fill;
            maxClsPan.Margin = new Padding(0);
            maxClsPan.Padding = new Padding(0);
            // Cell (0,0) of ClsPage is its percent-sized column, so the grid takes the width left
            // after the designer's paging buttons.
            CtrlTool.AddTableLayoutChildCtrl(this.ClsPage, maxClsPan, 0, 0);
            maxClsSize = maxClsPan.ColumnCount * maxClsPan.RowCount;
            // With more categories than cells, the last two cells become paging buttons, so a page
            // holds X*Y-2 categories, e.g. X=5, Y=2 and 12 categories give 10 cells and 8 per
            // page.
            if (maxClsList.Count() > maxClsPan.ColumnCount * maxClsPan.RowCount)
            {
                maxClsSize = maxClsPan.ColumnCount * maxClsPan.RowCount - 2;
            }
            List<labButton> ctrllist = maxClsPan.Controls.Cast<labButton>().ToList();

            if (maxClsSize != maxClsPan.ColumnCount * maxClsPan.RowCount)
            {
                // Indices X*Y-2 and X*Y-1 are the last two cells in add order. Naming them
                // "pageTop" and "pageDown" is what lets the clear step and MaxClsele_Click treat
                // them as paging buttons.
                labButton topbtn = ctrllist[maxClsPan.ColumnCount * maxClsPan.RowCount - 2];
                topbtn.Name = "pageTop";
                topbtn.IsClickHeight = true;
                CtrlTool.SetControlVisible(topbtn, true);
                CtrlTool.SetControlBackgroundImage(topbtn, Properties.Resources.retailpre);
                CtrlTool.SetBackgroundImageLayout(topbtn, ImageLayout.Center);
                topbtn.labText = "";

                labButton downbtn = ctrllist[maxClsPan.ColumnCount * maxClsPan.RowCount - 1];
                downbtn.IsClickHeight = true;
                downbtn.Name = "pageDown";
                CtrlTool.SetControlVisible(downbtn, true);
                CtrlTool.SetControlBackgroundImage(downbtn, Properties.Resources.retailnext);
                CtrlTool.SetBackgroundImageLayout(downbtn, ImageLayout.Center);
                downbtn.labText = "";
            }
        }
        /// <summary>
        /// 加载大类信息
        /// </summary>
        public void LoadMaxCon(string func)
        {
            //设置数据
            if (_SysSetting.RetailStyle.MaxClsCount_Y == 0 || _SysSetting.RetailStyle.MaxClsCount_X == 0) return;
            bool sale = false;
            // Only a func of "PosSalesFlag" combined with BufferList.OnlySaleReserveItem asks
            // GetParentList for the sale-only list.
            if (func == "PosSalesFlag" && App_Code.BufferList.OnlySaleReserveItem)
            {
                sale = true;
            }
            maxClsList = new ItemClsBLL().GetParentList(sale);

            // Keeps only categories whose Id appears in BufferList.canShowCls.
            maxClsList = (from mC in maxClsList
                          where BufferList.canShowCls.AsParallel().Contains(mC.Id)
                          select mC).ToList();
            List<Item> reserveItemList = new List<Item>();
            reserveItemList.AddRange(App_Code.BufferList.reserveItem.ToArray());
            if (reserveItemList.Any())
            {
                // Inserted at index 0 with Id "x", so it comes first on page 1; GetFirstMaxClsId
                // skips it.
                maxClsList.Insert(0, new ItemCls() { Id = "x", ItemClsName = "预设商品" });
            }
            maxClsPage = 1;
            // Builds a blank grid; loadMaxClsInfo must be called afterwards to show names.
            LoadmaxClsPan2();
        }

        /// <summary>
        /// 加载大类信息
        /// </summary>
        public void loadMaxClsInfo()
        {
            if (_SysSetting.RetailStyle.MaxClsCount_Y == 0 || _SysSetting.RetailStyle.MaxClsCount_X == 0) return;
            // Shows the half-open window [i, j) of maxClsList. On a short last page the window
            // slides back so the page stays full, e.g. size 8, 12 items, page 2: i=8, j=16, sur=4,
            // so items 4 to 11 are shown. Page p is only reachable while (p-1)*size is below the
            // count, so i stays non-negative.
            int i = (maxClsPage - 1) * maxClsSize;
            int j = maxClsPage * maxClsSize;
            int sur = j - maxClsList.Count();
            if (sur > 0 && maxClsPage > 1)
            {
                i -= sur;
                j -= sur;
            }

            //清空数据
            foreach (labButton ctrl in maxClsPan.Controls.Cast<labButton>().Where(a => !a.Name.Contains("pageDown") && !a.Name.Contains("pageTop")).ToList())
            {
                // Only category cells are blanked; the paging cells keep their names and images.
                ctrl.labText = "";
            }
            for (; i < j; i++)
            {
                if (i >= maxClsList.Count()) break;
                // Each item goes into the first blank cell in Controls order. The paging cells are
                // blank too, but they sit last and are never reached, because a page holds at most
                // maxClsSize items.
                IEnumerable<labButton> ctrl =
                                            from labButton a in maxClsPan.Controls
                                            where a.labText == ""
                                            select a;
                if (ctrl.Count() > 0)
                {
                    labButton _ctrl = ctrl.First();
                    // The Name becomes the category Id, which eleClick handlers read from the
                    // sender.
                    _ctrl.Name = maxClsList[i].Id;
                    _ctrl.labText = maxClsList[i].ItemClsName;
                }

            }
        }
        #endregion

        public string GetFirstMaxClsId
        {
            get
            {
                if (_SysSetting.RetailStyle.MaxClsCount_Y == 0 || _SysSetting.RetailStyle.MaxClsCount_X == 0) return "";
                string maxCanShowClsId = string.Empty;
                if (maxClsList != null)
                {
                    //防止第一个分类是预设商品
                    if ((from ItemCls a in maxClsList where a.Id != "x" select a).Count() > 0)
                    {
                        // Returns the first Id other than "x", or an empty string when the list is
                        // null or holds only the reserve entry.
                        maxCanShowClsId = (from ItemCls a in maxClsList where a.Id != "x" select a).First().Id;
                    }
                }
                return maxCanShowClsId;
            }
        }
        private void MaxClsele_Click(object sender, EventArgs e)
        {
            if (eleClick != null)
            {
                // Clicks are ignored entirely while eleClick has no handler, including clicks on
                // in-grid paging cells, which are routed to the page handlers here.
                string name = (sender as labButton).Name;
                if (name == "pageTop")
                {
                    MaxClsPageTop_Click(null, null);
                    return;
                }
                else if (name == "pageDown")
                {
                    MaxClsPageDown_Click(null, null);
                    return;
                }
                // Finds the currently highlighted cell by comparing BackColor with
                // MaxClsSelectColor, then restores its default colors before highlighting the
                // sender. The highlight belongs to the cell, not the category, so it stays in
                // place after paging.
                List<labButton> btnlist = (from labButton a in maxClsPan.Controls where !a.Name.Contains("pageDown") && !a.Name.Contains("pageTop") && a.BackColor == ColorTranslator.FromHtml(_SysSetting.RetailStyle.MaxClsSelectColor) select a).ToList();
                if (btnlist != null && btnlist.Count() > 0)
                {
                    btnlist.First().BackColor = btnlist.First().defaultColor;
                    btnlist.First().labForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MaxClsLabColor);
                }
                (sender as labButton).BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MaxClsSelectColor);
                (sender as labButton).labForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MaxClsSelectForeColor);
                eleClick(sender, e);
            }
        }
        private void MaxClsPageTop_Click(object sender, EventArgs e)
        {
            // Going back stops at page 1.
            if (maxClsPage > 1)
            {
                maxClsPage--;
                loadMaxClsInfo();
            }
        }

        private void MaxClsPageDown_Click(object sender, EventArgs e)
        {
            // Advances only while items remain beyond the current page, e.g. size 8 and 12 items:
            // page 1 moves on since 8<12, page 2 stops since 16≥12.
            if (maxClsPage * maxClsSize < maxClsList.Count())
            {
                maxClsPage++;
                loadMaxClsInfo();
            }
        }
    }
}
