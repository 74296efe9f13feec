/*
 * Shows a grid of clickable item cells built once on Load, then fills it a page at a time.
 * ItemSelect_Load creates a TableLayoutPanel of labItemSelect cells sized from the retail style
 * settings. LoadItemPageInfo builds and filters itemList, resets to page 1, blanks every cell and
 * turns the last two cells into paging buttons when the list overflows. It does not fill items, so
 * the caller calls LoaditemInfo afterwards to write the current page. Clicks go through ele_Click,
 * which either changes page and refills or highlights the chosen cell and raises eleClick.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Quanerel.Core;
using VelleVel;
using JalnoVo;
using BravoVo.UserControls.Btn;
using BravoVo.App_Code;
using DorraVik;
using CybeLix;
using PelroTor;

namespace BravoVo
{
    public class ItemSelect : System.Windows.Forms.UserControl
    {
        private TableLayoutPanel itemPan;
        private int itemSize;
        /// <summary>
        /// 类别默认颜色
        /// </summary>
        public Color defaultColor
        {
            // Key-retail mode uses its own background colour; otherwise the normal item background
            // is used.
            get
            {
                if (_SysSetting.RetailStyle.IsKeyRetail)
                {
                    return ColorTranslator.FromHtml(_SysSetting.RetailStyle.KeyItemBackGround);
                }

                return ColorTranslator.FromHtml(_SysSetting.RetailStyle.ItemBackGround);
            }

        }
        /// <summary>
        /// 菜品按钮行
        /// </summary>
        public int ItemCount_X
        {
            // Used as the panel's ColumnCount in ItemSelect_Load; key-retail mode forces a single
            // column.
            get
            {
                if (_SysSetting.RetailStyle.IsKeyRetail)
                {
                    return 1;
                }

                return _SysSetting.RetailStyle.ItemCount_X;
            }
        }
        /// <summary>
        /// 菜品按钮列
        /// </summary>
        public int ItemCount_Y
        {
            get
            {
                // Used as RowCount; key-retail mode adds one row to the configured count.
                if (_SysSetting.RetailStyle.IsKeyRetail)
                {
                    return _SysSetting.RetailStyle.ItemCount_Y + 1;
                }

                return _SysSetting.RetailStyle.ItemCount_Y;
            }
        }

        public ItemSelect()
        {
            InitializeComponent();
        }

        private void ItemSelect_Load(object sender, EventArgs e)
        {
            // LoadItemPageInfo reads itemPan, so it needs this handler to have run first.
            this.SuspendLayout();
            itemPan = new TableLayoutPanel();
            itemPan.ColumnCount = ItemCount_X;
            itemPan.RowCount = ItemCount_Y;

            for (int i = 0; i < itemPan.ColumnCount; i++)
            {
                // Integer division, so with 3 columns each style gets 33 percent.
                itemPan.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100 / itemPan.ColumnCount));
            }
            for (int i = 0; i < itemPan.RowCount; i++)
            {
                itemPan.RowStyles.Add(new RowStyle(SizeType.Percent, 100 / itemPan.RowCount));
            }
            // One cell per grid position, added in order, so Controls index k equals grid
            // position; LoaditemInfo and the paging lookups rely on that order.
            for (int i = 0; i < itemPan.ColumnCount * itemPan.RowCount; i++)
            {
                labItemSelect lab = new labItemSelect();
                lab.Dock = DockStyle.Fill;
                lab.Click += ele_Click;
                lab.defaultColor = defaultColor;
                lab.defaultLabColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.ItemLabColor);
                lab.Margin = new Padding(7);
                // Cells start blank until a page is loaded.
                lab.SetStr("", "", "");
                itemPan.Controls.Add(lab);
                itemPan.Controls.SetChildIndex(lab, i);
            }

            itemPan.Dock = DockStyle.Fill;
            itemConPan.Controls.Add(itemPan);
            this.ResumeLayout(false);
        }


        /// <summary>
        /// When false, items that have a ParentId are filtered out.
        /// </summary>
        public bool IsShowGrade = true;

        /// <summary>
        /// 1-based page number, reset to 1 by every LoadItemPageInfo call.
        /// </summary>
        private int itemPage = 1;
        private List<Item> itemList = new List<Item>();

        /// <summary>
        /// 现在选中的类别的商品列表里的第几页商品
        /// </summary>
        public void LoadItemPageInfo(string ClsId, string CodeStr = "", bool IsServerFlag = true, bool IsJointOperation = true, bool isShowPage = true, string func = "")
        {
            // Both flags are passed to the ItemBLL queries; reserve-only applies only when
            // BufferList.OnlySaleReserveItem is set and func is PosSalesFlag.
            bool need_retail = func == "PosSalesFlag";
            bool need_reserve = BufferList.OnlySaleReserveItem && func == "PosSalesFlag";
            // 全局已加载的item list
            if (ClsId == "x")
            {
                // ClsId "x" takes the whole reserveItem buffer, limited to classes in
                // canShowClsHashSet.
                itemList = new List<Item>();
                itemList.AddRange(BufferList.reserveItem.ToArray());
                itemList = itemList.Where(c => BufferList.canShowClsHashSet.Contains(c.ItemClsId)).ToList();
            }
            //排序的类别
            else if (ClsId != "")
            {
                // Items from the sort buffer whose comma-prefixed ItemClsId contains ","+ClsId are
                // collected and deduplicated by Id and BarCode; for example ClsId "12" matches
                // "12" and "3,12".
                List<Item> itemsortList = new List<Item>();
                List<Item> itemsortItemList = new List<Item>();
                itemsortItemList.AddRange(BufferList.clsSortItem.ToArray());
                if (itemsortItemList.Any())
                {
                    itemsortList = itemsortItemList.AsEnumerable().Where(a => ("," + a.ItemClsId).Contains("," + ClsId)).Distinct(new ItemComparer()).ToList();
                    if (need_reserve)
                    {
                        itemsortList = itemsortList.Where(i => i.IsReserve).ToList();
                    }
                }

                // The class's items come from ItemBLL and are then limited to showable classes.
                itemList = new ItemBLL().ListByCls(ClsId, need_retail, need_reserve).ToList();
                itemList = itemList.Where(c => BufferList.canShowClsHashSet.Contains(c.ItemClsId)).ToList();
                if (itemsortList.Count > 0)
                {
                    //除去排序分類中已經排序的商品
                    itemList.RemoveAll(a => itemsortList.Where(i => a.Id == i.Id && a.BarCode == i.BarCode).Count() > 0);
                    // Sorted items come first, followed by the remaining class items.
                    itemList = itemsortList.Union(itemList).ToList();
                }
            }
            //助记码
            else
            {
                // An empty ClsId means a mnemonic-code search on CodeStr, filtered by canRetailCls
                // rather than canShowClsHashSet.
                string MnemonicCodeFlag = BufferList.GetSysSettingById("Retail_Item_MnemonicCode_Flag").Value;
                itemList = new ItemBLL().SearchItemInfoByMnemonicCode(CodeStr, MnemonicCodeFlag, need_retail, need_reserve);
                itemList = itemList.Where(c => BufferList.canRetailCls.AsParallel().Contains(c.ItemClsId)).ToList();//是否有零售权限的AsParallel()快速查找
            }

            //基本过滤
            if (!IsShowGrade)
            {
                itemList = itemList.Where(a => string.IsNullOrEmpty(a.ParentId)).ToList();
            }
            if (itemList != null && itemList.Count() > 0)
            {
                // Items whose DisplayObsoleteFlag is "1" are hidden.
                itemList = itemList.Where(x => !("1").Equals(x.DisplayObsoleteFlag)).ToList();
            }
            if (itemList != null && itemList.Any() && BufferList.PosSettingNotShowItem.Any())
            {
                // Ids in PosSettingNotShowItem are compared as strings through VarToStr.
                itemList = itemList.Where(p => !BufferList.PosSettingNotShowItem.Any(p2 => p2.VarToStr().Equals(p.Id.VarToStr()))).ToList();
            }
            if (!IsServerFlag)
            {
                // ServesItemFlag "0" is required when IsServerFlag is false.
                itemList = itemList.Where(a => a.ServesItemFlag == "0").ToList();
            }
            if (!IsJointOperation)
            {
                // When IsJointOperation is false, an item must have StockFlag "1" and
                // ServesItemFlag "0".
                itemList = itemList.Where(a => a.StockFlag == "1" && a.ServesItemFlag == "0").ToList();
            }
            if (func == "ClearOutStockTaking")
            {
                // Stock clearing lists only items with DayClearFlag "1".
                itemList = itemList.Where(a => a.DayClearFlag == "1").ToList();
            }
            if (func == "PosSalesFlag")
            {
                // POS sales require POSSalesFlag "1". Branches with Property 7 or 8 drop the ids
                // returned by GetBulkItemEntry, and other branches drop every item whose
                // BulkItemFlag is not "0".
                itemList = itemList.Where(a => a.POSSalesFlag == "1").ToList();

                Branch bh = new BranchBLL().Load(User.posBranchId);
                if (bh.Property == "7" || bh.Property == "8")
                {
                    List<string> bulkItem = new ItemBLL().GetBulkItemEntry();
                    if (bulkItem.Count > 0)
                    {
                        itemList = itemList.Where(a => !bulkItem.Contains(a.Id)).ToList();
                    }
                }
                else
                {
                    itemList = itemList.Where(a => a.BulkItemFlag == "0").ToList();
                }
            }
            else
            {
                // Outside POS sales, BulkItemFlag must be "0". For sheet types CQ, PQ, PD and BP
                // at branches with Property 7 or 8, GetBulkItemEntry ids are also removed.
                itemList = itemList.Where(a => a.BulkItemFlag == "0").ToList();
                if (new string[] { "CQ", "PQ", "PD", "BP" }.Contains(SheetInfo.SheetAgent.sheetType))
                {
                    Branch bh = new BranchBLL().Load(User.posBranchId);
                    if (bh.Property == "7" || bh.Property == "8")
                    {
                        List<string> bulkItem = new ItemBLL().GetBulkItemEntry();
                        if (bulkItem.Count > 0)
                        {
                            itemList = itemList.Where(a => !bulkItem.Contains(a.Id)).ToList();//只留下非散称商品
                        }
                    }
                }
            }


            //仅显示分店也有的商品
            if (BufferList.GetSysSettingById("Retail_ShowBranchItem_Flag").Value == "1")
            {
                // When Retail_ShowBranchItem_Flag is "1", only items with a positive BranchPrice
                // remain.
                itemList = itemList.Where(a => a.BranchPrice > 0).ToList();
            }
            if (SheetInfo.SheetAgent.sheetType.Equals("YH"))
            {
                if (BufferList.GetSysSettingById("Delivery_EnquiryRequest_IsDiscontinued").Value != "1")
                {
                    // For YH sheets, status "1" items are hidden unless
                    // Delivery_EnquiryRequest_IsDiscontinued is "1".
                    itemList = itemList.Where(w => w.ItemStatus != "1").ToList();
                }
            }
            if (SheetInfo.SheetAgent.itemStatus_1.Contains(SheetInfo.SheetAgent.sheetType))
            {
                // Sheet types listed in itemStatus_1 hide status "1", and those in itemStatus_4
                // hide status "4".
                itemList = itemList.Where(w => w.ItemStatus != "1").ToList();
            }
            if (SheetInfo.SheetAgent.itemStatus_4.Contains(SheetInfo.SheetAgent.sheetType))
            {
                itemList = itemList.Where(w => w.ItemStatus != "4").ToList();
            }
            //賣出不再審定
            if (!SheetInfo.SheetAgent.itemStatus_2.Contains(SheetInfo.SheetAgent.sheetType))
            {
                // Status "2" items show only for sheet types listed in itemStatus_2.
                itemList = itemList.Where(w => w.ItemStatus != "2").ToList();
            }

            // itemSize is the number of items per page. When paging is on and the list overflows,
            // two cells are reserved; for example a 4x5 grid holds 20 cells, so 25 items give
            // itemSize 18.
            itemPage = 1;
            itemSize = itemPan.ColumnCount * itemPan.RowCount;
            if (isShowPage && itemList.Count() > itemPan.ColumnCount * itemPan.RowCount)
            {
                itemSize = itemPan.ColumnCount * itemPan.RowCount - 2;
            }
            //重置其內容(是否显示翻页按钮也将在这里调整)
            List<labItemSelect> labList = itemPan.Controls.Cast<labItemSelect>().ToList();
            foreach (var item in labList)
            {
                // Every cell is blanked, including cells used for paging on an earlier load.
                item.SetStr("", "", "");
            }

            //往翻页按钮里面赋值
            if (isShowPage && itemSize != itemPan.ColumnCount * itemPan.RowCount)
            {
                // The last two grid positions become previous and next; their names let ele_Click
                // and LoaditemInfo recognise them.
                labItemSelect topLab = labList[itemPan.ColumnCount * itemPan.RowCount - 2];
                topLab.Name = "pageTop";
                topLab.SetStr(" ", "", "<<");

                labItemSelect downLab = labList[itemPan.ColumnCount * itemPan.RowCount - 1];
                downLab.SetStr(" ", "", ">>");
                downLab.Name = "pageDown";
            }


        }

        /// <summary>
        /// 根据起始页数,往labItemSelect控件里赋值菜品部分的Name，showType，定价，名称
        /// </summary>
        public void LoaditemInfo()
        {
            // Cells named pageTop or pageDown are excluded here so that clearing does not wipe the
            // paging labels.
            List<labItemSelect> labList = itemPan.Controls.Cast<labItemSelect>().Where(a => !a.Name.Contains("pageTop") && !a.Name.Contains("pageDown")).ToList();
            // Elapsed fill time is written to the console at the end.
            DateTime start1 = DateTime.Now;
            this.SuspendLayout();
            foreach (var item in labList)
            {
                item.SetStr("", "", "");
            }

            // Page window over itemList; page 2 with itemSize 18 covers indexes 18 to 35. Because
            // k never exceeds itemSize, the two reserved paging cells are not overwritten.
            int i = (itemPage - 1) * itemSize;//当前页面起始
            int j = itemPage * itemSize;//当前页面结束
            int k = 0;//填充控件位置

            //赋值菜品部分 labItemSelect.Name，showType，定价，名称
            while (i < j)
            {
                // A short last page stops at the list end and leaves the remaining cells blank.
                if (i >= itemList.Count())
                {
                    break;
                }
                // The cell's Name becomes the item Id, which is how a click identifies the item.
                labItemSelect itemSelect = itemPan.Controls[k] as labItemSelect;
                itemSelect.Name = itemList[i].Id;
                itemSelect.IsItemBarcodeUnit = itemList[i].IsItemBarcodeUnit;
                itemSelect.BarCode = itemList[i].BarCode;


                string LabStr = string.Empty;
                // ItemShowType 0 shows the Id, 1 the barcode, and 2 or 3 the price per unit; any
                // other value leaves the first line empty.
                switch (_SysSetting.RetailStyle.ItemShowType)
                {
                    case 0:
                        LabStr = itemList[i].Id;
                        break;
                    case 1:
                        LabStr = itemList[i].BarCode;
                        break;
                    case 2:
                    case 3:

                        LabStr = itemList[i].RetailPrice.ToString("0.0#") + "/" + itemList[i].UnitName;
                        // When RetailRightShowJin is "1" and the unit is kg, 公斤 or 千克 (exact,
                        // case-insensitive, matched between commas), the price is halved and shown
                        // per 斤: 30 per kg becomes "15.0/斤".
                        if (BufferList.GetSysSettingById("RetailRightShowJin").Value == "1" && (",kg,公斤,千克,").ToUpper().Contains("," + itemList[i].UnitName.ToUpper() + ","))
                        {
                            LabStr = (itemList[i].RetailPrice / 2).ToString("0.0#") + "/斤";
                        }
                        break;
                    default: break;
                }
                itemSelect.defaultColor = defaultColor;
                itemSelect.defaultLabColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.ItemLabColor);
                // Status "3" flags the item as new.
                itemSelect.IsNew = itemList[i].ItemStatus == "3";
                itemSelect.SetStr(LabStr, itemList[i].ItemName, "");

                itemSelect.IsGrade = itemList[i].GradeItemFlag;

                //特殊处理方式
                if (_SysSetting.RetailStyle.ItemShowType == 2)
                {
                    itemSelect.LabStr1ForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.ItemPriceColor);
                }
                if (_SysSetting.RetailStyle.ItemShowType == 3)
                {
                    itemSelect.LabStr1ForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.ItemPriceColor);
                    if (_SysSetting.RetailStyle.IsKeyRetail)
                    {
                        itemSelect.LabStr1BackColor = Color.FromArgb(180, ColorTranslator.FromHtml(_SysSetting.RetailStyle.KeyItemBackGround));
                    }
                    else
                    {
                        itemSelect.LabStr1BackColor = Color.FromArgb(180, Color.White);
                    }
                    itemSelect.SetPic(itemList[i].Id);
                }
                i++;
                k++;
            }

            //赋值翻页按钮 labItemSelect.Name，showType，定价，名称
            labList = itemPan.Controls.Cast<labItemSelect>().Where(a => a.Name.Contains("pageTop") || a.Name.Contains("pageDown")).Where(a => a.labStr3.Text != "").ToList();
            if (labList.Count() > 0)
            {
                // Labels name the target page, e.g. page 1 of 25 items with itemSize 18 shows "<<"
                // and ">> 第2页".
                labList[0].SetStr(" ", "", itemPage == 1 ? "<<" : "<< 第" + (itemPage - 1).VarToStr() + "页");
                labList[1].SetStr(" ", "", i >= itemList.Count() ? ">>" : ">> 第" + (itemPage + 1).VarToStr() + "页"); ;
            }

            this.ResumeLayout(false);
            TimeSpan t = DateTime.Now - start1;
            Console.WriteLine(t.TotalMilliseconds.ToString());

        }


        [CategoryAttribute("自定义"),
        DescriptionAttribute("点击大类事件")]
        public event EventHandler eleClick;
        /// <summary>
        /// Paging cells change page and return; any other cell is handled as an item selection.
        /// </summary>
        private void ele_Click(object sender, EventArgs e)
        {
            string labName = (sender as labItemSelect).Name;
            if (labName == "pageTop")
            {
                itemPageTop_Click();
                return;
            }
            else if (labName == "pageDown")
            {
                itemPageDown_Click();
                return;
            }
            else
            {

                if (eleClick != null)
                {
                    // Blank cells and clicks with no eleClick subscriber do nothing. Otherwise the
                    // first highlighted item cell, found by matching selectBackColor, is restored
                    // to its default colour before the sender is highlighted and the event is
                    // raised.
                    if ((sender as labItemSelect).labstr != "")
                    {
                        var lab = itemPan.Controls.Cast<labItemSelect>().Where(a => !a.Name.Contains("pageDown") && !a.Name.Contains("pageTop") && a.BackColor == ColorTranslator.FromHtml(_SysSetting.RetailStyle.selectBackColor)).ToList();
                        if (lab != null && lab.Count() > 0)
                        {
                            lab.First().BackColor = lab.First().defaultColor;
                        }
                        (sender as labItemSelect).BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.selectBackColor);
                        eleClick(sender, e);
                    }
                }
            }


        }
        private void itemPageTop_Click()
        {
            // Page 1 is the lower bound.
            if (itemPage > 1)
            {
                itemPage--;
                LoaditemInfo();
            }
        }
        private void itemPageDown_Click()
        {
            // Moves on only while items remain beyond this page: with 25 items and itemSize 18,
            // page 1 (18 < 25) advances, but page 2 (36) does not.
            if (itemPage * itemSize < itemList.Count())
            {
                itemPage++;
                LoaditemInfo();
            }
        }

        #region 窗口生成器产生的代码
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components before base disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.ComponentModel.IContainer components;
        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.itemConPan = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // itemConPan
            // 
            this.itemConPan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.itemConPan.Location = new System.Drawing.Point(0, 0);
            this.itemConPan.Margin = new System.Windows.Forms.Padding(0);
            this.itemConPan.Name = "itemConPan";
            this.itemConPan.Size = new System.Drawing.Size(688, 448);
            this.itemConPan.TabIndex = 3;
            // 
            // ItemSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.itemConPan);
            this.Name = "ItemSelect";
            this.Size = new System.Drawing.Size(688, 448);
            this.Load += new System.EventHandler(this.ItemSelect_Load);
            this.ResumeLayout(false);
        }


        private System.Windows.Forms.Panel itemConPan;
        #endregion
        #endregion
    }
}
