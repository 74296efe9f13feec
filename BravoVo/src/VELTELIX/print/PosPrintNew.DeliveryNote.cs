/*
 * Builds a delivery-note receipt as an XML print file from the cached POS template and an online
 * delivery order. The template's sections, found by tag name, decide which lines appear and give
 * each its font, alignment, width and row. Those sections are the top blank lines and title, order
 * fields, column headers, item columns, payment summary, consignee, memo and footer. Every printed
 * line is appended in print order as a child of a new "root" element, which is then saved to
 * PrintXmlName. The method relies on members of the partial class that are kept elsewhere:
 * printerTitleList, printerFooterList, charWidth, PrintXmlName and the node and format helpers.
 */
using CybeLix;
using DorraVik;
using MiraRen;
using VelleVel;
using JalnoVo;
using BravoVo;
using BravoVo.App_Code;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Drawing;
using System.Drawing.Imaging;
using Quanerel.Core;

using System.Speech.Synthesis;
using PelroTor;

namespace VELTELIX.print
{
    public partial class PosPrintNew
    {
        /// <param name="order">在线订单---送货订单</param>
        /// <param name="QrCode">二维码内容</param>
        public void RetailDeliveryEntryToXml(OnLineDeliveryNote order, string QrCode = "", bool isRepeatPrint = false, DataTable oldRetailPayEntityList = null)
        {
            // Font size used for fixed lines such as blank lines, dashed separators, titles and QR
            // notes.
            string style8Size = "8";
            POSTemplate template = BufferList.PosTemplates;
            // Without a template nothing is built, and this call does not write PrintXmlName.
            if (template == null || string.IsNullOrEmpty(template.XML))
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(template.XML);

            // Output root. Because each line is added with Add, the order of the calls below is
            // the printed order.
            XElement newRoot = new XElement("root",
                    new XAttribute("new", "yes"));
            string temp = string.Empty;//临时变量 用来处理ftext与fdata

            // Holds the template row number of the output line now being filled, so that columns
            // sharing a row are joined into one node. It is reset to "-1" before each grouped
            // section.
            string txt = "0";
            XElement newText = null;

            XmlNodeList empty = doc.DocumentElement.GetElementsByTagName("top_empty");
            XmlNodeList text = doc.DocumentElement.GetElementsByTagName("top_text");
            XmlNodeList data = doc.DocumentElement.GetElementsByTagName("top_data");

            // The template must contain a top_empty node named "上空行". First() throws if there is
            // none, and its value text is the number of blank lines.
            string TxtNumTop = empty.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "上空行").First().SelectSingleNode("value").InnerText;
            int txtNumTopBlank = BaseUtil.VarToInt(TxtNumTop);
            // An empty value falls back to counting the matching nodes. For example, one "上空行"
            // node with an empty value gives one blank line.
            if (string.IsNullOrEmpty(TxtNumTop))
            {
                txtNumTopBlank = empty.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "上空行").Count();
            }
            for (int i = 0; i < txtNumTopBlank; i++)
            {
                newRoot.Add(CreatNewNode("", style8Size, new XAttribute("row", "br")));
            }

            // Blank lines from GetTxtNumTopBlank are added after the template's, so the two counts
            // add up.
            txtNumTopBlank = GetTxtNumTopBlank();
            for (int i = 0; i < txtNumTopBlank; i++)
            {
                newRoot.Add(CreatNewNode("", style8Size, new XAttribute("row", "br")));
            }

            foreach (var toptitle in printerTitleList)
            {
                newRoot.Add(CreatNewNode(toptitle, style8Size));//XML打印美化
            }

            // The header title is the branch name followed by the delivery-note suffix.
            // CreateTopTextXml lays it out using the top_text nodes.
            string topText = User.posBranchName;
            topText += "（送货单）";
            CreateTopTextXml(newRoot, text, topText, isRepeatPrint);//如果是重打 将自动加上重打标记

