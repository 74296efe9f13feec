/*
 * Builds print-ready receipt XML in which each printed line is an "ele" element with a font
 * attribute, and special rows such as blank lines and barcodes are marked with a row attribute.
 * Template XML held in BufferList (PosTemplates or PosTemplatesCook) is read section by section
 * (top_empty, top_text, top_data, xiao_empty, top_xiao) and each section is rendered in turn into
 * a root element, which is then saved to a file path held by the class. CookXmlToEntry renders a
 * kitchen slip for one retail entry, and RetailOnLineOrderEntryToXml renders an online order
 * either as a normal receipt or as a kitchen slip. The smaller helpers append customer, gift
 * ticket, memo and footer blocks to an XElement passed in by the caller. Wrapping and alignment go
 * through MultilineXml, FormatStr and the shared charWidth line width.
 */
using Quanerel.Core;
using DorraVik;
using VelleVel;
using JalnoVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BarcodeLib;
using System.Xml;
using System.Drawing;
using BravoVo;
using BravoVo.App_Code;
using System.Xml.Linq;
using System.Windows.Forms;
using PelroTor;

namespace VELTELIX.print
{
    public partial class PosPrintNew
    {
        #region 生成客显xml
        /// <summary>
        /// Appends customer-display lines for each template node in topList, choosing the content
        /// by the node's value field; values not listed in the switch produce nothing. Every node
        /// must have row, font, name, valign, value and width children, and an integer width,
        /// because all of them are read before the switch.
        /// </summary>
        private void CreateTopCunstomer(XmlNodeList topList, Retail PosRetail, XElement newXml)
        {
            //采购员
            string buyer = PosRetail.RetailEntryList.Where(s => !string.IsNullOrEmpty(s.AssistantName)).Select(s => s.AssistantName).LastOrDefault();
            foreach (XmlNode topNode in topList)
            {
                var row = topNode.SelectSingleNode("row").InnerText;
                string font = topNode.SelectSingleNode("font").InnerText;
                string name = topNode.SelectSingleNode("name").InnerText;
                var valign = topNode.SelectSingleNode("valign").InnerText;
                var value = topNode.SelectSingleNode("value").InnerText;
                // Convert.ToInt32 throws on a non-numeric width, so one malformed node stops the
                // whole block.
                var width = Convert.ToInt32(topNode.SelectSingleNode("width").InnerText);
                switch (value)
                {
                    case "SplitLine":
                        // A full-width dashed rule of charWidth characters; the node's name is not
                        // printed.
                        newXml.Add(CreatNewNode(new string('-', charWidth), font));
                        break;
                    case "Operator":
                        if (string.IsNullOrEmpty(buyer))
                            break;
                        // The assistant name is wrapped into charWidth-wide aligned lines without
                        // the node's name label, unlike the other cases.
                        MultilineXml(buyer, font, valign, newXml);
                        break;
                    case "Consignee":
                        // Each customer field is skipped when there is no RetailCustomer or the
                        // field is empty, so a label never appears on its own.
                        if (PosRetail.RetailCustomer == null || string.IsNullOrEmpty(PosRetail.RetailCustomer.Consignee))
                            break;
                        // Label and value are joined first, then aligned to the node's width by
                        // FormatStr.
                        newXml.Add(CreatNewNode(FormatStr(name + PosRetail.RetailCustomer.Consignee.ToString(), valign, width), font));
                        break;
                    case "ConMobile":
                        if (PosRetail.RetailCustomer == null || string.IsNullOrEmpty(PosRetail.RetailCustomer.ConMobile))
                            break;
                        newXml.Add(CreatNewNode(FormatStr(name + PosRetail.RetailCustomer.ConMobile.ToString(), valign, width), font));
                        break;
                    case "ConAddr":
                        if (PosRetail.RetailCustomer == null || string.IsNullOrEmpty(PosRetail.RetailCustomer.ConAddr))
                            break;
                        // The address does not go through FormatStr, so it is emitted as a single
                        // line at its full length, with no alignment or width applied.
                        newXml.Add(CreatNewNode(name + PosRetail.RetailCustomer.ConAddr.ToString(), font));
                        break;
                    case "SendDate":
                        if (PosRetail.RetailCustomer != null && !string.IsNullOrEmpty(PosRetail.RetailCustomer.SendDate))
                        {
                            newXml.Add(CreatNewNode(FormatStr(name + PosRetail.RetailCustomer.SendDate.ToString(), valign, width), font));
                        }

                        break;
                }
            }
        }
        #endregion
        #region 打印赠品小票

