/*
 * Archives an online retail pickup order and renders it as a print layout, and renders an item
 * sales summary as a second layout. RetailIndentEntryToXml first writes the order to a dated
 * folder as XML, unless it is a reprint. It then reads the POS template from
 * BufferList.PosTemplates and walks its sections in printing order: header, item rows, payments,
 * consignee, memo, footer, optional e-invoice QR code and trailing blank lines. Each printed line
 * becomes a child XElement made by CreatNewNode. WriteItemSaleSum builds a fixed layout from a
 * DataTable without any template. Both methods share charWidth and save to PrintXmlName, so
 * whichever runs last replaces the other's output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VELTELIX.print;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using DorraVik;
using CybeLix;
using JalnoVo;
using Quanerel.Core;
using BravoVo.App_Code;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace VELTELIX.print
{
    public partial class PosPrint
    {
        /// <summary>
        /// Builds the pickup-order receipt. RetailPayList holds the payments of the current
        /// settlement, and oldRetailPayEntityList holds payment rows already recorded for the
        /// order. Template sections are read through XPath child names such as name, value, font,
        /// valign, width, row and printFlag. A template entry without one of these children makes
        /// SelectSingleNode return null, and reading InnerText then throws.
        /// </summary>
        public void RetailIndentEntryToXml(OnLineRetailIndent order, List<RetailPay> RetailPayList, System.Data.DataTable oldRetailPayEntityList, bool isRepeatPrint = false)
        {
            #region 将订单序列化为xml字符串，并保存在本地xml文件中

            // A reprint skips archiving, so an existing archive file stays as first written.
            if (!isRepeatPrint)
            {
                DateTime date = Convert.ToDateTime(order.OperDate);
                // One folder per day of OperDate under the startup path. Convert.ToDateTime throws
                // if OperDate cannot be parsed, before anything is printed.
                string path = System.Windows.Forms.Application.StartupPath + "/print/RetailIndent/RetailIndent" + date.ToString("yyyyMMdd");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                string s = XmlUtil.Serializer(typeof(OnLineRetailIndent), order);
                // The file is named after the order Id, so saving the same order again overwrites
                // the earlier file.
                File.WriteAllText(path + "/" + order.Id + ".xml", s);
            }
            #endregion

            // Font value used for lines whose font does not come from a template entry.
            string defalut = "8";

            //获取打印配置模板
            var posTemplates = BufferList.PosTemplates;
            // Without a template the method returns here. The archive above is already written,
            // but PrintXmlName is left untouched, so any earlier print file stays in place.
            if (posTemplates == null || string.IsNullOrEmpty(posTemplates.XML))
            {
                return;
            }

            var doc = new XmlDocument();
            doc.LoadXml(posTemplates.XML);

            // The new="yes" attribute marks this layout. WriteItemSaleSum's root does not carry
            // it.
            XElement root = new XElement("root", new XAttribute("new", "yes"));

            string print_str = String.Empty;
            // Holds the template row number of the line being built, so fields that share a row
            // number are joined on one printed line.
            string tempRow = "0";
            XElement printEntry = null; ;

            #region 上空行
            XmlNodeList topEmptyList = doc.DocumentElement.GetElementsByTagName("top_empty");//打印上空行
            XmlNodeList topTextList = doc.DocumentElement.GetElementsByTagName("top_text");
            XmlNodeList topDataList = doc.DocumentElement.GetElementsByTagName("top_data");
            // First() throws InvalidOperationException if no top_empty entry is named 上空行. The
            // value text is converted with BaseUtil.VarToInt.
            string blank_line = topEmptyList.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "上空行").First().SelectSingleNode("value").InnerText;
            int blank_line_int = BaseUtil.VarToInt(blank_line);
            // When the configured value is empty, the number of matching entries is used as the
            // blank-line count instead.
            if (string.IsNullOrEmpty(blank_line))
            {
                blank_line_int = topEmptyList.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "上空行").Count();
            }

            for (int i = 0; i < blank_line_int; i++)
            {
                root.Add(CreatNewNode("", defalut, new XAttribute("row", "br")));
            }
            #endregion

            //根据设置判断是否打印空行
            var line = GetTxtNumTopBlank();

            // Template blank lines and the count from GetTxtNumTopBlank are both added, so the two
            // settings stack.
            for (int i = 0; i < line; i++)
            {
                root.Add(CreatNewNode("", defalut, new XAttribute("row", "br")));
            }

            // Title lines from printerTitleList come before the template's own title.
            foreach (var title in printerTitleList)
            {
                root.Add(CreatNewNode(title, defalut, null));
            }

            #region 打印标题类

            string title1 = PelroTor.User.posBranchName;
            title1 += "（提货单）";
            // The branch name with the pickup-order suffix. isRepeatPrint is passed on so the
            // title part can reflect a reprint.
            CreateTopTextXml(root, topTextList, title1, isRepeatPrint);

            #endregion

            #region 打印首行类
            foreach (XmlNode xmlNode in topDataList)
            {
                string value = xmlNode.SelectSingleNode("value").InnerText;
                string name = xmlNode.SelectSingleNode("name").InnerText;
                string font = xmlNode.SelectSingleNode("font").InnerText;
                string valign = xmlNode.SelectSingleNode("valign").InnerText;
                // Only entries whose printFlag is "1" print. A value outside the four handled
                // cases leaves print_str empty, so that entry prints nothing.
                if (xmlNode.SelectSingleNode("printFlag").InnerText == "1")
                {
                    print_str = string.Empty;
                    switch (value)
                    {

                        case "Id":
                            print_str = order.Id;
                            break;
                        case "OperId":
                            print_str = PelroTor.User.userId;
                            break;
                        case "OperName":
                            print_str = PelroTor.User.userName;
                            break;
                        case "OperDate":
                            print_str = order.OperDate;
                            break;
                    }
                    if (!string.IsNullOrEmpty(print_str))
                    {
                        // The label name is joined directly to the value. The width of 0 is passed
                        // through to FormatStr unchanged.
                        print_str = FormatStr(name + print_str, valign, 0, false);
                        root.Add(CreatNewNode(print_str, font, null));
                    }
                }
            }
            #endregion

            int blank_line1 = BaseUtil.VarToInt(topEmptyList.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "下空行").First().SelectSingleNode("value").InnerText);
            // This fallback, and the similar ones below, test blank_line, the top 上空行 value,
            // rather than the value just read. The count fallback therefore switches on or off for
            // all blank-line sections together.
            if (string.IsNullOrEmpty(blank_line))
            {
                blank_line1 = topEmptyList.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "下空行").Count();
            }

            #region 打印下空行
            for (int i = 0; i < blank_line1; i++)
            {
                root.Add(CreatNewNode("", defalut, new XAttribute("row", "br")));
            }
            #endregion

            #region 打印小票上空行
            XmlNodeList xiaoTopEmptyList = doc.DocumentElement.GetElementsByTagName("xiao_empty");
            // Only the first xiao_empty entry is used; its name text is printed as a line in its
            // own font.
            if (xiaoTopEmptyList.Count > 0)
            {
                root.Add(CreatNewNode(xiaoTopEmptyList[0].SelectSingleNode("name").InnerText, xiaoTopEmptyList[0].SelectSingleNode("font").InnerText, null));
            }
            #endregion

            #region 打印小票分割线
            // A full-width line of charWidth dashes separates the header from the item rows.
            root.Add(CreatNewNode(new string('-', charWidth), defalut, null));
            #endregion

            #region 打印小票类
            // Item fields are filtered by printFlag and sorted by their numeric row, so a row's
            // fields sit next to each other in the loop. A non-numeric row makes Convert.ToInt32
            // throw.
            var top_xiao_printDataList = doc.DocumentElement.GetElementsByTagName("top_xiao").Cast<XmlNode>()
                .Where(a => a.SelectSingleNode("printFlag").InnerText == "1").OrderBy(a => Convert.ToInt32(a.SelectSingleNode("row").InnerText)).ToList();

            foreach (var entry in order.OnLRetailIndentList)
            {
                // The item is looked up by branch and trimmed ItemId for name, size, unit and VIP
                // price. Entries with no match are skipped and print nothing at all.
                var repeat_items = new DorraVik.ItemBLL().SelectItem(PelroTor.User.posBranchId, entry.ItemId.Trim(), "", false, "", "", false, false);
                if (repeat_items == null || repeat_items.Count <= 0)
                {
                    continue;
                }
                var item = repeat_items.First();

                // Resetting to "-1" makes the first non-name field of each item open a fresh line.
                tempRow = "-1";
                printEntry = null;

                foreach (XmlNode xmlNode in top_xiao_printDataList)
                {
                    var row = xmlNode.SelectSingleNode("row").InnerText;
                    var font = xmlNode.SelectSingleNode("font").InnerText;
                    var value = xmlNode.SelectSingleNode("value").InnerText;
                    var valign = xmlNode.SelectSingleNode("valign").InnerText;
                    int width = Convert.ToInt32(xmlNode.SelectSingleNode("width").InnerText);

                    // A new line node is opened only when the row number changes. For example,
                    // fields Barcode(row 2), ActualQty(row 2) and SubAmt(row 3) give one line
                    // holding barcode and quantity, then one line holding the amount. ItemName
                    // never opens or joins a row line.
                    if (tempRow != row && value != "ItemName")
                    {
                        printEntry = CreatNewNode("", font, null);
                        root.Add(printEntry);
                        print_str = string.Empty;
                        tempRow = row;
                    }

                    switch (value)
                    {
                        //商品名称需要截取多行打印
                        case "ItemName":
                            var itemName = item.ItemName;
                            int start_index = 0;
                            // The name is cut into pieces that fit the field width, and each piece
                            // is printed as its own line in the default font. This is done
                            // directly on root, so these lines come before any row line opened
                            // later for the same item.
                            while (start_index < itemName.Length)
                            {
                                int indeed_len = 0;
                                string subStr = PosBaseUnit.GetSubString(itemName.Substring(start_index), width, out indeed_len);
                                start_index += indeed_len;
                                if (subStr.Length > 0)
                                {
                                    print_str = FormatStr(subStr, valign, width, false);
                                    root.Add(CreatNewNode(print_str, defalut, null));
                                }
                            }
                            break;
                        case "SubName":
                            print_str += FormatStr(item.SubName, valign, width, false);
                            break;
                        case "Barcode":
                            print_str += FormatStr(entry.Barcode, valign, width, false);
                            break;
                        case "ActualQty":
                            print_str += FormatStr(entry.ActualQty.ToString(), valign, width, false);
                            break;
                        case "ActualPrice":
                            print_str += FormatStr(entry.ActualPrice.ToString("f2"), valign, width, false);
                            break;
                        case "OriginalPrice":
                            var origPrice = entry.OriginalPrice.ToString("f2");
                            // The larger of the two prices is printed. Original 8.00 with actual
                            // 10.00 prints 10.00; original 12.00 with actual 10.00 prints 12.00.
                            if (entry.OriginalPrice < entry.ActualPrice)
                            {
                                origPrice = entry.ActualPrice.ToString("f2");
                            }
                            print_str += FormatStr(origPrice, valign, width, false);
                            break;
                        case "VipPrice":
                            print_str += FormatStr(item.ViplPrice.ToString("f2"), valign, width, false);
                            break;
                        case "Size":
                            print_str += FormatStr(item.ItemSize, valign, width, false);
                            break;
                        case "UnitName":
                            print_str += FormatStr(item.UnitName, valign, width, false);
                            break;
                        case "SubAmt":
                            print_str += FormatStr(entry.SubAmt.ToString("f2"), valign, width, false);
                            break;
                    }
                    // The growing print_str is written back after each field, so the row node
                    // always holds every field joined so far.
                    if (value != "ItemName")
                    {
                        printEntry.SetValue(print_str);
                    }
                }
            }
            #endregion

            #region 打印整单小票分割线
            root.Add(CreatNewNode(new string('-', charWidth), defalut, null));
            #endregion

            #region 打印支付方式
            // Payment-section fields, filtered and sorted the same way as the item fields.
            var pay_printDataList = doc.DocumentElement.GetElementsByTagName("pay").Cast<XmlNode>()
                .Where(a => a.SelectSingleNode("printFlag").InnerText == "1").OrderBy(a => Convert.ToInt32(a.SelectSingleNode("row").InnerText)).ToList();
            tempRow = "-1";
            printEntry = null;
            var isFirst = true;
            foreach (XmlNode xmlNode in pay_printDataList)
            {
                var row = xmlNode.SelectSingleNode("row").InnerText;
                var font = xmlNode.SelectSingleNode("font").InnerText;

                // Summary fields open row lines only while isFirst is true. Once one of the block
                // cases below has run, later fields open no line and are never written.
                if (tempRow != row && isFirst == true)
                {
                    printEntry = CreatNewNode("", font, null);
                    root.Add(printEntry);
                    print_str = string.Empty;
                    tempRow = row;
                }

                var value = xmlNode.SelectSingleNode("value").InnerText;
                var name = xmlNode.SelectSingleNode("name").InnerText;
                var valign = xmlNode.SelectSingleNode("valign").InnerText;
                int width = Convert.ToInt32(xmlNode.SelectSingleNode("width").InnerText);

                switch (value)
                {
                    case "ActualQty":
                        // Math.Abs counts returned quantities as positive. Lines with -2 and 3
                        // give a total of 5.
                        double actualQty = order.OnLRetailIndentList.Sum(a => Math.Abs(a.ActualQty));
                        print_str += FormatStr(name + actualQty.ToString(), valign, width, false);
                        break;
                    case "SubAmt":
                        // Shows the whole order value, already collected plus still owed.
                        // ReceivalAmt 30 and OrderAmt 20 with width 32 give "订单金额" plus "50.00"
                        // left-padded to 8 characters.
                        print_str += FormatStr("订单金额" + (order.ReceivalAmt + order.OrderAmt).ToString("f2").PadLeft(width / 4), valign, width, false);
                        break;
                    case "nameDesc":
                        // This case prints, in order, the already-collected amount, the earlier
                        // payment rows, the amount still owed and the current payments, each as
                        // separate lines.
                        string hasName = "已收：";
                        string hasAmt = order.OrderAmt.ToString("f2");
                        string hasStr = FormatStr(hasName + hasAmt, "left", width, false);
                        root.Add(CreatNewNode(hasStr, font, null));
                        if (oldRetailPayEntityList != null && oldRetailPayEntityList.Rows.Count > 0)
                        {
                            // The DataTable filter drops change rows (SellWay D). X payments with
                            // negative amounts are also skipped below.
                            System.Data.DataRow[] drList = oldRetailPayEntityList.Select("SellWay<>'D'");
                            for (int rowIndex = 0; rowIndex < drList.Length; rowIndex++)
                            {
                                DataRow payEntry = drList[rowIndex];
                                if (!(payEntry["PayWay"].ToString() == "X" && BaseUtil.VarToFloat(payEntry["PayAmt"]) < 0))
                                {
                                    string emptyName = new string(' ', 6);
                                    // The "享钱-" prefix is removed and the name is cut to a quarter
                                    // of the width.
                                    string printName = PosBaseUnit.GetSubString(payEntry["PayWayName"].ToString().Replace("享钱-", ""), width / 4);
                                    string exchangeName = new string(' ', width / 4);
                                    // For payment way A, the currency name from the cached
                                    // exchange rate for CoinId takes the place of the blank
                                    // quarter-width column.
                                    if (payEntry["PayWay"].ToString() == "A")
                                    {
                                        exchangeName = PosBaseUnit.GetSubString(BufferList.GetCachedExchangeRateById(payEntry["CoinId"].ToString()).Name, width / 4);
                                    }
                                    string printMoney = BaseUtil.VarToFloat(payEntry["PayAmt"]).ToString("f2").PadLeft(width / 4);
                                    // Each half is formatted to width/2. With width 32: 6 spaces
                                    // plus the name on the left 16, and an 8-character currency
                                    // column plus the amount right-padded to 8 on the right 16.
                                    string restr = FormatStr(emptyName + printName, "left", width / 2, false) + FormatStr(exchangeName + printMoney, "right", width / 2, false);
                                    root.Add(CreatNewNode(restr, font, null));
                                    // Card payments (way C) with a CardId get an extra line
                                    // holding the card number.
                                    if (BaseUtil.VarToStr(payEntry["PayWay"]) == "C" && !string.IsNullOrEmpty(BaseUtil.VarToStr(payEntry["CardId"])))
                                    {
                                        emptyName = "卡号:" + payEntry["CardId"].ToString();
                                        var cardid = FormatStr(emptyName, "left", width, true);
                                        root.Add(CreatNewNode(cardid, font, null));
                                    }
                                }
                            }
                        }
                        string PayAmt3 = "";
                        string PayWayName3 = "";
                        string exchangeRate2 = "";
                        string str2 = "";
                        hasName = "待收：";
                        hasAmt = order.ReceivalAmt.ToString("f2");
                        hasStr = FormatStr(hasName + hasAmt, "left", width, false);
                        root.Add(CreatNewNode(hasStr, font, null));
                        if (RetailPayList != null)
                        {
                            // Only the first current-payment line carries the 实收 label; after it,
                            // hasName becomes six spaces so later lines are indented under it.
                            hasName = "实收：";
                            foreach (RetailPay retailPay in RetailPayList.Where(a => a.SellWay != "D"))
                            {
                                if (retailPay.PayWay == "X" && retailPay.PayAmt < 0)
                                {
                                    continue;
                                }
                                PayAmt3 = hasName;
                                PayWayName3 = PosBaseUnit.GetSubString(retailPay.PayWayName.Replace("享钱-", ""), width / 4);
                                exchangeRate2 = new string(' ', width / 4);
                                // For way A, the right-half prefix is empty instead of
                                // quarter-width spaces, so the amount is not pushed right by that
                                // column.
                                if (retailPay.PayWay == "A")
                                {
                                    exchangeRate2 = "";
                                }
                                str2 = retailPay.PayAmt.ToString("f2").PadLeft(width / 4);
                                hasStr = FormatStr(PayAmt3 + PayWayName3, "left", width / 2, false) + FormatStr(exchangeRate2 + str2, "right", width / 2, false);
                                root.Add(CreatNewNode(hasStr, font, null));
                                hasName = new string(' ', 6);
                                if (retailPay.PayWay == "C" && !string.IsNullOrEmpty(retailPay.CardId))
                                {
                                    PayAmt3 = "卡号:" + retailPay.CardId;
                                    var cardid = FormatStr(PayAmt3, "left", width, true);
                                    root.Add(CreatNewNode(cardid, font, null));
                                }
                            }
                        }
                        // Setting this ends row building for the rest of the pay section, as noted
                        // where isFirst is tested.
                        isFirst = false;
                        break;
                    case "zhaolin":
                        if (RetailPayList != null)
                        {
                            string emptyName1 = "找零：";
                            // Change lines come from SellWay D rows, except way N. As with 实收,
                            // only the first line carries the 找零 label.
                            foreach (RetailPay retailPay in RetailPayList.Where(a => a.SellWay == "D" && a.PayWay != "N"))
                            {
                                PayAmt3 = emptyName1;
                                PayWayName3 = PosBaseUnit.GetSubString(retailPay.PayWayName, width / 4);
                                exchangeRate2 = new string(' ', width / 4);
                                if (retailPay.PayWay == "A")
                                {
                                    exchangeRate2 = "";
                                }
                                str2 = retailPay.PayAmt.ToString("f2").PadLeft(width / 4);
                                hasStr = FormatStr(PayAmt3 + PayWayName3, "left", width / 2, false) + FormatStr(exchangeRate2 + str2, "right", width / 2, false);
                                root.Add(CreatNewNode(hasStr, font, null));
                                emptyName1 = new string(' ', 6);
                            }
                        }
                        isFirst = false;
                        break;
                    case "ChuZhiCard":
                        if (RetailPayList != null)
                        {
                            // Each way-E payment prints its card id and the balance after payment.
                            var list = RetailPayList.Where(a => a.PayWay == "E");
                            foreach (RetailPay retailPay in list)
                            {
                                root.Add(CreatNewNode("储值卡：" + retailPay.CardId, font, null));
                                root.Add(CreatNewNode("卡余额：" + retailPay.AfterBalanceAmt.ToString("f2"), font, null));
                            }
                        }
                        isFirst = false;
                        break;
                }
                // printEntry is non-null here only if a row was opened earlier. A block case
                // listed first in the template leaves it null while isFirst is already false, so
                // this line is skipped.
                if (isFirst)
                {
                    printEntry.SetValue(print_str);
                }
            }

            #endregion

            // The consignee section prints only when a consignee or a mobile number is present.
            if (!string.IsNullOrEmpty(order.Consignee) || !string.IsNullOrEmpty(order.ConMobile))
            {

                #region 打印收货人信息
                var cunstomerDataList = doc.DocumentElement.GetElementsByTagName("top_cunstomer").Cast<XmlNode>()
                    .Where(a => a.SelectSingleNode("printFlag").InnerText == "1").OrderBy(a => Convert.ToInt32(a.SelectSingleNode("row").InnerText)).ToList();

                tempRow = "0";
                printEntry = null;
                foreach (XmlNode xmlNode in cunstomerDataList)
                {
                    print_str = string.Empty;
                    string value = xmlNode.SelectSingleNode("value").InnerText;
                    string name = xmlNode.SelectSingleNode("name").InnerText;
                    string font = xmlNode.SelectSingleNode("font").InnerText;
                    string valign = xmlNode.SelectSingleNode("valign").InnerText;
                    int width = Convert.ToInt32(xmlNode.SelectSingleNode("width").InnerText);
                    switch (value)
                    {
                        case "Consignee":
                            if (!string.IsNullOrEmpty(order.Consignee))
                            {
                                print_str += FormatStr(name + order.Consignee.Trim(), valign, width, false);
                            }
                            break;
                        case "ConMobile":
                            if (!string.IsNullOrEmpty(order.ConMobile))
                            {
                                print_str += FormatStr(name + order.ConMobile.Trim(), valign, width, false);
                            }
                            break;
                        case "SendDate":
                            if (!string.IsNullOrEmpty(order.SendDate))
                            {
                                print_str += FormatStrWithoutSub(name + order.SendDate, valign, width);
                            }
                            break;
                    }
                    // Long text is split into width-sized pieces, one line each. Each printed
                    // piece is removed from the remaining text with Replace until nothing is left.
                    while (print_str.Length > 0)
                    {
                        string printSubStr = PosBaseUnit.GetSubString(print_str, width);
                        printEntry = CreatNewNode(printSubStr, font, null);
                        root.Add(printEntry);
                        print_str = print_str.Replace(printSubStr, "");
                    }
                }
                #endregion
            }

            #region 底部空行
            XmlNodeList bottomList = doc.DocumentElement.GetElementsByTagName("bottom");
            XmlNodeList xmlDescList = doc.DocumentElement.GetElementsByTagName("bottom_desc");

            // Bottom blank lines follow the same read-then-fallback rule as the top section.
            int blank_line2 = BaseUtil.VarToInt(bottomList.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "上空行").First().SelectSingleNode("value").InnerText);
            if (string.IsNullOrEmpty(blank_line))
            {
                blank_line2 = bottomList.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "上空行").Count();
            }
            for (int i = 0; i < blank_line2; i++)
            {
                root.Add(CreatNewNode("", defalut, new XAttribute("row", "br")));
            }
            #endregion

            #region 整单备注信息
            if (xmlDescList.Count > 0)
            {
                string name = xmlDescList[0].SelectSingleNode("name").InnerText;

                // The memo prints when the flag is "1" or when Memo differs from "". A null Memo
                // also counts as different, which prints the label alone.
                if (xmlDescList[0].SelectSingleNode("printFlag").InnerText == "1" || order.Memo != "")
                {
                    print_str = FormatStr(name + order.Memo, xmlDescList[0].SelectSingleNode("valign").InnerText, 0, false);
                    root.Add(CreatNewNode(print_str, xmlDescList[0].SelectSingleNode("font").InnerText, null));
                }
            }
            #endregion

            #region 打印结尾
            // Template bottom_center lines are used only when printerFooterList is empty;
            // otherwise the configured footer lines replace them.
            if (printerFooterList.Count == 0)
            {
                XmlNodeList xmBottomList = doc.DocumentElement.GetElementsByTagName("bottom_center");
                foreach (XmlNode xmlNode in xmBottomList)
                {
                    var node_name = xmlNode.SelectSingleNode("name").InnerText;
                    var node_font = xmlNode.SelectSingleNode("font").InnerText;
                    var node_valign = xmlNode.SelectSingleNode("valign").InnerText;
                    print_str = FormatStr(node_name, node_valign, 0, false);
                    root.Add(CreatNewNode(print_str, node_font, null));
                }
            }
            else
            {
                foreach (var footer in printerFooterList)
                {
                    root.Add(CreatNewNode(footer, defalut, null));
                }
            }
            #endregion
            #region 二维码功能
            BranchBLL bll = new BranchBLL();
            bll.Load(PelroTor.User.posBranchId);
            // The branch's EInvoiceUrl decides whether an e-invoice QR code is printed; a blank
            // URL skips the whole section.
            var url2 = new BranchBLL().Load(PelroTor.User.posBranchId).EInvoiceUrl;
            if (!String.IsNullOrWhiteSpace(url2))
            {
                //获取最后一个“/”的下标
                int index = url2.LastIndexOf('/');
                // The URL must contain a slash after its first character; otherwise no QR code is
                // added.
                if (index > 0)
                {
                    // The text after the last slash is the encryption key, and the URL keeps
                    // everything up to and including that slash. For "a/b/KEY", the prefix is
                    // "a/b/" and the key is "KEY".
                    string enKey = url2.Substring(index + 1, url2.Length - index - 1);
                    url2 = url2.Substring(0, index + 1);
                    //单号，金额，日期，操作员
                    string deEncryCode = order.Id + "," + (order.OrderAmt * 100).ToString() + "," + order.SendDate + "," + PelroTor.User.oper.Name;
                    // The encrypted text has "/", "+" and "=" replaced with two-character codes,
                    // so it can sit at the end of a URL path.
                    deEncryCode = BravoVo.StreamUtil.Des3EncodeECB(deEncryCode, enKey, "utf-8").Replace("/", "_a").Replace("+", "_b").Replace("=", "_c");

                    var url = url2 + deEncryCode;

                    root.Add(CreatNewNode("电子发票二维码：", "8", null));
                    // The row="QRCode" attribute marks this line so the URL is rendered as a code
                    // rather than as text.
                    root.Add(CreatNewNode(url, "8", new XAttribute("row", "QRCode")));


                    // A bitmap of the code is saved as QrCode.bmp in the application base folder.
                    // Any failure is swallowed, so the print layout is still saved.
                    try
                    {
                        System.Drawing.Bitmap img = CreateQRCodeImage(url, true, 100);
                        string qrcode = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QrCode.bmp";
                        img.Save(qrcode, ImageFormat.Bmp);
                        img.Dispose();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            #endregion
            //打印小票底部空行
            int blank_lin3 = BaseUtil.VarToInt(bottomList.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "下空行").First().SelectSingleNode("value").InnerText);
            // Same shared fallback test as the other blank-line sections.
            if (string.IsNullOrEmpty(blank_line))
            {
                blank_lin3 = bottomList.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "下空行").Count();
            }


            for (int i = 0; i < blank_lin3; i++)
            {
                root.Add(CreatNewNode("", defalut, new XAttribute("row", "br")));
            }
           // The setting from GetTxtNumDownBlank adds more blank lines on top of the template's
           // bottom lines.
           var line2 = GetTxtNumDownBlank();

            for (int i = 0; i < line2; i++)
            {
                root.Add(CreatNewNode("", defalut, new XAttribute("row", "br")));
            }
            // Two more blank lines are always added after all configured ones.
            root.Add(CreatNewNode("", defalut, new XAttribute("row", "br")));
            root.Add(CreatNewNode("", defalut, new XAttribute("row", "br")));
            // The whole layout is written to PrintXmlName, replacing any earlier print file.
            root.Save(PrintXmlName);
        }

        #region 打印商品销售统计单
        /// <summary>
        /// Prints one line pair per DataTable row. The table must have SellWayName, ItemId,
        /// ItemName, ActualQty and SubAmt columns; the time bounds are printed exactly as passed
        /// in.
        /// </summary>
        public void WriteItemSaleSum(DataTable dt, string startTime, string endTime)
        {
            // This root has no new="yes" attribute.
            XElement root = new XElement("root");
            string print_str = string.Empty;
            string defalut = "8";

            print_str = FormatStr("收银情况统计", "center", 0, false);
            root.Add(CreatNewNode(print_str, defalut, null));

            print_str = FormatStr(PelroTor.User.posBranchName, "center", 0, false);
            root.Add(CreatNewNode(print_str, defalut, null));

            // The sales period is the two strings joined with 至, with no parsing or formatting
            // applied.
            print_str = "销售日期:" + startTime + "至" + endTime;
            root.Add(CreatNewNode(print_str, defalut, null));

            print_str = "打印日期:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            root.Add(CreatNewNode(print_str, defalut, null));

            print_str = "商品销售汇总:";
            root.Add(CreatNewNode(print_str, defalut, null));

            //打印每个商品销售统计
            #region 打印商品内容
            int halfWidth = charWidth / 3;
            // Each header column text plus its NewString fill is built from halfWidth, a third of
            // charWidth. A charWidth of 48 gives 16-character columns for item, quantity and
            // amount.
            string tem_str = "  商品";
            print_str = tem_str + NewString(halfWidth, tem_str); ;
            tem_str = "  数量";
            print_str += tem_str + NewString(halfWidth, tem_str);
            tem_str = "  金额";
            print_str += tem_str + NewString(halfWidth, tem_str); ;
            root.Add(CreatNewNode(print_str, defalut, null));
            root.Add(CreatNewNode(new string('-', charWidth), defalut, null));
            foreach (System.Data.DataRow row in dt.Rows)
            {
                string sellWayStr = "";
                // Rows whose sell way is empty or 销售 get no prefix; others get the sell way name
                // in parentheses before the bracketed item id.
                if (BaseUtil.VarToStr(row["SellWayName"]) != "" && BaseUtil.VarToStr(row["SellWayName"]) != "销售")
                    sellWayStr = "(" + row["SellWayName"].ToString() + ")";
                tem_str = "  " + sellWayStr + "[" + row["ItemId"].ToString().Trim() + "]" + row["ItemName"];
                // Shorter lines are filled out to charWidth with NewString, and longer ones are
                // printed unchanged.
                if (PosBaseUnit.StrLen(tem_str) < charWidth)
                {
                    print_str = tem_str + NewString(charWidth, tem_str); ;
                }
                else
                {
                    print_str = tem_str;
                }
                root.Add(CreatNewNode(print_str, defalut, null));
                // The quantity line starts with halfWidth spaces, so quantity and amount fall
                // under their header columns rather than under the item name.
                print_str = "".PadLeft(halfWidth);
                tem_str = "  " + row["ActualQty"];
                print_str += tem_str + NewString(halfWidth, tem_str);

                tem_str = "  " + row["SubAmt"];
                print_str += tem_str + NewString(halfWidth, tem_str);
                root.Add(CreatNewNode(print_str, defalut, null));
            }
            #endregion

            // A closing dash line ends the item list.
            root.Add(CreatNewNode(new string('-', charWidth), defalut, null));

            //设置底部空行数目
            root.Add(CreatNewNode("", defalut, new XAttribute("row", "br")));
            // Two blank lines end the summary.
            root.Add(CreatNewNode("", defalut, new XAttribute("row", "br")));
            // Saved to the same PrintXmlName as the order receipt, so this replaces any receipt
            // layout already there.
            root.Save(PrintXmlName);
        }
        #endregion
    }
}
