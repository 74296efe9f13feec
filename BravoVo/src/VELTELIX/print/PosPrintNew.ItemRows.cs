/*
 * Turns one sale line item into printed receipt rows by following a layout template: each template
 * node names a field, a target row number, a font, an alignment and a width. Each field's value is
 * formatted to its width and appended to the string for its row. Voucher items (ids starting "DJ")
 * and items whose ValuationFlag or FreshFlag differ take other text or values, and prices and
 * quantities can be replaced with dashes depending on NotPrintPriceAndNum. Once every node is
 * read, the rows go to MultilineXml in ascending row order and are written into newXml.
 */
using JalnoVo;
using Quanerel.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace VELTELIX.print
{
    public partial class PosPrintNew
    {
        /// <summary>
        /// rowid is used only as the "N." prefix of ItemNameAndCode. When xiaoYhxs is true,
        /// OriginalPrice, OriginalSubAmt and TaxAmt print only for items whose actual price is
        /// below the original price. itemobj is read for voucher names and barcode, the valuation
        /// and fresh flags, the English name and the VIP price. item supplies every other value.
        /// </summary>
        private void ConvertItemData(XmlNodeList topList, int rowid, bool xiaoYhxs, Item itemobj,
            string NotPrintPriceAndNum, Retail PosRetail, RetailEntry item, XElement newXml)
        {
            // Each node overwrites this, so every row is emitted in the font of the last node
            // read. With an empty template no rows exist, so the starting value never reaches
            // output.
            string ziti = "8";
            bool isVoucherStock = item.ItemId.StartsWith("DJ");
            // Keyed by template row number. Several nodes that share a row are joined in the order
            // they appear in the template.
            Dictionary<int, string> rows = new Dictionary<int, string>();
            foreach (XmlNode xmlNode in topList)
            {
                // Every node needs row, font, name, valign, value and width children. If one is
                // missing, SelectSingleNode returns null and the read throws. A row or width that
                // is not an integer makes parsing throw.
                int row = int.Parse(xmlNode.SelectSingleNode("row").InnerText);
                ziti = xmlNode.SelectSingleNode("font").InnerText;
                // The node's name text is printed only by the SpecialFlag field.
                string diejia = xmlNode.SelectSingleNode("name").InnerText;
                string align = xmlNode.SelectSingleNode("valign").InnerText;
                var glshiti = xmlNode.SelectSingleNode("value").InnerText;
                int width = Convert.ToInt32(xmlNode.SelectSingleNode("width").InnerText);
                // Adds an empty entry first so the += appends below have a value to extend.
                if (!rows.ContainsKey(row))
                {
                    rows.Add(row, "");
                }
                switch (glshiti)
                {
                    case "ItemName":
                        // A voucher item shows a voucher label followed by itemobj's name. Any
                        // other item with SubAmt 0 gets a gift label in parentheses before its own
                        // name.
                        rows[row] += FormatStr(isVoucherStock ? $"({lang.GetData("pingzheng", "")}凭证)" + itemobj.ItemName :
                            (item.SubAmt == 0 ? "(" + lang.GetData("zeng", "") + "赠)" : "") + item.ItemName, align, width);
                        break;
                    case "SubName":
                        rows[row] += FormatStr(isVoucherStock ? $"({lang.GetData("pingzheng", "")}凭证)" + itemobj.SubName :
                            item.SubName, align, width);
                        break;
                    case "EnName":
                        rows[row] += FormatStr(isVoucherStock ? "" : itemobj.ItemEnName, align, width);
                        break;
                    case "Barcode":
                        rows[row] += FormatStr(item.BarCode, align, width);
                        break;
                    case "ActualQty":
                        // The quantity is shown outright for vouchers or when ValuationFlag is
                        // "0". Otherwise it is shown only when NotPrintPriceAndNum is exactly "0",
                        // and any other value, including null, prints "-".
                        if (isVoucherStock || itemobj.ValuationFlag == "0")
                        {
                            // A quantity containing a dot is parsed and given three decimals, so
                            // "1.5" prints as "1.500". A quantity without a dot prints unchanged,
                            // so "2" stays "2".
                            string str = item.PrintActualQty.Contains(".") ? BaseUtil.VarToFloat(item.PrintActualQty).ToString("f3") : item.PrintActualQty.ToString();
                            rows[row] += FormatStr(str, align, width);
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(NotPrintPriceAndNum) && NotPrintPriceAndNum == "0")
                            {
                                string str = item.PrintActualQty.Contains(".") ? BaseUtil.VarToFloat(item.PrintActualQty).ToString("f3") : item.PrintActualQty.ToString();
                                rows[row] += FormatStr(str, align, width);
                            }
                            else
                            {
                                rows[row] += FormatStr("-", align, width);
                            }
                        }
                        break;
                    case "ActualPrice":
                        // Uses the same visibility rule as ActualQty, but always prints the price
                        // with two decimals.
                        if (isVoucherStock || itemobj.ValuationFlag == "0")
                        {
                            rows[row] += FormatStr(item.ActualPrice.ToString("f2"), align, width);
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(NotPrintPriceAndNum) && NotPrintPriceAndNum == "0")
                            {
                                rows[row] += FormatStr(item.ActualPrice.ToString("f2"), align, width);
                            }
                            else
                            {
                                rows[row] += FormatStr("-", align, width);
                            }
                        }
                        break;
                    case "OriginalPrice":
                        // When the field is skipped, nothing at all is appended for it on this
                        // row.
                        if (!xiaoYhxs || item.ActualPrice < item.OriginalPrice)
                        {
                            string price = item.OriginalPrice.ToString("f2");
                            // Prints the larger of the two prices. For example, original 8 and
                            // actual 10 gives "10.00".
                            if (item.OriginalPrice < item.ActualPrice)
                            {
                                price = item.ActualPrice.ToString("f2");
                            }
                            rows[row] += FormatStr(price, align, width);
                        }
                        break;
                    case "OriginalSubAmt":
                        if (!xiaoYhxs || item.ActualPrice < item.OriginalPrice)
                        {
                            double price = item.OriginalPrice;
                            if (item.OriginalPrice < item.ActualPrice)
                            {
                                price = item.ActualPrice;
                            }
                            // Uses the larger price times quantity, rounded to cents with
                            // midpoints away from zero. For example, 12.5 × 3 gives "37.50".
                            rows[row] += FormatStr(Math.Round(price * item.ActualQty, 2, MidpointRounding.AwayFromZero).ToString("f2"), align, width);
                        }
                        break;
                    case "VipPrice":
                        // Voucher items have no VIP price of their own, so they show the actual
                        // price.
                        rows[row] += FormatStr(isVoucherStock ? item.ActualPrice.ToString("f2") : itemobj.ViplPrice.ToString("f2"), align, width);
                        break;
                    case "Size":
                        rows[row] += FormatStr(isVoucherStock ? "" : item.ItemSize, align, width);
                        break;
                    case "UnitName":
                        rows[row] += FormatStr(item.UnitName, align, width);
                        break;
                    case "SubAmt":
                        rows[row] += FormatStr(item.SubAmt.ToString("f2"), align, width);
                        break;
                    case "TaxRate":
                        // TaxRate is a fraction. For example, 0.13 gives "13%" and 0.065 gives
                        // "6.5%", with no trailing zeros.
                        rows[row] += FormatStr((item.TaxRate * 100).ToString("0.##") + "%", align, width);
                        break;
                    case "TaxAmt":
                        if (!xiaoYhxs || item.ActualPrice < item.OriginalPrice)
                        {
                            // Tax is taken from the line subtotal. For example, a SubAmt of 100 at
                            // a rate of 0.13 gives "13.00".
                            rows[row] += FormatStr((item.SubAmt * item.TaxRate).ToString("f2"), align, width);
                        }
                        break;
                    case "Operator":
                        rows[row] += FormatStr(item.AssistantName, align, width);
                        break;
                    case "Discount":
                        // Nothing is appended unless the item sold below its original price.
                        if (item.OriginalPrice > item.ActualPrice)
                        {
                            // A promotion sheet with PromotionModel "2" shows a special-price
                            // marker instead of a percentage.
                            if (item.PromotionSheet != "" && item.PromotionSheet != null && item.PromotionModel == "2")
                            {
                                rows[row] += FormatStr(lang.GetData("te", "") + "特", align, width);
                            }
                            else
                            {
                                // The percentage is rounded to a whole number. For example, 8 out
                                // of 10 gives "80". A ratio such as 9.996/10 rounds to "100" and
                                // is suppressed by the check below.
                                string discount = (item.ActualPrice / item.OriginalPrice * 100).ToString("0");
                                if (discount != "100")
                                {
                                    string SubDiscount = discount + "%";
                                    rows[row] += FormatStr(SubDiscount, align, width);
                                }
                            }
                        }
                        break;
                    case "Preferential":
                        if (item.OriginalPrice > item.ActualPrice)
                        {
                            // The saving is the price difference times quantity. Math.Round with
                            // no mode rounds midpoints to even, unlike OriginalSubAmt. For
                            // example, 10 vs 8 at quantity 3 gives "6.00".
                            string PreferentialPrice = Math.Round((item.OriginalPrice - item.ActualPrice) * item.ActualQty, 2).ToString("f2");
                            rows[row] += FormatStr(PreferentialPrice, align, width);
                        }
                        else
                        {
                            // Empty text still passes through FormatStr, unlike the skipped cases
                            // above where nothing is appended.
                            rows[row] += FormatStr("", align, width);
                        }
                        break;
                    case "SpecialFlag":
                        if (item.OriginalPrice > item.ActualPrice)
                        {
                            rows[row] += FormatStr(diejia, align, width);
                        }
                        else
                        {
                            rows[row] += FormatStr("", align, width);
                        }
                        break;
                    case "Promotion":
                        // Marks are checked in order: a negative quantity shows a return mark,
                        // then a zero subtotal shows a gift mark, then a discount shows a discount
                        // mark. A full-price sale appends nothing.
                        if (item.ActualQty < 0)
                        {
                            rows[row] += FormatStr(lang.GetData("tui", "") + "退", align, width);
                        }
                        else
                        {
                            if (item.SubAmt == 0)
                            {
                                rows[row] += FormatStr(lang.GetData("zeng", "") + "赠", align, width);
                            }
                            else
                            {
                                if (item.ActualPrice < item.OriginalPrice)
                                {
                                    rows[row] += FormatStr(lang.GetData("hui", "") + "惠", align, width);
                                }
                            }
                        }
                        break;
                    case "PickUpType":
                        string pickUpType = string.Empty;
                        // Codes other than "1" to "3" leave the text empty.
                        switch (item.PickUpType)
                        {
                            case "1":
                                pickUpType = lang.GetData("huodaoziti", "货到自提");
                                break;
                            case "2":
                                pickUpType = lang.GetData("cangkupeisong", "仓库配送");
                                break;
                            case "3":
                                pickUpType = lang.GetData("mendianpeisong", "门店配送");
                                break;
                        }
                        // For SheetSource "3", a non-empty YSshippingType replaces the text taken
                        // from the pickup code.
                        if(PosRetail.SheetSource == "3" && !string.IsNullOrEmpty(PosRetail.YSshippingType))
                        {
                            pickUpType = PosRetail.YSshippingType;
                        }
                        rows[row] += FormatStr(pickUpType, align, width);
                        break;
                    case "ItemNameAndCode":

                        string name = isVoucherStock ? $"({lang.GetData("pingzheng", "")}凭证)" + itemobj.BarCode + " " + itemobj.ItemName :
                               (item.SubAmt == 0 ? "(" + lang.GetData("zeng", "") + "赠)" : "") + item.BarCode + " " + item.ItemName;
                        // For example, rowid 3 gives "3." followed by the barcode and name, with a
                        // gift or voucher label in front where one applies.
                        rows[row] += FormatStr(rowid + "." + name, align, width);
                        break;
                    case "ActualQtyAndPrice":
                        // This field tests FreshFlag rather than ValuationFlag. The quantity
                        // always gets three decimals here, so "2" at price 5 prints "2.000×5.00".
                        if (isVoucherStock || itemobj.FreshFlag != "1")
                        {
                            rows[row] += FormatStr(BaseUtil.VarToFloat(item.PrintActualQty).ToString("f3") + "×" + item.ActualPrice.ToString("f2"), align, width);
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(NotPrintPriceAndNum) && NotPrintPriceAndNum == "0")
                            {
                                rows[row] += FormatStr(BaseUtil.VarToFloat(item.PrintActualQty).ToString("f3") + "×" + item.ActualPrice.ToString("f2"), align, width);
                            }
                            else
                            {
                                // Both parts are masked when hidden, and the separator stays in
                                // place.
                                rows[row] += FormatStr("--×--", align, width);
                            }
                        }
                        break;
                
                    default:
                        break;
                }
            }
            // The dictionary keeps first-appearance order, not row number, so the rows are sorted
            // by key before output. Each row is then written with the last font read.
            foreach (string ss in rows.OrderBy(p => p.Key).Select(o => o.Value).ToList())
            {
                MultilineXml(ss, ziti,newXml);
            }
        }
    }
}