        /// <summary>
        /// 打印赠品小票
        /// </summary>
        private void CreateprintGiftCertificate(Retail PosRetail, XElement newXml)
        {
            var font = "8";
            // Prints only when the Retail_Print_GiftCertificate setting is "1" and the sale
            // carries at least one gift record; otherwise nothing, not even the separator rule, is
            // added.
            if (BufferList.GetSysSettingById("Retail_Print_GiftCertificate").Value == "1" && PosRetail.PrintGiftCertificateInfo != null && PosRetail.PrintGiftCertificateInfo.Any())
            {
                newXml.Add(CreatNewNode(new string('-', charWidth), font));
                string formatStr = "";
                for (var temp = 0; temp < PosRetail.PrintGiftCertificateInfo.Count; temp++)
                {
                    var gift = PosRetail.PrintGiftCertificateInfo[temp];
                    // Wrapping the memo in a p element gives at least one p node, so a plain-text
                    // memo still produces one line; p tags inside the memo produce extra lines.
                    formatStr = "<p>" + gift.Memo + "</p>";
                    HtmlAgilityPack.HtmlDocument html = new HtmlAgilityPack.HtmlDocument();
                    html.LoadHtml(formatStr);
                    foreach (var ptag in html.DocumentNode.Descendants().Where(a => a.Name == "p").ToList())
                    {
                        var fontsize = font;
                        // Only direct children of the p that carry a style attribute are looked
                        // at, and only the first of them decides the size for the whole paragraph.
                        var itemList = ptag.ChildNodes.Where(a => a.Attributes["style"] != null);
                        if (itemList != null && itemList.Count() > 0)
                        {
                            var sizeList = itemList.First().Attributes["style"].Value.Split(';').Where(a => a.Contains("font-size"));
                            if (sizeList != null && sizeList.Count() > 0)
                            {
                                // Takes the text after the colon and strips "pt". For style
                                // "color:red;font-size:12pt" the split on ';' keeps
                                // "font-size:12pt", then "12pt", and the font becomes "12".
                                // Without any font-size the default "8" stays.
                                fontsize = sizeList.First().Split(':')[1].Replace("pt", "");
                            }
                        }
                        // InnerText drops the HTML tags, so the size is the only formatting
                        // carried over.
                        newXml.Add(CreatNewNode(ptag.InnerText, fontsize));
                    }
                    // Each gift field is broken into left-aligned lines of at most charWidth by
                    // StrToRowLine, in the fixed order activity, item, validity, conditions; the
                    // ticket id follows as a row tagged "barcode".
                    StrToRowLine(gift.ActivityName, charWidth, "left", font, newXml);
                    StrToRowLine(gift.ItemName, charWidth, "left", font, newXml);
                    StrToRowLine(gift.ValidDays, charWidth, "left", font, newXml);
                    StrToRowLine(gift.Conditions, charWidth, "left", font, newXml);
                    //打印赠品券号
                    newXml.Add(CreatNewNode(gift.GiftTicketId, font, new XAttribute("row", "barcode")));
                }
            }
        }
        #endregion
        #region 打印联数表格模板
        /// <summary>
        /// 联数区
        /// </summary>
        /// <param name="topList"></param>
        /// <param name="PosRetail"></param>
        private void CreatebottomDesc(XmlNodeList topList, Retail PosRetail, XElement newXml)
        {
            // The loop body reads the node's font and valign but never its value, so the memo
            // block is appended once per node in topList; with two nodes the memo is printed
            // twice.
            foreach (XmlNode topNode in topList)
            {
                var row = topNode.SelectSingleNode("row").InnerText;
                string font = topNode.SelectSingleNode("font").InnerText;
                string name = topNode.SelectSingleNode("name").InnerText;
                var valign = topNode.SelectSingleNode("valign").InnerText;
                var value = topNode.SelectSingleNode("value").InnerText;
                var width = Convert.ToInt32(topNode.SelectSingleNode("width").InnerText);

                #region 备注

                // Any non-empty memo passes this test. Memo must not be null here.
                if (PosRetail.Memo != "" || PosRetail.Memo.Contains("商户单号"))
                {
                    // The memo is trimmed, then wrapped into charWidth-wide lines aligned by the
                    // node's valign.
                    MultilineXml(PosRetail.Memo.Trim(), font, valign, newXml);
                }

                #endregion

            }
        }