            // Each top_data node whose printFlag is "1" maps its value key to an order or user
            // field. Its name text is used as the label in front of the field.
            foreach (XmlNode node in data)
            {
                string value = node.SelectSingleNode("value").InnerText;
                string name = node.SelectSingleNode("name").InnerText;
                string font = node.SelectSingleNode("font").InnerText;
                string valign = node.SelectSingleNode("valign").InnerText;
                if (node.SelectSingleNode("printFlag").InnerText == "1") //如果全部处理完 则可调换顺序
                {
                    temp = string.Empty;//临时变量 用来处理ftext与fdata
                    switch (value)
                    {
                        case "Id":
                            temp = order.O2oOrderno;
                            break;
                        case "OperId":
                            temp = User.userId;
                            break;
                        case "OperName":
                            temp = User.userName;
                            break;
                        case "OperDate":
                            temp = order.OperDate;
                            break;
                        default:
                            break;
                    }
                    // An unknown key or an empty field produces no line at all.
                    if (!string.IsNullOrEmpty(temp))
                    {

                        temp = FormatStr((name + temp), valign, 0, false);
                        newRoot.Add(CreatNewNode(temp, font));
                    }
                }
            }

            if (!string.IsNullOrEmpty(order.ExpressSheetId))
            {
                newRoot.Add(CreatNewNode("快递单号：" + order.ExpressSheetId, style8Size));
            }

