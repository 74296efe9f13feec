/*
 * Builds printer-ready XML documents for a point-of-sale receipt printer as two methods of the
 * partial PosPrintNew class. RetailIndentEntryToXml first saves a copy of a retail order to disk
 * unless it is a reprint. It then loads the receipt template from BufferList.PosTemplates and
 * walks its sections in a fixed order: top blanks, title, header data, separators, item rows,
 * payment block, customer block, memo, footer, e-invoice QR code and bottom blanks. Each printed
 * line is appended as a child of one XElement root through CreatNewNode and FormatStr, which are
 * shared with the rest of the class, and the tree is saved to PrintXmlName. WriteItemSaleSum
 * writes a sales summary from a DataTable in a fixed three-column layout to that same file, so
 * whichever method runs last decides what the file holds.
 */
using CybeLix;
using DorraVik;
using TalleNia_Controls;
using JalnoVo;
using BravoVo.App_Code;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace VELTELIX.print
{
    public partial class PosPrintNew
    {
        /// <summary>
        /// 零售销售小票打印-重载
        /// </summary>
        /// <param name="order">零售订单</param>
        public void RetailIndentEntryToXml(OnLineRetailIndent order, List<RetailPay> RetailPayList, DataTable oldRetailPayEntityList, bool isRepeatPrint = false)
        {
            #region 记录订单信息

            // The order is written to disk only on a first print, so a reprint leaves the stored
            // copy unchanged.
            if(!isRepeatPrint)
            {
                DateTime opDate = Convert.ToDateTime(order.OperDate);
                // The folder sits under the executable's startup path and is named with the
                // eight-digit yyyyMMdd form of the order's OperDate, giving one folder per
                // operating day. Convert.ToDateTime throws if OperDate is not a parseable date.
                string cachePath = System.Windows.Forms.Application.StartupPath + "/print/RetailIndent/RetailIndent" + opDate.ToString("yyyyMMdd");
                if (!System.IO.Directory.Exists(cachePath))
                {
                    System.IO.Directory.CreateDirectory(cachePath);
                }

                // Each order is stored as <Id>.xml, so saving the same Id again overwrites the
                // earlier file.
                string orderStr = BravoVo.App_Code.XmlUtil.Serializer(typeof(OnLineRetailIndent), order);
                System.IO.File.WriteAllText(cachePath + "/" + order.Id + ".xml", orderStr);
            }

            #endregion
            // This value is passed as the font argument of every line that takes no font from the
            // template.
            string printFlag = "8";

            POSTemplate posTemplates = BufferList.PosTemplates;
            // Without a template nothing is printed, although the order has already been saved to
            // disk above.
            if (posTemplates == null || string.IsNullOrEmpty(posTemplates.XML))
            {
                return;
            }

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities named in the
            // template text.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(posTemplates.XML);

            // Every receipt line becomes a child of this root, in the order the steps below add
            // them.
            XElement xelRoot = new XElement("root", new XAttribute("new", "yes"));
            string value = string.Empty;
            // Holds the template row key of the line currently being filled, so that fields
            // sharing a row are joined onto one line.
            string row = "0";
            XElement newElement = null;
            int blankCount = 0;

            //1.打印上空行
            var xmlNodeUpBlankList = xmlDoc.DocumentElement.GetElementsByTagName("top_empty").Cast<XmlNode>();
            // Reads the blank-line count from the top_empty node named 上空行. First() throws when no
            // such node exists, so the template must contain one.
            var count = xmlNodeUpBlankList.Where(a => a.SelectSingleNode("name").InnerText == "上空行").First().SelectSingleNode("value").InnerText;
            blankCount = Quanerel.Core.BaseUtil.VarToInt(count);
            // When the value text is empty, the count of 上空行 nodes is used instead. For example, a
            // single node with an empty value yields one blank line.
            if (string.IsNullOrEmpty(count))
                blankCount = xmlNodeUpBlankList.Where(a => a.SelectSingleNode("name").InnerText == "上空行").Count();

            for (int i = 0; i < blankCount; i++)
            {
                xelRoot.Add(CreatNewNode("", printFlag, new XAttribute("row", "br")));
            }

            //自定义上空白行数
            blankCount = GetTxtNumTopBlank();
            // Extra blank lines returned by GetTxtNumTopBlank follow the template's blank lines,
            // so both counts add up.
            for (int i = 0; i < blankCount; i++)
            {
                xelRoot.Add(CreatNewNode("", printFlag, new XAttribute("row", "br")));
            }

            //打印机上方文字行
            foreach (var item in printerTitleList)
            {
                // Title lines from printerTitleList print after all top blank lines and before the
                // template header.
                xelRoot.Add(CreatNewNode(item, printFlag));
            }

            //2.表头
            string strInvoiceInfo = PelroTor.User.posBranchName;

            // The branch name with this suffix forms the title text handed to CreateTopTextXml.
            strInvoiceInfo += "（提货单）";
            // CreateTopTextXml receives the top_text nodes together with the reprint flag.
            CreateTopTextXml(xelRoot, xmlDoc.DocumentElement.GetElementsByTagName("top_text"), strInvoiceInfo, isRepeatPrint);

            //3.头-名称-内容
            foreach (XmlNode top_data in xmlDoc.DocumentElement.GetElementsByTagName("top_data"))
            {
                string AttrValue = top_data.SelectSingleNode("value").InnerText;
                string AttrName = top_data.SelectSingleNode("name").InnerText;
                string font = top_data.SelectSingleNode("font").InnerText;
                string align = top_data.SelectSingleNode("valign").InnerText;
                // Only header nodes whose printFlag is "1" are printed, and the flag is checked
                // after all four child nodes have been read.
                if (top_data.SelectSingleNode("printFlag").InnerText != "1")
                    continue;

                value = string.Empty;
                // Only these four value keys map to data. Any other key leaves value empty, and
                // the check below then skips the node.
                switch (AttrValue)
                {
                    case "Id":
                        value = order.Id;//订单号
                        break;
                    case "OperId":
                        value = PelroTor.User.userId;
                        break;
                    case "OperName":
                        value = PelroTor.User.userName;
                        break;
                    case "OperDate":
                        value = order.OperDate;
                        break;
                }

                if (!string.IsNullOrEmpty(value))
                {
                    // The template's name text is placed directly in front of the value to form a
                    // labelled line.
                    value = FormatStr(AttrName + value, align, 0, false);
                    xelRoot.Add(CreatNewNode(value, font, null));
                }
            }

            // Same lookup as the upper count above, this time for the node named 下空行 within
            // top_empty.
            blankCount = Quanerel.Core.BaseUtil.VarToInt(xmlNodeUpBlankList.Where(a => a.SelectSingleNode("name").InnerText == "下空行").First().SelectSingleNode("value").InnerText);
            if (string.IsNullOrEmpty(count))
                blankCount = xmlNodeUpBlankList.Where(a => a.SelectSingleNode("name").InnerText == "下空行").Count();

            for (int i = 0; i < blankCount; i++)
            {
                xelRoot.Add(CreatNewNode("", printFlag, new XAttribute("row", "br")));
            }

            //4.小票分割线
            var xmlNodeLine = xmlDoc.DocumentElement.GetElementsByTagName("xiao_empty");
            if (xmlNodeLine != null)
            {
                foreach (XmlNode item in xmlNodeLine)
                {
                    // A node whose value contains "SplitLine" becomes a full-width dash line. Any
                    // other node prints its own name text in its own font.
                    if (item.SelectSingleNode("value").InnerText.Contains("SplitLine"))
                    {
                        xelRoot.Add(CreatNewNode(new string('-', charWidth), printFlag, null));
                    }
                    else
                    {
                        xelRoot.Add(CreatNewNode(item.SelectSingleNode("name").InnerText, item.SelectSingleNode("font").InnerText, null));
                    }
                }
            }

            // This separator is always printed, whether or not any xiao_empty nodes exist.
            xelRoot.Add(CreatNewNode(new string('-', charWidth), printFlag, null));

            // Item field layouts are kept only if printFlag is "1" and are sorted by the numeric
            // row value. Convert.ToInt32 throws if a row is not an integer.
            var xmlNodeList = xmlDoc.DocumentElement.GetElementsByTagName("top_xiao")
                .Cast<XmlNode>().Where(a => a.SelectSingleNode("printFlag").InnerText == "1")
                .OrderBy(a => Convert.ToInt32(a.SelectSingleNode("row").InnerText)).ToList();

            #region 零售订单商品明细

            foreach (var entry in order.OnLRetailIndentList)
            {
                // Each entry's item record is looked up by branch and trimmed ItemId. First()
                // throws when the lookup returns nothing, so every entry must match an item.
                Item item = new ItemBLL().SelectItem(PelroTor.User.posBranchId, entry.ItemId.Trim(), "", false, "", "", false, false).First();

                // Resetting row for each item means the item's first non-ItemName field always
                // opens a new line element.
                row = "-1";
                newElement = null;
                foreach (XmlNode top_xiao in xmlNodeList)
                {
                    string rows = top_xiao.SelectSingleNode("row").InnerText;
                    string font = top_xiao.SelectSingleNode("font").InnerText;
                    string AttrValue = top_xiao.SelectSingleNode("value").InnerText;
                    string align = top_xiao.SelectSingleNode("valign").InnerText;
                    int width = Convert.ToInt32(top_xiao.SelectSingleNode("width").InnerText);

                    // Fields are grouped into lines by row. For example, with Barcode and
                    // ActualQty both on row 2, Barcode opens a new element and ActualQty is
                    // appended to the same value. ItemName never opens or resets a line, because
                    // it writes its own lines.
                    if (row != rows && AttrValue != "ItemName")
                    {
                        newElement = CreatNewNode("", font);
                        xelRoot.Add(newElement);
                        value = string.Empty;
                        row = rows;
                    }

                    switch (AttrValue)
                    {
                        case "ItemName":
                            string itemName = item.ItemName;
                            int startIndex = 0;

                            // The name is wrapped into width-sized chunks. GetSubString returns in
                            // getCharNum how many characters it consumed, and startIndex moves on
                            // by that amount. Each non-empty chunk is added as its own line in the
                            // fixed print font.
                            while (startIndex < itemName.Length)
                            {
                                int getCharNum;
                                string subStr = BravoVo.App_Code.PosBaseUnit.GetSubString(itemName.Substring(startIndex), width, out getCharNum);
                                startIndex += getCharNum;

                                if (subStr.Length > 0)
                                {
                                    value = FormatStr(subStr, align, width, false);
                                    xelRoot.Add(CreatNewNode(value, printFlag, null));
                                }

                            }
                            break;
                        case "SubName":
                            value += FormatStr(item.SubName, align, width, false);
                            break;
                        case "Barcode":
                            value += FormatStr(entry.Barcode, align, width, false);
                            break;
                        case "ActualQty":
                            value += FormatStr(entry.ActualQty.ToString(), align, width, false);
                            break;
                        case "ActualPrice":
                            value += FormatStr(entry.ActualPrice.ToString("f2"), align, width, false);
                            break;
                        case "OriginalPrice":
                            // The higher of the original and actual price is printed. For example,
                            // an original price of 8.00 and an actual price of 10.00 print as
                            // 10.00.
                            string oldPrice = entry.OriginalPrice.ToString("f2");
                            if (entry.OriginalPrice < entry.ActualPrice)
                            {
                                oldPrice = entry.ActualPrice.ToString("f2");
                            }
                            value += FormatStr(oldPrice, align, width, false);
                            break;
                        case "VipPrice":
                            value += FormatStr(item.ViplPrice.ToString("f2"), align, width, false);
                            break;
                        case "Size":
                            value += FormatStr(item.ItemSize, align, width, false);
                            break;
                        case "UnitName":
                            value += FormatStr(item.UnitName, align, width, false);
                            break;
                        case "SubAmt":
                            value += FormatStr(entry.SubAmt.ToString("f2"), align, width, false);
                            break;
                        default:
                            break;
                    }
                    // The line's text is replaced after every field, so the element always holds
                    // all fields joined so far on its row.
                    if (AttrValue != "ItemName")
                        newElement.SetValue(value);
                }

            }

            #endregion

            // Closes the item block with a full-width dash line.
            xelRoot.Add(CreatNewNode(new string('-', charWidth), printFlag, null));
            //添加支付方式
            var payNodeList = xmlDoc.DocumentElement.GetElementsByTagName("pay")
                .Cast<XmlNode>().Where(a => a.SelectSingleNode("printFlag").InnerText == "1")
                .OrderBy(a => Convert.ToInt32(a.SelectSingleNode("row").InnerText)).ToList();

            // Same row grouping as for item fields. isPrint controls whether pay fields still open
            // lines and set their text.
            row = "-1";
            newElement = null;
            bool isPrint = true;
            foreach (XmlNode pay in payNodeList)
            {
                string rows = pay.SelectSingleNode("row").InnerText;
                string font = pay.SelectSingleNode("font").InnerText;

                // Once isPrint is false, no later pay node opens a new line element.
                if (row != rows && isPrint)
                {
                    newElement = CreatNewNode("", font);
                    xelRoot.Add(newElement);
                    value = string.Empty;
                    row = rows;
                }

                string AttrValue = pay.SelectSingleNode("value").InnerText;
                string AttrName = pay.SelectSingleNode("name").InnerText;
                string align = pay.SelectSingleNode("valign").InnerText;
                int width = Convert.ToInt32(pay.SelectSingleNode("width").InnerText);

                switch (AttrValue)
                {
                    case "ActualQty":

                        // Quantities are summed as absolute values. For example, entries of 2 and
                        // -1 print as 3.
                        double _qty = order.OnLRetailIndentList.Sum(a => Math.Abs(a.ActualQty));
                        value += FormatStr(AttrName + _qty, align, width, false);
                        break;
                    case "SubAmt":
                        // The order total is ReceivalAmt plus OrderAmt, padded on the left to
                        // width / 4. For example, with width 32 it is padded to 8 characters.
                        value += FormatStr("订单金额" + (order.ReceivalAmt + order.OrderAmt).ToString("f2").PadLeft(width / 4), align, width, false);
                        break;
                    case "nameDesc":
                        #region 已收
                        // This case writes its own lines in order: the amount already received
                        // (OrderAmt), earlier payments from oldRetailPayEntityList, the amount
                        // still to collect (ReceivalAmt), then the payments in RetailPayList.
                        string strPayed = "已收：";
                        value = order.OrderAmt.ToString("f2");
                        value = FormatStr(strPayed + value, "left", width, false);
                        xelRoot.Add(CreatNewNode(value, font, null));

                        if (oldRetailPayEntityList != null && oldRetailPayEntityList.Rows.Count > 0)
                        {
                            // Rows with SellWay 'D' are left out here. The zhaolin case prints
                            // RetailPayList entries with that SellWay.
                            DataRow[] dr_payWayList = oldRetailPayEntityList.Select("SellWay<>'D'");
                            for (int j = 0; j < dr_payWayList.Length; j++)
                            {
                                DataRow drItem = dr_payWayList[j];
                                //价保单 非负数则忽略
                                if (drItem["PayWay"].ToString() == "X")
                                {
                                    // A PayWay "X" row is printed only when its amount is
                                    // negative.
                                    if (Quanerel.Core.BaseUtil.VarToFloat(drItem["PayAmt"]) >= 0)
                                        continue;
                                }

                                // Each payment line has two halves of width / 2. The left half is
                                // six spaces plus the name cut to width / 4. The right half is a
                                // coin-name column of width / 4 plus the amount padded to width /
                                // 4. For example, with width 32 each half is 16 characters.
                                string payedTabStr = new string(' ', 6);
                                string payedName = PosBaseUnit.GetSubString(drItem["PayWayName"].ToString().Replace("享钱-", ""), width / 4);
                                string payedPayCoinName = new string(' ', width / 4);

                                if (drItem["PayWay"].ToString() == "A")
                                {
                                    // Only PayWay "A" rows fill the coin column, using the name of
                                    // the exchange rate cached for the row's CoinId. All other
                                    // rows leave it as spaces.
                                    payedPayCoinName = PosBaseUnit.GetSubString(BufferList.GetCachedExchangeRateById(drItem["CoinId"].ToString()).Name, width / 4);
                                }

                                string payedAmt = Quanerel.Core.BaseUtil.VarToFloat(drItem["PayAmt"]).ToString("f2").PadLeft(width / 4);
                                string valueRetailPayArrPrint = FormatStr(payedTabStr + payedName, "left", width / 2, false) + FormatStr(payedPayCoinName + payedAmt, "right", width / 2, false);


                                xelRoot.Add(CreatNewNode(valueRetailPayArrPrint, font, null));//付款方式
                                payedTabStr = new string(' ', 6);
                                // A PayWay "C" row with a card id gets an extra line showing that
                                // card number.
                                if (Quanerel.Core.BaseUtil.VarToStr(drItem["PayWay"]) == "C" && !string.IsNullOrEmpty(Quanerel.Core.BaseUtil.VarToStr(drItem["CardId"])))
                                {
                                    payedTabStr = "卡号:" + drItem["CardId"].ToString();
                                    string valueStrPrintCard = FormatStr(payedTabStr, "left", width, true);
                                    xelRoot.Add(CreatNewNode(valueStrPrintCard, font, null));//卡号
                                }
                            }

                        }

                        string payTabStr = "";
                        string payName = "";
                        string payPayCoinName = "";
                        string payAmt = "";

                        // The amount still to collect is printed between the earlier payments and
                        // the current ones.
                        string strReceival = "待收：";
                        string activeAmt = order.ReceivalAmt.ToString("f2");
                        value = FormatStr(strReceival + activeAmt, "left", width, false);
                        xelRoot.Add(CreatNewNode(value, font, null));

                        //支付方式
                        if (RetailPayList != null)
                        {
                            strPayed = "实收：";
                            // The first current payment line carries the 实收 label, and each later
                            // line is indented by six spaces instead. PayWay "X" rows are filtered
                            // the same way as above.
                            foreach (var retailpay in RetailPayList.Where(a => a.SellWay != "D"))
                            {
                                //价保单 非负数则忽略
                                if (retailpay.PayWay == "X")
                                {
                                    if (retailpay.PayAmt >= 0)
                                        continue;
                                }

                                payTabStr = strPayed;
                                payName = PosBaseUnit.GetSubString(retailpay.PayWayName.Replace("享钱-", ""), width / 4);
                                payPayCoinName = new string(' ', width / 4);
                                // Unlike the earlier payment rows, a PayWay "A" row here gets an
                                // empty coin column rather than a coin name.
                                if (retailpay.PayWay == "A")
                                {
                                    payPayCoinName = "";
                                }
                                payAmt = retailpay.PayAmt.ToString("f2").PadLeft(width / 4);
                                value = FormatStr(payTabStr + payName, "left", width / 2, false) + FormatStr(payPayCoinName + payAmt, "right", width / 2, false);
                                xelRoot.Add(CreatNewNode(value, font, null));//付款方式
                                strPayed = new string(' ', 6);
                                if (retailpay.PayWay == "C" && !string.IsNullOrEmpty(retailpay.CardId))
                                {
                                    payTabStr = "卡号:" + retailpay.CardId;
                                    string valueStr = FormatStr(payTabStr, "left", width, true);
                                    xelRoot.Add(CreatNewNode(valueStr, font, null));//卡号
                                }
                            }
                        }

                        #endregion
                        // From here on, the remaining pay nodes neither open lines nor set text.
                        // This case has already added its lines directly.
                        isPrint = false;
                        break;
                    case "zhaolin":
                        if (RetailPayList != null)
                        {
                            string payTabStr1 = "找零：";
                            // Change lines list payments with SellWay "D", except those with
                            // PayWay "N". The first line is labelled 找零 and later lines are
                            // indented by six spaces.
                            foreach (RetailPay retailpay in RetailPayList.Where(a => a.SellWay == "D" && a.PayWay != "N"))
                            {
                                payTabStr = payTabStr1;
                                payName = PosBaseUnit.GetSubString(retailpay.PayWayName, width / 4);
                                payPayCoinName = new string(' ', width / 4);
                                if (retailpay.PayWay == "A")
                                {
                                    payPayCoinName = "";
                                }
                                payAmt = retailpay.PayAmt.ToString("f2").PadLeft(width / 4);
                                value = FormatStr(payTabStr + payName, "left", width / 2, false) + FormatStr(payPayCoinName + payAmt, "right", width / 2, false);
                                xelRoot.Add(CreatNewNode(value, font, null));//付款方式
                                payTabStr1 = new string(' ', 6);
                            }

                        }
                        isPrint = false;
                        break;
                    case "ChuZhiCard":
                        if (RetailPayList != null)
                        {
                            // Each PayWay "E" payment prints two lines: its card id and its
                            // balance after payment.
                            foreach (RetailPay retailpay in RetailPayList.Where(a => a.PayWay == "E"))
                            {
                                value = retailpay.PayAmt.ToString("f2");
                                xelRoot.Add(CreatNewNode("储值卡：" + retailpay.CardId, font, null));
                                xelRoot.Add(CreatNewNode("卡余额：" + retailpay.AfterBalanceAmt.ToString("f2"), font, null));
                            }
                        }
                        isPrint = false;
                        break;
                }

                // Once isPrint is false, newElement is no longer updated. Without this check, a
                // node whose row opened no element could reach SetValue while newElement is still
                // null.
                if (isPrint)
                    newElement.SetValue(value);
            }

            //订单备注
            if (!string.IsNullOrEmpty(order.Consignee) || !string.IsNullOrEmpty(order.ConMobile))
            {
                // The customer block is printed only when the order has a consignee or a mobile
                // number. Its layout nodes are filtered and sorted like the item fields.
                var xmlCustomerNodeList = xmlDoc.DocumentElement.GetElementsByTagName("top_cunstomer")
                   .Cast<XmlNode>().Where(a => a.SelectSingleNode("printFlag").InnerText == "1")
                   .OrderBy(a => Convert.ToInt32(a.SelectSingleNode("row").InnerText)).ToList();

                // No line is shared here, because every customer field writes its own lines.
                row = "0";
                newElement = null;

                foreach (XmlNode top_cuntomer in xmlCustomerNodeList)
                {
                    value = string.Empty;

                    string AttrValue = top_cuntomer.SelectSingleNode("value").InnerText;
                    string AttrName = top_cuntomer.SelectSingleNode("name").InnerText;
                    string font = top_cuntomer.SelectSingleNode("font").InnerText;
                    string align = top_cuntomer.SelectSingleNode("valign").InnerText;
                    int width = Convert.ToInt32(top_cuntomer.SelectSingleNode("width").InnerText);

                    switch (AttrValue)
                    {
                        case "Consignee":
                            // A field whose order data is empty is skipped, and so is any value
                            // key not handled below.
                            if (string.IsNullOrEmpty(order.Consignee)) continue;
                            value += FormatStr(AttrName + order.Consignee.Trim(), align, width, false);
                            break;
                        case "ConMobile":
                            if (string.IsNullOrEmpty(order.ConMobile)) continue;
                            value += FormatStr(AttrName + order.ConMobile.Trim(), align, width, false);
                            break;
                        case "SendDate":
                            if (string.IsNullOrEmpty(order.SendDate)) continue;
                            // SendDate is formatted with FormatStrWithoutSub, while the other
                            // customer fields use FormatStr.
                            value += FormatStrWithoutSub(AttrName + order.SendDate, align, width);
                            break;
                        default:
                            continue;
                    }

                    // The text is written in pieces returned by GetSubString for the field width,
                    // one line per piece. Each piece is removed from value until nothing is left.
                    while (value.Length > 0)
                    {
                        string VALUE = BravoVo.App_Code.PosBaseUnit.GetSubString(value, width);
                        newElement = CreatNewNode(VALUE, font, null);
                        xelRoot.Add(newElement);
                        value = value.Replace(VALUE, "");
                    };

                }
            }


            // The bottom nodes supply the blank-line counts before and after the footer, read the
            // same way as top_empty.
            var nodeunblank = xmlDoc.DocumentElement.GetElementsByTagName("bottom").Cast<XmlNode>();
            var bottom_desc = xmlDoc.DocumentElement.GetElementsByTagName("bottom_desc");

            // First() requires a bottom node named 上空行 in the template.
            blankCount = Quanerel.Core.BaseUtil.VarToInt(nodeunblank.Where(a => a.SelectSingleNode("name").InnerText == "上空行").First().SelectSingleNode("value").InnerText);


            if (string.IsNullOrEmpty(count))
                blankCount = nodeunblank.Where(a => a.SelectSingleNode("name").InnerText == "上空行").Count();

            //2.上空行
            for (int i = 0; i < blankCount; i++)
            {
                xelRoot.Add(CreatNewNode("", printFlag, new XAttribute("row", "br")));
            }

            if (bottom_desc.Count > 0)
            {
                string AttrValue = bottom_desc[0].SelectSingleNode("name").InnerText;

                // The memo line is printed when the template flag is "1" or the order memo is not
                // an empty string. The label comes from the node's name text.
                if (bottom_desc[0].SelectSingleNode("printFlag").InnerText == "1" || order.Memo != "")
                {
                    value = FormatStr(AttrValue + order.Memo, bottom_desc[0].SelectSingleNode("valign").InnerText, 0, false);
                    xelRoot.Add(CreatNewNode(value, bottom_desc[0].SelectSingleNode("font").InnerText, null));
                }
            }

            //打印机背景设置表尾为空则使用模板表尾
            if (printerFooterList.Count == 0)
            {
                // Footer lines from the template are used only when no footer lines are set in
                // printerFooterList.
                foreach (XmlNode bottom_center in xmlDoc.DocumentElement.GetElementsByTagName("bottom_center"))
                {
                    value = bottom_center.SelectSingleNode("name").InnerText;
                    string font = bottom_center.SelectSingleNode("font").InnerText;
                    string align = bottom_center.SelectSingleNode("valign").InnerText;

                    value = FormatStr(value, align, 0, false);
                    xelRoot.Add(CreatNewNode(value, font, null));
                }
            }
            else
            {
                // When footer lines are set, they replace the template footer entirely and use the
                // fixed print font.
                foreach (var item in printerFooterList)
                {
                    xelRoot.Add(CreatNewNode(item, printFlag, null));
                }
            }

            //处理发票链接
            {
                BranchBLL branchBLL = new BranchBLL();
                // The branch is loaded for the current POS branch, and its EInvoiceUrl decides
                // whether a QR code is printed at all.
                branchBLL.Load(PelroTor.User.posBranchId);
                var EInvoiceUrl = branchBLL.Load(PelroTor.User.posBranchId).EInvoiceUrl;

                if (!string.IsNullOrWhiteSpace(EInvoiceUrl))
                {
                    // The URL is split at its last '/'. For example, "a/b/K" gives pos 3, the key
                    // "K" and the base "a/b/". When pos is 0 or less, no QR code is printed.
                    int pos = EInvoiceUrl.LastIndexOf('/');
                    if (pos > 0)
                    {
                        string desceKey = EInvoiceUrl.Substring(pos + 1, EInvoiceUrl.Length - pos - 1);
                        EInvoiceUrl = EInvoiceUrl.Substring(0, pos + 1);

                        //单号,实缴金额（分为单位）,提货日期,导购员姓名
                        {
                            // The payload is order id, OrderAmt multiplied by 100, SendDate and
                            // the operator's name, joined by commas.
                            string qrStr = $"{order.Id},{(order.OrderAmt * 100).ToString()},{order.SendDate},{PelroTor.User.oper.Name}";
                            // The payload is encoded with Des3EncodeECB using the key taken from
                            // the URL. Then '/', '+' and '=' in the result become "_a", "_b" and
                            // "_c" before it is appended to the base URL.
                            qrStr = BravoVo.StreamUtil.Des3EncodeECB(qrStr, desceKey, "utf-8").Replace("/", "_a").Replace("+", "_b").Replace("=", "_c");
                            qrStr = EInvoiceUrl + qrStr;

                            //print config qrCode
                            xelRoot.Add(CreatNewNode("电子发票二维码：", printFlag, null));
                            // The row attribute "QRCode" marks this line, whose text is the full
                            // URL, apart from ordinary text lines.
                            xelRoot.Add(CreatNewNode(qrStr, printFlag, new XAttribute("row", "QRCode")));

                            // A bitmap of the code is also saved as QrCode.bmp in the application
                            // base folder. Any exception here is caught, so the receipt is still
                            // finished and saved.
                            try
                            {
                                var bmpCode =  CreateQRCodeImage(qrStr,true,100);
                                var bmpPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QrCode.bmp";
                                bmpCode.Save(bmpPath, System.Drawing.Imaging.ImageFormat.Bmp);
                                bmpCode.Dispose();
                            }
                            catch(Exception)
                            {

                            }
                        }

                    }
                }
            }

            //3.下空行
            blankCount = Quanerel.Core.BaseUtil.VarToInt(nodeunblank.Where(a => a.SelectSingleNode("name").InnerText == "下空行").First().SelectSingleNode("value").InnerText);

            // Same lookup as the upper bottom count, this time for the bottom node named 下空行.
            if (string.IsNullOrEmpty(count))
                blankCount = nodeunblank.Where(a => a.SelectSingleNode("name").InnerText == "下空行").Count();

            for (int i = 0; i < blankCount; i++)
            {
                xelRoot.Add(CreatNewNode("", printFlag, new XAttribute("row", "br")));
            }

            //自定义下空白行数
            blankCount = GetTxtNumDownBlank();
            // Blank lines returned by GetTxtNumDownBlank are added after the template's bottom
            // blank lines.
            for (int i = 0; i < blankCount; i++)
            {
                xelRoot.Add(CreatNewNode("", printFlag, new XAttribute("row", "br")));
            }

            // Two more blank rows always end the receipt.
            xelRoot.Add(CreatNewNode("", printFlag, new XAttribute("row", "br")));
            xelRoot.Add(CreatNewNode("", printFlag, new XAttribute("row", "br")));

            // The receipt is written to PrintXmlName, replacing any document saved there before.
            xelRoot.Save(PrintXmlName);

        }

        #region 收银核对
        /// <summary>
        /// 收银核对
        /// </summary>
        public void WriteItemSaleSum(DataTable dt, string startTime, string endTime)
        {
            DateTime time = DateTime.Now;

            // Every summary line is added to this root, which has no "new" attribute.
            XElement xelRoot = new XElement("root");
            string value = string.Empty;
            string printFlag = "8";

            // The title and branch name are centred. The sales range is printed exactly as the
            // caller passes it.
            value = FormatStr("收银情况统计", "center", 0, false);
            xelRoot.Add(CreatNewNode(value, printFlag, null));

            value = FormatStr(PelroTor.User.posBranchName, "center", 0, false);
            xelRoot.Add(CreatNewNode(value, printFlag, null));

            value = "销售日期:" + startTime + "至" + endTime;
            xelRoot.Add(CreatNewNode(value, printFlag, null));

            xelRoot.Add(CreatNewNode("打印日期:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), printFlag, null));

            xelRoot.Add(CreatNewNode("商品销售汇总:", printFlag, null));

            //小票内容str 宽度/3 
            int headerWidth = this.charWidth / 3;//横向3组/列
            // The header uses three columns of charWidth / 3 each. For example, a charWidth of 48
            // gives columns of 16, and each label is followed by what NewString returns for that
            // width.
            string header = "  商品";
            value = header + NewString(headerWidth, header);

            header = "  数量";
            value += (header + NewString(headerWidth, header));
            header = "  金额";
            value += (header + NewString(headerWidth, header));

            xelRoot.Add(CreatNewNode(value, printFlag, null));
            xelRoot.Add(CreatNewNode(new string('-', this.charWidth), printFlag, null));

            // Each row of dt prints two lines: one with the item name, then one with its quantity
            // and amount.
            foreach (DataRow item in dt.Rows)
            {
                string valRemark = "";
                // A SellWayName that is neither empty nor 销售 is shown in brackets before the item
                // id.
                if (Quanerel.Core.BaseUtil.VarToStr(item["SellWayName"]) != ""
                    && Quanerel.Core.BaseUtil.VarToStr(item["SellWayName"]) != "销售")
                {
                    valRemark = "(" + item["SellWayName"].ToString() + ")";
                }
                // The line is built from the remark, the trimmed ItemId in square brackets and the
                // ItemName.
                header = "  " + valRemark + "[" + item["ItemId"].ToString().Trim() + "]" + item["ItemName"]?.ToString();

                // Names shorter than charWidth get NewString padding. Longer names are printed as
                // they are.
                if (PosBaseUnit.StrLen(header) < this.charWidth)
                {
                    value = header + NewString(this.charWidth, header);
                }
                else
                {
                    value = header;
                }
                xelRoot.Add(CreatNewNode(value, printFlag, null));

                // The first column is left blank, so quantity and amount sit under the 数量 and 金额
                // headers.
                value = "".PadLeft(headerWidth);

                // A DBNull cell prints as an empty string, because DBNull.ToString returns "".
                header = "  " + item["ActualQty"]?.ToString();

                value += (header + NewString(headerWidth, header));

                header = "  " + item["SubAmt"]?.ToString();
                value += (header + NewString(headerWidth, header));

                xelRoot.Add(CreatNewNode(value, printFlag, null));
            }
            // A closing dash line and two blank rows end the summary.
            xelRoot.Add(CreatNewNode(new string('-', this.charWidth), printFlag, null));

            xelRoot.Add(CreatNewNode("", printFlag, new XAttribute("row", "br")));
            xelRoot.Add(CreatNewNode("", printFlag, new XAttribute("row", "br")));

            // The summary is saved to PrintXmlName, the same file the retail receipt uses.
            xelRoot.Save(PrintXmlName);
        }
        #endregion

    }
}