        /// <summary>
        /// 底部结尾内容
        /// </summary>
        /// <param name="topList"></param>
        /// <param name="newXml"></param>
        private void Createbottom_center(XmlNodeList topList, XElement newXml)
        {
            // Footer lines configured in printerFooterList take precedence; the template's bottom
            // nodes are used only when that list is empty.
            if (printerFooterList.Count == 0)
            {
                foreach (XmlNode topNode in topList)
                {
                    string name = topNode.SelectSingleNode("name").InnerText;
                    string font = topNode.SelectSingleNode("font").InnerText;
                    var valign = topNode.SelectSingleNode("valign").InnerText;
                    // Width 0 is passed to FormatStr, and each template name becomes exactly one
                    // line, with no wrapping.
                    string caption = FormatStr(name, valign, 0, false);
                    newXml.Add(CreatNewNode(caption, font));
                }
            }
            else
            {
                foreach (string str in printerFooterList)
                {
                    // Configured footer text is wrapped at charWidth with the fixed font "8" and
                    // left alignment, ignoring the template fonts.
                    MultilineXml(str, "8", "left", newXml);
                }
            }

        }

        /// <summary>
        /// Splits str into printer lines. GetSubString returns a piece that fits charWidth and
        /// reports in len how many characters it consumed, and pos moves forward by that amount
        /// until the string is used up. Each non-empty piece is aligned to charWidth by FormatStr.
        /// An empty str adds nothing. The loop relies on len being positive for non-empty input.
        /// </summary>
        private void MultilineXml(string str, string font, string valign, XElement newXml)
        {
            int pos = 0;
            while (pos < str.Length)
            {
                int len = 0;
                string temp = PosBaseUnit.GetSubString(str.Substring(pos), charWidth, out len);
                pos += len;
                if (temp.Length > 0)
                {
                    temp = FormatStr(temp, valign, charWidth, false);
                    newXml.Add(CreatNewNode(temp, font));
                }
            }
        }
        /// <summary>
        /// Same wrapping as the overload above, but the pieces are added as they are, without
        /// alignment or padding.
        /// </summary>
        private void MultilineXml(string str, string font, XElement newXml)
        {
            int pos = 0;
            while (pos < str.Length)
            {
                int len = 0;
                string temp = PosBaseUnit.GetSubString(str.Substring(pos), charWidth, out len);
                pos += len;
                if (temp.Length > 0)
                {
                    newXml.Add(CreatNewNode(temp, font));
                }
            }
        }
        #region 帮助方法

        /// <summary>
        /// Every printed line is an "ele" element whose text is InStr and whose font attribute is
        /// Font. XElement ignores null content, so the optional row attribute is added only when
        /// one is given.
        /// </summary>
        public XElement CreatNewNode(string InStr, string Font, XAttribute Attribute = null)
        {
            return new XElement("ele", InStr, new XAttribute("font", Font), Attribute);
        }
        #endregion
        #endregion
        /// <summary>
        /// Builds and saves a kitchen slip for one retail entry. Returns 1 when a file was written,
        /// and 0 when the item has no kitchen print configuration or no kitchen template is loaded.
        /// Output order: practice-mode banner, header text, header data rows, lower blank lines,
        /// xiao_empty lines, a rule, the item rows, then a closing rule and a break row.
        /// </summary>
        public int CookXmlToEntry(RetailEntry RetailEntry, string OperDate, Vip vip, bool isRepeatPrint = false)
        {
            // 商品是否为厨打打印商品
            if (new RetailBLL().GetKitchenPrintItemCountByItemId(RetailEntry.ItemId) <= 0)
            {
                // An item with no kitchen print configuration produces no file.
                return 0;
            }
            var font = "8";
            if (BufferList.PosTemplatesCook == null || string.IsNullOrEmpty(BufferList.PosTemplatesCook.XML))
                return 0;
            XmlDocument xmlDoc = new XmlDocument();
            // LoadXml throws on malformed template XML, and nothing here catches it.
            xmlDoc.LoadXml(BufferList.PosTemplatesCook.XML);
            XElement newXml = new XElement("root", new XAttribute("new", "yes"));
            string valueData = string.Empty;
            string tempIndex = "0";
            XElement xElementVal = null;
            var topEmptyList = xmlDoc.DocumentElement.GetElementsByTagName("top_empty");
            var topTextList = xmlDoc.DocumentElement.GetElementsByTagName("top_text");
            var topDataList = xmlDoc.DocumentElement.GetElementsByTagName("top_data");

            // The template must contain a top_empty node named 上空行, otherwise First throws
            // InvalidOperationException.
            var topCoun1 = topEmptyList.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "上空行").First().SelectSingleNode("value").InnerText;
            var topCount = BaseUtil.VarToInt(topCoun1);
            if (string.IsNullOrEmpty(topCoun1))
            {
                // When the configured value is blank, the number of 上空行 nodes is used as the count
                // instead.
                topCount = topEmptyList.Cast<XmlNode>().Count(a => a.SelectSingleNode("name").InnerText == "上空行");
            }
            if (_SysSetting.IsPracticeModel)
            {
                // In practice mode a centered 练习模式 banner is the first line of the slip.
                valueData = FormatStr("练习模式", "center");
                newXml.Add(CreatNewNode(valueData, font));
            }


