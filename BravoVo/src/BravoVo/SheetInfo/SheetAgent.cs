/*
 * Holds the shared static state of the document-entry screens and the static helpers that act on
 * it. That state includes the sheet type, branch, supplier and customer ids, the full detail list
 * ItemListAll and the visible list control leftItemList. Items enter through AddItemToList, which
 * checks the scanned input against status rules for the current sheetType, may read a scale, and
 * hands the item to leftItemList. Drafts are written as XML files under xmlDirPath by
 * SaveDraft/CreatXml and SaveSheetDraft, and read back by LoadDraft; LoadVoucherTable turns a
 * DataTable into a temporary draft, loads it, then deletes it. Validation, NoStockFlag and
 * ValidatePriceAdjust check ItemListAll before a save, while GetDetail, GetPrintSheet and
 * AutoPrint turn it into detail rows. Callers must set sheetType, leftItemList and ShowItemNum
 * before loading or adding items, since those methods read them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using JalnoVo;
using CybeLix;
using Newtonsoft.Json;
using System.Data;
using BravoVo.UserControls.SheetInfo;
using BravoVo.FuctionForm;
using BravoVo.MenuSetting;
using BravoVo.App_Code;
using CalculateWeightScale;
using BravoVo.DecodeItem;
using PriroVex;
using MiraRen;
using DorraVik;
using Quanerel.Core;
using PelroTor;

namespace BravoVo.SheetInfo
{
    /// <summary>
    /// Every member except currentIntegral is static, so values left by one screen stay in place
    /// for the next until they are reset or ClearControls empties the lists.
    /// </summary>
    public class SheetAgent
    {
        /// <summary>
        /// Read by GetWeight and SetItemWeight for scales not in listWeightScaleType: when true the
        /// weight is taken straight from _weight, when false an FrmAutoWeight dialog must close
        /// with OK first. This class only reads it.
        /// </summary>
        public static bool _IsStable = false;//设备GN
        /// <summary>
        /// Text of the last scale reading; the weight readers strip a " kg" suffix and format to
        /// three decimals, so "0.750 kg" becomes 0.75.
        /// </summary>
        public static string _weight = "";//设备GN

        /// <summary>
        /// Sheet types in which AddItemToList refuses an item whose ItemStatus is "1"; YH has its
        /// own status-1 rule controlled by a system setting.
        /// </summary>
        public static string[] itemStatus_1 = new string[] { "CG" };  //允许选择停购商品单据
        /// <summary>
        /// Sheet types in which AddItemToList refuses an item whose ItemStatus is "4"; other types
        /// accept such items.
        /// </summary>
        public static string[] itemStatus_4 = new string[] { "CG", "YH","TA","TB","IO","RT","SI" };//允许选择停售商品单据      
        //不允许选择有淘汰标志6商品
        public static string[] itemStatus_2 = new string[] { "CT", "DR" };  
        
        /// <summary>
        /// Shared list control: AddItemToList adds through it, LoadDraft and ShowHistorySheet fill
        /// the rows of its ItemListPanel and call SumAmt, and ClearControls reinitialises it, so it
        /// must be assigned before any of these run.
        /// </summary>
        public static UserControls.SheetInfo.LeftItemList leftItemList;
        public static AddItemValidation ItemValidation;
        public double currentIntegral;
        //传入单据类型，首选花名单匹配
        //EnquiryRequest 要货单
        //PurchaseInventory 采购入库单
        //StockTaking 盘点单
        //OtherOutbound 初始化出库
        //OtherInbound 初始化入库
        //PurchaseReturning 采购退货
        //DeliveryReceiving 配送收货
        //DeliveryReturning 配送退货
        public static string sheetType = "";
        //单据展示行数
        public static double ShowItemNum = 0;
        //单据id
        public static string SheetId { get; set; }
        /// <summary>
        /// True while SheetId is empty according to BaseUtil.IsEmpty, i.e. the sheet on screen has
        /// not yet been given an id.
        /// </summary>
        public static bool IsNewEntity
        {
            get
            {
                return BaseUtil.IsEmpty(SheetId);
            }
        }

        //草稿标志:为true表示草稿界面已修改，有浮层提示（程序之间共享）
        public static bool isUpdateDraft = false;

        //标志离开程序，如果离开程序时，草稿界面已修改，不显示浮层直接保存（程序之间共享）
        public static bool isLeave = false;

        //明细存储列表
        public static List<SheetDetailItem> ItemListAll = new List<SheetDetailItem>();
        public static bool ApproveFlag { get; set; }

        public static List<string> RangeItemIdList { get; set; }

        /// <summary>
        /// Root folder for every draft file; draft names given to the draft methods are relative to
        /// it and may start with backslashes, which are stripped with TrimStart before the path is
        /// combined.
        /// </summary>
        public static string xmlDirPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "SheetInfo";

        /// <summary>
        /// Signature for an item check that receives the item about to be added and returns whether
        /// it passes.
        /// </summary>
        public delegate bool AddItemValidation(Item currentItem);

        /// <summary>
        /// AddItemToList has a parameter of the same name, so inside that method the parameter
        /// hides this field and the field is not read there.
        /// </summary>
        public static bool isUseBalance = false;
        /// <summary>
        /// When false, AddItemToList first replaces the decoded input with its parent item id from
        /// GetParentIdItemIdByStr; the value is also passed to GetItemInfo.
        /// </summary>
        public static bool isShowGrade = false;

        /// <summary>
        /// Read from system settings on every access. With "0", GetWeight sends nothing to a scale
        /// and returns 1; types listed in listWeightScaleType are read through GetWeightFromScale,
        /// any other type through _weight.
        /// </summary>
        public static string weighScaleType
        {
            get
            {
                return BufferList.GetSysSettingById("Retail_WeighScale_Type").Value;
            }
        }

        /// <summary>
        /// A value of "0" makes AddItemToList ask leftItemList not to merge repeated items on CG
        /// sheets.
        /// </summary>
        private static string _systemSheetItemMerge
        {
            get
            {
                return BufferList.GetSysSettingById("System_Sheet_ItemMerge").Value;
            }
        }

        /// <summary>
        /// A value of "0" makes AddItemToList ask leftItemList not to merge repeated items on PD
        /// sheets.
        /// </summary>
        private static string _systemStockMerge
        {
            get
            {
                return BufferList.GetSysSettingById("System_Stock_ItemMerge").Value;
            }
        }

        /// <summary>
        /// Scale types whose weight is read back by a direct GetWeightFromScale call; every other
        /// non-"0" type is read from _weight, waiting on FrmAutoWeight when _IsStable is false.
        /// </summary>
        public static List<string> listWeightScaleType = new List<string> { "AcsAB", "Acs1SAB", "AclasPS1XScale" };//指示牌类型的电子秤
        /// <summary>
        /// Function id used by both GetPower overloads to look up the operator's grants and passed
        /// to CheckBulkItem in AddItemToList.
        /// </summary>
        public static string FuncId = "";//权限Id
        /// <summary>
        /// 权限Id（新品申请单等页面用此名设置，同 FuncId）
        /// </summary>
        public static string SysFuncId { get { return FuncId; } set { FuncId = value; } }

        /// <summary>
        /// Used by NoStockFlag for the CT batch-stock lookup and fresh check; LoadDraft sets it
        /// from the txt_SupplierId header control on CT and RO sheets.
        /// </summary>
        public static string SupplierId = "";//供应商
        /// <summary>
        /// RemoveItemList sends BranchId and DestBranchId swapped for DI sheets and as they are for
        /// every other type.
        /// </summary>
        public static string BranchId = "";
        /// <summary>
        /// LoadDraft sets this from the DestBranchId header control whatever the sheet type.
        /// </summary>
        public static string DestBranchId = "";
        /// <summary>
        /// Passed to GetBatchStockList when NoStockFlag checks batch stock.
        /// </summary>
        public static string VoucherId = "";
        /// <summary>
        /// LoadDraft sets this to 1 when the draft holds at least one item; an empty draft leaves
        /// the previous value.
        /// </summary>
        public static int selectSeqNum = 0;
        //客户
        public static string customerId = "";
        //商品合并标志
        public static bool ItemMergeFlag = true;

        /// <summary>
        /// 移除单据中不允许操作的商品
        /// </summary>
        public static bool RemoveItemList()
        {
            // CT and DR sheets, offline runs and an empty list skip the server check and return
            // false at once.
            string[] noCheckTypes = new string[] { "CT", "DR" };
            if (MenuSetting.MainMenuForm.isInternet && !noCheckTypes.Contains(sheetType) && ItemListAll != null && ItemListAll.Count() > 0)
            {
                // Only each row's ItemId and ItemName are sent; the reply is a message text.
                List<CybeLix.ItemStatusList> statusList = ItemListAll.Select(x => new CybeLix.ItemStatusList { Id = x.ItemId, Name = x.ItemName }).ToList();
                CybeLix.ItemStatus itemStatus = new CybeLix.ItemStatus();
                itemStatus.SheetType = sheetType;
                itemStatus.ItemList = statusList;
                // For DI the two branch ids are swapped: BranchId A with DestBranchId B goes out
                // as BranchId B and DestBranchId A.
                if (sheetType == "DI")
                {
                    itemStatus.BranchId = DestBranchId;
                    itemStatus.DestBranchId = BranchId;
                }
                else
                {
                    if (sheetType == "CG")
                    {
                        // CG is sent under the type name PI; every other type goes out under its
                        // own name.
                        itemStatus.SheetType = "PI";
                    }
                    itemStatus.BranchId = BranchId;
                    itemStatus.DestBranchId = DestBranchId;
                }
                string message = new SheetClient().RemoveItemList(itemStatus);
                // A non-empty reply is shown and makes the method return true; an empty reply
                // falls through to false.
                if (message.Length > 0)
                {
                    MessageHelper.ShowInfo(message);
                    return true;
                }
            }
            return false;
        }

        //单位默认箱，盘点单进货单金额出现问题1.把合并标志改为true,但保留之前代码2.盘点单和进货检测2015年7月23日
        public static bool AddItemToList(string inputStr, bool isUseBalance = false, bool isIdsearch = false, bool isShowServerItem = false, Action<Item> action = null,double itemQty=1)
        {

            // Each rejection below is raised as ExceptionInfo so the catch turns it into one
            // message and a false result; exceptions of other types are not caught here and reach
            // the caller.
            try
            {

                // Input with special characters is refused before any item lookup.
                if (PosBaseUnit.IsSpecialChar(inputStr))
                {
                    MessageHelper.ShowInfo("输入值不能包含特殊字符！");
                    return false;
                }
                //服务类商品只能在系统设置开启的时候才能选择
                if (!isShowServerItem)
                {
                    // Unless service items are allowed, the input is looked up twice, in two
                    // different argument positions of SelectItem; if the first row of either
                    // result has ServesItemFlag "1" the add stops with a message.
                    List<JalnoVo.Item> item = new ItemBLL().SelectItem(User.posBranchId, inputStr, "", true, "", "");
                    if (item != null && item.Count() > 0 && item.First().ServesItemFlag == "1")
                    {
                        MessageHelper.ShowInfo("此商品为服务类商品");
                        return false;
                    }
                    item = new ItemBLL().SelectItem(User.posBranchId, "", inputStr, true, "", "");
                    if (item != null && item.Count() > 0 && item.First().ServesItemFlag == "1")
                    {
                        MessageHelper.ShowInfo("此商品为服务类商品");
                        return false;
                    }
                }
                //获得要添加的商品
                DecodeItems N = ItemFactory.CreateDecodeItem(inputStr, false);

                //如果开启名称模式，拿到主品项

                if (!isShowGrade)    //不是名称模式
                {
                    string ItemIdStr = new ItemBLL().GetParentIdItemIdByStr(N.inputStr);
                    N.inputStr = ItemIdStr == "" ? N.inputStr : ItemIdStr; //若没有主品项,则保持原先吧输入的条码
                }
                //将Item标品实体拿出来
                JalnoVo.Item item_1 = N.GetItemInfo(isIdsearch, isShowGrade);

                // A lookup that finds nothing is reported through the shared catch as a missing
                // item.
                if (null == item_1)
                {
                    throw new ExceptionInfo("此商品不存在");
                }
                //要货单 允许停购的挑出不允许
                if (sheetType.Equals("YH") && item_1.ItemStatus == "1"&& BufferList.GetSysSettingById("Delivery_EnquiryRequest_IsDiscontinued").Value != "1")
                {
                    throw new ExceptionInfo("此商品已停购");
                }
                // The status checks run in order and the first one that fails decides the message:
                // YH refuses status "1" unless Delivery_EnquiryRequest_IsDiscontinued is "1",
                // itemStatus_1 types refuse status "1", and itemStatus_4 types refuse status "4".
                if (itemStatus_1.Contains(sheetType) && item_1.ItemStatus == "1")
                {
                    throw new ExceptionInfo("此商品已停购");
                }
                //要货单 允许选择停售,销售单退货单允许选择停售
                if (itemStatus_4.Contains(sheetType) && item_1.ItemStatus == "4")
                {
                    throw new ExceptionInfo("此商品已停售");
                }
                // Status "2" is accepted only on CT and DR sheets; for example a status-2 item
                // scanned on a CG sheet is refused here.
                if (!itemStatus_2.Contains(sheetType) && item_1.ItemStatus == "2")
                {
                    throw new ExceptionInfo("此商品已淘汰");
                }
                // Items with StockFlag "0" and ServesItemFlag "0" are refused on every sheet type
                // except SI.
                if (item_1.StockFlag == "0" && item_1.ServesItemFlag == "0" && !sheetType.Equals("SI"))
                {
                    throw new ExceptionInfo("此商品为联营不管库商品");
                }
                // Multi-package barcode items are allowed only on these sheet types; an empty
                // sheetType skips the check entirely.
                string[] typeArr = new string[] { "CG", "CT", "ZT", "PD", "YH", "DR","TA","TB","TR" ,"SI"};//多包装可操作的单据
                if (item_1.IsItemBarcodeUnit && (sheetType != "" && !typeArr.Contains(sheetType)))
                {
                    throw new ExceptionInfo("多包装商品不支持此单据");
                }
                //商品停用不能选择
                if (item_1.Enable == "1")
                {
                    // An Enable value of "1" refuses the barcode, and the message names both the
                    // item id and the barcode.
                    throw new ExceptionInfo("商品[" + item_1.Id + "]多包装条码" + item_1.BarCode + "已停用");
                }
                
                //检查批号商品是否存在。
                string errMsg = "";
                // CheckBulkItem fills errMsg and returns true when the item must be refused; the 2
                // and FuncId arguments are passed as they stand.
                if (new ItemBLL().CheckBulkItem(User.posBranchId, item_1, out errMsg, 2, FuncId))
                    throw new ExceptionInfo(errMsg);
                // On OO sheets, a fresh item or one with ValuationFlag "1" takes the scale weight
                // only when isUseBalance is set and the input is not 18 characters long, and
                // otherwise keeps the ItemQty from GetItemInfo. Any other OO item, and every item
                // on other sheet types, takes itemQty, which defaults to 1.
                if (sheetType == "OO")
                {
                    if ((item_1.IsFresh || item_1.ValuationFlag == "1" ))
                    {
                        if (isUseBalance && inputStr.Length != 18)
                        item_1.ItemQty = GetWeight(item_1);
                    }
                    else
                    {
                        item_1.ItemQty = itemQty;
                    }
                }else
                    item_1.ItemQty = itemQty;
                // Quantities keep at most three decimals, e.g. 1.23456 becomes 1.235.
                item_1.ItemQty = Math.Round(item_1.ItemQty, 3);

                // Single-unit items are looked up again by id to copy the retail price and size
                // from that first row; the selling price follows the retail price and InputValue
                // is set to the quantity text.
                if(item_1.IsItemBarcodeUnit == false)
                {
                    Item _item = new ItemBLL().SelectItem(User.posBranchId, item_1.Id, "", true,"","").First();
                    item_1.RetailPrice = _item.RetailPrice;
                    item_1.ItemSize = _item.ItemSize;
                    item_1.ItemSellprice = _item.RetailPrice;
                    item_1.InputValue = item_1.ItemQty.ToString();
                }

                // With a scale in use, a weighed item that is not marked fresh gets its quantity
                // from GetWeight, replacing the value set above, and InputValue shows three
                // decimals, e.g. 0.5 becomes "0.500".
                if (isUseBalance)
                {
                    if (!item_1.IsFresh&&item_1.ValuationFlag == "1")
                    {
                        item_1.ItemQty = GetWeight(item_1);
                        item_1.InputValue = item_1.ItemQty.ToString("f3");
                    }
                }
                // CQ sheets accept only items with DayClearFlag "1"; an empty InputValue is set to
                // "0" first.
                if (sheetType=="CQ" )  //日清查看页面需要同步到升级库
                {
                    if( string.IsNullOrEmpty(item_1.InputValue))
                        item_1.InputValue = "0";

                    if (item_1.DayClearFlag != "1")
                        throw new ExceptionInfo("此商品不是日清商品");
                    
                }
                // The caller's action runs after validation and quantity setup but before the
                // merge decision and the add, so it can still change the item.
                if (action != null)
                    action(item_1);
                // Set after the action runs, so multi-package items always go to the list with
                // DeliveryFactor "1".
                if (item_1.IsItemBarcodeUnit)
                {
                    item_1.DeliveryFactor = "1";
                }
                //拆零 商品在采购单 盘点单中不可合并
                bool isNoMerge = false;
                // isNoMerge is passed to AddItem; it becomes true on CG when
                // System_Sheet_ItemMerge is "0", on PD when System_Stock_ItemMerge is "0", and on
                // PQ when ItemMergeFlag is false.
                if (_systemSheetItemMerge == "0" && sheetType == "CG")
                {
                    isNoMerge = true;
                }
                if (_systemStockMerge == "0" && sheetType == "PD")
                {
                    isNoMerge = true;
                }
                if (sheetType == "PQ" && !ItemMergeFlag)
                {
                    isNoMerge = true;
                }
                // Online SI sheets need a customer first, because the sales price is fetched from
                // the server per customer, branch, item id and barcode.
                if (sheetType == "SI" && MenuSetting.MainMenuForm.isInternet)
                {
                    if (customerId == "")
                    {
                        MessageHelper.ShowInfo("请先选择客户！");
                        return false;
                    }
                    SheetClient sClient = new SheetClient();
                    item_1.SalesPrice = sClient.GetItemSalesPrice("SI", customerId, User.posBranchId, item_1.Id, item_1.BarCode);
                }
                //根据条码添加商品
                return SheetAgent.leftItemList.AddItem(item_1, isNoMerge);
            }
            catch (ExceptionInfo e)
            {
                // Only exceptions flagged IsShow are logged and shown to the user.
                if (e.IsShow)
                {
                    Share.Log(e.Info, false);
                    MessageHelper.ShowInfo(e.Info);
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Writes the voucher rows to a temporary draft file, loads that draft into the screen,
        /// then deletes the file; an empty table shows a message and loads nothing.
        /// </summary>
        public static void LoadVoucherTable(DataTable dt,string DraftfileName2, Control parentPanel,string sheetName="")
        {           
            //先把单据明细保存为草稿，再载入草稿到界面，最后删除草稿文件
            if (dt.Rows.Count > 0)
                SaveSheetDraft(dt, DraftfileName2 ,sheetName);
            else
            {
                MessageHelper.ShowInfo("此单据无商品信息");
                return;
            }

            // LoadDraft appends to ItemListAll and does not clear it.
            LoadDraft(parentPanel, DraftfileName2);

            ClearFile(DraftfileName2);
            
            // The loaded rows count as unsaved changes, so leaving the screen makes SaveDraft ask
            // about saving them.
            isUpdateDraft = true;
        }


        //载入草稿到界面
        //草稿加载商品及数量到列表（显示部分）
        public static void LoadDraft(Control parentPanel,string DraftfileName)
        {
            // Any exception while reading the file or filling controls is logged with the sheet
            // type and path, then shown, and is not rethrown.
            try
            {
                string xmldirPath = xmlDirPath;               
                // A missing folder or file is not an error: nothing is loaded and the totals are
                // still recalculated.
                if (Directory.Exists(xmldirPath))//判断目录是否存在
                {
                    DirectoryInfo Dir = new DirectoryInfo(xmldirPath);
                    // Backslashes are removed from the name before it is used as a GetFiles search
                    // pattern, which looks only in the top level of xmlDirPath; only the first
                    // match is loaded.
                    FileInfo[] fileList = Dir.GetFiles(DraftfileName.Replace(@"\", ""));//获取文件集合

                    if (fileList.Count() > 0)//判断文件集合是否大于0
                    {

                        string xmlUrl = fileList[0].FullName;

                        //绑定头信息
                        XmlDocument XmlDoc = new XmlDocument();
                        XmlDoc.Load(xmlUrl);

                        // Each masterTable element names a header control and its saved text;
                        // controls are searched by name through all of parentPanel's children, and
                        // a name with no matching control is skipped.
                        foreach (XmlNode element in XmlDoc.DocumentElement.GetElementsByTagName("masterTable"))
                        {
                            string tableName = element.Attributes["Name"].Value;//属性节点
                            
                            Control[] parentPanelFind=parentPanel.Controls.Find(tableName,true);
                            
                            if ( parentPanelFind.Count()>0)
                            {
                                parentPanelFind[0].Text = element.Attributes["Value"].Value;
                                // Besides setting the control text, some values go through
                                // BaseUtil.DecodeKeyAsStr into the static ids: the supplier on CT
                                // and RO, the customer on SI, and DestBranchId on any sheet type.
                                if (sheetType == "CT" || sheetType == "RO")  //配送收货；退货
                                {
                                    if (tableName == "txt_SupplierId")  //草稿加载供应商名称
                                        SupplierId=BaseUtil.DecodeKeyAsStr(element.Attributes["Value"].Value);
                                }
                                else if (sheetType == "SI")
                                {
                                    if (tableName == "txt_CustomerId")  //草稿加载客户
                                        customerId = BaseUtil.DecodeKeyAsStr(element.Attributes["Value"].Value);
                                }
                                if (tableName == "DestBranchId")
                                {
                                    DestBranchId = BaseUtil.DecodeKeyAsStr(element.Attributes["Value"].Value);
                                }
                            }
                        }
                        //调入相关使用

                        XmlNodeList nodeList = XmlDoc.DocumentElement.GetElementsByTagName("item");

                        // Rows are numbered from 1 in file order; the SeqNum attribute saved with
                        // them is ignored.
                        int orderNum = 0;
                        foreach (XmlNode element in nodeList)
                        {
                            orderNum++;
                            SheetDetailItem cItem = new SheetDetailItem();
                            cItem.SeqNum = orderNum;
                            // ItemId, ItemBarcode, ItemName, InputNum, RetailPrice, ValuationFlag
                            // and IsFresh are read without null checks, so every item element must
                            // carry them; the attributes read later are optional.
                            cItem.ItemId= element.Attributes["ItemId"].Value;
                            cItem.ItemBarcode = element.Attributes["ItemBarcode"].Value;
                            cItem.ItemName = element.Attributes["ItemName"].Value;
                            // InputNum supplies both the numeric quantity and its text, the text
                            // formatted to three decimals, e.g. "2" becomes "2.000".
                            cItem.ItemQuantity = BaseUtil.VarToFloat(element.Attributes["InputNum"].Value);
                            cItem.InputNum = BaseUtil.VarToFloat(element.Attributes["InputNum"].Value).ToString("f3");
                            cItem.RetailPrice = BaseUtil.VarToFloat(element.Attributes["RetailPrice"].Value);
                            cItem.ItemSize = element.Attributes["ItemSize"] != null ? element.Attributes["ItemSize"].Value : "";
                            cItem.ValuationFlag = element.Attributes["ValuationFlag"].Value;
                            //IsFresh为ture或者false，如果字符串为true则返回1，否则返回0，存储到cItem.IsFresh              
                            cItem.IsFresh = element.Attributes["IsFresh"].Value == "true" ? true : false; ;
                            // Type-specific attributes, required for their types: TR takes the
                            // purchase price from ActualPrice, CG from HidActualPrice, DR reads
                            // the received and return-applied quantities, and SI reads SalesPrice.
                            if (sheetType == "TR")
                            {
                                cItem.PurchasePrice = BaseUtil.VarToFloat(element.Attributes["ActualPrice"].Value);
                            }
                            else if(sheetType=="CG")
                            {
                                cItem.PurchasePrice = BaseUtil.VarToFloat(element.Attributes["HidActualPrice"].Value);
                            }
                            else if (sheetType == "DR")
                            {
                                cItem.ReceiveQty = BaseUtil.VarToFloat(element.Attributes["ReceiveQty"].Value);
                                cItem.ApplyReturnQty = BaseUtil.VarToFloat(element.Attributes["ApplyReturnQty"].Value);
                            }
                            else if (sheetType == "SI")
                            {
                                cItem.SalesPrice = BaseUtil.VarToFloat(element.Attributes["SalesPrice"].Value);
                            }
                            // The row is added before its optional fields are set; the list holds
                            // the same object, so the fields set afterwards still end up in
                            // ItemListAll.
                            SheetAgent.ItemListAll.Add(cItem);

                            if (element.Attributes["Memo"] != null)
                                cItem.Memo = element.Attributes["Memo"].Value;
                            if (element.Attributes["UnitId"] != null)
                                cItem.UnitId = element.Attributes["UnitId"].Value;
                            if (element.Attributes["DeliveryFactor"] != null)
                                cItem.DeliveryFactor = element.Attributes["DeliveryFactor"].Value;
                            // UnitFactor defaults to 1 when absent, so the
                            // quantity-times-UnitFactor figures in NoStockFlag stay equal to the
                            // entered quantity.
                            cItem.UnitFactor = BaseUtil.VarToFloat(element.Attributes["UnitFactor"] == null ? "1" : element.Attributes["UnitFactor"].Value);
                            if (element.Attributes["DeliveryPackages"] != null)
                                cItem.DeliveryPackages = BaseUtil.VarToFloat(element.Attributes["DeliveryPackages"].Value);
                            if (element.Attributes["ZPPrice"] != null)
                                cItem.ZPPrice = BaseUtil.VarToFloat(element.Attributes["ZPPrice"].Value);
                            if (element.Attributes["HidActualPrice"] != null)
                                cItem.HidActualPrice = BaseUtil.VarToFloat(element.Attributes["HidActualPrice"].Value);
                            if (element.Attributes["FreshFlag"] != null)
                                cItem.FreshFlag = BaseUtil.VarToStr(element.Attributes["FreshFlag"].Value);
                        }
                        if (nodeList.Count > 0) SheetAgent.selectSeqNum = 1;
                        //初始化
                        int tempItemNum = 0;
                        //获取的商品列表转换为单据列表项（leftItemList.ItemListPanel.Controls中UserControls.SheetInfo.ItemDetailEntity的属性重新随转换列表项赋值）
                        //控件属性存在的集合ele
                        List<ItemDetailEntity> eleList = leftItemList.ItemListPanel.Controls.Cast<ItemDetailEntity>().ToList();
                        // On CG sheets with HideCostPriceFlag "0" the price column shows the
                        // purchase price instead of the retail price; SI always shows the sales
                        // price whatever this flag says.
                        bool isHidecost = false;
                        if (sheetType == "CG" && User.oper.HideCostPriceFlag == "0") //进货单置蓝色，隐私控制
                        { isHidecost = true; }
                        // The panel holds a set of row controls that must number at least
                        // ShowItemNum. With at least ShowItemNum items only the first ShowItemNum
                        // are shown; otherwise every item fills the top rows. For example, with
                        // ShowItemNum 10, 25 items fill rows 1-10 and 4 items fill rows 1-4; the
                        // first visible row is highlighted.
                        if (ItemListAll.Count >= ShowItemNum)
                        {
                            for (int i = 0; i < SheetAgent.ShowItemNum; i++)
                            {
                                // tempItemNum stays 0, so the shown window always starts at the
                                // first item.
                                SheetDetailItem item = SheetAgent.ItemListAll[tempItemNum + i];
                                eleList[i].SeqNum = item.SeqNum;
                                eleList[i].ItemId = item.ItemId;
                                eleList[i].ItemBarcode = item.ItemBarcode;
                                eleList[i].InputValue = BaseUtil.VarToFloat(item.InputNum).ToString("f3");
                                eleList[i].ItemQuantity = item.ItemQuantity;
                                //普通单据赋值商品零售价(UnitFactor箱装入数量)
                                if (isHidecost) //隐私控制采购单价
                                { eleList[i].RetailPrice = item.PurchasePrice; }
                                else //普通控制零售单价
                                { eleList[i].RetailPrice = item.RetailPrice; }
                                if (SheetAgent.sheetType == "SI")
                                {
                                    eleList[i].RetailPrice = item.SalesPrice;
                                }
                                eleList[i].ItemSize = item.ItemSize;
                                eleList[i].ValuationFlag = item.ValuationFlag;
                                eleList[i].IsFresh = item.IsFresh;
                                eleList[i].ItemName = item.ItemName;
                                eleList[i].Visible = true;
                            }
                            //整理焦点行置选中背景色
                            eleList.First().IsHighLight = true;
                        }
                        else if (ItemListAll.Count > 0)
                        {
                            for (int i = 0; i < ItemListAll.Count; i++)
                            {
                                SheetDetailItem item = SheetAgent.ItemListAll[i];
                                eleList[i].SeqNum = item.SeqNum;
                                eleList[i].ItemId = item.ItemId;
                                eleList[i].ItemBarcode = item.ItemBarcode;
                                eleList[i].InputValue = BaseUtil.VarToFloat(item.InputNum).ToString("f3");
                                eleList[i].ItemQuantity = item.ItemQuantity;
                                //普通单据赋值商品零售价
                                if (isHidecost) //隐私控制采购单价
                                { eleList[i].RetailPrice = item.PurchasePrice; }
                                else //普通控制零售单价
                                { eleList[i].RetailPrice = item.RetailPrice; }
                                if (SheetAgent.sheetType == "SI")
                                {
                                    eleList[i].RetailPrice = item.SalesPrice;
                                }
                                eleList[i].ItemSize = item.ItemSize;
                                eleList[i].ValuationFlag = item.ValuationFlag;
                                eleList[i].IsFresh = item.IsFresh;
                                eleList[i].ItemName = item.ItemName;
                                eleList[i].Visible = true;
                            }
                            //整理焦点行置选中背景色
                            eleList.Where(x => x.Visible).First().IsHighLight = true;
                        }

                    }
                }
                //列表合计值
                leftItemList.SumAmt();
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("加载草稿", "LoadDraft_" + sheetType + "路径：" + DraftfileName, "", ex.Message, ex, "");
                MessageHelper.ShowInfo(ex.Message);
            }
        }

        //载入单据明细信息
        public static void ShowHistorySheet(DataTable dt)
        {
            // Builds one SheetDetailItem per table row, numbered from 1 in row order, and appends
            // it to ItemListAll without clearing the list; InputNum keeps the raw ItemQuantity
            // text.
            int orderNum = 1;
            foreach (DataRow item in dt.Rows)
            {
                SheetDetailItem leftItem = new SheetDetailItem();
                leftItem.SeqNum = orderNum;
                // FlowId, ItemId, ItemBarcode, ItemName, ItemQuantity, RetailPrice, ItemSize and
                // ValuationFlag are read without checking that the columns exist, so the table
                // must contain them.
                leftItem.FlowId = BaseUtil.VarToFloat(item["FlowId"]);
                leftItem.ItemId = BaseUtil.VarToStr(item["ItemId"]);
                leftItem.ItemBarcode = BaseUtil.VarToStr(item["ItemBarcode"]);
                leftItem.ItemName = BaseUtil.VarToStr(item["ItemName"]);
                leftItem.ItemQuantity = BaseUtil.VarToFloat(item["ItemQuantity"]);
                leftItem.InputNum = BaseUtil.VarToStr(item["ItemQuantity"]);
                leftItem.RetailPrice = BaseUtil.VarToFloat(item["RetailPrice"]);
                leftItem.ItemSize = BaseUtil.VarToStr(item["ItemSize"]);
                leftItem.ValuationFlag = BaseUtil.VarToStr(item["ValuationFlag"]);
                // UnitFactor source depends on the sheet type: DR, DI and CT read
                // DeliveryUnitFactor, TB, OO and IO read UnitFactor when that column exists, and
                // other types keep the SheetDetailItem default.
                if (sheetType == "DR" || sheetType == "DI" || sheetType == "CT")
                    leftItem.UnitFactor = BaseUtil.VarToFloat(item["DeliveryUnitFactor"]);
                else if (dt.Columns.Contains("UnitFactor") && new string[] { "TB", "OO", "IO" }.Contains(sheetType))
                    leftItem.UnitFactor = BaseUtil.VarToFloat(item["UnitFactor"]);
                if (dt.Columns.Contains("DeliveryFactor"))
                    leftItem.DeliveryFactor = BaseUtil.VarToStr(item["DeliveryFactor"]);
                if (dt.Columns.Contains("DeliveryPackages"))
                    leftItem.DeliveryPackages = BaseUtil.VarToFloat(item["DeliveryPackages"]);
                // CG rows need ActualPrice, HidActualPrice and FreshFlag columns; SI takes its
                // sales price from ActualPrice.
                if (SheetAgent.sheetType == "CG")
                {
                    leftItem.PurchasePrice = BaseUtil.VarToFloat(item["ActualPrice"]);
                    leftItem.HidActualPrice = BaseUtil.VarToFloat(item["HidActualPrice"]);
                    leftItem.FreshFlag = BaseUtil.VarToStr(item["FreshFlag"]);
                }
                if (SheetAgent.sheetType == "SI")
                {
                    leftItem.SalesPrice = BaseUtil.VarToFloat(item["ActualPrice"]);
                }

                // History rows are never marked fresh, whatever their valuation flag.
                leftItem.IsFresh = false;

                ItemListAll.Add(leftItem);

                orderNum++;
            }
            int tempItemNum_0 = 0;
            //获取的商品列表转换为单据列表项（leftItemList.ItemListPanel.Controls中UserControls.SheetInfo.ItemDetailEntity的属性重新随转换列表项赋值）
            //控件属性存在的集合eleList
            List<ItemDetailEntity> eleList_0 = leftItemList.ItemListPanel.Controls.Cast<ItemDetailEntity>().ToList();
            // Same row windowing as LoadDraft, but the price column always shows RetailPrice, or
            // SalesPrice on SI, with no purchase-price substitution.
            if (ItemListAll.Count >= ShowItemNum)
            {
                for (int i = 0; i < SheetAgent.ShowItemNum; i++)
                {
                    SheetDetailItem item = SheetAgent.ItemListAll[tempItemNum_0 + i];
                    eleList_0[i].SeqNum = item.SeqNum;
                    eleList_0[i].ItemId = item.ItemId;
                    eleList_0[i].ItemBarcode = item.ItemBarcode;
                    eleList_0[i].InputValue = BaseUtil.VarToFloat(item.InputNum).ToString("f3");
                    eleList_0[i].ItemQuantity = item.ItemQuantity;
                    //普通单据赋值商品零售价
                    eleList_0[i].RetailPrice = item.RetailPrice;
                    if (SheetAgent.sheetType == "SI")
                    {
                        eleList_0[i].RetailPrice = item.SalesPrice;
                    } eleList_0[i].ItemSize = item.ItemSize;
                    eleList_0[i].ValuationFlag = item.ValuationFlag;
                    eleList_0[i].IsFresh = item.IsFresh;
                    eleList_0[i].ItemName = item.ItemName;
                    eleList_0[i].Visible = true;
                }
                //整理焦点行置选中背景色
                eleList_0.First().IsHighLight = true;
            }
            else if (ItemListAll.Count > 0)
            {
                for (int i = 0; i < ItemListAll.Count; i++)
                {
                    SheetDetailItem item = SheetAgent.ItemListAll[i];
                    eleList_0[i].SeqNum = item.SeqNum;
                    eleList_0[i].ItemId = item.ItemId;
                    eleList_0[i].ItemBarcode = item.ItemBarcode;
                    eleList_0[i].InputValue = BaseUtil.VarToFloat(item.InputNum).ToString("f3");
                    eleList_0[i].ItemQuantity = item.ItemQuantity;
                    //普通单据赋值商品零售价
                    eleList_0[i].RetailPrice = item.RetailPrice;
                    if (SheetAgent.sheetType == "SI")
                    {
                        eleList_0[i].RetailPrice = item.SalesPrice;
                    }
                    eleList_0[i].ItemSize = item.ItemSize;
                    eleList_0[i].ValuationFlag = item.ValuationFlag;
                    eleList_0[i].IsFresh = item.IsFresh;
                    eleList_0[i].ItemName = item.ItemName;
                    eleList_0[i].Visible = true;
                }
                //整理焦点行置选中背景色
                eleList_0.Where(x => x.Visible).First().IsHighLight = true;
            }
            //列表合计值
            leftItemList.SumAmt();
        }

        //明细保存到草稿的方法
        public static bool CreatXml(List<SheetMasterTable> masterTable, List<SheetDetailItem> itemlist, string DraftfileName)
        {
            // Returns true once the file is saved; any exception is shown to the user and the
            // result stays false.
            bool result=false;
            try
            {
                // The file has a Root element holding masterTable elements with Name and Value
                // attributes, then one item element per row whose text is the item name and whose
                // attributes LoadDraft reads back.
                XElement xEleRoot = new XElement("Root");
                
                foreach (SheetMasterTable masterTableEntity in masterTable)
                {
                    xEleRoot.Add(new XElement("masterTable", "",
                    new XAttribute("Name", masterTableEntity.ControlName),
                    new XAttribute("Value", masterTableEntity.ControlValue)));
                }

                foreach (SheetDetailItem addItem in itemlist)
                {
                    // ActualPrice attribute: on CG it is the purchase price when HideCostPriceFlag
                    // is "0" and the retail price otherwise, on TR the purchase price, and 0 for
                    // every other type.
                    double actualCost = 0;
                    if (sheetType == "CG") //进货单根据是否打开单价保密开关来确定行实际成本
                    {
                        if (User.oper.HideCostPriceFlag == "0")
                        { actualCost = addItem.PurchasePrice; }
                        else
                        { actualCost = addItem.RetailPrice; }
                    }
                    if (sheetType == "TR")
                    {
                        actualCost = addItem.PurchasePrice;
                    }
                    // A null or empty memo is written as an empty string.
                    string memo = "";
                    if (!string.IsNullOrEmpty(addItem.Memo))
                    {
                        memo = addItem.Memo;
                    }
                    // SI rows carry SalesPrice but no purchase fields; CG rows add HidActualPrice,
                    // which LoadDraft uses as the CG purchase price.
                    if (sheetType == "SI")
                    {
                        xEleRoot.Add(new XElement("item", addItem.ItemName
                            , new XAttribute("SeqNum", addItem.SeqNum)
                            , new XAttribute("ItemId", addItem.ItemId)
                            , new XAttribute("InputNum", addItem.InputNum)
                            , new XAttribute("ItemBarcode", addItem.ItemBarcode)
                            , new XAttribute("ItemName", addItem.ItemName)
                            , new XAttribute("RetailPrice", addItem.RetailPrice)
                             , new XAttribute("ItemSize", addItem.ItemSize)
                             , new XAttribute("IsFresh", addItem.IsFresh)
                             , new XAttribute("ValuationFlag", addItem.ValuationFlag)
                             , new XAttribute("Memo", memo)
                             , new XAttribute("UnitFactor", addItem.UnitFactor)
                             , new XAttribute("UnitId", addItem.UnitId)
                             , new XAttribute("SalesPrice", addItem.SalesPrice)
                         ));
                    }
                    else if (sheetType == "CG")
                    {
                        xEleRoot.Add(new XElement("item", addItem.ItemName
                          , new XAttribute("SeqNum", addItem.SeqNum)
                          , new XAttribute("ItemId", addItem.ItemId)
                          , new XAttribute("InputNum", addItem.InputNum)
                          , new XAttribute("ItemBarcode", addItem.ItemBarcode)
                          , new XAttribute("ItemName", addItem.ItemName)
                          , new XAttribute("RetailPrice", addItem.RetailPrice)
                          , new XAttribute("PurchasePrice", addItem.PurchasePrice)
                          , new XAttribute("ActualPrice", actualCost)
                          , new XAttribute("ItemSize", addItem.ItemSize)
                          , new XAttribute("IsFresh", addItem.IsFresh)
                          , new XAttribute("ValuationFlag", addItem.ValuationFlag)
                          , new XAttribute("Memo", memo)
                          , new XAttribute("Flag", addItem.Flag)
                          , new XAttribute("UnitFactor", addItem.UnitFactor)
                          , new XAttribute("HidActualPrice", addItem.HidActualPrice)
                          , new XAttribute("DeliveryFactor", BaseUtil.VarToStr(addItem.DeliveryFactor))
                          , new XAttribute("ReceiveQty", addItem.ReceiveQty)
                          , new XAttribute("ApplyReturnQty", addItem.ApplyReturnQty)
                          , new XAttribute("DeliveryPackages", BaseUtil.VarToFloat(addItem.DeliveryPackages))
                          , new XAttribute("UnitId", BaseUtil.VarToStr(addItem.UnitId))
                         ));
                    }
                    else
                    {
                        // Other types write ActualPrice, where LoadDraft reads the TR purchase
                        // price, plus ReceiveQty and ApplyReturnQty for DR, but no HidActualPrice.
                        xEleRoot.Add(new XElement("item", addItem.ItemName
                           , new XAttribute("SeqNum", addItem.SeqNum)
                           , new XAttribute("ItemId", addItem.ItemId)
                           , new XAttribute("InputNum", addItem.InputNum)
                           , new XAttribute("ItemBarcode", addItem.ItemBarcode)
                           , new XAttribute("ItemName", addItem.ItemName)
                           , new XAttribute("RetailPrice", addItem.RetailPrice)
                           , new XAttribute("PurchasePrice", addItem.PurchasePrice)
                           , new XAttribute("ActualPrice", actualCost)
                           , new XAttribute("ItemSize", addItem.ItemSize)
                           , new XAttribute("IsFresh", addItem.IsFresh)
                           , new XAttribute("ValuationFlag", addItem.ValuationFlag)
                           , new XAttribute("Memo", memo)
                           , new XAttribute("Flag", addItem.Flag)
                           , new XAttribute("UnitFactor", addItem.UnitFactor)
                           , new XAttribute("DeliveryFactor", BaseUtil.VarToStr(addItem.DeliveryFactor))
                           , new XAttribute("ReceiveQty", addItem.ReceiveQty)
                           , new XAttribute("ApplyReturnQty", addItem.ApplyReturnQty)
                           , new XAttribute("DeliveryPackages", BaseUtil.VarToFloat(addItem.DeliveryPackages))
                           , new XAttribute("UnitId", BaseUtil.VarToStr(addItem.UnitId))
                         ));
                    }
                }
                // The path is xmlDirPath plus the name without its leading backslashes;
                // XElement.Save replaces an existing file, and the folder must already exist,
                // which SaveDraft ensures before calling.
                xEleRoot.Save(Path.Combine(xmlDirPath, DraftfileName.TrimStart('\\')));//存储草稿路径
                Share.Log("创建草稿："+Path.Combine(xmlDirPath, DraftfileName.TrimStart('\\')));
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                MessageHelper.ShowInfo(ex.Message);
            }
            return result;
        }
        //把商品列表保存为xml文件
        public static void SaveSheetDraft(DataTable dt, string DraftfileName2,string sheetName="")
        {
            //是否启用生鲜商品散称转为计数单价商品数量重置0
            string Delivery_UseOldOrder_FreshNumber = BufferList.GetSysSettingById("Delivery_UseOldOrder_FreshNumber").Value;
            // SheetTypeArr is compared with the static sheetType, while sheetArr is compared with
            // the sheetName argument.
            string[] SheetTypeArr = new string[]{"DI","DR"};
            string[] sheetArr = new string[] { "EnquiryRequest", "DeliveryReturning", "DeliveryReceiving" };
            //生成目录            
            int indexMarker = Path.Combine(xmlDirPath, DraftfileName2.TrimStart('\\')).LastIndexOf(Path.DirectorySeparatorChar);  //获取最后一个斜杠index
            // The folder is everything before the last separator of the combined path; for example
            // the name "\YH\a.xml" gives xmlDirPath\YH. It is created when missing so that the
            // saves below can write.
            string dirPath = Path.Combine(xmlDirPath, DraftfileName2.TrimStart('\\')).Substring(0, indexMarker); //截取没有文件名的路径(保存草稿)

            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }
            //操作xml的方法
            XElement xEleRoot = new XElement("Root");
            // Each branch adds its row and then saves the whole document again, so after the last
            // row the file holds every row; an empty table saves no file.
            foreach (DataRow item in dt.Rows)
            {
                // For sheetName GC or DS, optional columns are read only when present and
                // otherwise written as empty text, 0, or FreshFlag "0"; SeqNum comes from column 0
                // and IsFresh is always "false".
                if (sheetName == "GC" || sheetName == "DS") //加载散装商品
                {
                    string deliveryFactor = "";
                    string deliveryPackages = "";
                    double ZPPriceAmt = 0;
                    double hidActualPrice = 0;
                    string freshFlag = "0";
                    string Size = "";
                    if (dt.Columns.Contains("DeliveryFactor"))
                        deliveryFactor = BaseUtil.VarToStr(item["DeliveryFactor"]);
                    if (dt.Columns.Contains("DeliveryPackages"))
                        deliveryPackages = BaseUtil.VarToStr(item["DeliveryPackages"]);
                    if (dt.Columns.Contains("ZPPrice"))
                        ZPPriceAmt = BaseUtil.VarToFloat(item["ZPPrice"]);
                    if (dt.Columns.Contains("HidActualPrice"))
                        hidActualPrice = BaseUtil.VarToFloat(item["HidActualPrice"]);
                    if (dt.Columns.Contains("FreshFlag"))
                        freshFlag = BaseUtil.VarToStr(item["FreshFlag"]);
                    if (dt.Columns.Contains("Size"))
                        Size = BaseUtil.VarToStr(item["Size"]);
                    // Column 0 must convert to an integer, and the ItemName, ItemId, Qty, Barcode,
                    // RetailPrice, ValuationFlag, UnitFactor and ActualPrice columns must exist.
                    xEleRoot.Add(new XElement("item", item["ItemName"].ToString().Trim()
                        , new XAttribute("SeqNum", Convert.ToInt32(item[0]))  //orderNum.tostr
                        , new XAttribute("ItemId", item["ItemId"].ToString().Trim())  //tiemid
                        , new XAttribute("InputNum", item["Qty"].ToString().Trim())  //数量掉tostr
                        , new XAttribute("ItemBarcode", item["Barcode"].ToString().Trim())
                        , new XAttribute("ItemName", item["ItemName"].ToString().Trim())//商品名掉tostr
                        , new XAttribute("RetailPrice", item["RetailPrice"].ToString().Trim())//tostr
                          , new XAttribute("ItemSize", Size.Trim())
                          , new XAttribute("IsFresh", "false")
                          , new XAttribute("ValuationFlag", item["ValuationFlag"].ToString().Trim())
                          , new XAttribute("UnitFactor", item["UnitFactor"].ToString().Trim())
                          , new XAttribute("DeliveryFactor", deliveryFactor)
                          , new XAttribute("ActualPrice", item["ActualPrice"].ToString().Trim())
                          , new XAttribute("DeliveryPackages", deliveryPackages)
                          , new XAttribute("ZPPrice", ZPPriceAmt)
                          , new XAttribute("HidActualPrice", hidActualPrice)
                          , new XAttribute("FreshFlag", freshFlag)
                         ));
                    xEleRoot.Save(Path.Combine(xmlDirPath, DraftfileName2.TrimStart('\\')));
                }
                else if (sheetName == "DR")
                {
                    // DR reads ReceiveQty and ApplyReturnQty directly, so the table must have
                    // them; ItemSize is filled from UnitFactor.
                    string ReceiveQty = item["ReceiveQty"].ToString();
                    string ApplyReturnQty = item["ApplyReturnQty"].ToString();
                    string deliveryFactor = "";
                    string deliveryPackages = "";
                    if(dt.Columns.Contains("DeliveryFactor"))
                        deliveryFactor = BaseUtil.VarToStr(item["DeliveryFactor"]);
                    if (dt.Columns.Contains("DeliveryPackages"))
                        deliveryPackages = BaseUtil.VarToStr(item["DeliveryPackages"]);

                     xEleRoot.Add(new XElement("item", item["ItemName"].ToString().Trim()
                       , new XAttribute("SeqNum", Convert.ToInt32(item[0]))  //orderNum.tostr
                       , new XAttribute("ItemId", item["ItemId"].ToString().Trim())  //tiemid
                       , new XAttribute("InputNum", item["Qty"].ToString().Trim())  //数量掉tostr
                       , new XAttribute("ItemBarcode", item["Barcode"].ToString().Trim())
                       , new XAttribute("ItemName", item["ItemName"].ToString().Trim())//商品名掉tostr
                       , new XAttribute("RetailPrice", item["RetailPrice"].ToString().Trim())//tostr
                         , new XAttribute("ItemSize", item["UnitFactor"].ToString().Trim())
                         , new XAttribute("IsFresh", "false")
                         , new XAttribute("ValuationFlag", item["ValuationFlag"].ToString().Trim())
                         , new XAttribute("UnitFactor", item["UnitFactor"].ToString().Trim())
                         , new XAttribute("DeliveryFactor", deliveryFactor)
                         , new XAttribute("DeliveryPackages", deliveryPackages)
                         , new XAttribute("ActualPrice", item["ActualPrice"].ToString().Trim())
                         , new XAttribute("ReceiveQty", ReceiveQty)
                         , new XAttribute("ApplyReturnQty", ApplyReturnQty)
                        ));

                     xEleRoot.Save(Path.Combine(xmlDirPath, DraftfileName2.TrimStart('\\')));
                }
                else if (sheetName == "TB" || sheetName == "TR")
                {
                    // TB and TR write UnitId and ActualPrice and also put UnitFactor into
                    // ItemSize; DeliveryFactor is written empty when that column is absent.
                    string deliveryFactor = "";
                    if (dt.Columns.Contains("DeliveryFactor"))
                        deliveryFactor = BaseUtil.VarToStr(item["DeliveryFactor"]);
                    xEleRoot.Add(new XElement("item", item["ItemName"].ToString().Trim()
                       , new XAttribute("SeqNum", Convert.ToInt32(item[0]))  //orderNum.tostr
                       , new XAttribute("ItemId", item["ItemId"].ToString().Trim())  //tiemid
                       , new XAttribute("IsFresh", "false")
                       , new XAttribute("ValuationFlag", item["ValuationFlag"].ToString().Trim())
                        , new XAttribute("InputNum", item["Qty"].ToString().Trim())  //数量掉tostr
                       , new XAttribute("ItemBarcode", item["Barcode"].ToString().Trim())
                       , new XAttribute("ItemName", item["ItemName"].ToString().Trim())//商品名掉tostr
                       , new XAttribute("RetailPrice", item["RetailPrice"].ToString().Trim())//tostr
                         , new XAttribute("ItemSize", item["UnitFactor"].ToString().Trim())
                         , new XAttribute("UnitFactor", item["UnitFactor"].ToString().Trim())
                         , new XAttribute("DeliveryFactor", deliveryFactor)
                         , new XAttribute("UnitId", item["UnitId"].ToString().Trim())
                         , new XAttribute("ActualPrice", item["ActualPrice"].ToString().Trim())
                        ));
                    xEleRoot.Save(Path.Combine(xmlDirPath, DraftfileName2.TrimStart('\\')));
                }
                else if(sheetName == "SalesTicketInfo")
                {
                    // SalesTicketInfo copies IsFresh, ItemSize and UnitId from the row and stores
                    // ActualPrice as SalesPrice, the attribute LoadDraft reads for SI.
                    xEleRoot.Add(new XElement("item", item["ItemName"].ToString().Trim()
                       , new XAttribute("SeqNum", Convert.ToInt32(item[0]))  //orderNum.tostr
                       , new XAttribute("ItemId", item["ItemId"].ToString().Trim())  //tiemid
                       , new XAttribute("InputNum", item["Qty"].ToString().Trim())  //数量掉tostr
                       , new XAttribute("ItemBarcode", item["Barcode"].ToString().Trim())
                       , new XAttribute("ItemName", item["ItemName"].ToString().Trim())//商品名掉tostr
                       , new XAttribute("RetailPrice", item["RetailPrice"].ToString().Trim())//tostr
                       , new XAttribute("IsFresh", item["IsFresh"].ToString().Trim())
                       , new XAttribute("ValuationFlag", item["ValuationFlag"].ToString().Trim())
                       , new XAttribute("ItemSize", item["ItemSize"].ToString().Trim())
                       , new XAttribute("UnitFactor", item["UnitFactor"].ToString().Trim())
                       , new XAttribute("UnitId", item["UnitId"].ToString().Trim())
                       , new XAttribute("SalesPrice", item["ActualPrice"].ToString().Trim())
                        ));
                    xEleRoot.Save(Path.Combine(xmlDirPath, DraftfileName2.TrimStart('\\')));
                }
                else 
                {
                    // Any other sheetName is read by position: column 0 is the sequence, column 1
                    // the item id and column 2 the quantity; name, barcode, size and price come
                    // from the local item lookup.
                    Item itemInfo = ItemFactory.CreateDecodeItem(item[1].ToString().Trim(), false).GetItemInfo(true, true);
                    // When Delivery_UseOldOrder_FreshNumber is "1" on DI or DR sheets, an item
                    // whose ValuationFlag is not "0" gets quantity 0 written into the caller's row
                    // itself, before that quantity is read below.
                    if (itemInfo!=null&&Delivery_UseOldOrder_FreshNumber=="1" && itemInfo.ValuationFlag != "0" && SheetTypeArr.Contains(sheetType))
                    {
                        item[2] = 0;
                    }
                    if (itemInfo == null) //本地商品库不存在时
                    {
                        // An item not found locally is fetched from the server as JSON through an
                        // encrypted query on the item table by id, with quotes in the id doubled,
                        // and is mapped to an Item; ValuationFlag "1" or "2" counts as fresh.
                        List<ItemEntity> itemEntityList = JsonConvert.DeserializeObject<List<ItemEntity>>(new ItemClient().GetFirstTranToJson(new GetFirstTranToJsonRequest()
                        {
                            Sql = StreamUtil.Encrypt("select Name,case when size is null then '' else size end as size,ValuationFlag,RetailPrice,BarCode from item where id='" + item[1].ToString().Trim().Replace("'", "''") + "'", "ENCRYPT_KEY_PLACEHOLDER"),
                        }));//获取主库返回数据
                        itemInfo = itemEntityList.Select(a => new Item
                        {
                            ItemName = a.Name
                        ,
                            ItemSize = a.Size
                        ,
                            IsFresh = a.ValuationFlag == "1" || a.ValuationFlag == "2"
                        ,
                            ValuationFlag = a.ValuationFlag
                        ,
                            RetailPrice = a.RetailPrice
                        ,
                            BarCode = a.Barcode
                        }).FirstOrDefault();
                        // For the three sheet names in sheetArr the row's RetailPrice column wins
                        // when present; TR, matched on sheetType rather than sheetName, adds
                        // ActualPrice from the row; the rest use the item's retail price.
                        if (sheetArr.Contains(sheetName))
                        {
                            xEleRoot.Add(new XElement("item", itemInfo.ItemName
                            , new XAttribute("SeqNum", Convert.ToInt32(item[0]))  //orderNum.tostr
                            , new XAttribute("ItemId", item[1].ToString().Trim())
                            , new XAttribute("InputNum", item[2].ToString().Trim())  //数量掉tostr
                            , new XAttribute("ItemBarcode", itemInfo.BarCode)
                            , new XAttribute("ItemName", itemInfo.ItemName)//商品名掉tostr
                            , new XAttribute("RetailPrice", dt.Columns.Contains("RetailPrice") && item["RetailPrice"] != null ? BaseUtil.VarToFloat(item["RetailPrice"]) : itemInfo.RetailPrice)//dt没有RetailPrice字段，则itemInfo.RetailPrice
                            , new XAttribute("ItemSize", itemInfo.ItemSize)
                            , new XAttribute("IsFresh", itemInfo.IsFresh)
                            , new XAttribute("ValuationFlag", itemInfo.ValuationFlag)
                            ));
                        }
                        else if (sheetType == "TR")
                        {
                            xEleRoot.Add(new XElement("item", itemInfo.ItemName
                               , new XAttribute("SeqNum", Convert.ToInt32(item[0]))  //orderNum.tostr
                               , new XAttribute("ItemId", item[1].ToString().Trim())
                               , new XAttribute("InputNum", item[2].ToString().Trim())  //数量掉tostr
                               , new XAttribute("ItemBarcode", itemInfo.BarCode)
                               , new XAttribute("ItemName", itemInfo.ItemName)//商品名掉tostr
                               , new XAttribute("RetailPrice", itemInfo.RetailPrice)
                               , new XAttribute("ActualPrice", BaseUtil.VarToFloat(item["ActualPrice"]))
                               , new XAttribute("ItemSize", itemInfo.ItemSize)
                               , new XAttribute("IsFresh", itemInfo.IsFresh)
                               , new XAttribute("ValuationFlag", itemInfo.ValuationFlag)
                               ));
                        }
                        else
                        {
                            xEleRoot.Add(new XElement("item", itemInfo.ItemName
                                 , new XAttribute("SeqNum", Convert.ToInt32(item[0]))  //orderNum.tostr
                                 , new XAttribute("ItemId", item[1].ToString().Trim())
                                 , new XAttribute("InputNum", item[2].ToString().Trim())  //数量掉tostr
                                 , new XAttribute("ItemBarcode", itemInfo.BarCode)
                                 , new XAttribute("ItemName", itemInfo.ItemName)//商品名掉tostr
                                 , new XAttribute("RetailPrice", itemInfo.RetailPrice)//tostr
                                 , new XAttribute("ItemSize", itemInfo.ItemSize)
                                 , new XAttribute("IsFresh", itemInfo.IsFresh)
                                 , new XAttribute("ValuationFlag", itemInfo.ValuationFlag)
                                 ));
                        }
                        xEleRoot.Save(Path.Combine(xmlDirPath, DraftfileName2.TrimStart('\\')));
                    }
                    else
                    {
                        // Same three layouts as for items fetched from the server, here filled
                        // from the local item data.
                        if (sheetArr.Contains(sheetName))
                        {
                            xEleRoot.Add(new XElement("item", itemInfo.ItemName
                              , new XAttribute("SeqNum", Convert.ToInt32(item[0]))  //orderNum.tostr
                              , new XAttribute("ItemId", item[1].ToString().Trim())  //tiemid
                              , new XAttribute("InputNum", item[2].ToString().Trim())  //数量掉tostr
                              , new XAttribute("ItemBarcode", itemInfo.BarCode)
                              , new XAttribute("ItemName", itemInfo.ItemName)//商品名掉tostr
                              , new XAttribute("RetailPrice", dt.Columns.Contains("RetailPrice") && item["RetailPrice"] != null ? BaseUtil.VarToFloat(item["RetailPrice"]) : itemInfo.RetailPrice)//tostr
                              , new XAttribute("ItemSize", itemInfo.ItemSize)
                              , new XAttribute("IsFresh", itemInfo.IsFresh)
                              , new XAttribute("ValuationFlag", itemInfo.ValuationFlag)
                             ));
                        }
                        else if (sheetType == "TR")
                        {
                            xEleRoot.Add(new XElement("item", itemInfo.ItemName
                             , new XAttribute("SeqNum", Convert.ToInt32(item[0]))  //orderNum.tostr
                             , new XAttribute("ItemId", item[1].ToString().Trim())  //tiemid
                             , new XAttribute("InputNum", item[2].ToString().Trim())  //数量掉tostr
                             , new XAttribute("ItemBarcode", itemInfo.BarCode)
                             , new XAttribute("ItemName", itemInfo.ItemName)//商品名掉tostr
                             , new XAttribute("RetailPrice", itemInfo.RetailPrice)//tostr
                             , new XAttribute("ActualPrice", BaseUtil.VarToFloat(item["ActualPrice"]))
                             , new XAttribute("ItemSize", itemInfo.ItemSize)
                             , new XAttribute("IsFresh", itemInfo.IsFresh)
                             , new XAttribute("ValuationFlag", itemInfo.ValuationFlag)
                            ));
                        }
                        else
                        {
                            xEleRoot.Add(new XElement("item", itemInfo.ItemName
                              , new XAttribute("SeqNum", Convert.ToInt32(item[0]))  //orderNum.tostr
                              , new XAttribute("ItemId", item[1].ToString().Trim())  //tiemid
                              , new XAttribute("InputNum", item[2].ToString().Trim())  //数量掉tostr
                              , new XAttribute("ItemBarcode", itemInfo.BarCode)
                              , new XAttribute("ItemName", itemInfo.ItemName)//商品名掉tostr
                              , new XAttribute("RetailPrice", itemInfo.RetailPrice)//tostr
                              , new XAttribute("ItemSize", itemInfo.ItemSize)
                              , new XAttribute("IsFresh", itemInfo.IsFresh)
                              , new XAttribute("ValuationFlag", itemInfo.ValuationFlag)
                             ));
                        }
                        xEleRoot.Save(Path.Combine(xmlDirPath, DraftfileName2.TrimStart('\\')));//存储草稿路径
                    }
                }
            }
        }

        //保存草稿（离开时已修改的草稿先询问是否保存）
        public static void SaveDraft(List<SheetMasterTable> masterTableList, string DraftfileName)
        {
            // When isLeave is set, an unmodified draft is not saved at all, and a modified one is
            // saved unless the user answers No, which deletes the existing draft file instead;
            // outside leave mode it saves without asking.
            try
            {
                //主界面离开时，子界面草稿需要保存
                if (SheetAgent.isLeave)

                {
                    if (isUpdateDraft)  //草稿界面已修改
                    {
                        if (MessageHelper.ShowYesNo("是否保存为草稿") == DialogResult.No)  //离开时的草稿独立处理
                        {
                            ClearFile(DraftfileName);
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                Share.Log("进入保存草稿_" + SheetAgent.sheetType);
                 string warningMsg = string.Empty;
                //从BufferList.GetSysSettingById("Delivery_EnquiryTemplate_Flag").value属性读取设置值（收货分店要货创建，使用需要更换法人名下共用）

                    DataTable dt=new DataTable();
                    // Any setting value other than "0" turns the enquiry template on; with it on,
                    // VersionType "E" and a YH sheet, template rows are loaded for the branch and
                    // masterTableList[1]'s value, so the header list needs at least two entries.
                    bool enquiryTemplateFlag=BufferList.GetSysSettingById("Delivery_EnquiryTemplate_Flag").Value=="0"?false:true;
                    if (enquiryTemplateFlag&&_SysSetting.VersionType=="E" && SheetAgent.sheetType == "YH")
                        dt = new EnquiryTemplateBLL().GetList(User.posBranchId, masterTableList[1].ControlValue, _SysSetting.Managescope); //等于物流id，要货门店id保存在其他字段
                List<SheetDetailItem> itemlist = new List<SheetDetailItem>();

                // Rows whose quantity falls outside the template's MinActualQty-MaxActualQty range
                // are collected into warningMsg and left out of the save list; for example min 5,
                // max 20 and quantity 25 gives one warning.
                if (ItemListAll.Count > 0)
                {   //草稿产品要货数量判断，一但登陆重新读取的时候进行判断
                    foreach (var item in SheetAgent.ItemListAll)
                    {
                    #region ---检查单据要货数量---
                    if (enquiryTemplateFlag && _SysSetting.VersionType == "E" && SheetAgent.sheetType == "YH" && dt != null && dt.Rows.Count > 0)
                    {
                        // Each item on the sheet is expected to have a row in the template table,
                        // matched by ItemId.
                        DataRow drs = dt.AsEnumerable().Where(dr => BaseUtil.VarToStr(dr["ItemId"]) == item.ItemId).FirstOrDefault();
                        double MinActualQty =BaseUtil.VarToFloat(drs["MinActualQty"]);
                        double MaxActualQty = BaseUtil.VarToFloat(drs["MaxActualQty"]);
                        if (item.ItemQuantity < MinActualQty || item.ItemQuantity > MaxActualQty)
                        {
                            warningMsg += string.Format("{0}的要货数量范围为{1}-{2}；", item.ItemName,MinActualQty,MaxActualQty);
                         continue;
                        }
                    }
                    #endregion
                    itemlist.Add(item);
                    }
                    
                }
                // Any range warning blocks the whole save: the messages are shown and no file is
                // written.
                if (enquiryTemplateFlag&&_SysSetting.VersionType == "E" && SheetAgent.sheetType == "YH" && !string.IsNullOrWhiteSpace(warningMsg))
                {
                    MessageHelper.ShowInfo( warningMsg);
                    return;
                }
                //生成目录
                int indexMarker = Path.Combine(xmlDirPath, DraftfileName.TrimStart('\\')).LastIndexOf(Path.DirectorySeparatorChar);  //获取最后一个斜杠index
                // Same folder derivation as SaveSheetDraft, so CreatXml can write into a subfolder
                // of xmlDirPath.
                string dirPath = Path.Combine(xmlDirPath, DraftfileName.TrimStart('\\')).Substring(0, indexMarker); //截取没有文件名的路径

                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }
                //生成草稿文件
                if (CreatXml(masterTableList, itemlist, DraftfileName))
                {
                    MessageHelper.ShowInfo("草稿保存成功");
                    // Cleared only when the write succeeds, so a failed write keeps the screen
                    // marked as modified.
                    isUpdateDraft = false;  //草稿界面已保存，无修改
                }
            }

            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("保存草稿", "SaveDraft_" + sheetType, "", ex.Message, ex, "");
                MessageHelper.ShowInfo(ex.Message);
            }
        }
        //清除单据子界面内存及控件残留值
        public static void ClearControls()
        {
            // Resets the list control first, then empties the data list; no draft file is deleted
            // and header ids such as SupplierId or customerId are left as they are.
            Share.Log("清空列表控件_" + SheetAgent.sheetType);
            //重置ltable和itemListAll,初始化子界面属性
            leftItemList.ReInitItemList();
            //清空内存中页面属性值
            SheetAgent.ItemListAll.Clear();

            
        }

        //删除草稿文件
        /// <summary>
        /// 草稿文件是否存在
        /// </summary>
        public static bool CheckExistsDraft(string DraftfileName)
        {
            // Uses the same xmlDirPath-plus-trimmed-name path as CreatXml and ClearFile.
            return File.Exists(Path.Combine(xmlDirPath, DraftfileName.TrimStart('\\')));
        }

        /// <summary>
        /// 交给门店服务（IShopWCFService）保存的单据明细：数量取录入数量，金额为零售价×数量
        /// </summary>
        public static List<ElleRio.Sheet.SheetDetail> GetDetail()
        {
            // Quantity is the parsed InputNum text rather than ItemQuantity, and the line amount
            // is retail price times that quantity rounded to 2 places, e.g. 1.25 at 3.99 gives
            // 4.99; Sequence is SeqNum as text.
            List<ElleRio.Sheet.SheetDetail> details = new List<ElleRio.Sheet.SheetDetail>();
            foreach (SheetDetailItem item in ItemListAll)
            {
                ElleRio.Sheet.SheetDetail detail = new ElleRio.Sheet.SheetDetail();
                detail.ItemId = item.ItemId;
                detail.ItemName = item.ItemName;
                detail.Barcode = item.ItemBarcode;
                detail.ItemQty = BaseUtil.VarToFloat(item.InputNum);
                detail.UnitFactor = item.UnitFactor;
                detail.RetailPrice = item.RetailPrice;
                detail.RetailSubAmt = Math.Round(item.RetailPrice * detail.ItemQty, 2);
                detail.Sequence = BaseUtil.VarToStr(item.SeqNum);
                detail.Memo = item.Memo;
                details.Add(detail);
            }
            return details;
        }

        /// <summary>
        /// 单据保存后自动打印（设置 SheetAutoPrint 为 "1" 时）：通用单据格式，表头取 headers 的第一项
        /// </summary>
        public static void AutoPrint(string title, string sheetId, List<ElleRio.Sheet.SheetDetail> details, Dictionary<string, string> headers)
        {
            // Printing happens only when SheetAutoPrint, trimmed, is "1"; any other value returns
            // at once.
            if (BufferList.GetSysSettingById("SheetAutoPrint").Value.Trim() != "1")
            {
                return;
            }
            // Only id, name, barcode, quantity, price and memo are copied into the print rows.
            List<SheetDetail> printList = details.Select(d => new SheetDetail
            {
                ItemId = d.ItemId,
                ItemName = d.ItemName,
                Barcode = d.Barcode,
                ItemQty = d.ItemQty,
                RetailPrice = d.RetailPrice,
                Memo = d.Memo
            }).ToList();
            // Only the first header entry is printed; a null or empty dictionary gives a default
            // pair whose null Key and Value are printed as empty text.
            KeyValuePair<string, string> header = headers == null ? new KeyValuePair<string, string>() : headers.FirstOrDefault();
            VELTELIX.print.PosPrint print = new VELTELIX.print.PosPrint();
            print.WriteCommonSheet(title, sheetId, header.Key ?? "", header.Value ?? "", printList);
            // The sheet is written into the print object first, and only then is the print
            // executed; the empty string and the two true flags are passed as they stand.
            VELTELIX.print.FactoryPrint.GetPrintObj("").ExecPrint(true, true);
        }

        /// <summary>
        /// Logs the name, then deletes the draft at xmlDirPath plus the name without leading
        /// backslashes; a missing file is left alone.
        /// </summary>
        public static void ClearFile(string DraftfileName)
        {

            Share.Log("删除草稿_" + DraftfileName);
            FileInfo file = new FileInfo(Path.Combine(xmlDirPath, DraftfileName.TrimStart('\\')));
            if (file.Exists)
            {
                file.Delete();
            }
           
        }
        /// <summary>
        /// 单据检验
        /// </summary>
        /// <returns></returns>
        public static bool Validation(bool isCheckInternet = true)
        {
            // Passing isCheckInternet false lets an offline save pass this check; an empty list
            // always fails.
            if (isCheckInternet && !MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网不可以保存并审核");
                return false;
            }
            if (ItemListAll.Count < 1)
            {
                MessageHelper.ShowInfo("没有商品信息");
                return false;

            }
            StringBuilder sb = new StringBuilder();
            //检查商品数量为空商品
            List<SheetDetailItem> emList = ItemListAll.Where(x => x.InputNum==""||BaseUtil.VarToDecimal(x.InputNum) == 0 || x.ItemQuantity>9999 || x.PurchasePrice>99999).ToList();
            // Candidates are rows with empty or zero InputNum, ItemQuantity over 9999 or
            // PurchasePrice over 99999; each one is tested in order and the first failing row
            // stops the check with its message.
            if (emList.Count()>0)
            {
                //检验保存单据流水信息
                foreach (SheetDetailItem item in emList)
                {
                    if (item.InputNum == "" )
                    {
                        sb.AppendLine("条码为[" + item.ItemBarcode + "]的商品数量为空");
                        MessageHelper.ShowInfo(sb.ToString());
                        return false;
                    }
                    else if (SheetAgent.sheetType != "PQ" && SheetAgent.sheetType != "PD" && SheetAgent.sheetType != "CQ" && SheetAgent.sheetType != "YH" && "TR" != SheetAgent.sheetType && BaseUtil.VarToDecimal(item.InputNum) == 0)
                    {
                        // Zero quantities are allowed on PQ, PD, CQ, YH and TR sheets, so a zero
                        // row on those types passes unless another limit applies.
                        sb.AppendLine("条码为[" + item.ItemBarcode + "]的商品数量为0");
                        MessageHelper.ShowInfo(sb.ToString());
                        return false;
                    }
                    else if (item.ItemQuantity > 9999)
                    {
                        sb.AppendLine("条码为[" + item.ItemBarcode + "]的商品数量大于9999");
                        MessageHelper.ShowInfo(sb.ToString());
                        return false;
                    }
                    else if (SheetAgent.sheetType == "CG" && item.PurchasePrice > 99999)
                    {
                        // The price limit applies only to CG, so a high purchase price on another
                        // sheet type passes.
                        sb.AppendLine("条码为[" + item.ItemBarcode + "]的商品价格大于99999");
                        MessageHelper.ShowInfo(sb.ToString());
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 判断数字是否为整数或小数
        /// </summary>
        /// <param name="txt"></param>
        /// <returns></returns>
        public static bool CheckFloat(string txt)
        {
            // Returns true only when the part after the first dot converts to a non-zero number:
            // "2.50" gives true, while "2.0" and "2" give false.
            string[] stitem = txt.Split('.');
            if (stitem.Length > 1)
            {
                if (BaseUtil.VarToFloat(stitem[1]) != 0)
                {
                    return true;  //自定义包装商品检查2016-05-12
                }
            }
            return false;
        }



        /// <summary>
        /// 秤商品按重量计费
        /// </summary>
        public static double GetWeight(Item itemObj)
        {
            double weight = 0; //计费数值

            // Multi-package items count as one unit without touching the scale.
            if (itemObj.IsItemBarcodeUnit)
                return 1;
            string price = itemObj.RetailPrice.ToString();

            // -100 marks "no reading": when nothing overwrites w, the result below becomes 1.
            decimal w = new decimal(-100);
            decimal amt = 0;
            string error = string.Empty;
            string[] prices = new string[] { price };
            string weightScaleType = SheetAgent.weighScaleType;
            // For any configured scale the unit price is sent first; indicator types then read
            // weight and amount back. Errors here, including a returned error text, are only
            // logged, leaving w at -100.
            if (weightScaleType != null && weightScaleType.Trim() != "0")
            {
                try
                {
                    weightCalculateFactory.SendPriceCommandToScale(weightScaleType, price);  //发送命令到电子秤，设置计价单价commandFormFactory（电子秤类型，单价）
                    if (listWeightScaleType.Contains(weightScaleType))
                    {
                        weightCalculateFactory.GetWeightFromScale(weightScaleType, MainMenuForm.ScaleSettingParams, prices, ref w, ref amt, ref error);
                        if (!string.IsNullOrEmpty(error))
                            throw new Exception(error);
                    }
                }
                catch (Exception ex)
                {
                    Share.Log("发送单价命令:" + ex.Message, false);
                }
            }
            //判断是否使用秤，如果使用，则判断稳定状态
            if (!listWeightScaleType.Contains(weightScaleType) && weightScaleType.Trim() != "0")
            {
                // Other scale types read the shared _weight; when it is not stable an
                // FrmAutoWeight dialog must close with OK first, and any other result throws
                // ExceptionInfo, which AddItemToList turns into a message.
                if (_IsStable == true)
                {
                    weight = BaseUtil.VarToFloat(BaseUtil.VarToFloat(_weight.Replace(" kg", "")).ToString("f3"));
                }
                else
                {
                    FrmAutoWeight frmAutoWeight = new FrmAutoWeight(2);

                    if (frmAutoWeight.ShowDialog() != DialogResult.OK)
                    {
                        throw new ExceptionInfo("当前秤设备未稳定，请稍等！");
                    }
                    frmAutoWeight.Dispose();
                    weight = BaseUtil.VarToFloat(BaseUtil.VarToFloat(_weight.Replace(" kg", "")).ToString("f3"));
                }
            }
            else
            {
                //指示牌电子秤
                weight = BaseUtil.VarToFloat(w.ToString("f3"));
            }
            // A real weight must be positive, and exactly -100 means no reading and becomes 1: for
            // example 0 throws, 0.256 is returned as it is, and an indicator scale that was never
            // read gives 1.
            if (weight <= 0 && weight != -100)  //不称的时候等-100
            {
                throw new ExceptionInfo("重量小于0,请放商品。");
            }
            if (weight == -100)
            {
                weight = 1; //不称
            }
            return weight;
        }

        /// <summary>
        /// 设置商品重量
        /// </summary>
        /// <param name="ele"></param>
        /// <returns></returns>
        public static bool SetItemWeight(ItemDetailEntity ele)
        {
            // A null row returns false without a message.
            if (ele == null) { return false; }
            try
            {
                //调整到计重商品实体值不为1，1则提示不可称商品
                if (ele.ValuationFlag != "1")
                {
                    MessageHelper.ShowInfo("计重商品才能称重");
                    return false;
                }
                // Unlike GetWeight, every failure here shows a message and returns false instead
                // of throwing, and a missing reading is never turned into 1.
                double weight = 0; //计费数值
                string price = ele.RetailPrice.ToString();
                decimal w = new decimal(-100);
                decimal amt = 0;
                string error = string.Empty;
                string[] prices = new string[] { price };
                string weightScaleType = SheetAgent.weighScaleType;

                weightCalculateFactory.SendPriceCommandToScale(weightScaleType, price);  //发送命令到电子秤，设置计价单价commandFormFactory（电子秤类型，单价）
                //判断是否使用秤，如果使用，则判断稳定状态
                if (listWeightScaleType.Contains(weightScaleType))
                {
                    weightCalculateFactory.GetWeightFromScale(weightScaleType, MainMenuForm.ScaleSettingParams, prices, ref w, ref amt, ref error);
                    if (!string.IsNullOrEmpty(error)) 
                    {
                        MessageHelper.ShowInfo(error);
                        return false;
                    }
                    // A w still at -100 fails the range check that follows.
                    weight = BaseUtil.VarToFloat(w.ToString("f3"));
                }
                else if (_IsStable == true)
                {
                    weight = BaseUtil.VarToFloat(BaseUtil.VarToFloat(_weight.Replace(" kg", "")).ToString("f3"));
                }
                else
                {
                    FrmAutoWeight frmAutoWeight = new FrmAutoWeight(2);

                    if (frmAutoWeight.ShowDialog() != DialogResult.OK)
                    {
                        MessageHelper.ShowInfo("当前秤设备未稳定，请稍等！");
                        return false;
                    }

                    frmAutoWeight.Dispose();
                    weight = BaseUtil.VarToFloat(BaseUtil.VarToFloat(_weight.Replace(" kg", "")).ToString("f3"));
                }

                // Accepted weights are above 0 and below 10000; for example 0.35 passes while 0
                // and 10000 fail.
                if (weight <= 0 || weight >= 10000) //验证商品重量
                {
                    MessageHelper.ShowInfo("商品重量只能大于0，\n\t小于等于9999");
                    return false;
                }
                // Written with up to three decimals and no trailing zeros, so 0.350 shows as
                // "0.35".
                ele.InputValue = weight.ToString("0.###");
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo("商品称重失败");
            Share.Log("商品称重失败:" + ex.Message, false);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 判断库存是否为负数
        /// </summary>
        /// <param name="CostModeNoStockFlag"></param>
        /// <returns></returns>
        public static bool NoStockFlag(bool CostModeNoStockFlag = false)
        {
            // Returns false only when a blocking shortage is found; offline it returns true
            // without checking anything.
            string sysCalctSetting = BufferList.GetSysSettingById("System_Cost_Calculation_Mode").Value;
            Branch currBranchlist = new BranchBLL().Load(User.posBranchId);//判断业务类别是否为超市 
            if (MainMenuForm.isInternet)
            {
                string stockQty = "";
                SheetClient sheet = new SheetClient();
                List<BulkItemEntry> bulk = new List<BulkItemEntry>();
                List<string> dictBulk = new List<string>();
                // Comma list of quoted item ids with inner quotes doubled, used for the bulk-entry
                // lookup and the fresh check.
                string ids = string.Join(",", ItemListAll.Select(x => "'" + x.ItemId.Trim().Replace("'", "''") + "'"));
                // Only branches whose Property is "7" or "8" load bulk-entry mappings; elsewhere
                // bulk stays empty and each item is checked on its own.
                if (currBranchlist.Property == "7" || currBranchlist.Property == "8") //百货或专柜不允许负库存 但能够临时修改
                    bulk = new ItemBLL().GetBulkItemEntryList(ids);
                List<StockEntity> itemStock = new List<StockEntity>();//有负库存的商品集合
                List<StockEntity> itemStockFlag1 = new List<StockEntity>();
                List<StockEntity> itemStockFlag2 = new List<StockEntity>();
                List<string> AlertList = new List<string>();
                List<string> AlertList1 = new List<string>();
                ItemClient iclient = new ItemClient();
                string isSI = "0";
                if (sheetType == "SI")//如果单据是零售改上日期，改为1
                {
                    isSI = "1";
                }
                foreach (SheetDetailItem Arr in ItemListAll)
                {
                    // A reply of "0" skips the item. On a shortage, "1" puts the name on the
                    // warning list and "2" on the blocking list; any other value still checks
                    // stock but raises nothing.
                    stockQty = sheet.GetStockNegative(Arr.ItemId, User.posBranchId, isSI);
                    if (stockQty != "0")
                    {
                        string libelName = Arr.ItemName;
                        string ItemId =BaseUtil.VarToStr(Arr.ItemId);
                        // Required quantity is the entered quantity times UnitFactor, e.g. 3 cases
                        // of 12 need 36 in stock.
                        double sItemqty = Arr.ItemQuantity*Arr.UnitFactor;
                        
                        var entry=bulk.Find(o => o.ItemId == ItemId);
                        // An item mapped to a bulk item is checked once per bulk id: the first row
                        // sums every sheet row mapped to that bulk id and lists their names as
                        // components, and later rows with the same bulk id are skipped.
                        if (entry != null)
                        {
                            ItemId = entry.BulkItemId;
                            if (dictBulk.Contains(ItemId)) continue;
                            dictBulk.Add(ItemId);
                            var BulkItem = ItemListAll.FindAll(o => bulk.Find(x => x.BulkItemId == entry.BulkItemId && x.ItemId == BaseUtil.VarToStr(o.ItemId)) != null);
                            sItemqty = BulkItem.Sum(o => o.ItemQuantity*o.UnitFactor);
                            libelName = string.Join("、", BulkItem.Select(x => "[成分]"+BaseUtil.VarToStr(x.ItemName)));
                        }
                        //变量 批次管理 配送退货  控制出库批次数量判断

                        string sysCalc = BufferList.GetSysSettingById("System_Auto_CombineSplit").Value;  //13虚拟库存
                        // Stock flag "1" is sent to GetBranchStockNum unless
                        // System_Auto_CombineSplit is "1", in which case "0" is sent.
                        string stockFlag = "1";
                        if (sysCalc == "1")  //config系统配置：影响计算菜单
                        {
                            stockFlag = "0";  //参数 影响计算菜单
                        }
                        double stockNum = 0;
                        // With System_Cost_Calculation_Mode "1" on CT sheets, stock comes from
                        // batch records: no batch rows stops at once, the selected batches must
                        // cover this row's quantity, and the batch total must cover every row of
                        // the item times its UnitFactor; each failure returns false straight away.
                        if (sysCalctSetting == "1" && sheetType == "CT") //批次管理配送出入
                        {

                            DataTable dt = sheet.GetBatchStockList(sheetType, currBranchlist.Id, ItemId, SupplierId, SheetId, VoucherId);
                            if (dt == null || dt.Rows.Count == 0)
                            {
                                MessageHelper.ShowInfo("商品" + libelName + "库存不足！");
                                return false;
                            }

                            if (Arr.BatchVoucherList != null && Arr.BatchVoucherList.Count > 0)
                            {
                                // The filter ORs one FlowId condition per selected batch in
                                // BatchVoucherList.
                                foreach (DataRow dr in dt.Select(string.Join("or", Arr.BatchVoucherList.Select(o => " FlowId = " + o.BatchFLowId))))
                                {
                                    stockNum += BaseUtil.VarToFloat(dr["StockQty"], 3);
                                }
                                if (stockNum < Arr.ItemQuantity)
                                {
                                    MessageHelper.ShowInfo("下列商品出库后库存量为负数：" + libelName);
                                    return false;
                                }
                            }

                            // stockNum is then replaced by the sum over all batch rows, which is
                            // also the figure the shortage check after this branch compares.
                            stockNum = BaseUtil.VarToFloat(dt.Compute("sum(StockQty)", ""), 3);
                            double ItemQty = ItemListAll.Where(o => o.ItemId == ItemId).ToList().Sum(o => o.ItemQuantity*o.UnitFactor);
                            if (stockNum < ItemQty)
                            {
                                MessageHelper.ShowInfo("下列商品出库后库存量为负数：" + libelName);
                                return false;
                            }

                        }
                        else
                        {
                            stockNum = iclient.GetBranchStockNum(ItemId, User.posStorageId, stockFlag);  //13
                        }
                        // Shortages are only collected here and shown together at the end; the
                        // StockEntity records remember which items were flagged so the child check
                        // does not flag them again.
                        if (stockNum < sItemqty)  //危险标志1确认框；危险标志2提示框
                        {
                            if (stockQty == "1")  //配合确认框弹框
                            {
                                if (!AlertList.Contains(libelName))
                                    AlertList.Add(libelName);
                                StockEntity a1 = new StockEntity();
                                    a1.ItemId=Arr.ItemId.TrimEnd();
                                    a1.ItemBarcode=Arr.ItemBarcode.TrimEnd();
                                itemStockFlag1.Add(a1);

                            }
                            else if (stockQty == "2")
                            {
                                if (!AlertList1.Contains(libelName))
                                    AlertList1.Add(libelName);
                                StockEntity a2 = new StockEntity();
                                    a2.ItemId=Arr.ItemId.TrimEnd();
                                    a2.ItemBarcode=Arr.ItemBarcode.TrimEnd();
                                itemStockFlag2.Add(a2);
                            }
                        }
                        //组合
                        List<StockEntity> childStockList = iclient.GetChildItemStockNum("1", currBranchlist.Id, ItemId, sItemqty);
                        // 用于保存需要报警的子码
                        foreach (StockEntity itemStocki in childStockList)
                        {
                            StockEntity tempStock = itemStock.Find(f => f.ItemId == itemStocki.ItemId);
                            if (tempStock != null)
                            {
                                tempStock.StockQty = tempStock.StockQty+itemStocki.StockQty;
                            }
                            else
                            {
                                itemStock.Add(itemStocki);
                            }
                        }
                    }
                }
                //子码库存检查
                foreach (StockEntity childStock in itemStock)
                {
                    // Each merged child total is compared with the child's own stock from a second
                    // call with flag "0" and quantity 0; a child whose total is larger goes on the
                    // list matching its GetStockNegative value unless its id was already flagged.
                    double childStockQty = iclient.GetChildItemStockNum("0", currBranchlist.Id, childStock.ItemId, 0).Where(w => w.ItemId == childStock.ItemId).Select(s => s.StockQty).FirstOrDefault();
                    stockQty = sheet.GetStockNegative(childStock.ItemId, User.posBranchId, isSI);
                    if (childStock.StockQty > childStockQty)
                    {
                        if (stockQty == "1")
                        {
                            if (itemStockFlag1.Where(w => w.ItemId == childStock.ItemId.Trim()).Count() <= 0 && !AlertList.Contains(childStock.ItemName))
                                AlertList.Add(childStock.ItemName);
                        }
                        else if (stockQty == "2" && itemStockFlag2.Where(w => w.ItemId == childStock.ItemId.Trim()).Count() <= 0 && !AlertList1.Contains(childStock.ItemName))
                        {
                            AlertList1.Add(childStock.ItemName);
                        }
                    }
                }
                //生鲜商品库存检查
                List<SheetItemDetailEntity> detailList = new List<SheetItemDetailEntity>();
                // Every row is also sent to the server's fresh check as ItemId, ItemName and
                // quantity times UnitFactor; each item returned goes on a list chosen by its own
                // GetStockNegative value.
                foreach (SheetDetailItem detailItem in ItemListAll)
                {
                    detailList.Add(new SheetItemDetailEntity()
                    {
                        ItemId = BaseUtil.VarToStr(detailItem.ItemId),
                        ItemName = BaseUtil.VarToStr(detailItem.ItemName),
                        ActualQty = detailItem.ItemQuantity * detailItem.UnitFactor
                    });
                }
                // The supplier is sent only in batch mode on CT sheets, the same condition as the
                // batch lookup.
                string freshSupplierId = sysCalctSetting == "1" && sheetType == "CT" ? SupplierId : string.Empty;
                CheckFreshQtyRequest freshRequest = new CheckFreshQtyRequest()
                {
                    DetailList = detailList,
                    Ids = ids,
                    BranchId = currBranchlist.Id,
                    SupplierId = freshSupplierId,
                    loginKey = User.loginKey
                };
                foreach (SheetItemDetailEntity freshItem in sheet.CheckFreshQty(freshRequest))
                {
                    stockQty = sheet.GetStockNegative(freshItem.ItemId, User.posBranchId, isSI);
                    if (!AlertList.Contains(freshItem.ItemName) && stockQty == "1")
                    {
                        AlertList.Add(freshItem.ItemName);
                    }
                    else if (!AlertList1.Contains(freshItem.ItemName) && stockQty == "2")
                    {
                        AlertList1.Add(freshItem.ItemName);
                    }
                }
                // Names from "1" items are shown as a warning but allow the save; any "2" item
                // makes the method return false after the combined message.
                if (AlertList.Count > 0 || AlertList1.Count > 0)
                {
                    string warningstr1 = BaseUtil.VarToStr(string.Join("、", AlertList));
                    string warningstr2 = BaseUtil.VarToStr(string.Join("、",AlertList1));
                    string strAdd = "";
                    if (warningstr1.Length > 0)
                    {
                        strAdd = strAdd + "下列商品出库后库存量为负数：" + warningstr1 + "\r\n";
                    }
                    if (warningstr2.Length > 0)
                    {
                        strAdd = strAdd + "下列商品出库后库存量为负数,不允许出库：" + warningstr2;
                    }
                    MessageHelper.ShowInfo(strAdd);

                    if (warningstr2.Length > 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the save, approve and print grants for FuncId and the current user; all three
        /// stay false when the server returns no rows.
        /// </summary>
        public static FuncPower GetPower()
        {
            // Each row lists captions separated by commas and grants as one character per caption,
            // and a row whose counts differ is ignored; for example captions "保存,审核,打印" with
            // grants "101" allow save and print but not approve.
            FuncPower power = new FuncPower();
            DataTable dt = new SysClient().GetFunPower(FuncId, User.userId);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    string[] Captions = dr["FuncCaption"].ToString().Split(',');
                    char[] Grants = dr["OperGrant"].ToString().ToArray();
                    if (Captions.Length == Grants.Length)
                    {
                        for (int i = 0; i < Captions.Length; i++)
                        {
                            if (Captions[i] == "保存" && Grants[i] == '1')
                            {
                                power.CanSave = true;
                            }
                            else if (Captions[i] == "审核" && Grants[i] == '1')
                            {
                                power.CanApprove = true;
                            }
                            else if (Captions[i] == "打印" && Grants[i] == '1')
                            {
                                power.CanPrint = true;
                            }
                        }
                    }
                }
            }
            return power;
        }

        /// <summary>
        /// 当前操作员对 FuncId 的保存、审核、打印、删除、修改权限（FuncCaption 与 OperGrant 逐位对应）
        /// </summary>
        public static void GetPower(ref bool isSave, ref bool isApprove, ref bool isPrint, ref bool isDelete, ref bool isEdit)
        {
            // Flags are only ever raised here, never cleared, so values passed in as true stay
            // true; a null table leaves all of them unchanged.
            DataTable dt = new SysClient().GetFunPower(FuncId, User.userId);
            if (dt == null)
            {
                return;
            }
            foreach (DataRow dr in dt.Rows)
            {
                string[] Captions = dr["FuncCaption"].ToString().Split(',');
                char[] Grants = dr["OperGrant"].ToString().ToArray();
                if (Captions.Length != Grants.Length)
                {
                    continue;
                }
                for (int i = 0; i < Captions.Length; i++)
                {
                    // A grant other than '1' leaves the flag as it was, and captions outside the
                    // switch are ignored.
                    bool granted = Grants[i] == '1';
                    switch (Captions[i])
                    {
                        case "保存": isSave = isSave || granted; break;
                        case "审核": isApprove = isApprove || granted; break;
                        case "打印": isPrint = isPrint || granted; break;
                        case "删除": isDelete = isDelete || granted; break;
                        case "修改": isEdit = isEdit || granted; break;
                    }
                }
            }
        }

        /// <summary>
        /// 单据删除检验：删除在服务器上进行，断网不能删除
        /// </summary>
        public static bool DeleteValidation()
        {
            if (!MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网不可以删除单据");
                return false;
            }
            return true;
        }

        public static List<SheetDetail> GetPrintSheet() //来自各单据
        {
            // Same source rows as GetDetail but without UnitFactor, amount or sequence, and every
            // memo is blank.
            List<SheetDetail> details = new List<SheetDetail>();

            foreach (SheetDetailItem item in ItemListAll)
            {
                SheetDetail j = new SheetDetail();
                j.ItemId = item.ItemId;
                j.Barcode = item.ItemBarcode;
                j.ItemQty = BaseUtil.VarToFloat(item.InputNum);
                j.ItemName = item.ItemName;
                j.RetailPrice = item.RetailPrice;
                j.Memo = "";
                details.Add(j);
            }
            return details;
        }

        public static string ValidatePriceAdjust(string sheetType)
        {
            // The sheetType parameter hides the static field here. Returns an empty string when
            // the change is allowed, which includes offline runs and operators whose
            // HideCostPriceFlag is not "0", and otherwise the message for the first offending row.
            string message = "";
            if (BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                if (User.oper.HideCostPriceFlag == "0")
                {
                    // The operator's raise-rate flags and percentages are read by id from the
                    // server's Operator table, with quotes in the id doubled.
                    DataTable theOper = new SheetClient().GetSheetDataList(new SheetParamRequest()
                    {
                        Columns = "PurchasePriceRaiseRateFlag, PurchasePriceRaiseRate,FreshPurchasePriceRaiseRateFlag,FreshPurchasePriceRaiseRate",
                        FromTables = "Operator",
                        Filter = "and Id='" + BaseUtil.VarToStr(User.oper.Id).Replace("'", "''") + "' "
                    });


                    if (theOper != null && theOper.Rows.Count > 0)
                    {
                        string nonfreshflag = BaseUtil.VarToStr(theOper.Rows[0]["PurchasePriceRaiseRateFlag"]);
                        double nonfreshraise = BaseUtil.VarToFloat(theOper.Rows[0]["PurchasePriceRaiseRate"]);

                        string freshflag = BaseUtil.VarToStr(theOper.Rows[0]["FreshPurchasePriceRaiseRateFlag"]);
                        double freshraise = BaseUtil.VarToFloat(theOper.Rows[0]["FreshPurchasePriceRaiseRate"]);

                        string freshItemflag = "0";
                        double newPrice = 0;
                        double oldPrice = 0;
                        string itemName = "";
                        foreach (SheetDetailItem curItem in ItemListAll)
                        {
                            freshItemflag = curItem.FreshFlag;
                            // ZS sheets compare ZPPrice, other types the purchase price, against
                            // HidActualPrice as the old price; rows whose FreshFlag is neither "0"
                            // nor "1" are never checked.
                            if (sheetType == "ZS")
                            {
                                newPrice = curItem.ZPPrice;
                            }
                            else
                            {
                                newPrice = curItem.PurchasePrice;
                            }
                            oldPrice = curItem.HidActualPrice;
                            itemName = curItem.ItemName;
                            // A raise is checked only when the matching flag is "1": a rate of 0
                            // forbids any increase, otherwise the new price may reach old × (1 +
                            // rate/100). For example old 10.000 with rate 20 allows up to 12, so
                            // 12.5 is refused.
                            if (freshItemflag == "1" && freshflag == "1" && newPrice > oldPrice)
                            {
                                if (freshraise == 0)
                                {
                                    message = "您没有调高生鲜商品进价的权限，商品【" + itemName + "】原进货价是" + oldPrice.ToString("f3") + "。";
                                }
                                else if (newPrice > ((freshraise / 100.0) + 1) * oldPrice)
                                {
                                    message = "您已经超出生鲜商品调价权限范围，商品【" + itemName + "】原进货价是" + oldPrice.ToString("f3") + "。";
                                }
                            }
                            else if (freshItemflag == "0" && nonfreshflag == "1" && newPrice > oldPrice)
                            {
                                if (nonfreshraise == 0)
                                {
                                    message = "您没有调高标品进价的权限，商品【" + itemName + "】原进货价是" + oldPrice.ToString("f3") + "。";
                                }
                                else if (newPrice > ((nonfreshraise / 100.0) + 1) * oldPrice)
                                {
                                    message = "您已经超出标品调价权限范围，商品【" + itemName + "】原进货价是" + oldPrice.ToString("f3") + "。";
                                }
                            }
                            // Stops at the first offending row; later rows are not checked.
                            if (message.Length > 0)
                            {
                                return message;
                            }
                        }
                    }
                }
            }

            return message;
        }
    }
}
