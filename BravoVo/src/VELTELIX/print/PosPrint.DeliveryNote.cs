/*
 * Builds the print XML for a retail delivery note receipt. It loads the cached POS template, reads
 * its sections (top_empty, top_text, top_data, top_xiao, pay, top_cunstomer, bottom, bottom_desc,
 * bottom_center) in a fixed order, and appends one child element per printed line to a single
 * "root" element, which is then saved to PrintXmlName. Each template entry carries name, value,
 * font, valign, width, row and printFlag children: value picks the order field, name is a label,
 * and entries sharing a row number are joined onto one printed line. Text is aligned with
 * FormatStr and cut to width with PosBaseUnit.GetSubString, and each line is made by CreatNewNode,
 * optionally tagged as a blank line (row="br") or a QR code. The class members printerTitleList,
 * printerFooterList, charWidth and PrintXmlName are read here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;


namespace VELTELIX.print
{
    /// <summary>
    /// 类PosPrint。
    /// </summary>
    public partial class PosPrint
    {
        /// <summary>
        /// 零售送货 单据xml数据
        /// </summary>
        /// <param name="order"></param>
        /// <param name="QrCode">支付宝二维码</param>
        /// <param name="isRepeatPrint">是否是重印小票</param>
        /// <param name="oldRetailPayEntityList">原单据支付方式列表</param>
        public void RetailDeliveryEntryToXml(CybeLix.OnLineDeliveryNote order, string QrCode = "",bool isRepeatPrint=false,System.Data.DataTable oldRetailPayEntityList = null)
        {
            // This spacing value takes the place of a template font for lines built without one:
            // blank lines, titles, separators, the express number and footer messages.
            string txtLine = "8";//行距
            JalnoVo.POSTemplate template = BravoVo.App_Code.BufferList.PosTemplates;
            // With no cached template, or an empty template XML, the method returns before
            // anything is written, so the file at PrintXmlName is not touched.
            if (template == null || string.IsNullOrEmpty(template.XML))
            {
                return;
            }
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(template.XML);
            // Lines are appended to this element in the order of the Add calls below, so that
            // order is the order on paper.
            var header = new XElement("root",new XAttribute("new","yes"));

            string strContent=string.Empty;

            // strCompare holds the row number of the template entry currently being filled, and a
            // different row number opens a new line element.
            string strCompare="0";
            XElement rowLine=null;
            // top_empty holds the blank-line counts, top_text the title entries and top_data the
            // header fields such as order number and operator.
            XmlNodeList xTop_empty = xmlDoc.DocumentElement.GetElementsByTagName("top_empty");
            XmlNodeList xTop_text = xmlDoc.DocumentElement.GetElementsByTagName("top_text");
            XmlNodeList xTop_data = xmlDoc.DocumentElement.GetElementsByTagName("top_data");
            //小票上空行
            string txtNumTopBlank = xTop_empty.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "上空行").First().SelectSingleNode("value").InnerText;
            // The lookup on the line above uses First, so the template must contain a top_empty
            // entry named 上空行 or an exception is thrown before anything is built.
            int intLine = Quanerel.Core.BaseUtil.VarToInt(txtNumTopBlank);
            // If the value text is empty, the number of matching entries is used instead, so a
            // single 上空行 entry with an empty value gives one blank line.
            if (string.IsNullOrEmpty(txtNumTopBlank))
            {
                intLine = xTop_empty.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "上空行").Count();
            }
            //上空行赋值
            for (int i = 0; i < intLine; i++)
            {
                // Blank lines are empty text marked with row="br".
                header.Add(CreatNewNode("",txtLine, new XAttribute("row", "br")));
            }
            //自定义空行数
            intLine = GetTxtNumTopBlank();
            // GetTxtNumTopBlank adds custom blank lines after the template ones, so 2 from the
            // template plus 1 custom gives 3 blank lines before the titles.
            for (int i = 0; i < intLine; i++)
            {
                header.Add(CreatNewNode("", txtLine, new XAttribute("row", "br")));
            }

            //自定义打印标题
            foreach (string pTitle in printerTitleList)
            {
                // Custom title lines print before the branch title, one line each.
                header.Add(CreatNewNode(pTitle,txtLine,null));
            }
            // The title is the branch name followed by the delivery-note suffix, and
            // CreateTopTextXml lays it out from the top_text entries together with isRepeatPrint.
            string topTxt = PelroTor.User.posBranchName;
            topTxt += "（送货单）";
            //小票标题赋值
            CreateTopTextXml(header, xTop_text,topTxt, isRepeatPrint);
            //小票单号操作人 赋值
            foreach (XmlNode xTopData in xTop_data)
            {
                string strValue = xTopData.SelectSingleNode("value").InnerText;
                string strName = xTopData.SelectSingleNode("name").InnerText;
                string strFont = xTopData.SelectSingleNode("font").InnerText;
                string strValign = xTopData.SelectSingleNode("valign").InnerText;//排列
                // Only entries whose printFlag is "1" are printed.
                if (xTopData.SelectSingleNode("printFlag").InnerText == "1")
                {
                    strContent = string.Empty;
                    // Value keys map to the O2O order number, the current user's id and name, or
                    // the order's operation date, and any other key leaves strContent empty.
                    switch (strValue)
                    {
                        case "Id":
                            strContent = order.O2oOrderno;
                            break;
                        case "OperId":
                            strContent = PelroTor.User.userId;
                            break;
                        case "OperName":
                            strContent = PelroTor.User.userName;
                            break;
                        case "OperDate":
                            strContent = order.OperDate;
                            break;
                        default:
                            break;
                    }
                    // An empty field gives no line at all rather than a bare label.
                    if (!string.IsNullOrEmpty(strContent))
                    {
                        // The entry's name is used as a label in front of the value, for example
                        // the name "单号：" and the order number "A1" give "单号：A1", aligned by
                        // valign.
                        strContent = FormatStr(strName + strContent,strValign);
                        header.Add(CreatNewNode(strContent,strFont,null));
                    }
                }
            }

            //快递单号
            if(!string.IsNullOrEmpty(order.ExpressSheetId))
            {
                // The express sheet number line appears only when the order has one.
                header.Add(CreatNewNode("快递单号："+order.ExpressSheetId,txtLine,null));
            }
            //小票下空行
            int txtDownLine = Quanerel.Core.BaseUtil.VarToInt(xTop_empty.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "下空行").First().SelectSingleNode("value").InnerText);
            if (string.IsNullOrEmpty(txtNumTopBlank))
            {
                txtDownLine = xTop_empty.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "下空行").Count();
            }
            // These blank lines close the header block after the express number.
            for (int i = 0; i < txtDownLine; i++)
            {
                header.Add(CreatNewNode("",txtLine, new XAttribute("row", "br")));
            }


            //小票左侧列头空行标记
            XmlNodeList xXiaoEmpty = xmlDoc.DocumentElement.GetElementsByTagName("xiao_empty");
            // The name text of the first xiao_empty entry prints as a column heading line in that
            // entry's own font.
            if (xXiaoEmpty.Count > 0)
            {
                header.Add(CreatNewNode(xXiaoEmpty[0].SelectSingleNode("name").InnerText, xXiaoEmpty[0].SelectSingleNode("font").InnerText,null));
            }
            // The separator is charWidth dashes, the full receipt width.
            header.Add(CreatNewNode(new string('-', charWidth),txtLine,null));
            // The item columns come from top_xiao entries sorted by their numeric row, so entries
            // with the same row are next to each other and build one line; a non-numeric row makes
            // Convert.ToInt32 throw.
            var xTipXiao = (from XmlNode a in xmlDoc.DocumentElement.GetElementsByTagName("top_xiao")
                           where a.SelectSingleNode("printFlag").InnerText == "1"
                           orderby Convert.ToInt32(a.SelectSingleNode("row").InnerText)
                           select a).ToList();
            //商品列表
            foreach (var onWnoteEntry in order.OnLDeliveryNoteList)
            {
                JalnoVo.Item itemEntity = null;
                // The item is looked up in the current branch by its trimmed ItemId to obtain the
                // names, size, unit and VIP price.
                List<JalnoVo.Item> items = new DorraVik.ItemBLL().SelectItem(PelroTor.User.posBranchId, onWnoteEntry.ItemId.Trim(), "", false, "", "", false, false).ToList();
                // When no item is found, one is built from the delivery line itself with a VIP
                // price of 0, so the receipt still prints.
                if (items == null || items.Count < 1)
                {
                    itemEntity = new JalnoVo.Item()
                    {
                        Id = onWnoteEntry.ItemId,
                        ItemName = onWnoteEntry.ItemName,
                        SubName = onWnoteEntry.ItemName,
                        BarCode = onWnoteEntry.Barcode,
                        ViplPrice = 0,
                        ItemSize=onWnoteEntry.Size,
                        UnitName=onWnoteEntry.UnitName
                    };
                }
                else
                {
                    itemEntity = items.First();
                }

                // Resetting strCompare lets the first column entry of each item open a fresh line
                // instead of extending the previous item's last line.
                strCompare = "-1";
                rowLine = null;

                //设置每行子行
                foreach (XmlNode xTip in xTipXiao)
                {
                    string aRow = xTip.SelectSingleNode("row").InnerText;
                    string rFont = xTip.SelectSingleNode("font").InnerText;
                    string rValue = xTip.SelectSingleNode("value").InnerText;
                    string rValign = xTip.SelectSingleNode("valign").InnerText;
                    int rWidth = Convert.ToInt32(xTip.SelectSingleNode("width").InnerText);
                    // ItemName entries never open a row line, because they add their own wrapped
                    // lines below.
                    if (strCompare != aRow && rValue != "ItemName")//添加新行
                    {
                        rowLine = CreatNewNode("",rFont,null);
                        header.Add(rowLine);
                        strContent = string.Empty;
                        strCompare = aRow;
                    }
                    // Column values are appended to strContent, so the entries of one row join
                    // left to right, each padded to its own width.
                    string str;
                    switch (rValue)
                    {
                        case "ItemName":
                            str = itemEntity.ItemName;
                            int startIndex = 0;
                            // GetSubString returns the part of the remaining name that fits rWidth
                            // and its length in len, and startIndex moves on by that length, so a
                            // long name spreads over several lines.
                            while (startIndex < str.Length)
                            {
                                int len = 0;
                                string s = BravoVo.App_Code.PosBaseUnit.GetSubString(str.Substring(startIndex), rWidth, out len);
                                startIndex += len;
                                if (s.Length > 0)
                                {
                                    strContent = FormatStr(s,rValign, rWidth);
                                    // These lines are added after any row line already in place,
                                    // and because that row line is updated in place by SetValue,
                                    // the name prints below it.
                                    header.Add(CreatNewNode(strContent, txtLine, null));
                                }
                            }
                            break;
                        case "SubName":
                            strContent += FormatStr(itemEntity.SubName, rValign, rWidth);
                            break;
                        case "Barcode":
                            strContent += FormatStr(onWnoteEntry.Barcode,rValign, rWidth);
                            break;
                        case "ActualQty":
                            strContent += FormatStr( onWnoteEntry.ActualQty.ToString(),rValign, rWidth);
                            break;
                        case "ActualPrice":
                            strContent += FormatStr(onWnoteEntry.ActualPrice.ToString("f2"),rValign, rWidth);
                            break;
                        case "OriginalPrice":
                            // The original price shown is never below the actual price, so an
                            // original price of 8.00 with an actual price of 10.00 prints 10.00.
                            var fOriginalPrice = onWnoteEntry.OriginalPrice.ToString("f2");
                            if(onWnoteEntry.OriginalPrice < onWnoteEntry.ActualPrice)
                            {
                                fOriginalPrice = onWnoteEntry.ActualPrice.ToString("f2");
                            }
                            strContent += FormatStr(fOriginalPrice, rValign, rWidth);
                            break;
                        case "VipPrice":
                            strContent += FormatStr(itemEntity.ViplPrice.ToString("f2"),rValign, rWidth);
                            break;
                        case "Size":
                            strContent += FormatStr(itemEntity.ItemSize, rValign, rWidth);
                            break;
                        case "UnitName":
                            strContent += FormatStr(itemEntity.UnitName, rValign, rWidth);
                            break;
                        case "SubAmt":
                            strContent += FormatStr(onWnoteEntry.SubAmt.ToString("f2"),rValign, rWidth);
                            break;
                        default:
                            break;
                    }
                    // After each column the row line is rewritten with all text built so far for
                    // that row.
                    if (rValue != "ItemName")
                    {
                        rowLine.SetValue(strContent);
                    }
                }
            }

            //小票结尾(表格线)
            header.Add(CreatNewNode(new string('-',charWidth),txtLine,null));


            //小票结算方式
            var xTipPay = (from XmlNode a in xmlDoc.DocumentElement.GetElementsByTagName("pay")
                           where a.SelectSingleNode("printFlag").InnerText == "1"
                           orderby Convert.ToInt32(a.SelectSingleNode("row").InnerText)
                           select a).ToList();
            // The payment section starts from row "-1" with no open line, just as each item did.
            strCompare = "-1";
            rowLine = null;
            bool newLine = true;//是否是新行
            // newLinePxWidth keeps the largest entry width seen so far in this section and sets
            // the width of the shipping fee line.
            int newLinePxWidth = 0;
            //单号底部表格
            var orderDetail = new DorraVik.EvtatixRetailBLL().GetEVTATIXRetail(order.VoucherId);
            foreach (XmlNode xTip in xTipPay)
            {
                string rowBuf = xTip.SelectSingleNode("row").InnerText;
                string rFont = xTip.SelectSingleNode("font").InnerText;
                // A change of row number opens a new line in the entry's font and clears
                // strContent.
                if (strCompare != rowBuf && newLine)
                {
                    rowLine = CreatNewNode("",rFont,null);
                    header.Add(rowLine);
                    strContent = string.Empty;
                    strCompare = rowBuf;
                }
                string rValue = xTip.SelectSingleNode("value").InnerText;
                string rName = xTip.SelectSingleNode("name").InnerText;
                string rValign = xTip.SelectSingleNode("valign").InnerText;
                int rWidth = Convert.ToInt32(xTip.SelectSingleNode("width").InnerText);
                if (newLinePxWidth < rWidth) newLinePxWidth = rWidth;
                switch (rValue)
                {
                    case "SubAmt":
                        if (orderDetail != null)
                        {
                            if (orderDetail.shippingFee > 0)
                            {
                                // The shipping fee line is inserted before the current row line,
                                // so it prints above the order amount, with the fee right-aligned
                                // in 8 characters, for example 5 gives "    5.00".
                                rowLine.AddBeforeSelf(CreatNewNode(FormatStr("配送费：" +orderDetail.shippingFee.ToString("f2").PadLeft(8), "right", newLinePxWidth, false), rFont, null));
                            }
                            // The order amount is the already received amount plus the amount
                            // still to collect, so 30 paid and 20 to collect prints 50.00, padded
                            // to a quarter of the entry width.
                            strContent += FormatStr("订单金额" + (order.ReceivalAmt + order.OrderAmt).ToString("f2").PadLeft(rWidth / 4), rValign, rWidth);
                        }
                        else
                        {
                            strContent += FormatStr("订单金额" +(order.ReceivalAmt + order.OrderAmt).ToString("f2").PadLeft(rWidth/4), rValign, rWidth);
                        }
                        break;
                    case "ActualQty":
                        // The total quantity adds absolute values, so line quantities 2 and -1
                        // give 3.
                        double Qty = order.OnLDeliveryNoteList.Sum(a => Math.Abs(a.ActualQty));
                        strContent += FormatStr(rName + Qty.ToString(), rValign, rWidth);
                        break;
                    // nameDesc writes its own lines straight into the receipt (received, each
                    // payment, still to collect) and adds nothing to strContent.
                    case "nameDesc":
                        string paidBuf = "已收：";
                        string amt = order.OrderAmt.ToString("f2");
                        string code = FormatStr(paidBuf + amt, "left", rWidth);
                        header.Add(CreatNewNode(code, rFont, null));
                        if (oldRetailPayEntityList != null && oldRetailPayEntityList.Rows.Count > 0)
                        {
                            // Payment rows whose SellWay is 'D' are left out.
                            DataRow[] drs = oldRetailPayEntityList.Select("SellWay<>'D'");
                            for (int i = 0; i < drs.Length; i++)
                            {
                                DataRow drPay = drs[i];
                                // A credit payment (PayWay "X") with a negative amount is skipped,
                                // as the inline note says.
                                if (drPay["PayWay"].ToString() == "X" && Quanerel.Core.BaseUtil.VarToFloat(drPay["PayAmt"]) < 0)//挂账抵扣过滤信贷支付方式
                                {
                                    continue;
                                }
                                // Each payment line has a 6-space indent and the payment name cut
                                // to a quarter width, with the "享钱-" prefix removed, in the left
                                // half. The right half holds blank space, or the currency name for
                                // PayWay "A", and then the amount right-aligned in a quarter
                                // width, so a width of 32 gives names of up to 8 and amounts
                                // padded to 8.
                                string tabBuf = new string(' ', 6);
                                string payName = BravoVo.App_Code.PosBaseUnit.GetSubString(drPay["PayWayName"].ToString().Replace("享钱-",""), rWidth / 4);
                                string paySpace = new string(' ', rWidth / 4);
                                if (drPay["PayWay"].ToString() == "A")
                                {
                                    paySpace = BravoVo.App_Code.PosBaseUnit.GetSubString(BravoVo.App_Code.BufferList.GetCachedExchangeRateById(drPay["CoinId"].ToString()).Name, rWidth / 4);
                                }
                                string payAmt = Quanerel.Core.BaseUtil.VarToFloat(drPay["PayAmt"]).ToString("f2").PadLeft(rWidth / 4);
                                string payStr = FormatStr(tabBuf + payName, "left", rWidth / 2) + FormatStr(paySpace+payAmt, "right", rWidth / 2);
                                header.Add(CreatNewNode(payStr, rFont, null));

                                // A card payment (PayWay "C") with a card id gets an extra line
                                // showing the card number.
                                if (Quanerel.Core.BaseUtil.VarToStr(drPay["PayWay"]) == "C" && !string.IsNullOrEmpty(Quanerel.Core.BaseUtil.VarToStr(drPay["CardId"])))//卡余额付款方式
                                {
                                    tabBuf = "卡号:" + drPay["CardId"].ToString();
                                    string cardStr = FormatStr(tabBuf, "left", rWidth, true);
                                    header.Add(CreatNewNode(cardStr, rFont, null));
                                }
                            }
                        }

                        //补款
                        paidBuf = "待收：";
                        // The still-to-collect amount is ReceivalAmt, laid out in half the entry
                        // width.
                        amt = order.ReceivalAmt.ToString("f2");
                        code = FormatStr(paidBuf + amt, "left", rWidth / 2, true);
                        header.Add(CreatNewNode(code, rFont, null));
                        break;
                    default:
                        break;
                }
                // The open row line receives whatever this row has built, for example the order
                // amount or the total quantity.
                if (newLine)
                {
                    rowLine.SetValue(strContent);
                }
            }

            // The consignee block prints only when the order has a consignee.
            if(!string.IsNullOrEmpty(order.Consignee))
            {
                var xTipCunstomer = (from XmlNode a in xmlDoc.DocumentElement.GetElementsByTagName("top_cunstomer")
                               where a.SelectSingleNode("printFlag").InnerText == "1"
                               orderby Convert.ToInt32(a.SelectSingleNode("row").InnerText)
                               select a).ToList();
                // strContent is cleared for each entry, so every customer field prints as a
                // separate block of lines.
                strCompare = "0";
                rowLine = null;
                foreach (XmlNode xTip in xTipCunstomer)
                {
                    strContent = string.Empty;
                    string rValue = xTip.SelectSingleNode("value").InnerText;
                    string rName = xTip.SelectSingleNode("name").InnerText;
                    string rFont = xTip.SelectSingleNode("font").InnerText;
                    string rValign = xTip.SelectSingleNode("valign").InnerText;
                    int rWidth = Convert.ToInt32(xTip.SelectSingleNode("width").InnerText);
                    switch (rValue)
                    {
                        case "Consignee":
                            if (!string.IsNullOrEmpty(order.Consignee))
                            {
                                strContent += FormatStr(rName + order.Consignee.Trim(),rValign, rWidth);
                            }
                            break;
                        case "ConMobile":
                            if (!string.IsNullOrEmpty(order.ConMobile))
                            {
                                strContent += FormatStr(rName + order.ConMobile.Trim(),rValign, rWidth);
                            }
                            break;
                        case "ConAddr":
                            if (!string.IsNullOrEmpty(order.ConAddr))
                            {
                                // The address is not aligned with FormatStr, and its raw text is
                                // split into lines by the loop below.
                                strContent += rName + order.ConAddr.Trim();
                            }
                            break;
                        case "SendDate":
                            if (!string.IsNullOrEmpty(order.SendDate))
                            {
                                strContent += FormatStr(rName + order.SendDate, rValign,rWidth);
                            }
                            break;
                        default:
                            break;
                    }
                    // The text is cut into pieces of up to rWidth, and each piece becomes its own
                    // line.
                    while (strContent.Length > 0)
                    {
                        string str=BravoVo.App_Code.PosBaseUnit.GetSubString(strContent, rWidth);
                        rowLine = CreatNewNode(str, rFont, null);
                        header.Add(rowLine);
                        strContent = strContent.Replace(str, "");
                    }                    
                }
            }

            //获取空行参数，如没有则判断模板中为空行值加入xml
            var xBottom = xmlDoc.DocumentElement.GetElementsByTagName("bottom");
            // bottom holds the bottom blank-line counts, read the same way as top_empty, and
            // bottom_desc holds the memo label, font, alignment and print flag.
            XmlNodeList xBottomDesc = xmlDoc.DocumentElement.GetElementsByTagName("bottom_desc");
            //小票上空行
            int intBottomLine = Quanerel.Core.BaseUtil.VarToInt(xBottom.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "上空行").First().SelectSingleNode("value").InnerText);
            if (string.IsNullOrEmpty(txtNumTopBlank))
            {
                intBottomLine = xBottom.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "上空行").Count();
            }
            //上空行赋值
            for (int i = 0; i < intBottomLine; i++)
            {
                // These blank lines separate the customer block from the memo.
                header.Add(CreatNewNode("", txtLine, new XAttribute("row", "br")));
            }
            if (xBottomDesc.Count > 0)
            {
                string des = xBottomDesc[0].SelectSingleNode("name").InnerText;
                // The memo line prints when its printFlag is "1" or when the order has a non-empty
                // memo.
                if (xBottomDesc[0].SelectSingleNode("printFlag").InnerText == "1" || order.Memo != "")
                {
                    strContent = FormatStr(des + order.Memo,xBottomDesc[0].SelectSingleNode("valign").InnerText);
                    header.Add(CreatNewNode(strContent, xBottomDesc[0].SelectSingleNode("font").InnerText, null));
                    // strContent.Length minus the label length is taken as the number of memo
                    // characters on the first line. The rest prints in further left-aligned lines,
                    // and their number is the remaining length divided by the first line's length,
                    // rounded up, so 40 remaining characters with a 32-character line give 2 more
                    // lines.
                    if (order.Memo.Length > strContent.Length - des.Length)
                    {
                        string memobuff = order.Memo.Remove(0, strContent.Length - des.Length);
                        double count = Math.Ceiling(Quanerel.Core.BaseUtil.VarToFloat((double)memobuff.Length / strContent.Length));
                        for (int i = 0; i < count; i++)
                        {
                            strContent = FormatStr(memobuff,"left");
                            header.Add(CreatNewNode(strContent, xBottomDesc[0].SelectSingleNode("font").InnerText, null));
                            if(i!=count && memobuff.Length>strContent.Length) memobuff = memobuff.Remove(0,strContent.Length);
                        }
                    }

                }
            }
            
            //小票结尾
            if (printerFooterList.Count == 0)
            {
                // Template bottom_center lines are used only when no custom footer messages exist,
                // and otherwise the custom messages replace them.
                XmlNodeList xBottomCenter = xmlDoc.DocumentElement.GetElementsByTagName("bottom_center");
                foreach (XmlNode xCenter in xBottomCenter)
                {
                    string rName = xCenter.SelectSingleNode("name").InnerText;
                    string rFont = xCenter.SelectSingleNode("font").InnerText;
                    string rValign = xCenter.SelectSingleNode("valign").InnerText;
                    strContent = FormatStr(rName,rValign);
                    header.Add(CreatNewNode(strContent,rFont,null));
                }
            }
            else
            {
                foreach (string pMessage in printerFooterList)
                {
                    header.Add(CreatNewNode(pMessage,txtLine, null));
                }
            }
            // A payment QR code adds a line marked display="QRCode", saves a 200-size image as
            // QrCode.bmp in the application base folder, and then adds the validity notice.
            if (!string.IsNullOrWhiteSpace(QrCode))
            {
                //支付宝二维码
                header.Add(CreatNewNode(QrCode, txtLine, new XAttribute("display", "QRCode")));
                var bitmap = CreateQRCodeImage(QrCode, false, 200);
                string imgPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QrCode.bmp";
                bitmap.Save(imgPath, System.Drawing.Imaging.ImageFormat.Bmp);

                header.Add(CreatNewNode("支付宝付款码有效时间2小时,请注意",txtLine,null));
            }
            new DorraVik.BranchBLL().Load(PelroTor.User.posBranchId);
            // The branch's e-invoice URL is read, and when it is blank no invoice code is printed.
            string url = new DorraVik.BranchBLL().Load(PelroTor.User.posBranchId).EInvoiceUrl;//获取门店电子发票URL
            if (!string.IsNullOrWhiteSpace(url))
            {
                // The text after the last '/' is used as the key and the rest keeps its trailing
                // slash as the base, so "a/b/k" gives base "a/b/" and key "k".
                int urlIndex = url.LastIndexOf('/');
                if (urlIndex > 0)
                {
                    string previous = url.Substring(urlIndex + 1, url.Length - urlIndex - 1);
                    url = url.Substring(0, urlIndex + 1);
                    // The payload joins the order id, the amount in cents (12.5 gives 1250), the
                    // send date and the operator name with commas.
                    string value = order.Id + "," + (order.OrderAmt * 100).ToString() + "," + order.SendDate + "," + PelroTor.User.oper.Name;
                    // The characters '/', '+' and '=' in the encoded text become "_a", "_b" and
                    // "_c" before it is appended to the base URL.
                    value = BravoVo.StreamUtil.Des3EncodeECB(value, previous, "utf-8").Replace("/", "_a").Replace("+", "_b").Replace("=", "_c");
                    string barCode = url + value;
                    header.Add(CreatNewNode("电子发票二维码：", txtLine, null));
                    // The invoice URL line is marked with row="QRCode", after a caption line.
                    header.Add(CreatNewNode(barCode, txtLine, new XAttribute("row", "QRCode")));//电子发票二维码
                    try
                    {
                        // The invoice image goes to the same QrCode.bmp path, so it replaces the
                        // payment image if both are made, and any error making or saving it is
                        // ignored so that the XML is still saved.
                        var elc = CreateQRCodeImage(barCode, true, 100);
                        string imgPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QrCode.bmp";
                        elc.Save(imgPath, System.Drawing.Imaging.ImageFormat.Bmp);
                        elc.Dispose();
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            intBottomLine = Quanerel.Core.BaseUtil.VarToInt(xBottom.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "下空行").First().SelectSingleNode("value").InnerText);
            if (string.IsNullOrEmpty(txtNumTopBlank))
            {
                intBottomLine = xBottom.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "下空行").Count();
            }
            // The template's bottom blank lines come after the invoice code.
            for (int i = 0; i < intBottomLine; i++)
            {
                header.Add(CreatNewNode("",txtLine, new XAttribute("row", "br")));
            }

            //自定义空行数
            intLine = GetTxtNumDownBlank();
            // GetTxtNumDownBlank adds custom blank lines after the template ones, just as
            // GetTxtNumTopBlank does at the top.
            for (int i = 0; i < intLine; i++)
            {
                header.Add(CreatNewNode("", txtLine, new XAttribute("row", "br")));
            }

            //结尾机制
            header.Add(CreatNewNode("",txtLine, new XAttribute("row", "br")));
            header.Add(CreatNewNode("", txtLine, new XAttribute("row", "br")));

            
            // The whole receipt is written to PrintXmlName, replacing any earlier file.
            header.Save(PrintXmlName);
        }
    }
}