            string storeName = PelroTor.User.posBranchName;
            //头部区
            CreateTopTextXml(newXml, topTextList, storeName, isRepeatPrint);
            // "-1" does not match any real row number, so the first data node always opens a new
            // line element.
            tempIndex = "-1";
            xElementVal = null;
            // Only nodes with printFlag "1" are printed, sorted by their numeric row; nodes that
            // share a row are merged into one printed line in that order.
            foreach (XmlNode TemList in topDataList.Cast<XmlNode>().Where(a => a.SelectSingleNode("printFlag").InnerText == "1").OrderBy(a => Convert.ToInt32(a.SelectSingleNode("row").InnerText)).ToList())
            {
                var topValue = TemList.SelectSingleNode("value").InnerText;
                var topName = TemList.SelectSingleNode("name").InnerText;
                string font1 = TemList.SelectSingleNode("font").InnerText;
                var valign = TemList.SelectSingleNode("valign").InnerText;
                var printFlag = TemList.SelectSingleNode("printFlag").InnerText;
                var nextRow = TemList.SelectSingleNode("row").InnerText;
                var width = Convert.ToInt32(TemList.SelectSingleNode("width").InnerText);
                // A new row starts a fresh, empty ele and resets valueData. For nodes with rows 1,
                // 1, 2 this creates two elements, the first holding both row-1 texts joined
                // together.
                if (tempIndex != nextRow)
                {
                    xElementVal = CreatNewNode("", font1);
                    newXml.Add(xElementVal);
                    valueData = string.Empty;
                    tempIndex = nextRow;
                }
                switch (topValue)
                {
                    //当前单据号
                    case "Id":
                        valueData += FormatStr(topName + RetailEntry.SheetId, valign, width);
                        break;
                    //操作员ID
                    case "OperId":
                        valueData += FormatStr(topName + User.userId, valign, width);
                        break;
                    //操作员姓名
                    case "OperName":
                        valueData += FormatStr(topName + User.userName, valign, width);
                        break;
                    //操作时间
                    case "OperDate":
                        // The operation date is printed exactly as the caller passed it, with no
                        // reformatting.
                        valueData += FormatStr(topName + OperDate, valign, width);
                        break;
                }
                // The element is rewritten after every node, so it always holds all the text
                // collected for its row so far; values not listed in the switch add nothing to it.
                xElementVal.SetValue(valueData);
            }
            //获取下空行
            var count = BaseUtil.VarToInt(topEmptyList.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "下空行").First().SelectSingleNode("value").InnerText);
            // The 下空行 node must also exist for First to succeed. Whether the count falls back to
            // the number of 下空行 nodes depends on the 上空行 value being empty, not on the 下空行 value.
            if (string.IsNullOrEmpty(topCoun1))
            {
                count = topEmptyList.Cast<XmlNode>().Count(a => a.SelectSingleNode("name").InnerText == "下空行");
            }
            for (int i = 0; i < count; i++)
            {
                // Each blank line is an empty ele with row="br".
                newXml.Add(CreatNewNode("", font, new XAttribute("row", "br")));
            }

            //处理普通分割线
            var xiaoEmptyList = xmlDoc.DocumentElement.GetElementsByTagName("xiao_empty");
            // GetElementsByTagName returns an empty list rather than null when no node matches, so
            // in that case the loop simply runs zero times.
            if (xiaoEmptyList != null)
            {
                foreach (XmlNode empty in xiaoEmptyList)
                {
                    // A value containing SplitLine prints a dashed rule; any other node prints its
                    // name as literal text in the node's own font.
                    if (empty.SelectSingleNode("value").InnerText.Contains("SplitLine"))
                    {
                        newXml.Add(CreatNewNode(new string('-', charWidth), font));
                    }
                    else
                    {
                        newXml.Add(CreatNewNode(empty.SelectSingleNode("name").InnerText, empty.SelectSingleNode("font").InnerText));
                    }

                }
            }
            // This rule always separates the header from the item rows, whatever xiao_empty
            // contains.
            newXml.Add(CreatNewNode(new string('-', charWidth), font));

            //商品项区
            List<XmlNode> RetailEntryList = xmlDoc.DocumentElement.GetElementsByTagName("top_xiao").Cast<XmlNode>().Where(a => a.SelectSingleNode("printFlag").InnerText == "1").OrderBy(a => Convert.ToInt32(a.SelectSingleNode("row").InnerText)).ToList();