            // Same rule as the top blank lines, for "下空行". The fallback to counting nodes is taken
            // when the top blank-line text read earlier was empty.
            int txtNumDownBlank = BaseUtil.VarToInt(empty.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "下空行").First().SelectSingleNode("value").InnerText);
            if (string.IsNullOrEmpty(TxtNumTop))
            {
                txtNumDownBlank = empty.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "下空行").Count();
            }
            for (int i = 0; i < txtNumDownBlank; i++)
            {
                newRoot.Add(CreatNewNode("", style8Size, new XAttribute("row", "br")));
            }

            // Column-header lines above the items. A value containing "SplitLine" becomes a dashed
            // rule charWidth characters long; any other node prints its name in its own font.
            XmlNodeList xiaoEmpty = doc.DocumentElement.GetElementsByTagName("xiao_empty");
            if (xiaoEmpty != null)
            {
                foreach (XmlNode node in xiaoEmpty)
                {
                    if (node.SelectSingleNode("value").InnerText.Contains("SplitLine"))
                    {
                        newRoot.Add(CreatNewNode(new string('-', charWidth), style8Size));
                    }
                    else
                    {
                        newRoot.Add(CreatNewNode(node.SelectSingleNode("name").InnerText, node.SelectSingleNode("font").InnerText));
                    }
                }

            }
            newRoot.Add(CreatNewNode(new string('-', charWidth), style8Size));

            // Item columns with printFlag "1" are sorted by numeric row, which throws on
            // non-numeric text. OrderBy is stable, so columns on the same row keep their template
            // order and end up next to each other.
            List<XmlNode> itemList = doc.DocumentElement.GetElementsByTagName("top_xiao").Cast<XmlNode>().Where(a => a.SelectSingleNode("printFlag").InnerText == "1").OrderBy(a => Convert.ToInt32(a.SelectSingleNode("row").InnerText)).ToList();//如果全部处理完 则可调换顺序

            // Each entry is looked up in the branch catalogue by its trimmed ItemId, to get the
            // name, size, unit and VIP price.
            foreach (OnLineDeliveryNoteEntry OnEntry in order.OnLDeliveryNoteList)
            {
                Item item = null;

                List<Item> items = items = new ItemBLL().SelectItem(User.posBranchId, OnEntry.ItemId.Trim()).ToList();

                // With no catalogue match, a placeholder Item is built from the entry's own
                // fields. Its ViplPrice is 0, so a VipPrice column prints 0.00.
                if (items == null || items.Count < 1)
                {
                    item = new Item() { Id = OnEntry.ItemId, ItemName = OnEntry.ItemName, SubName = OnEntry.ItemName, BarCode = OnEntry.Barcode, ViplPrice = 0, ItemSize = OnEntry.Size, UnitName = OnEntry.UnitName };
                }
                else
                {
                    item = items.First();
                }

                // Resetting to "-1" makes the first non-ItemName column of every entry open a
                // fresh line.
                txt = "-1";
                newText = null;
                foreach (XmlNode node in itemList)
                {
                    string row = node.SelectSingleNode("row").InnerText;
                    string font = node.SelectSingleNode("font").InnerText;
                    string value = node.SelectSingleNode("value").InnerText;
                    string valign = node.SelectSingleNode("valign").InnerText;
                    int width = Convert.ToInt32(node.SelectSingleNode("width").InnerText);
                    // A new output node opens whenever the row changes. ItemName never opens one
                    // because it writes its own lines. For example, ActualQty and ActualPrice on
                    // row 1 share one node, and SubAmt on row 2 gets a second node.
                    if (txt != row && value != "ItemName")
                    {
                        newText = CreatNewNode("", font);
                        newRoot.Add(newText);
                        temp = string.Empty;
                        txt = row;
                    }

                    //处理换行
                    switch (value)
                    {
                        // The name is wrapped into pieces of at most width via GetSubString, each
                        // on its own line. The pieces are appended at the current position, so
                        // where they fall relative to the row's other columns follows template
                        // order. An empty name prints nothing and the loop ends after one pass.
                        case "ItemName":
                            string itemNameStr = item.ItemName;
                            int subIndex = 0;
                            do
                            {
                                int bytesNum = 0;
                                string itemstr = itemNameStr.Substring(subIndex);
                                string remark = PosBaseUnit.GetSubString(itemstr, width, out bytesNum);
                                // bytesNum returned by GetSubString moves the start of the next
                                // piece forward.
                                subIndex += bytesNum;

                                if (remark.Length > 0)
                                {
                                    temp = FormatStr(remark, valign, width, false);
                                    newRoot.Add(CreatNewNode(temp, style8Size));
                                }
                            } while (subIndex < itemNameStr.Length);
                            break;
                        case "SubName":
                            temp += FormatStr(item.SubName, valign, width, false);
                            break;
                        case "Barcode":
                            temp += FormatStr((OnEntry.Barcode), valign, width, false);
                            break;
                        case "ActualQty": temp += FormatStr((OnEntry.ActualQty.ToString()), valign, width, false);
                            break;
                        case "ActualPrice":
                            temp += FormatStr((OnEntry.ActualPrice.ToString("f2")), valign, width, false);
                            break;
                        case "OriginalPrice":
                            // The printed original price is never lower than the actual price. For
                            // example, original 8.00 and actual 9.50 prints 9.50.
                            string orPrice = OnEntry.OriginalPrice.ToString("f2");
                            if (OnEntry.OriginalPrice < OnEntry.ActualPrice)
                            {
                                orPrice = OnEntry.ActualPrice.ToString("f2");
                            }
                            temp += FormatStr((orPrice), valign, width, false);
                            break;
                        case "VipPrice":
                            temp += FormatStr((item.ViplPrice.ToString("f2")), valign, width, false);
                            break;
                        case "Size":
                            temp += FormatStr((item.ItemSize), valign, width, false);
                            break;
                        case "UnitName":
                            temp += FormatStr((item.UnitName), valign, width, false);
                            break;
                        case "SubAmt":
                            temp += FormatStr((OnEntry.SubAmt.ToString("f2")), valign, width, false);
                            break;

                        default:
                            break;
                    }
                    // SetValue rewrites the whole node with the text built up so far. After the
                    // last column of a row, that node holds every column of that row.
                    if (value != "ItemName")
                    {
                        newText.SetValue(temp);
                    }
                }
            }

            // Dashed separator between the item lines and the payment summary.
            newRoot.Add(CreatNewNode(new string('-', charWidth), style8Size));

            // Payment lines are grouped by row in the same way as the item columns.
            List<XmlNode> pList = doc.DocumentElement.GetElementsByTagName("pay").Cast<XmlNode>().Where(a => a.SelectSingleNode("printFlag").InnerText == "1").OrderBy(a => Convert.ToInt32(a.SelectSingleNode("row").InnerText)).ToList();//如果全部处理完 则可调换顺序

            txt = "-1";
            newText = null;
            // is2Column is never changed below, so row grouping and SetValue always apply. width1
            // keeps the widest payment column seen so far.
            bool is2Column = true;
            int width1 = 0;

            // The record for the order's VoucherId supplies the shipping fee. It may be null, and
            // then no fee line is printed.
            EVTATIXRetail xzfRetail = new EvtatixRetailBLL().GetEVTATIXRetail(order.VoucherId);

            foreach (XmlNode node in pList)
            {
                string row = node.SelectSingleNode("row").InnerText;
                string font = node.SelectSingleNode("font").InnerText;
                if (txt != row && is2Column)
                {
                    newText = CreatNewNode("", font);
                    newRoot.Add(newText);
                    temp = string.Empty;
                    txt = row;
                }
                string value = node.SelectSingleNode("value").InnerText;
                string nodeName = node.SelectSingleNode("name").InnerText;
                string valign = node.SelectSingleNode("valign").InnerText;
                int width = Convert.ToInt32(node.SelectSingleNode("width").InnerText);
                if (width1 < width)
                {
                    width1 = width;
                }
                switch (value)
                {
                    case "ActualQty":
                        // Quantities are summed as absolute values. For example, entries of 2 and
                        // -1 give 3.
                        double qty = order.OnLDeliveryNoteList.Sum(a => Math.Abs(a.ActualQty));
                        temp += FormatStr(nodeName + qty.ToString(), valign, width, false);
                        break;
                    case "SubAmt":
                        if (xzfRetail != null)
                        {
                            if (xzfRetail.shippingFee > 0)
                            {
                                // AddBeforeSelf puts the fee line above the node of the current
                                // row, so it prints directly before the order amount. Its width is
                                // the widest payment column met up to this node.
                                newText.AddBeforeSelf(CreatNewNode(FormatStr("配送费：" + xzfRetail.shippingFee.ToString("f2").PadLeft(8), "right", width1), font));
                            }
                            // Order amount is ReceivalAmt plus OrderAmt, padded to a quarter of
                            // the column width. For example, 30 plus 20 prints 50.00.
                            temp += FormatStr("订单金额" + (order.ReceivalAmt + order.OrderAmt).ToString("f2").PadLeft(width / 4), valign, width, false);
                        }
                        else
                        {
                            temp += FormatStr("订单金额" + (order.ReceivalAmt + order.OrderAmt).ToString("f2").PadLeft(width / 4), valign, width, false);
                        }
                        break;
                    // These lines are added straight to the root after the row's node, not into
                    // it. The amount already received (OrderAmt) comes first, then the earlier
                    // payment rows, then the amount still to collect.
                    case "nameDesc":
                        {
                            //已收：原价 待收：收银
                            string Receivable = "已收：";
                            string Receiveable = order.OrderAmt.ToString("f2");
                            string borderStr = FormatStr(Receivable + Receiveable, "left", width);
                            newRoot.Add(CreatNewNode(borderStr, font));

                            if (oldRetailPayEntityList != null && oldRetailPayEntityList.Rows.Count > 0)
                            {
                                // DataTable.Select with this filter drops every payment row whose
                                // SellWay is 'D'.
                                DataRow[] oldRetailPayEntity = oldRetailPayEntityList.Select("SellWay<>'D'");
                                for (int i = 0; i < oldRetailPayEntity.Length; i++)
                                {
                                    DataRow row1 = oldRetailPayEntity[i];
                                    // Payment rows with PayWay "X" and a negative amount are not
                                    // printed.
                                    if (row1["PayWay"].ToString() == "X" && BaseUtil.VarToFloat(row1["PayAmt"]) < 0)
                                    {
                                        continue;
                                    }
                                    string bordeSpring = new string(' ', 6);
                                    // Each payment line has two halves of width/2. The left half
                                    // holds a six-space indent and the pay-way name, with its
                                    // "享钱-" prefix removed and cut to width/4. The right half
                                    // holds the currency name (PayWay "A" only) or blanks, then
                                    // the amount padded to width/4. With width 32, for example,
                                    // the name, currency and amount each take 8 characters.
                                    string name1 = PosBaseUnit.GetSubString(row1["PayWayName"].ToString().Replace("享钱-", ""), width / 4);
                                    string gl = new string(' ', width / 4);//汇率位置
                                    if (row1["PayWay"].ToString() == "A")
                                    {
                                        gl = PosBaseUnit.GetSubString(BufferList.GetCachedExchangeRateById(row1["CoinId"].ToString()).Name, width / 4);
                                    }
                                    string mion1 = BaseUtil.VarToFloat(row1["PayAmt"]).ToString("f2").PadLeft(width / 4);
                                    string totalAmount2 = FormatStr(bordeSpring + name1, "left", width / 2) + FormatStr(gl + mion1, "right", width / 2);
                                    newRoot.Add(CreatNewNode(totalAmount2, font));
                                    Receivable = new string(' ', 6);
                                    // Card payments that carry a CardId get an extra line with the
                                    // card number.
                                    if (BaseUtil.VarToStr(row1["PayWay"]) == "C" && !string.IsNullOrEmpty(BaseUtil.VarToStr(row1["CardId"])))
                                    {
                                        bordeSpring = "卡号:" + row1["CardId"].ToString();
                                        string temp3 = FormatStr(bordeSpring, "left", width, true);
                                        newRoot.Add(CreatNewNode(temp3, font));
                                    }
                                }
                            }
                            string border1Str = "待收：";
                            string border = order.ReceivalAmt.ToString("f2");
                            string remark1 = FormatStr(border1Str + border, "left", width / 2, true);
                            newRoot.Add(CreatNewNode(remark1, font));

                        }
                        break;

                }
                if (is2Column)
                {
                    newText.SetValue(temp);
                }
            }

            // The consignee block prints only when the order has a consignee.
            if (!string.IsNullOrEmpty(order.Consignee))
                {
                    List<XmlNode> custList = doc.DocumentElement.GetElementsByTagName("top_cunstomer").Cast<XmlNode>().Where(a => a.SelectSingleNode("printFlag").InnerText == "1").OrderBy(a => Convert.ToInt32(a.SelectSingleNode("row").InnerText)).ToList();//如果全部处理完 则可调换顺序

                    txt = "0";
                    newText = null;
                    foreach (XmlNode node in custList)
                    {
                        // temp is reset for every node, so each field is wrapped on its own.
                        temp = string.Empty;
                        string value = node.SelectSingleNode("value").InnerText;
                        string nodeName = node.SelectSingleNode("name").InnerText;
                        string font = node.SelectSingleNode("font").InnerText;
                        string valign = node.SelectSingleNode("valign").InnerText;
                        int width = Convert.ToInt32(node.SelectSingleNode("width").InnerText);
                        // In C#, continue inside this switch moves on to the next template node,
                        // so an empty field prints nothing.
                        switch (value)
                        {
                            case "Consignee":
                                if (string.IsNullOrEmpty(order.Consignee))
                                {
                                    continue;
                                }
                                temp += FormatStr(nodeName + order.Consignee.Trim(), valign, width);
                                break;
                            case "ConMobile":
                                if (string.IsNullOrEmpty(order.ConMobile))
                                {
                                    continue;
                                }
                                temp += FormatStr(nodeName + order.ConMobile.Trim(), valign, width);
                                break;
                            case "ConAddr":
                                if (string.IsNullOrEmpty(order.ConAddr))
                                {
                                    continue;
                                }
                                // The address is not passed through FormatStr. It is only cut into
                                // lines by the wrap loop below.
                                temp += nodeName + order.ConAddr.Trim();
                                break;
                            case "SendDate":
                                if (string.IsNullOrEmpty(order.SendDate))
                                {
                                    continue;
                                }
                                temp += FormatStr(nodeName + order.SendDate, valign, width);
                                break;
                            default:
                                break;
                        }
                        // Splits the text into lines of at most width via GetSubString and removes
                        // each emitted piece with Replace until nothing is left. The default case
                        // leaves temp empty, so unknown keys print nothing.
                        while (temp.Length != 0)
                        {
                            string childStr = PosBaseUnit.GetSubString(temp, width);
                            newText = CreatNewNode(childStr, font);
                            newRoot.Add(newText);
                            temp = temp.Replace(childStr, "");
                        }
                    }
                }

            XmlNodeList bNodeList = doc.DocumentElement.GetElementsByTagName("bottom");
            XmlNodeList boEmpty = doc.DocumentElement.GetElementsByTagName("bottom_desc");

            // Blank lines above the memo come from the bottom node named "上空行", under the same
            // First() and fallback rules as the top.
            int txtNumBNoteBlank = BaseUtil.VarToInt(bNodeList.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "上空行").First().SelectSingleNode("value").InnerText);
            if (string.IsNullOrEmpty(TxtNumTop))
            {
                txtNumBNoteBlank = bNodeList.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "上空行").Count();
            }

            for (int i = 0; i < txtNumBNoteBlank; i++)
            {
                newRoot.Add(CreatNewNode("", style8Size, new XAttribute("row", "br")));
            }

            // Only the first bottom_desc node is used. It supplies the memo label, alignment and
            // font.
            if (boEmpty.Count > 0)
            {
                string borderStr = boEmpty[0].SelectSingleNode("name").InnerText;
                // The memo line prints when the node's printFlag is "1" or when the order has a
                // memo.
                if (boEmpty[0].SelectSingleNode("printFlag").InnerText == "1" || order.Memo != "")//如果全部处理完 则可调换顺序
                {
                    temp = FormatStr(borderStr + order.Memo, boEmpty[0].SelectSingleNode("valign").InnerText, 0);
                    newRoot.Add(CreatNewNode(temp, boEmpty[0].SelectSingleNode("font").InnerText));
                    // temp.Length minus the label length is taken as the number of memo characters
                    // that fit on the first line. The rest gets ceil(rest / line length) more
                    // lines, and the printed part is removed after each line. For example, a
                    // 32-character first line with a 4-character label fits 28 characters; a
                    // 60-character memo leaves 32, which needs one more line.
                    if (order.Memo.Length > (temp.Length - borderStr.Length))
                    {
                        string lasMemo = order.Memo.Remove(0, temp.Length - borderStr.Length);
                        double memoRows = Math.Ceiling(BaseUtil.VarToFloat((double)lasMemo.Length / temp.Length));
                        for (int i = 0; i < memoRows; i++)
                        {
                            temp = FormatStr(lasMemo, "left", 0);
                            newRoot.Add(CreatNewNode(temp, boEmpty[0].SelectSingleNode("font").InnerText));
                            if (i != memoRows && lasMemo.Length > temp.Length)
                            {
                                lasMemo = lasMemo.Remove(0, temp.Length);
                            }
                        }
                    }

                }
            }

            // The template's bottom_center lines are the footer only when printerFooterList is
            // empty; otherwise that list replaces them.
            if (printerFooterList.Count == 0)
            {
                List<XmlNode> footer = doc.DocumentElement.GetElementsByTagName("bottom_center").Cast<XmlNode>().ToList();
                foreach (XmlNode node in footer)
                {
                    string value = node.SelectSingleNode("name").InnerText;
                    string font = node.SelectSingleNode("font").InnerText;
                    string valign = node.SelectSingleNode("valign").InnerText;
                    temp = FormatStr(value, valign);
                    newRoot.Add(CreatNewNode(temp, font));
                }
            }
            else
            {
                foreach (string footer in printerFooterList)//XML打印美化
                {
                    newRoot.Add(CreatNewNode(footer, style8Size));
                }
            }

            // The payment QR code is written as a node with display="QRCode" holding the text. A
            // 200-size bitmap of it is also saved as QrCode.bmp in the application base folder,
            // followed by a two-hour validity note.
            if (!string.IsNullOrWhiteSpace(QrCode))
            {
                newRoot.Add(CreatNewNode(QrCode, style8Size, new XAttribute("display", "QRCode")));

                Bitmap image = CreateQRCodeImage(QrCode, false, 200);
                string fileName = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + @"QrCode.bmp";
                image.Save(fileName, ImageFormat.Bmp);
                newRoot.Add(CreatNewNode("支付宝付款码有效时间2小时,请注意", style8Size));
            }

            new BranchBLL().Load(User.posBranchId);
            // The branch's EInvoiceUrl is split at its last '/'. The text after it is the
            // encryption key, and everything up to and including it is the base. For example, a
            // value ending "/inv/K1" gives key "K1".
            string url = new BranchBLL().Load(User.posBranchId).EInvoiceUrl;
            if (!string.IsNullOrWhiteSpace(url))
            {
                int indexOfKey = url.LastIndexOf('/');
                // A slash at position 0, or no slash at all, means no e-invoice code is printed.
                if (indexOfKey > 0)
                {
                    string key = url.Substring(indexOfKey + 1, url.Length - indexOfKey - 1);
                    url = url.Substring(0, indexOfKey + 1);
                    // The plain text is the order id, OrderAmt times 100, the send date and the
                    // operator name, joined by commas.
                    string content = order.Id + "," + (order.OrderAmt * 100).ToString() + "," + order.SendDate + "," + User.oper.Name;

                    // The characters '/', '+' and '=' in the encrypted text are replaced by "_a",
                    // "_b" and "_c" before the text is appended to the base.
                    content = BravoVo.StreamUtil.Des3EncodeECB(content, key, "utf-8").Replace("/", "_a").Replace("+", "_b").Replace("=", "_c");

                    string urlCode = url + content;

                    newRoot.Add(CreatNewNode("电子发票二维码：", "8"));

                    // Unlike the payment code, this node marks its QR role with a row attribute
                    // rather than display.
                    newRoot.Add(CreatNewNode(urlCode, "8", new XAttribute("row", "QRCode")));

                    // Bitmap errors are ignored so the receipt file is still saved. The path is
                    // the same QrCode.bmp as the payment code, so when both are printed this image
                    // replaces the earlier one.
                    try
                    {
                        Bitmap image = CreateQRCodeImage(urlCode, true, 100);
                        string fileName = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + @"QrCode.bmp";
                        image.Save(fileName, ImageFormat.Bmp);//这里必须保存为bmp javapos仅支持bmp
                        image.Dispose();
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // Blank lines after the footer come from the bottom node named "下空行", under the same
            // rules.
            int txtNumDNoteBlank = BaseUtil.VarToInt(bNodeList.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "下空行").First().SelectSingleNode("value").InnerText);
            if (string.IsNullOrEmpty(TxtNumTop))
            {
                txtNumDNoteBlank = bNodeList.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "下空行").Count();
            }
            for (int i = 0; i < txtNumDNoteBlank; i++)
            {
                newRoot.Add(CreatNewNode("", style8Size, new XAttribute("row", "br")));
            }

            // Extra trailing blank lines from GetTxtNumDownBlank are added after the template's.
            txtNumDownBlank = GetTxtNumDownBlank();
            for (int i = 0; i < txtNumDownBlank; i++)
            {
                newRoot.Add(CreatNewNode("", style8Size, new XAttribute("row", "br")));
            }

            // Two more blank lines always end the receipt.
            newRoot.Add(CreatNewNode("", style8Size, new XAttribute("row", "br")));
            newRoot.Add(CreatNewNode("", style8Size, new XAttribute("row", "br")));
            // XElement.Save writes the finished document to the PrintXmlName path.
            newRoot.Save(PrintXmlName);
        }
    }




}
