/*
 * Builds printable receipt layouts as XML for a POS terminal. It produces a kitchen slip for one
 * retail entry and a slip for an online order, and it also writes an electronic-invoice QR code to
 * a bitmap file and masks fresh-goods price and quantity. Both layout methods parse a template
 * from BufferList with XmlDocument and read its sections in a fixed order: top_empty, top_text,
 * top_data, xiao_empty, top_xiao and, for online orders, bottom_desc. Each printed line becomes an
 * "ele" child of a root element, with a font attribute, and blank lines carry row="br". The
 * finished root is saved to a file path held by the class. The class fields charWidth,
 * isCookPrint, printerTitleList, PrintXmlName and PrintXmlNameCook are shared with code outside
 * these methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BravoVo.App_Code;
using JalnoVo;
using System.Data;
using DorraVik;
using System.Xml;
using System.Xml.Linq;
using Quanerel.Core;
using System.Drawing;
using System.Drawing.Imaging;
using CybeLix;

namespace VELTELIX.print
{
    /// <summary>
    /// pos小票打印
    /// 准备实体 t-sheet, t-sheet-item, t-vip(会员可有可无)
    /// 系统参数
    /// BravoVo-->Pos_Template 模板表中字段
    /// top_data 小票上显示的公共数据, 如小票单号, 操作员等 RowNum：从0开始，从左到右累加
    /// top_empty 单据标题上方和下放的空行数
    /// top_text 标题
    /// top_xiao 小票中商品明细列表，每一行显示什么内容(多个值用"+"连接)，也可以设置每一行显示的字体
    /// bottom_desc 小票下方显示什么内容
    /// bottom_qrcode 小票下方是否显示二维码(若打印,需写死实现二维码打印方法)
    /// xiao_empty 小票下方空行数
    /// </summary>
    public partial class PosPrint
    {
        /// <summary>
        ///     生成电子发票二维码图片
        /// </summary>
        /// <param name="EInvoiceUrlQRCodeStr"></param>
        /// <param name="flag"></param>
        /// <param name="widthAndHeight"></param>
        public void printInvoiceQrCode(string EInvoiceUrlQRCodeStr, bool flag, int widthAndHeight = 200)
        {
            // Any exception from creating, saving or disposing the image is caught and discarded,
            // so the method always returns normally and the caller cannot tell whether the bitmap
            // was written.
            try
            {
                // The flag and size are passed straight to CreateQRCodeImage; when the caller
                // gives no size, the default of 200 is used.
                var pbox = CreateQRCodeImage(EInvoiceUrlQRCodeStr, flag, widthAndHeight);
                // The file path is fixed: QrCode.bmp in the application base directory, so every
                // call writes to the same file.
                var SuKey = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QrCode.bmp";
                pbox.Save(SuKey, ImageFormat.Bmp);
                pbox.Dispose();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// For non-fresh goods (freshFlag anything but "1") the value is formatted as given. For
        /// fresh goods the real value appears only when the freshNotPrintPriceAndNum field is
        /// exactly "0"; null, empty or any other value prints "-". Example: freshFlag "1" with the
        /// field "1" gives a formatted "-".
        /// </summary>
        private string printPriceAndNum(string freshFlag, string priceOrNum, string valign, int strWidth, bool isBr = true)
        {
            if (freshFlag != "1")
            {
                var s = FormatStr(priceOrNum, valign, strWidth, isBr);
                return s;
            }
            else
            {
                if (!string.IsNullOrEmpty(freshNotPrintPriceAndNum) && freshNotPrintPriceAndNum == "0")
                {
                    var s = FormatStr(priceOrNum, valign, strWidth, isBr);
                    return s;
                }
                else
                {
                    var s = FormatStr("-", valign, strWidth, isBr);
                    return s;
                }
            }
        }

        /// <summary>
        /// 创建小票XML节点
        /// </summary>
        /// <param name="InStr"></param>
        /// <param name="Font"></param>
        /// <param name="Attribute"></param>
        public XElement CreatNewNode(string InStr, string Font, XAttribute Attribute = null)
        {
            // The optional attribute may be null, which LINQ to XML ignores as content, so
            // ordinary lines get only the font attribute while blank lines pass row="br".
            XElement ele = new XElement("ele", InStr, new XAttribute("font", Font), Attribute);
            return ele;
        }

        /// <summary>
        /// 厨房
        /// </summary>
        /// <param name="RetailEntry"></param>
        /// <param name="OperDate"></param>
        /// <param name="vip"></param>
        /// <param name="isRepeatPrint"></param>
        /// <returns></returns>
        public int CookXmlToEntry(RetailEntry RetailEntry, string OperDate, Vip vip, bool isRepeatPrint = false)
        {
            // Nothing is written and 0 is returned when the count for this item id is zero or
            // negative. The caller gets 1 only after the slip file is saved.
            var kitchenPrintItemBll = new DorraVik.RetailBLL();
            var itemCount = kitchenPrintItemBll.GetKitchenPrintItemCountByItemId(RetailEntry.ItemId);
            if (itemCount <= 0) return 0;
            string font = "8";
            // Without a loaded cook template there is nothing to lay out, so the method returns 0.
            if (BufferList.PosTemplatesCook == null || string.IsNullOrEmpty(BufferList.PosTemplatesCook.XML))
            {
                return 0;
            }
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(BufferList.PosTemplatesCook.XML);
            XElement root = new XElement("root", new XAttribute("new", "yes"));
            string txtAll = string.Empty;
            string RowNum = "0";
            XElement tmpEle = null;
            //获得上空行数量
            XmlNodeList topEmptys = xml.DocumentElement.GetElementsByTagName("top_empty");
            XmlNodeList topTexts = xml.DocumentElement.GetElementsByTagName("top_text");
            // First() throws if no top_empty node is named 上空行, and SelectSingleNode returns null
            // for a missing child. Neither case is caught here, so the exception reaches the
            // caller.
            string topEmptyStr = topEmptys.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "上空行").First().SelectSingleNode("value").InnerText;
            int topEmptyInt = BaseUtil.VarToInt(topEmptyStr);
            if (string.IsNullOrEmpty(topEmptyStr))
            {
                int count = topEmptys.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == ("上空行")).Count();
            }
            //小票列表
            #region 小票列表上部分内容

            if (_SysSetting.IsPracticeModel)
            {
                txtAll = FormatStr("练习模式", "center", 0);
                root.Add(CreatNewNode(txtAll, font));
            }

            string branchName = PelroTor.User.posBranchName;
            // The title section is delegated to CreateTopTextXml, which gets the root, the
            // top_text nodes, the branch name and the repeat-print flag.
            CreateTopTextXml(root, topTexts, branchName, isRepeatPrint);
            // RowNum starts at "-1" so the first top_data node, whatever its row number, always
            // opens a new line. Row values are compared as strings.
            RowNum = "-1";
            tmpEle = null;
            // Only nodes with printFlag "1" are kept, sorted numerically by row, and
            // Convert.ToInt32 throws on a non-numeric row. OrderBy is stable, so nodes sharing a
            // row keep their template order, and that order sets their left-to-right order on the
            // line.
            var topData = xml.DocumentElement.GetElementsByTagName("top_data").Cast<XmlNode>().Where(a => a.SelectSingleNode("printFlag").InnerText == "1").OrderBy(a => Convert.ToInt32(a.SelectSingleNode("row").InnerText)).ToList();
            foreach (XmlNode g in topData)
            {
                string value = g.SelectSingleNode("value").InnerText;
                string name = g.SelectSingleNode("name").InnerText;
                string font1 = g.SelectSingleNode("font").InnerText;
                string valign = g.SelectSingleNode("valign").InnerText;
                string rowNum = g.SelectSingleNode("row").InnerText;
                int width = Convert.ToInt32(g.SelectSingleNode("width").InnerText);
                // Consecutive nodes with the same row text share one element. A new row adds a
                // fresh element and clears the accumulated text. Example: rows 0, 0, 1 give two
                // lines, and the first holds both row-0 fields.
                if (RowNum != rowNum)
                {
                    tmpEle = CreatNewNode("", font1);
                    root.Add(tmpEle);
                    txtAll = string.Empty;
                    RowNum = rowNum;
                }
                // A value code not listed here adds nothing, but the line element still exists and
                // keeps any text gathered so far.
                switch (value)
                {
                    case "Id":
                        txtAll += FormatStr(name + RetailEntry.SheetId, valign, width);
                        break;
                    case "OperId":
                        txtAll += FormatStr(name + PelroTor.User.userId, valign, width);
                        break;
                    case "OperName":
                        txtAll += FormatStr(name + PelroTor.User.userName, valign, width);
                        break;
                    case "OperDate":
                        txtAll += FormatStr(name + OperDate, valign, width);
                        break;
                    case "PosId":
                        txtAll += FormatStr(name + PelroTor.User.posId, valign, width);
                        break;
                }
                // SetValue replaces the element's whole text each time, so after the last field of
                // a row the element holds the full concatenation for that row.
                tmpEle.SetValue(txtAll);
            }
            //主单个数
            int countTop = BaseUtil.VarToInt(topEmptys.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == ("下空行")).First().SelectSingleNode("value").InnerText);
            // The fallback depends on the 上空行 text read earlier. When that text is empty, the
            // number of nodes named 下空行 replaces the parsed count.
            if (string.IsNullOrEmpty(topEmptyStr))
            {
                countTop = topEmptys.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == ("下空行")).Count();
            }
            // Each blank line is an empty element marked row="br" in the default font.
            for (int i = 0; i < countTop; i++)
            {
                root.Add(CreatNewNode("", font, new XAttribute("row", "br")));
            }
            #endregion

            //商品小票上显示
            XmlNodeList itemlist = xml.DocumentElement.GetElementsByTagName("xiao_empty");
            // Only the first xiao_empty node is used; its name text is printed as a header line in
            // that node's own font.
            if (itemlist.Count > 0)
            {
                tmpEle = CreatNewNode(itemlist[0].SelectSingleNode("name").InnerText, itemlist[0].SelectSingleNode("font").InnerText);
                root.Add(tmpEle);
            }
            // A dash line exactly charWidth characters long opens the item block.
            root.Add(CreatNewNode(new string('-', this.charWidth), font, null));
            var topXiao = xml.DocumentElement.GetElementsByTagName("top_xiao").Cast<XmlNode>().Where(a => a.SelectSingleNode("printFlag").InnerText == "1").OrderBy(a => Convert.ToInt32(a.SelectSingleNode("row").InnerText)).ToList();

            ItemBLL itemBll = new ItemBLL();
            // First() throws if SelectItem returns no item for this branch and item id. The
            // barcode argument is empty here, while the online-order path passes the entry's
            // barcode.
            Item item = itemBll.SelectItem(PelroTor.User.posBranchId, RetailEntry.ItemId, "", false, "", "", false, false).First();
            // For a barcode-unit entry, the catalog item's names, barcode and unit are overwritten
            // with the entry's own values, and the VIP price is fetched again for that item id and
            // barcode. The lines below then print that unit's data.
            if (RetailEntry.IsItemBarcodeUnit)
            {
                item.IsItemBarcodeUnit = true;
                item.ItemName = RetailEntry.ItemName;
                item.SubName = RetailEntry.ItemName;
                item.BarCode = RetailEntry.BarCode;
                item.UnitName = RetailEntry.UnitName;
                item.ViplPrice = new DorraVik.ItemBLL().GetVipPrice(RetailEntry.ItemId, RetailEntry.BarCode);
            }

            RowNum = "-1";
            tmpEle = null;
            foreach (XmlNode g in topXiao)
            {
                string rowNum = g.SelectSingleNode("row").InnerText;
                string fontn = g.SelectSingleNode("font").InnerText;
                if (RowNum != rowNum)
                {
                    tmpEle = CreatNewNode("", fontn);
                    root.Add(tmpEle);
                    txtAll = string.Empty;
                    RowNum = rowNum;
                }
                string value = g.SelectSingleNode("value").InnerText;
                string valign = g.SelectSingleNode("valign").InnerText;
                int width = Convert.ToInt32(g.SelectSingleNode("width").InnerText);
                switch (value)
                {
                    case "ItemName":
                        txtAll += FormatStr(item.ItemName, valign, width);
                        break;
                    case "SubName":
                        txtAll += FormatStr(item.SubName, valign, width);
                        break;
                    case "Barcode":
                        txtAll += FormatStr(item.BarCode, valign, width);
                        break;
                    case "ActualQty":
                        // Items with ValuationFlag "0" always show the quantity. For any other
                        // flag the Fresh_NotPrintPriceAndNum setting decides: only "0" shows the
                        // number, and anything else prints "-".
                        if (item.ValuationFlag == "0")
                        {
                            // PrintActualQty is text. If it contains a dot it is parsed and
                            // printed with three decimals ("1.5" becomes "1.500"); otherwise it is
                            // printed as stored ("2" stays "2").
                            var resultStr = RetailEntry.PrintActualQty.Contains(".") ? BaseUtil.VarToFloat(RetailEntry.PrintActualQty).ToString("f3") : RetailEntry.PrintActualQty.ToString();

                            txtAll += FormatStr(resultStr, valign, width);//数量
                        }
                        else
                        {
                            var freshValue = BravoVo.App_Code.BufferList.GetSysSettingById("Fresh_NotPrintPriceAndNum").Value;
                            if (!string.IsNullOrEmpty(freshValue) && freshValue == "0")
                            {
                                var resultStr = RetailEntry.PrintActualQty.Contains(".") ? BaseUtil.VarToFloat(RetailEntry.PrintActualQty).ToString("f3") : RetailEntry.PrintActualQty.ToString();

                                txtAll += FormatStr(resultStr, valign, width);//数量
                            }
                            else
                            {
                                txtAll += FormatStr("-", valign, width);//数量
                            }
                        }
                        break;
                    case "ActualPrice":
                        // The price follows the same rule as quantity: always shown for
                        // ValuationFlag "0", otherwise only when the setting is exactly "0".
                        if (item.ValuationFlag == "0")
                        {
                            txtAll += FormatStr(RetailEntry.ActualPrice.ToString("f2"), valign, width);//实际售价
                        }
                        else
                        {
                            var freshValue = BravoVo.App_Code.BufferList.GetSysSettingById("Fresh_NotPrintPriceAndNum").Value;
                            if (!string.IsNullOrEmpty(freshValue) && freshValue == "0")
                            {
                                txtAll += FormatStr(RetailEntry.ActualPrice.ToString("f2"), valign, width);//实际售价
                            }
                            else
                            {
                                txtAll += FormatStr("-", valign, width);//实际售价
                            }
                        }
                        break;
                    case "OriginalPrice":
                        // The printed original price is never lower than the actual price.
                        // Example: original 8.00 and actual 10.00 prints 10.00.
                        string orginPrice = RetailEntry.OriginalPrice.ToString("f2");
                        if (RetailEntry.OriginalPrice < RetailEntry.ActualPrice)
                        {
                            orginPrice = RetailEntry.ActualPrice.ToString("f2");
                        }
                        txtAll += FormatStr(orginPrice, valign, width); //原始售价
                        break;
                    case "VipPrice":
                        txtAll += FormatStr(item.ViplPrice.ToString("f2"), valign, width); //vip售价
                        break;
                    case "Size":
                        txtAll += FormatStr(item.ItemSize, valign, width);
                        break;
                    case "UnitName":
                        txtAll += FormatStr(item.UnitName, valign, width);
                        break;
                    case "SubAmt":
                        txtAll += FormatStr(RetailEntry.SubAmt.ToString("f2"), valign, width);
                        break;
                    case "AssistantName":
                        txtAll += FormatStr(RetailEntry.AssistantName == "" ? "" : RetailEntry.AssistantName, valign, width);
                        break;
                    case "Discount":
                        // A discount appears only when the actual price is below the original. It
                        // is the ratio times 100, rounded to a whole number: 7.5 / 10 gives "75%".
                        // A ratio that rounds to "100", such as 9.999 / 10, prints nothing.
                        if (RetailEntry.OriginalPrice > RetailEntry.ActualPrice)
                        {
                            //当前商品折扣
                            string currItemDiscount = ((RetailEntry.ActualPrice / RetailEntry.OriginalPrice) * 100D).ToString("0");
                            if (currItemDiscount != "100")
                            {
                                //折扣
                                string discountStr = currItemDiscount + "%";
                                txtAll += FormatStr(discountStr, valign, width);
                            }
                        }
                        break;
                    case "Promotion":

                        // The checks run in order, so only one mark appears: a negative quantity
                        // gives 退 even when discounted, a zero subtotal gives 赠, and otherwise a
                        // price below the original gives 惠. If none of these holds, nothing is
                        // added.
                        if (RetailEntry.ActualQty < 0)
                        {
                            txtAll += FormatStr("退", valign, width);
                        }
                        else if (RetailEntry.SubAmt == 0)
                        {
                            txtAll += FormatStr("赠", valign, width);
                        }
                        else
                        {
                            if (RetailEntry.ActualPrice < RetailEntry.OriginalPrice)
                            {
                                txtAll += FormatStr("惠", valign, width);
                            }
                        }
                        break;
                }
                tmpEle.SetValue(txtAll);
            }
            // A closing dash line and one blank line end the slip.
            root.Add(CreatNewNode(new string('-', this.charWidth), font, null));
            root.Add(CreatNewNode("", font, new XAttribute("row", "br")));

            //生成小票xml
            var cookPrintXmlName = PrintXmlNameCook.Replace("CookPrintXml.xml", "CookPrintXml" + '(' + (RetailEntry.ItemId).Trim() + '#' + (RetailEntry.BarCode).Trim() + ')' + ".xml");

            root.Save(cookPrintXmlName);
            return 1;
        }

        /// <summary>
        ///     线上订单小票打印
        /// </summary>
        /// <param name="order"></param>
        /// <param name="isCookPrintflag"></param>
        /// <param name="CookPrinterFlag"></param>
        public void RetailOnLineOrderEntryToXml(OnLineOrder order, bool isCookPrintflag = false, string CookPrinterFlag = "")
        {
            // The shared isCookPrint field is set here and stays set after the call. It controls
            // item filtering and the choice of output file below.
            isCookPrint = isCookPrintflag;
            string font = "8";
            // The cook flag selects the kitchen template, otherwise the regular receipt template.
            // If that template is missing or empty, the method returns without writing a file.
            POSTemplate tempEntity = isCookPrintflag ? BufferList.PosTemplatesCook : BufferList.PosTemplates;
            if (tempEntity == null || string.IsNullOrEmpty(tempEntity.XML))
            {
                return;
            }
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(tempEntity.XML);
            XElement root = new XElement("root", new XAttribute("new", "yes"));
            string txtAll = string.Empty;
            string RowNum = "0";
            XElement tmpEle = null;
            //获得上空行数量
            XmlNodeList topEmptys = xml.DocumentElement.GetElementsByTagName("top_empty");
            XmlNodeList topTexts = xml.DocumentElement.GetElementsByTagName("top_text");
            XmlNodeList topDatas = xml.DocumentElement.GetElementsByTagName("top_data");
            // The top blank-line count is the numeric value of 上空行. When that text is empty, the
            // count of nodes named 上空行 is used. Example: value "2" gives two blank lines.
            string topEmptyStr = topEmptys.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "上空行").First().SelectSingleNode("value").InnerText;
            int topEmptyInt = BaseUtil.VarToInt(topEmptyStr);
            if (string.IsNullOrEmpty(topEmptyStr))
            {
                topEmptyInt = topEmptys.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == ("上空行")).Count();
            }
            //添加上空行
            for (int i = 0; i < topEmptyInt; i++)
            {
                root.Add(CreatNewNode("", font, new XAttribute("row", "br")));
            }

            //打印机标题
            foreach (string title in printerTitleList)
            {
                root.Add(CreatNewNode(title, font, null));
            }

            //小票列表
            //线上订单小票标题
            string branchName = PelroTor.User.posBranchName + "（线上订单）";
            CreateTopTextXml(root, topTexts, branchName, false);
            // Unlike the kitchen slip, top_data is not sorted or grouped by row here. Each printed
            // node, in template order, becomes its own line at width 0. PosId is not handled, and
            // a code with empty text is skipped together with its label.
            foreach (XmlNode g in topDatas)
            {
                string value = g.SelectSingleNode("value").InnerText;
                string name = g.SelectSingleNode("name").InnerText;
                string font1 = g.SelectSingleNode("font").InnerText;
                string valign = g.SelectSingleNode("valign").InnerText;
                string printFlag = g.SelectSingleNode("printFlag").InnerText;
                if (printFlag != "1")
                {
                    continue;
                }
                txtAll = string.Empty;
                switch (value)
                {
                    case "Id":
                        txtAll = order.Id;
                        break;
                    case "OperId":
                        txtAll = PelroTor.User.userId;
                        break;
                    case "OperName":
                        txtAll = PelroTor.User.userName;
                        break;
                    case "OperDate":
                        // The order date always prints as year-month-day hour:minute:second in
                        // 24-hour form.
                        txtAll = order.CreateDate.ToString("yyyy-MM-dd HH:mm:ss");
                        break;
                }
                if (!string.IsNullOrEmpty(txtAll))
                {
                    txtAll = FormatStr(name + txtAll, valign, 0);
                    root.Add(CreatNewNode(txtAll, font1));
                }
            }
            int count = BaseUtil.VarToInt(topEmptys.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == ("下空行")).First().SelectSingleNode("value").InnerText);
            if (string.IsNullOrEmpty(topEmptyStr))
            {
                count = topEmptys.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == ("下空行")).Count();
            }
            for (int i = 0; i < count; i++)
            {
                root.Add(CreatNewNode("", font, new XAttribute("row", "br")));
            }
            //商品小票上显示
            XmlNodeList itemlist = xml.DocumentElement.GetElementsByTagName("xiao_empty");
            if (itemlist.Count > 0)
            {
                root.Add(CreatNewNode(itemlist[0].SelectSingleNode("name").InnerText, itemlist[0].SelectSingleNode("font").InnerText));
            }
            root.Add(CreatNewNode(new string('-', charWidth), font, null));
            var topXiao = xml.DocumentElement.GetElementsByTagName("top_xiao").Cast<XmlNode>().Where(a => a.SelectSingleNode("printFlag").InnerText == "1").OrderBy(a => Convert.ToInt32(a.SelectSingleNode("row").InnerText)).ToList();

            List<string> itemIds = new List<string>();
            List<OnLineOrderEntry> orderItemList = order.OnLOrderList;

            // For kitchen printing, the allowed item ids are loaded once and compared with each
            // entry's trimmed id. Entries not in the list get no lines.
            if (isCookPrint)
            {
                itemIds = new KitchenPrintItemBLL().GetAllPrintItem("").Select(t => t.ItemId).ToList();
            }

            // A null item list is treated as empty, so the slip still gets its header and footer.
            if (orderItemList == null)
            {
                orderItemList = new List<OnLineOrderEntry>();
            }
            foreach (var entry in orderItemList)
            {
                if (isCookPrint && !itemIds.Contains(BaseUtil.VarToStr(entry.ItemId).Trim()))
                {
                    continue;
                }
                ItemBLL itemBll = new ItemBLL();
                // First() throws when no item matches the branch, the trimmed item id and the
                // entry's barcode.
                Item item = itemBll.SelectItem(PelroTor.User.posBranchId, entry.ItemId.Trim(), entry.Barcode, false, "", "", false, false).First();
                RowNum = "-1";
                tmpEle = null;
                foreach (XmlNode g in topXiao)
                {
                    string rowNum = g.SelectSingleNode("row").InnerText;
                    string fontn = g.SelectSingleNode("font").InnerText;
                    // A row change creates a new element and clears the text, but the element is
                    // added to the root, and RowNum advanced, only once the accumulated text is
                    // non-empty. Until then each further node of that row creates a fresh element
                    // again, dropping the text gathered so far.
                    if (RowNum != rowNum)
                    {
                        tmpEle = CreatNewNode("", fontn);
                        txtAll = string.Empty;
                    }
                    string value = g.SelectSingleNode("value").InnerText;
                    string valign = g.SelectSingleNode("valign").InnerText;
                    int width = Convert.ToInt32(g.SelectSingleNode("width").InnerText);
                    // This list has no Discount, Promotion or AssistantName codes, so template
                    // entries using them add nothing on an online slip.
                    switch (value)
                    {
                        case "ItemName":
                            txtAll += FormatStr(item.ItemName, valign, width);
                            break;
                        case "SubName":
                            txtAll += FormatStr(item.SubName, valign, width);
                            break;
                        case "Barcode":
                            txtAll += FormatStr(item.BarCode, valign, width);
                            break;
                        case "ActualQty":
                            // Quantity is printed with default formatting and no fresh-goods
                            // masking, unlike the kitchen slip.
                            txtAll += FormatStr(entry.SaleQty.ToString(), valign, width);
                            break;
                        case "ActualPrice":
                            txtAll += FormatStr(entry.SalePrice.ToString("f2"), valign, width);
                            break;
                        case "OriginalPrice":
                            string orginPrice = entry.OriginalPrice.ToString("f2");
                            // As on the kitchen slip, the original price shown is never below the
                            // sale price.
                            if (entry.OriginalPrice < entry.SalePrice)
                            {
                                orginPrice = entry.SalePrice.ToString("f2");
                            }
                            txtAll += FormatStr(orginPrice, valign, width); //原始售价
                            break;
                        case "VipPrice":
                            txtAll += FormatStr(item.ViplPrice.ToString("f2"), valign, width); //vip售价
                            break;
                        case "Size":
                            txtAll += FormatStr(item.ItemSize, valign, width);
                            break;
                        case "UnitName":
                            txtAll += FormatStr(item.UnitName, valign, width);
                            break;
                        case "SubAmt":
                            txtAll += FormatStr(entry.SaleAmt.ToString("f2"), valign, width);
                            break;
                    }
                    // Once the row is registered, later fields of the same row rewrite the
                    // element's text with the growing concatenation.
                    if (RowNum == rowNum)
                    {
                        tmpEle.SetValue(txtAll);
                    }
                    if (RowNum != rowNum && txtAll != "")
                    {
                        tmpEle.SetValue(txtAll);
                        root.Add(tmpEle);
                        RowNum = rowNum;
                    }
                }
            }
            root.Add(CreatNewNode(new string('-', charWidth), font, null));
            //提货方式
            root.Add(CreatNewNode("提货方式:" + order.PickUpType, "10", null));
            //预计提货日期
            root.Add(CreatNewNode("时间:" + order.DeliveryDate.ToString(), "10", null));
            root.Add(CreatNewNode("联系人:" + order.Linkman, "10", null));
            root.Add(CreatNewNode("联系电话:" + order.ContactTel, "10", null));
            //联系地址
            txtAll = "联系地址:" + order.Address.Trim();
            // The address is split into the pieces GetSubString returns for 30. Each piece becomes
            // its own line and is removed from the remaining text, and the loop ends once nothing
            // remains.
            while (txtAll.Length != 0)
            {
                var curStr = PosBaseUnit.GetSubString(txtAll, 30);
                tmpEle = CreatNewNode(curStr, "10", null);
                root.Add(tmpEle);
                txtAll = txtAll.Replace(curStr, "");
            }
            root.Add(CreatNewNode("", font, new XAttribute("row", "br")));
            //备注
            XmlNodeList orderMemoList = xml.DocumentElement.GetElementsByTagName("bottom_desc");
            // The memo prints only when the first bottom_desc node has printFlag "1" and the memo
            // is not "". It is split by the template width, and int.Parse throws if that width is
            // not a number.
            if (orderMemoList.Count > 0)
            {
                string name = orderMemoList[0].SelectSingleNode("name").InnerText;
                int width = int.Parse(orderMemoList[0].SelectSingleNode("width").InnerText);
                string fontn = orderMemoList[0].SelectSingleNode("font").InnerText;
                if (orderMemoList[0].SelectSingleNode("printFlag").InnerText == "1" && order.Memo != "")
                {
                    txtAll = name + order.Memo.Trim();
                    while (txtAll.Length != 0)
                    {
                        var curStr = PosBaseUnit.GetSubString(txtAll, width);
                        tmpEle = CreatNewNode(curStr, fontn, null);
                        root.Add(tmpEle);
                        txtAll = txtAll.Replace(curStr, "");
                    }
                }
            }
            // Two blank lines end the slip.
            root.Add(CreatNewNode("", font, new XAttribute("row", "br")));
            root.Add(CreatNewNode("", font, new XAttribute("row", "br")));
            // The kitchen variant overwrites the file at PrintXmlNameCook; otherwise the file at
            // PrintXmlName is overwritten.
            if (isCookPrint)
            {
                root.Save(PrintXmlNameCook);
            }
            else
            {
                root.Save(PrintXmlName);
            }
        }
    }
}