            // Looks up the item for the current branch; First throws if the lookup returns no
            // item, so the item must exist in that branch.
            Item tempItem = new ItemBLL().SelectItem(PelroTor.User.posBranchId, RetailEntry.ItemId, "", false, "", "").First();
            // For barcode-unit entries, the entry's own name replaces both ItemName and SubName on
            // the looked-up item, so the slip shows the name as sold.
            if (RetailEntry.IsItemBarcodeUnit)
            {
                tempItem.IsItemBarcodeUnit = true;
                tempItem.ItemName = RetailEntry.ItemName;
                tempItem.SubName = RetailEntry.ItemName;
            }
            // Item rows use the same merging scheme as the header data: sorted top_xiao nodes with
            // printFlag "1", one ele per distinct row.
            tempIndex = "-1";
            xElementVal = null;
            foreach (XmlNode TemList in RetailEntryList)
            {
                var nextRow = TemList.SelectSingleNode("row").InnerText;
                string font1 = TemList.SelectSingleNode("font").InnerText;
                if (tempIndex != nextRow)
                {
                    xElementVal = CreatNewNode("", font1);
                    newXml.Add(xElementVal);
                    valueData = string.Empty;
                    tempIndex = nextRow;
                }
                var RetailEntryTemplates = TemList.SelectSingleNode("value").InnerText;
                var RetailEntryTemplatesvalign = TemList.SelectSingleNode("valign").InnerText;
                var RetailEntryTemplateswidth = Convert.ToInt32(TemList.SelectSingleNode("width").InnerText);

                switch (RetailEntryTemplates)
                {
                    //品名
                    case "ItemName":
                        // Name, subname and barcode come from the looked-up item, not from the
                        // entry, apart from the barcode-unit override above.
                        valueData += FormatStr(tempItem.ItemName, RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                        break;
                    //商品简称
                    case "SubName":
                        valueData += FormatStr(tempItem.SubName, RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                        break;
                    //商品条形码
                    case "Barcode":
                        valueData += FormatStr(tempItem.BarCode, RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                        break;
                    //实际出货数量
                    case "ActualQty":
                        // Items with ValuationFlag "0" always show their quantity. Other items
                        // show it only when Fresh_NotPrintPriceAndNum is exactly "0", and
                        // otherwise print a "-" placeholder.
                        if (tempItem.ValuationFlag == "0")
                        {
                            // A quantity string with a decimal point is converted and shown with
                            // three decimals, so "2.5" prints as "2.500"; a whole quantity such as
                            // "3" is printed as stored.
                            string str = RetailEntry.PrintActualQty.Contains(".") ? BaseUtil.VarToFloat(RetailEntry.PrintActualQty).ToString("f3") : RetailEntry.PrintActualQty.ToString();

                            valueData += FormatStr(str, RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                        }
                        else
                        {
                            string Fresh_NotPrintPriceAndNum = BufferList.GetSysSettingById("Fresh_NotPrintPriceAndNum").Value;
                            if (!string.IsNullOrEmpty(Fresh_NotPrintPriceAndNum) && Fresh_NotPrintPriceAndNum == "0")
                            {
                                string str = RetailEntry.PrintActualQty.Contains(".") ? BaseUtil.VarToFloat(RetailEntry.PrintActualQty).ToString("f3") : RetailEntry.PrintActualQty.ToString();

                                valueData += FormatStr(str, RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                            }
                            else
                            {
                                valueData += FormatStr("-", RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                            }
                        }
                        break;
                    case "ActualPrice":
                        // Price follows the same rule as quantity: always shown for ValuationFlag
                        // "0", otherwise shown only when Fresh_NotPrintPriceAndNum is "0", else
                        // "-".
                        if (tempItem.ValuationFlag == "0")
                        {
                            valueData += FormatStr(RetailEntry.ActualPrice.ToString("f2"), RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                        }
                        else
                        {
                            string Fresh_NotPrintPriceAndNum = BufferList.GetSysSettingById("Fresh_NotPrintPriceAndNum").Value;
                            if (!string.IsNullOrEmpty(Fresh_NotPrintPriceAndNum) && Fresh_NotPrintPriceAndNum == "0")
                            {
                                valueData += FormatStr(RetailEntry.ActualPrice.ToString("f2"), RetailEntryTemplatesvalign, RetailEntryTemplateswidth);//生鲜的商品单价为固定两位
                            }
                            else
                            {
                                valueData += FormatStr("-", RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                            }
                        }
                        break;
                    case "OriginalPrice":
                        {
                            var price = RetailEntry.OriginalPrice.ToString("f2");
                            // The printed original price is never below the selling price: an
                            // original of 8.00 with an actual price of 10.00 prints 10.00.
                            if (RetailEntry.OriginalPrice < RetailEntry.ActualPrice)
                            {
                                price = RetailEntry.ActualPrice.ToString("f2");
                            }
                            valueData += FormatStr(price, RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                        }
                        break;
                    case "VipPrice":
                        // The VIP price comes from the looked-up item record, not from the sale
                        // entry.
                        valueData += FormatStr(tempItem.ViplPrice.ToString("f2"), RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                        break;
                    case "Size":
                        valueData += FormatStr(tempItem.ItemSize, RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                        break;
                    case "UnitName":
                        valueData += FormatStr(tempItem.UnitName, RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                        break;
                    case "SubAmt":
                        valueData += FormatStr(RetailEntry.SubAmt.ToString("f2"), RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                        break;
                    case "AssistantName":
                        valueData += FormatStr(RetailEntry.AssistantName == "" ? "" : RetailEntry.AssistantName, RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                        break;
                    case "Discount":
                        // Shown only for a real markdown: an actual price of 8 over an original of
                        // 10 gives 80 and prints "80%". A ratio that rounds to 100, such as 9.99
                        // over 10, prints nothing, and so does an actual price equal to or above
                        // the original.
                        if (RetailEntry.OriginalPrice > RetailEntry.ActualPrice)
                        {
                            string discount = (RetailEntry.ActualPrice / RetailEntry.OriginalPrice * 100).ToString("0");
                            if (discount!="100")
                            {
                                discount = discount + "%";
                                valueData += FormatStr(discount, RetailEntryTemplatesvalign, RetailEntryTemplateswidth );
                            }
                        }
                        break;
                        //促销申明（退、惠、赠）
                    case "Promotion":
                        // The checks run in order, so a return (negative quantity) prints 退 even
                        // when it is also free or discounted. Otherwise a zero amount prints 赠,
                        // then a price below the original prints 惠, and any other line prints
                        // nothing.
                        if (RetailEntry.ActualQty < 0)
                        {
                            valueData += FormatStr("退", RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                        }
                        else if (RetailEntry.SubAmt == 0)
                        {
                            valueData += FormatStr("赠", RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                        }
                        else if (RetailEntry.ActualPrice < RetailEntry.OriginalPrice)
                        {
                            valueData += FormatStr("惠", RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                        }
                        break;
                }
                xElementVal.SetValue(valueData);
            }
            //添加下结尾行

            newXml.Add(CreatNewNode(new string('-', charWidth), font));
            newXml.Add(CreatNewNode("", font, new XAttribute("row", "br")));
            // The file name embeds the trimmed item id and barcode, turning "CookPrintXml.xml"
            // into "CookPrintXml(<id>#<barcode>).xml", so each item gets its own slip file.
            var path = PrintXmlNameCook.Replace("CookPrintXml.xml", "CookPrintXml(" + RetailEntry.ItemId.Trim() + "#" + RetailEntry.BarCode.Trim() + ").xml");
            // Save overwrites any earlier slip with the same item id and barcode.
            newXml.Save(path);
            return 1;
        }
        /// <summary>
        /// Renders an online order into print XML and saves it. With isCookPrintflag false it uses
        /// PosTemplates and writes PrintXmlName; with it true it uses PosTemplatesCook, keeps only
        /// kitchen print items and writes PrintXmlNameCook. Nothing is written when the chosen
        /// template is missing or empty.
        /// </summary>
        public void RetailOnLineOrderEntryToXml(CybeLix.OnLineOrder order, bool isCookPrintflag = false, string CookPrinterFlag = "")
        {
            // isCookPrint is an instance field, so it is still set after this call, and the item
            // filter below reads it rather than the parameter.
            isCookPrint = isCookPrintflag;
            var font = "8";
            var PosTemplates = isCookPrintflag ? BufferList.PosTemplatesCook : BufferList.PosTemplates;
            if (PosTemplates == null || string.IsNullOrEmpty(PosTemplates.XML))
                return;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(PosTemplates.XML);
            XElement newXml = new XElement("root", new XAttribute("new", "yes"));
            string valueData = string.Empty;
            string tempIndex = "0";
            XElement xElementVal = null;
            var topEmptyList = xmlDoc.DocumentElement.GetElementsByTagName("top_empty");
            var topTextList = xmlDoc.DocumentElement.GetElementsByTagName("top_text");
            var topDataList = xmlDoc.DocumentElement.GetElementsByTagName("top_data");
            var topCoun1 = topEmptyList.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "上空行").First().SelectSingleNode("value").InnerText;
            var topCount = BaseUtil.VarToInt(topCoun1);
            if (string.IsNullOrEmpty(topCoun1))
            {
                topCount = topEmptyList.Cast<XmlNode>().Count(a => a.SelectSingleNode("name").InnerText == "上空行");
            }
            // The upper blank lines are emitted here, followed by each configured title line in
            // the fixed font "8".
            for (int i = 0; i < topCount; i++)
            {
                newXml.Add(CreatNewNode("", font, new XAttribute("row", "br")));
            }
            foreach (string title in printerTitleList)
            {
                newXml.Add(CreatNewNode(title, font));
            }

            // The branch name is suffixed with （线上订单）, so the header marks the order as online.
            string storeName = PelroTor.User.posBranchName + "（线上订单）";
            //头部区
            CreateTopTextXml(newXml, topTextList, storeName, false);

            // Header data nodes are taken in document order, not sorted by row, and each non-empty
            // value becomes its own line; nodes whose printFlag is not "1" are skipped.
            foreach (XmlNode TemList in topDataList)
            {
                var topValue = TemList.SelectSingleNode("value").InnerText;
                var topName = TemList.SelectSingleNode("name").InnerText;
                string font1 = TemList.SelectSingleNode("font").InnerText;
                var valign = TemList.SelectSingleNode("valign").InnerText;
                var printFlag = TemList.SelectSingleNode("printFlag").InnerText;
                if (printFlag != "1")
                    continue;
                valueData = string.Empty;
                switch (topValue)
                {
                    //当前单据号
                    case "Id":
                        valueData = order.Id;
                        break;
                    //操作员ID
                    case "OperId":
                        valueData = User.userId;
                        break;
                    //操作员姓名
                    case "OperName":
                        valueData = User.userName;
                        break;
                    //操作时间
                    case "OperDate":
                        // The order's creation time is printed with the 24-hour pattern yyyy-MM-dd
                        // HH:mm:ss.
                        valueData = order.CreateDate.ToString("yyyy-MM-dd HH:mm:ss");
                        break;
                }
                // Fields with no value, including keys not listed in the switch, print nothing, so
                // a label never appears on its own.
                if (!string.IsNullOrEmpty(valueData))
                {
                    // No width is passed, so FormatStr applies its default for the whole line.
                    valueData = FormatStr(topName + valueData, valign);
                    newXml.Add(CreatNewNode(valueData, font1));
                }
            }
            //获取下空行
            var count = BaseUtil.VarToInt(topEmptyList.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "下空行").First().SelectSingleNode("value").InnerText);
            if (string.IsNullOrEmpty(topCoun1))
            {
                count = topEmptyList.Cast<XmlNode>().Count(a => a.SelectSingleNode("name").InnerText == "下空行");
            }
            for (int i = 0; i < count; i++)
            {
                newXml.Add(CreatNewNode("", font, new XAttribute("row", "br")));
            }

            //处理普通分割线
            var xiaoEmptyList = xmlDoc.DocumentElement.GetElementsByTagName("xiao_empty");
            if (xiaoEmptyList != null)
            {
                foreach (XmlNode empty in xiaoEmptyList)
                {
                    if (empty.SelectSingleNode("value").InnerText.Contains("SplitLine"))
                    {
                        newXml.Add(CreatNewNode(new string('-', charWidth), font));
                    }
                    else
                    {
                        newXml.Add(CreatNewNode(empty.SelectSingleNode("name").InnerText, empty.SelectSingleNode("font").InnerText));
                    }

                }
            }
            newXml.Add(CreatNewNode(new string('-', charWidth), font));

            //商品项区
            List<XmlNode> RetailEntryList = xmlDoc.DocumentElement.GetElementsByTagName("top_xiao").Cast<XmlNode>().Where(a => a.SelectSingleNode("printFlag").InnerText == "1").OrderBy(a => Convert.ToInt32(a.SelectSingleNode("row").InnerText)).ToList();
            List<string> itemIdinItem = new List<string>();
            List<CybeLix.OnLineOrderEntry> itemList = order.OnLOrderList;
            //厨打打印用orderitem
            if (isCookPrint)
            {
                // In kitchen mode the full kitchen print item list is loaded once, and each order
                // line is kept only if its trimmed ItemId is in that list; in normal mode every
                // line is printed.
                itemIdinItem = new KitchenPrintItemBLL().GetAllPrintItem("").Select(t => t.ItemId).ToList();
            }
            foreach (CybeLix.OnLineOrderEntry orderlineEntry in itemList)
            {
                if ((isCookPrint && itemIdinItem.Contains(BaseUtil.VarToStr(orderlineEntry.ItemId).Trim())) || !isCookPrint)
                {

                    // The item is looked up by branch, trimmed id and barcode; First throws when
                    // nothing matches.
                    Item tempItem = new ItemBLL().SelectItem(PelroTor.User.posBranchId, orderlineEntry.ItemId.Trim(), orderlineEntry.Barcode).First();
                    // Row tracking restarts for each order line, so every line starts its template
                    // rows afresh.
                    tempIndex = "-1";
                    xElementVal = null;
                    foreach (XmlNode TemList in RetailEntryList)
                    {
                        var nextRow = TemList.SelectSingleNode("row").InnerText;
                        string font1 = TemList.SelectSingleNode("font").InnerText;
                        // On a row change a new ele is created but not attached yet; it is added
                        // to the output only once it holds non-empty text, as handled below.
                        if (tempIndex != nextRow)
                        {
                            xElementVal = CreatNewNode("", font1);
                            valueData = string.Empty;
                        }
                        var RetailEntryTemplates = TemList.SelectSingleNode("value").InnerText;
                        var RetailEntryTemplatesvalign = TemList.SelectSingleNode("valign").InnerText;
                        var RetailEntryTemplateswidth = Convert.ToInt32(TemList.SelectSingleNode("width").InnerText);

                        switch (RetailEntryTemplates)
                        {
                            //品名
                            case "ItemName":
                                valueData += FormatStr(tempItem.ItemName, RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                                break;
                            //商品简称
                            case "SubName":
                                valueData += FormatStr(tempItem.SubName, RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                                break;
                            //商品条形码
                            case "Barcode":
                                valueData += FormatStr(tempItem.BarCode, RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                                break;
                            //实际出货数量
                            case "ActualQty":
                                // Online quantities use default number formatting, with no
                                // three-decimal rule and no "-" placeholder for weighed goods.
                                valueData += FormatStr(orderlineEntry.SaleQty.ToString(), RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                                break;
                            case "ActualPrice":
                                valueData += FormatStr(orderlineEntry.SalePrice.ToString("f2"), RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                                break;
                            case "OriginalPrice":
                                {
                                    var price = orderlineEntry.OriginalPrice.ToString("f2");
                                    // As for retail entries, the printed original price is at
                                    // least the sale price.
                                    if (orderlineEntry.OriginalPrice < orderlineEntry.SalePrice)
                                    {
                                        price = orderlineEntry.SalePrice.ToString("f2");
                                    }
                                    valueData += FormatStr(price, RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                                }
                                break;
                            case "VipPrice":
                                valueData += FormatStr(tempItem.ViplPrice.ToString("f2"), RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                                break;
                            case "Size":
                                valueData += FormatStr(tempItem.ItemSize, RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                                break;
                            case "UnitName":
                                valueData += FormatStr(tempItem.UnitName, RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                                break;
                            case "SubAmt":
                                valueData += FormatStr(orderlineEntry.SaleAmt.ToString("f2"), RetailEntryTemplatesvalign, RetailEntryTemplateswidth);
                                break;
                        }
                        // Same row: the element that is already attached is updated with the text
                        // collected so far.
                        if (tempIndex == nextRow)
                        {
                            xElementVal.SetValue(valueData);
                        }
                        // New row with text: the element is attached and the row is recorded. If
                        // the first node of a new row yields empty text, tempIndex is not updated,
                        // so the next node of that row creates another fresh element and the empty
                        // start is dropped.
                        if (tempIndex != nextRow && valueData != "")
                        {
                            xElementVal.SetValue(valueData);
                            newXml.Add(xElementVal);
                            tempIndex = nextRow;
                        }
                    }
                }
            }
            //添加下结尾行
            newXml.Add(CreatNewNode(new string('-', charWidth), font));
            // Pickup type and delivery time are printed in font "10" after the closing rule,
            // followed by two break rows.
            newXml.Add(CreatNewNode("提货方式:" + order.PickUpType, "10"));
            newXml.Add(CreatNewNode("时间:" + order.DeliveryDate, "10"));
            newXml.Add(CreatNewNode("", font, new XAttribute("row", "br")));
            newXml.Add(CreatNewNode("", font, new XAttribute("row", "br")));
            // Each mode writes to one fixed file, so every call replaces the previous output for
            // that mode.
            if (isCookPrint)
            {
                newXml.Save(PrintXmlNameCook);
            }
            else
            {
                newXml.Save(PrintXmlName);
            }
        }

    }
}
