/*
 * Builds the printed body of a point-of-sale receipt by appending child nodes to newXml from an
 * XML layout template (doc) and a Retail sale. Each section method looks up one tagged node group
 * in the template (header rows, sale title and item rows, payment, bottom text, bottom centre
 * block) and passes it to a row converter. The converters format text to charWidth with FormatStr
 * and append nodes through CreatNewNode. A "row" attribute marks special rows such as blank lines,
 * QR codes or half separators. Nodes are appended in call order, so the order in which the section
 * methods run sets the order on the receipt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelleVel;
using System.Xml;
using System.Data;
using System.Xml.Linq;
using JalnoVo;
using VELTELIX.print;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using DorraVik;
using Quanerel.Core;
using ZXing;
using ZXing.QrCode.Internal;
using System.Drawing.Drawing2D;
using ZXing.QrCode;
using MiraRen;
using PelroTor;

namespace VELTELIX.print
{
    /// <summary>
    /// 小票打印
    /// </summary>
    public partial class PosPrintNew
    {
        /// <summary>
        /// 销售内容
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="PosRetail"></param>
        private double CreateSalesTextXml(XmlDocument doc, Retail PosRetail, XElement newXml)
        {
            // The xiao_empty group holds the sales title rows, which are printed before any item
            // rows.
            XmlNodeList xmlNodes = doc.DocumentElement.GetElementsByTagName("xiao_empty");
            ConvertSalesTitleTData(xmlNodes, PosRetail, newXml);
            XmlNodeList itemNodes = doc.DocumentElement.GetElementsByTagName("top_xiao");

            // Both flags stay false when the template has no matching node, which turns off the
            // summary separators and the discount lines.
            bool xiaoYhxs = false;
            bool xiaoHalf = false;
            //小票是否打印摘要
            XmlNodeList halfNodes = doc.DocumentElement.GetElementsByTagName("xiao_half");
            if (halfNodes.Count > 0)
            {
                // Only the exact text "1" turns the flag on. Any other text, such as "0" or " 1",
                // leaves it off.
                xiaoHalf = halfNodes[0].SelectSingleNode("printFlag").InnerText == "1";
            }
            //小票是否打印优惠
            XmlNodeList yhxsNodes = doc.DocumentElement.GetElementsByTagName("xiao_yhxs");
            if (yhxsNodes.Count > 0)
            {
                xiaoYhxs = yhxsNodes[0].SelectSingleNode("printFlag").InnerText == "1";
            }
            // The result is the member points summed over all entries by ConvertSalesItemTData. It
            // is 0 when the sale has no entries.
            double VipjfValue = ConvertSalesItemTData(itemNodes, xiaoYhxs, xiaoHalf, PosRetail, newXml);

            return VipjfValue;
        }

        /// <summary>
        /// 付款方式
        /// </summary>
        /// <param name="doc"></param>
        private void CreatePayTextXml(XmlDocument doc, Retail PosRetail, JalnoVo.Vip vip, double promIntegral, System.Xml.Linq.XElement newXml)
        {

            // The pay nodes are forwarded to CreatePay together with the member and the promotion
            // points.
            XmlNodeList xmlNodes = doc.DocumentElement.GetElementsByTagName("pay");
            CreatePay(xmlNodes, PosRetail, vip, promIntegral, newXml);
        }

        /// <summary>
        /// 推荐商品
        /// </summary>
        private void CreateRecommendListXml(Retail PosRetail, System.Xml.Linq.XElement newXml)
        {

            string font = "8";
            // Nothing is printed when the list is null or empty, not even the separator line.
            if (PosRetail.RecommendList != null && PosRetail.RecommendList.Count > 0)
            {
                // A full-width dash line separates this block from the section above it.
                newXml.Add(CreatNewNode(new string('-', charWidth), font));
                string itemSplitLine = FormatStr("❤科脉海豚AI·你可能还喜欢", "center", 0, false);
                // Spaces are replaced with '-', so the centring padding becomes dashes on both
                // sides of the heading. Spaces inside the heading text also become dashes.
                newXml.Add(CreatNewNode(itemSplitLine.Replace(' ', '-'), font));
                // A second heading line comes from the language lookup with the same default text,
                // so two heading lines can print.
                itemSplitLine = FormatStr(lang.GetData("haitunai", "❤科脉海豚AI·你可能还喜欢"), "center", 0, false);
                newXml.Add(CreatNewNode(itemSplitLine.Replace(' ', '-'), font));
                var itemIds = PosRetail.RecommendList.Select(s => s.ItemId).ToList();
                // Ids are quoted and comma-joined, for example A1 and B2 give 'A1','B2', and the
                // result is passed as the id filter to SelectItem.
                var itemIdStr = string.Join(",", itemIds.Select(x => "'" + x + "'"));

                var items = new ItemBLL().SelectItem(PelroTor.User.posBranchId, "", "", false, "", itemIdStr);
                // Only the first five recommendations are printed, although the lookup above
                // covers every recommended id.
                foreach (var item in PosRetail.RecommendList.Take(5))
                {

                    var foundItem = items.Where(s => s.Id == item.ItemId).FirstOrDefault();
                    // When the lookup finds no item, the name is empty and the line starts with
                    // the size or the price. The English name field is the one used here.
                    string itemstr = foundItem == null ? "" : BaseUtil.VarToStr(foundItem.ItemEnName);
                    if (!string.IsNullOrEmpty(item.Size))
                    {
                        itemstr = itemstr + "(" + item.Size + ")";
                    }
                    if (!string.IsNullOrEmpty(item.PromotionFun))
                    {

                        // When a promotion exists, the line shows the promotion price and the
                        // retail price with two decimals. For example, 8.5 and 10 print as 8.50
                        // and 10.00 after their labels.
                        itemstr += string.Format(lang.GetData("tejia", "") + "特价：{0:F2}（" + lang.GetData("yuanjia", "") + "原价：{1:F2}）", item.PromotionPrice, item.RetailPrice);
                    }
                    else
                    {

                        itemstr += string.Format(lang.GetData("shoujia", "") + "售价：{0:F2}", item.RetailPrice);
                    }


                    // Wraps the text into pieces that fit charWidth and prints each piece on its
                    // own line.
                    int currentIndex = 0;

                    while (currentIndex < itemstr.Length)
                    {
                        int strLength;
                        // GetSubString returns the next piece that fits the width and reports in
                        // strLength how many source characters it used. currentIndex advances by
                        // that count.
                        string str = BravoVo.App_Code.PosBaseUnit.GetSubString(itemstr.Substring(currentIndex), charWidth, out strLength);
                        currentIndex += strLength;
                        // Empty pieces are not printed.
                        if (str.Length > 0)
                        {
                            newXml.Add(CreatNewNode(str, font));
                        }
                    }
                    // Promoted items get two extra lines: a date label, then the start and end
                    // dates.
                    if (!string.IsNullOrEmpty(item.PromotionFun))
                    {
                        itemstr = string.Format(lang.GetData("huodongriqi", "") + "活动日期：");
                        newXml.Add(CreatNewNode(itemstr, font));
                        itemstr = string.Format("{0}" + lang.GetData("zhi", "") + "至{1}", item.PromotionStartDate, item.PromotionEndDate);
                        newXml.Add(CreatNewNode(itemstr, font));
                    }
                }

            }
        }

        /// <summary>
        /// 打印 小票打印会员期初以及累计积分等自定义信息
        /// </summary>
        /// <param name="vip"></param>
        private void CreatePrintProjectInfoXml(JalnoVo.Vip vip, System.Xml.Linq.XElement newXml)
        {
            // With no member, nothing is printed.
            if (vip == null) { return; }
            if (vip.PrintProjectInfo.Count() > 0)
            {
                foreach (var item in vip.PrintProjectInfo)
                {
                    // Each custom entry is printed as-is on its own row in font 8, with no
                    // wrapping.
                    newXml.Add(CreatNewNode(item, "8"));
                }
            }
        }


        /// <summary>
        /// 打印底部内容
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="PosRetail"></param>
        private void CreateBottomTextXml(XmlDocument doc, Retail PosRetail, System.Xml.Linq.XElement newXml)
        {
            // The top_cunstomer rows are printed first, before the bottom spacing.
            XmlNodeList xmlNodes = doc.DocumentElement.GetElementsByTagName("top_cunstomer");
            CreateTopCunstomer(xmlNodes, PosRetail, newXml);
            //底部属性
            xmlNodes = doc.DocumentElement.GetElementsByTagName("bottom");
            //底部循环空行
            var lines = xmlNodes.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "上空行").First().SelectSingleNode("value").InnerText;
            // The value of the first bottom node whose name is the blank-line label sets how many
            // blank lines to print. When that value is empty, the count of such nodes is used
            // instead, so two such nodes with empty values give two blank lines.
            int blankLines = BaseUtil.VarToInt(lines);
            if (string.IsNullOrEmpty(lines))
            {
                blankLines = xmlNodes.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "上空行").Count();
            }
            // Each blank line is an empty node with row="br".
            for (int i = 0; i < blankLines; i++)
            {
                //移动行
                newXml.Add((CreatNewNode("", "8", new XAttribute("row", "br"))));
               
            }

            //创建默认附言
            CreateprintGiftCertificate(PosRetail, newXml);

            //底部附言
            xmlNodes = doc.DocumentElement.GetElementsByTagName("bottom_desc");
            // The bottom_desc text follows the default gift-certificate text.
            CreatebottomDesc(xmlNodes, PosRetail, newXml);
            //打印底部菜单中间部分
            xmlNodes = doc.DocumentElement.GetElementsByTagName("bottom_center");

            // The bottom_center block is the last part of this section.
            Createbottom_center(xmlNodes, newXml);
        }

        /// <summary>
        /// 二维码小票的底部
        /// </summary>
        /// <param name="PosRetail"></param>
        private void CreateQRCodeXml(Retail PosRetail, System.Xml.Linq.XElement newXml)
        {
            // When the System_Print_QRCodeStr setting is empty or whitespace, no store QR code is
            // printed.
            string qrcodeStr = BravoVo.App_Code.BufferList.GetSysSettingById("System_Print_QRCodeStr").Value;
            if (!string.IsNullOrWhiteSpace(qrcodeStr))
            {
                // A node with row="QRCode" carries the text, and an image of it is also rendered
                // below.
                newXml.Add(CreatNewNode(qrcodeStr, "10", new XAttribute("row", "QRCode")));
                //调用产生二维码方法
                var IsUsingCmd = BravoVo.App_Code.BufferList.GetSysSettingById("Retail_IsUsingCmdPrint").Value == "0";
                // IsUsingCmd is true when the Retail_IsUsingCmdPrint setting equals "0". It is
                // passed with size 200 to CreateQRCodeImage.
                Bitmap bitmap = CreateQRCodeImage(qrcodeStr, IsUsingCmd, 200);
                // The image goes to a fixed file, QrCode.bmp, in the application base directory.
                // The invoice QR code below writes to the same path.
                string path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QrCode.bmp";
                bitmap.Save(path, ImageFormat.Bmp);
            }

            // The branch record is loaded on each call to read its e-invoice URL.
            string InvoiceUrl = new BranchBLL().Load(PelroTor.User.posBranchId).EInvoiceUrl;

            if (!string.IsNullOrWhiteSpace(InvoiceUrl))
            {
                //电子发票二维码
                int index = InvoiceUrl.LastIndexOf('/');
                // The URL must contain a '/' after position 0. Otherwise no invoice QR code is
                // printed.
                if (index > 0)
                {
                    // The text after the last slash is the key, and the base keeps the trailing
                    // slash. For example, a/b/K1 gives the key K1 and the base a/b/.
                    string key = InvoiceUrl.Substring(index + 1, InvoiceUrl.Length - index - 1);
                    InvoiceUrl = InvoiceUrl.Substring(0, index + 1);
                    // The payload joins the sheet id, the amount in hundredths (12.5 becomes
                    // 1250), the business date and the operator name with commas.
                    string strr = PosRetail.Id + "," + (PosRetail.Amount * 100).ToString()
                        + "," + PosRetail.BusinessDate + "," + PelroTor.User.oper.Name;
                    // The payload is encoded with the key as UTF-8. Then '/', '+' and '=' are
                    // replaced with _a, _b and _c so the result can be appended to the base URL.
                    strr = BravoVo.StreamUtil.Des3EncodeECB(strr, key, "utf-8").Replace("/", "_a").Replace("+", "_b").Replace("=", "_c");
                    string url = InvoiceUrl + strr;

                    // A fixed heading line is printed, followed by a localized one.
                    newXml.Add(CreatNewNode("电子发票二维码", "8"));
                    newXml.Add(CreatNewNode(lang.GetData("dianzifapiao", "电子发票二维码") + "：", "8"));
                    // The full invoice URL is printed in a QR code row.
                    newXml.Add(CreatNewNode(url, "8", new XAttribute("row", "QRCode")));

                    // Image errors are ignored. The nodes are already added, so the receipt keeps
                    // its QR row.
                    try
                    {
                        // The invoice image is rendered at size 100, with the first flag always
                        // true.
                        Bitmap bitmap = CreateQRCodeImage(url, true, 100);
                        string path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QrCode.bmp";
                        bitmap.Save(path, ImageFormat.Bmp);
                        bitmap.Dispose();
                    }
                    catch (Exception)
                    {

                    }

                }

            }
            //广告
            AddEvtatixAdvert(newXml);
            //公众号二维码
            string font = "8";
            //创建公众号二维码
            if (!string.IsNullOrEmpty(PosRetail.picCode64))
            {
                // picCode64 is placed unchanged in a row="WXQRCode" node, followed by two centred
                // caption lines.
                newXml.Add(CreatNewNode(PosRetail.picCode64, font, new XAttribute("row", "WXQRCode")));
                string wxAdv = FormatStr("注意：扫码关注即可领劵！", "center", 0, false);
                newXml.Add(CreatNewNode(wxAdv, font));
                wxAdv = FormatStr(lang.GetData("saomaguanzhu", ""), "center", 0, false);
                newXml.Add(CreatNewNode(wxAdv, font));
            }
        }


        #region 小票用的私有方法
        /// <summary>
        /// 拼接样式打印小票头部信息
        /// </summary>
        /// <param name="topList"></param>
        /// <param name="PosRetail"></param>
        /// <returns></returns>
        private void ConvertTopData(XmlNodeList topList, Retail PosRetail, System.Xml.Linq.XElement newXml)
        {
            // Cells are grouped by their row number. Template nodes that share a row are joined in
            // template order, then rows are printed in ascending order.
            Dictionary<int, string> dicXml = new Dictionary<int, string>();
            // font ends up as the last node's font, and that font is used for every row printed
            // below.
            string font = "8";
            foreach (XmlNode item in topList)
            {
                // int.Parse requires the row text to be an integer.
                int row = int.Parse(item.SelectSingleNode("row").InnerText);
                font = item.SelectSingleNode("font").InnerText;
                string name = item.SelectSingleNode("name").InnerText;
                string valign = item.SelectSingleNode("valign").InnerText;
                string value = item.SelectSingleNode("value").InnerText;
                if (!dicXml.ContainsKey(row))
                {
                    dicXml.Add(row, "");
                }

                // The value token picks which sale or user field fills the cell.
                switch (value)
                {
                    case "SplitLine":
                        // SplitLine fills the full width with dashes.
                        dicXml[row] += new string('-', charWidth);
                        break;
                    case "BranchName":
                        dicXml[row] += FormatStr(PelroTor.User.posBranchName, valign, charWidth);
                        break;
                    case "BranchID":
                        // Labelled fields use a "name:value" format. For example, name "No" and id
                        // "S01" give "No:S01", aligned within charWidth.
                        dicXml[row] += FormatStr(string.Format("{0}:{1}", name, PelroTor.User.posBranchId), valign, charWidth);
                        break;
                    case "PayDate":
                        dicXml[row] += FormatStr(string.Format("{0}:{1}", name, PosRetail.OperDate), valign, charWidth);
                        break;
                    case "SheetId":
                        dicXml[row] += FormatStr(string.Format("{0}:{1}", name, PosRetail.Id), valign, charWidth);
                        break;
                    case "PosId":
                        dicXml[row] += FormatStr(string.Format("{0}:{1}", name, PelroTor.User.posId), valign, charWidth);
                        break;
                    case "Operator":
                        dicXml[row] += FormatStr(string.Format("{0}:{1}", name, PelroTor.User.oper.Name), valign, charWidth);
                        break;
                    case "OperatorId":
                        dicXml[row] += FormatStr(string.Format("{0}:{1}", name, PelroTor.User.oper.Id), valign, charWidth);
                        break;
                    case "Wm":
                        // When there is no third-party order text, continue skips the append. The
                        // row stays in dicXml with whatever text it already has.
                        string wmXml = CreateWmXml(PosRetail, newXml, font);
                        if (string.IsNullOrEmpty(wmXml))
                        {
                            continue;
                        }
                        dicXml[row] += wmXml;
                        break;
                    case "null":
                        // The null token prints the template name as literal text, with width 0.
                        dicXml[row] += FormatStr(name, valign, 0);
                        break;
                    // Unknown tokens add nothing, but their row number is still registered.
                    default:
                        break;

                }
            }

            // Rows come out in ascending key order, whatever order they have in the template.
            foreach (string str in dicXml.OrderBy(p => p.Key).Select(o => o.Value).ToList())
            {

                // Each row string is passed with the last-read font.
                MultilineXml(str, font, newXml);
            }
        }

        /// <summary>
        /// Returns a centred third-party order line when wmCode is set, and "" otherwise.
        /// </summary>
        private string CreateWmXml(Retail PosRetail, System.Xml.Linq.XElement newXml, string font)
        {
            string wmXml = "";
            if (!string.IsNullOrEmpty(PosRetail.wmCode))
            {
                string wmStr = "";
                // A null sequence is treated as empty.
                string thirdDaySeq = string.IsNullOrEmpty(PosRetail.thirdDaySeq) ? "" : PosRetail.thirdDaySeq;
                if (!string.IsNullOrEmpty(PosRetail.wmName))
                {
                    // wmName takes precedence over the code table. For example, sequence "12" and
                    // name "X" give "#12X".
                    wmStr = "#" + thirdDaySeq + PosRetail.wmName;
                }
                else
                {
                    // Known codes map to localized platform labels, and several codes share one
                    // label. An unknown code gives an empty prefix, so only thirdOrderId is
                    // printed.
                    switch (PosRetail.wmCode)
                    {
                        case "YS":
                            wmStr = "#" + thirdDaySeq + lang.GetData("youshudingdan", "有数订单");
                            break;
                        case "E_PAY":
                            wmStr = "#" + thirdDaySeq + lang.GetData("elemedingdan", "饿了么订单");
                            break;
                        case "E_AUTH_PAY":
                            wmStr = "#" + thirdDaySeq + lang.GetData("elemedingdan", "饿了么订单");
                            break;
                        case "BAIDU_PAY":
                            wmStr = "#" + thirdDaySeq + lang.GetData("elemexingxuan", "饿了么星选");
                            break;
                        case "BAIDU_AUTH":
                            wmStr = "#" + thirdDaySeq + lang.GetData("elemexingxuan", "饿了么星选");
                            break;
                        case "BAIDU_ERP":
                            wmStr = "#" + thirdDaySeq + lang.GetData("elemexingxuan", "饿了么星选");
                            break;
                        case "MEITUAN_PAY":
                            wmStr = "#" + thirdDaySeq + lang.GetData("meituanwaimai", "美团外卖");
                            break;
                        case "MEITUAN_ERP":
                            wmStr = "#" + thirdDaySeq + lang.GetData("meituanwaimai", "美团外卖");
                            break;
                        case "JDDJ_AUTH":
                            wmStr = "#" + thirdDaySeq + lang.GetData("jingdongdaojia", "京东到家");
                            break;
                        case "EBLS_AUTH":
                            wmStr = "#" + thirdDaySeq + lang.GetData("ebailingshou", "饿百零售");
                            break;
                        default:
                            wmStr = "";
                            break;
                    }
                }
                // The order id is appended directly, with no separator.
                if (!string.IsNullOrEmpty(PosRetail.thirdOrderId))
                {
                    wmStr += PosRetail.thirdOrderId;
                }
                wmXml += FormatStr(wmStr, "center", 0);
            }
            return wmXml;
        }

        /// <summary>
        ///  拼接样式打印小票销售内容、标题部分
        /// </summary>
        /// <param name="topList"></param>
        /// <param name="PosRetail"></param>
        /// <returns></returns>
        private void ConvertSalesTitleTData(XmlNodeList topList, Retail PosRetail, System.Xml.Linq.XElement newXml)
        {

            // Only the Title and null tokens print, each using its name as the text in the node's
            // own font. Other tokens are ignored.
            foreach (XmlNode item in topList)
            {
                string row = item.SelectSingleNode("row").InnerText;
                string font = item.SelectSingleNode("font").InnerText;
                string name = item.SelectSingleNode("name").InnerText;
                string valign = item.SelectSingleNode("valign").InnerText;
                string value = item.SelectSingleNode("value").InnerText;
                switch (value)
                {
                    case "Title":
                        newXml.Add(CreatNewNode(name, font));
                        break;
                    case "null":
                        newXml.Add(CreatNewNode(name, font));
                        break;

                }
            }
            // The title block always ends with a full-width dash line in font 8.
            newXml.Add(CreatNewNode(new string('-', charWidth), "8"));

        }


        /// <summary>
        /// 拼接样式小票销售内容，商品部分
        /// </summary>
        /// <param name="topList"></param>
        /// <param name="PosRetail"></param>
        /// <returns></returns>
        private double ConvertSalesItemTData(XmlNodeList topList, bool xiaoYhxs, bool xiaoHalf, Retail PosRetail, System.Xml.Linq.XElement newXml)
        {
            // With no entries, nothing is printed and 0 is returned.
            if (PosRetail.RetailEntryList == null || PosRetail.RetailEntryList.Count == 0)
            {
                return 0;
            }
            // Ids starting with "DJ" are prize entries. They are left out of the item lookup and
            // loaded from prize data below.
            var itemIds = PosRetail.RetailEntryList.Where(s => !s.ItemId.StartsWith("DJ")).Select(s => s.ItemId).ToList();
            var itemIdStr = string.Join(",", itemIds.Select(x => "'" + x + "'"));

            var allitems = new ItemBLL().SelectItem(PelroTor.User.posBranchId, "", "", false, "", itemIdStr);
            var codeItems = new List<Item>();
            //商品换算条码
            var barcodeunitentrys = PosRetail.RetailEntryList.Where(s => s.IsItemBarcodeUnit);
            // The records for barcode-unit entries are fetched by distinct barcode, so their
            // display names can be swapped later.
            if (barcodeunitentrys != null && barcodeunitentrys.Count() > 0)
            {
                var barcodeIds = barcodeunitentrys.Select(s => s.BarCode).Distinct().Select(s => "'" + s + "'");
                var itemBarcodeIdStr = string.Join(",", barcodeIds);
                codeItems = new ItemBLL().SelectItemBarcodeUnitList(itemBarcodeIdStr);
            }

            //奖品id
            var prizeItemEntrys = PosRetail.RetailEntryList.Where(s => s.ItemId.StartsWith("DJ"));
            if (prizeItemEntrys != null && prizeItemEntrys.Count() > 0)
            {
                var prizeIds = prizeItemEntrys.Select(s => s.ItemId).Distinct().Select(s => "'" + s + "'");
                var itemPrizeIdStr = string.Join(",", prizeIds);
                //添加奖品数据
                var prizeItems = new PrizeItemBLL().GetPrizeItemByIds(itemPrizeIdStr);
                foreach (var prizeItem in prizeItems)
                {
                    // Each prize is turned into an Item so the entry loop can find it the same way
                    // as a normal item. Memo takes the unit name, and the barcode-unit flag is
                    // false.
                    allitems.Add(new Item()
                    {
                        Id = prizeItem.Id,
                        BarCode = prizeItem.Barcode,
                        ItemName = prizeItem.ItemName,
                        SubName = prizeItem.SubName,
                        MnemonicCode = prizeItem.MnemonicCode,
                        UnitId = prizeItem.UnitId,
                        UnitName = prizeItem.UnitName,
                        ItemClsId = prizeItem.ItemClsId,
                        ItemBrandId = prizeItem.ItemBrandId,
                        ItemSupId = prizeItem.SupplierId,
                        PurchasePrice = prizeItem.PurchasePrice,
                        ItemStatus = prizeItem.ItemStatus,
                        Memo = prizeItem.UnitName,
                        IsItemBarcodeUnit = false
                    });
                }
            }
            // The Fresh_NotPrintPriceAndNum setting is passed through unchanged to ConvertItemData
            // for every entry.
            string notPrintPriceAndNum = BravoVo.App_Code.BufferList.GetSysSettingById("Fresh_NotPrintPriceAndNum").Value;
            // pos is the 1-based line number of the current entry.
            int pos = 0;
            double retailVipJfValue = 0;
            foreach (var item in PosRetail.RetailEntryList)
            {
                pos++;
                // The Item matched by id is mapped into rentry, which is the object used to
                // display this entry.
                var rentry = BravoVo.YSOrderYsApiHelper.YsApiHelper.DataMapper<Item>(allitems.Where(s => s.Id == item.ItemId).FirstOrDefault());
                // The sale entry's TaxRate is overwritten with the item's sales tax rate.
                item.TaxRate = rentry.SalesTaxRate;
                //商品换算条码的商品名称显示更换
                var codeitem = codeItems.Find(s => s.Id.Equals(item.ItemId.Trim()) && s.BarCode.Equals(item.BarCode.Trim()));
                // Both the entry flag and a barcode-unit match are required. The name and sub-name
                // then come from the entry, and the English name from the barcode-unit record.
                if (item.IsItemBarcodeUnit && codeitem != null)
                {
                    rentry.ItemName = item.ItemName;
                    rentry.SubName = item.ItemName;
                    rentry.ItemEnName = codeitem.ItemEnName;
                }

                // Prints the rows for this entry using the item template nodes.
                ConvertItemData(topList, pos, xiaoYhxs, rentry, notPrintPriceAndNum, PosRetail, item, newXml);

                //小票是否打印摘要
                if (xiaoHalf)
                {
                    // Half separators go between entries only, not after the last one. For
                    // example, 3 entries give 2 separators.
                    if (pos < PosRetail.RetailEntryList.Count())
                    {
                        newXml.Add(CreatNewNode("", "8", new XAttribute("row", "half")));
                    }
                }


                // Points are added only when the entry's integral is nonzero and Retail_OpenYs is
                // off. The absolute value is multiplied by the actual quantity, so -2 points at
                // quantity 3 add 6.
                if (item.Integral != 0 && !PelroTor.User.Retail_OpenYs)
                {
                    retailVipJfValue += Math.Abs(item.Integral) * item.ActualQty;
                }
            }
            return retailVipJfValue;
        }
        #endregion


    }
}
