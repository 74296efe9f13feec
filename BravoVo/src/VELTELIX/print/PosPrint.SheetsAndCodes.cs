/*
 * Builds text layouts for a POS slip printer and saves them as XML. Each Write method and YsPrint
 * creates a "root" element and adds one row per printed line through CreatNewNode, using font "8"
 * unless a setting overrides it. Lines are sized to charWidth with FormatStr, NewString and
 * PosBaseUnit width helpers, and the finished element is saved to PrintXmlName, overwriting any
 * earlier file. Content depends on BufferList system settings read at call time and on the
 * signed-in user in PelroTor.User. Static helpers mask member card numbers and produce Code128
 * barcode and QR code bitmaps; AddEvtatixAdvert adds rows to a caller's element instead of saving
 * its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using BravoVo;
using BravoVo.App_Code;
using Quanerel.Core;
using ZXing.QrCode;
using BarcodeLib;
using CybeLix;
using JalnoVo;
using System.Data;

namespace VELTELIX.print
{
    /// <summary>
    /// pos打印机对象
    /// </summary>
    public partial class PosPrint
    {
        #region 领取页面打印
        /// <summary>
        /// 领取页面打印
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="balanceDt"></param>
        /// <param name="vipId"></param>
        public void WriteDepositQ(DataTable dt, DataTable balanceDt, string vipId)
        {
            // The root element holds the rows in print order, so the order of the Add calls below
            // is the order on paper.
            XElement newXml = new XElement("root");
            string newLine = string.Empty;
            string _font = "8";
            // Empty row with row="br" gives a blank line before the title.
            newXml.Add(CreatNewNode("", _font, new XAttribute("row", "br")));
            // Title is the branch name followed by 领取单, centred.
            newLine = FormatStr(PelroTor.User.posBranchName + "领取单", "center", 0, false);
            newXml.Add(CreatNewNode(newLine, _font, null));
            //收银员姓名
            newXml.Add(CreatNewNode("收银员:" + PelroTor.User.userName, _font, null));
            newXml.Add(CreatNewNode("会  员:" + vipId, _font, null));
            newXml.Add(CreatNewNode("日  期:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), _font, null));
            // Dash separator exactly charWidth characters long, so it spans one full printer line.
            newXml.Add(CreatNewNode(new string('-', charWidth), _font, null));
            newXml.Add(CreatNewNode("", _font, new XAttribute("row", "br")));

            newXml.Add(CreatNewNode("本次领取:", _font, null));
            // Each row of dt must have Qty, UnitName and ItemName columns. Rows whose quantity is
            // zero print nothing, so the section can be just the 本次领取 header.
            foreach (DataRow dr in dt.Rows)
            {
                double qty = Quanerel.Core.BaseUtil.VarToFloat(dr["Qty"]);
                string unitName = dr["UnitName"].ToString();
                if (qty != 0)
                {
                    newXml.Add(CreatNewNode(BaseUtil.VarToStr(dr["ItemName"]), _font, null));
                    // Quantity is written with format "0", so it prints as a whole number. For
                    // example 3 with unit 箱 becomes "3箱".
                    newLine = FormatStr(qty.ToString("0") + unitName, "left", 7, false);
                    // The quantity is pushed right by charWidth − 14 spaces; with charWidth 32
                    // that is 18 spaces before the 7‑wide field. charWidth must be at least 14 or
                    // the string constructor throws on a negative count.
                    newLine = new string(' ', charWidth - 7 * 2) + newLine;
                    newXml.Add(CreatNewNode(newLine, _font, null));
                }
            }
            //结存
            if (balanceDt.Rows.Count > 0)
            {
                // The balance block appears only when balanceDt has rows. Its separator and header
                // still print when every balance is zero.
                newXml.Add(CreatNewNode(new string('-', charWidth), _font, null));
                newXml.Add(CreatNewNode("结存:", _font, null));
                foreach (DataRow dr in balanceDt.Rows)
                {
                    // Balance rows read DepositQty instead of Qty; the zero-skip rule and the
                    // two-line layout match the section above.
                    double qty = Quanerel.Core.BaseUtil.VarToFloat(dr["DepositQty"]);
                    string unitName = dr["UnitName"].ToString();
                    if (qty != 0)
                    {
                        newXml.Add(CreatNewNode(BaseUtil.VarToStr(dr["ItemName"]), _font, null));
                        newLine = FormatStr(qty.ToString("0") + unitName, "left", 7, false);
                        newLine = new string(' ', charWidth - 7 * 2) + newLine;
                        newXml.Add(CreatNewNode(newLine, _font, null));
                    }
                }
            }
            // Two blank br rows end the slip.
            newXml.Add(CreatNewNode("", _font, new XAttribute("row", "br")));
            newXml.Add(CreatNewNode("", _font, new XAttribute("row", "br")));

            // Only the layout file is written here; sending it to the printer is left to the
            // caller.
            newXml.Save(PrintXmlName);
        }
        #endregion
        /// <summary>
        /// 交接单打印
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="DutyTime"></param>
        /// <param name="title"></param>
        /// <param name="OperId">操作人员(非当前操作员)</param>
        public void WriteShiftsSettlement(DataTable dt, string DutyTime, string title, string OperId = "", string OperName = "")
        {
            DateTime settleTime = DateTime.Now;
            // Builds the shift, day or store settlement slip from dt. Each dt row carries Group,
            // Name and Value columns, and the title chooses which header lines appear.
            XElement newXml = new XElement("root");
            string newLine = string.Empty;
            string _font = "8";

            // A non-empty Pos_HandInFontSize value replaces the default font for every row of this
            // slip, including the titles.
            string headFontSize = BufferList.GetSysSettingById("Pos_HandInFontSize").Value;
            if (!string.IsNullOrEmpty(headFontSize))//字体大小
            {
                _font = headFontSize;
            }
            newLine = FormatStr(title, "center", 0, false);
            newXml.Add(CreatNewNode(newLine, _font, null));
            newLine = FormatStr(PelroTor.User.posBranchName, "center", 0, false);
            newXml.Add(CreatNewNode(newLine, _font, null));
            // The cashier line appears only when an operator id is passed.
            if (!string.IsNullOrEmpty(OperId)) newXml.Add(CreatNewNode("收银员：[" + OperId + "]" + OperName, _font, null));
            // The terminal number is added only for the titles 班结, 日结 and 店结; any other title
            // omits it.
            if (title == "班结" || title == "日结" || title == "店结")
                newXml.Add(CreatNewNode("收银机号:" + PelroTor.User.posId, _font, null));
            newXml.Add(CreatNewNode("销售日期:" + DutyTime, _font, null));
            if (title == "班结")
            {
                // Only 班结 prints the work period. DateTime.Parse throws if either stored time
                // cannot be parsed, and the method then ends before saving.
                newXml.Add(CreatNewNode("开始日期:" + DateTime.Parse(BravoVo.App_Code._SysSetting.BeginWorkTime).ToString("yyyy-MM-dd HH:mm:ss"), _font, null));
                newXml.Add(CreatNewNode("结束日期:" + DateTime.Parse(BravoVo.App_Code._SysSetting.EndWorkTime).ToString("yyyy-MM-dd HH:mm:ss"), _font, null));
            }

            newXml.Add(CreatNewNode("打印日期:" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), _font, null));
            // A Name/Value pair stays on one line only when its measured width is strictly below
            // this. Otherwise name and value go on two separate lines.
            int formatWidth = charWidth;

            // When Daily_Settlement_Print is "1" every row is printed. Any other value keeps only
            // rows whose Name contains 总金额, and this filter covers every group except UserLog.
            SysSetting daily_Settlement_Print = BufferList.GetSysSettingById("Daily_Settlement_Print");
            string daySettlePrint = daily_Settlement_Print.Value;

            // Select filters on the Group column. A section and its header appear only when that
            // group has rows, and the sections always print in this fixed order no matter how dt
            // is sorted.
            if (dt.Select("Group='Retail'").Length > 0)
            {
                newXml.Add(CreatNewNode(new string('-', charWidth), _font, null));
                newXml.Add(CreatNewNode(new string(' ', charWidth), _font, null));
                newXml.Add(CreatNewNode("POS销售", _font, null));

                // diff holds the automatic rounding amount, which is taken off the gross sales
                // figure when the paid total is shown.
                decimal diff = 0m;

                foreach (DataRow dr in dt.Select("Group='Retail'"))
                {
                    if (dr == null)
                    {
                        continue;
                    }
                    // Summary mode: skip every row whose name lacks 总金额.
                    if (daySettlePrint != "1" && !BaseUtil.VarToStr(dr["Name"]).Contains("总金额"))
                    {
                        continue;
                    }
                    // diff is captured only from a row that passed the filter and came earlier in
                    // dt than the 总销售金额 row. If it comes later, the paid total is worked out with
                    // diff 0.
                    if (dr != null && BaseUtil.VarToStr(dr["Name"]).Contains("自动抹零"))
                    {
                        diff = BaseUtil.VarToStr(dr["Value"]) == "" ? 0m : BaseUtil.VarToDecimal(dr["Value"]);
                    }
                    string lineString = Quanerel.Core.BaseUtil.VarToStr(dr["Name"]) + " " + Quanerel.Core.BaseUtil.VarToStr(dr["Value"]);
                    if (PosBaseUnit.StrLen(lineString) < formatWidth)
                    {
                        // For 班结 and 日结 a 实付总金额 line goes before the gross line. For example,
                        // 总销售金额 100.00 with an earlier 自动抹零 row of 0.30 prints "实付总金额:99.70".
                        if (dr != null && BaseUtil.VarToStr(dr["Name"]).Contains("总销售金额"))
                        {
                            if (title == "班结" || title == "日结")
                            {
                                decimal _zxSalMon = (BaseUtil.VarToDecimal(dr["Value"])) - diff;
                                string _showStr = "实付总金额:" + _zxSalMon.ToString("f2");
                                newXml.Add(CreatNewNode(_showStr, _font, null));
                            }
                        }
                        newXml.Add(CreatNewNode(lineString, _font, null));
                    }
                    else
                    {
                        // Same paid-total rule for the wrapped layout. Here the label and amount
                        // take separate lines, and the amount uses default decimal formatting
                        // instead of "f2".
                        if (dr != null && BaseUtil.VarToStr(dr["Name"]).Contains("总销售金额"))
                        {
                            if (title == "班结" || title == "日结")
                            {
                                decimal _zxSalMon = (BaseUtil.VarToDecimal(dr["Value"])) - diff;
                                string _showStr = "实付总金额:" + _zxSalMon.ToString("f2");
                                newXml.Add(CreatNewNode("实付总金额:", _font, null));
                                newXml.Add(CreatNewNode(_zxSalMon.ToString(), _font, null));
                            }
                        }
                        // The line was too wide, so the name and value each take a line of their
                        // own.
                        newXml.Add(CreatNewNode(Quanerel.Core.BaseUtil.VarToStr(dr["Name"]), _font, null));
                        newXml.Add(CreatNewNode(Quanerel.Core.BaseUtil.VarToStr(dr["Value"]), _font, null));
                    }
                }
            }


            // Member top-up section, with the same summary filter and width rule as the retail
            // section but no paid-total line.
            if (dt.Select("Group='Vip'").Length > 0)
            {
                newXml.Add(CreatNewNode(new string('-', charWidth), _font, null));
                newXml.Add(CreatNewNode(new string(' ', charWidth), _font, null));
                newXml.Add(CreatNewNode("会员充值", _font, null));
                foreach (DataRow dr in dt.Select("Group='Vip'"))
                {
                    if (dr == null)
                    {
                        continue;
                    }
                    if (daySettlePrint != "1" && !BaseUtil.VarToStr(dr["Name"]).Contains("总金额"))
                    {
                        continue;
                    }
                    string lineString = Quanerel.Core.BaseUtil.VarToStr(dr["Name"]) + " " + Quanerel.Core.BaseUtil.VarToStr(dr["Value"]);
                    if (PosBaseUnit.StrLen(lineString) < formatWidth)
                    {
                        newXml.Add(CreatNewNode(lineString, _font, null));
                    }
                    else
                    {
                        newXml.Add(CreatNewNode(Quanerel.Core.BaseUtil.VarToStr(dr["Name"]), _font, null));
                        newXml.Add(CreatNewNode(Quanerel.Core.BaseUtil.VarToStr(dr["Value"]), _font, null));
                    }
                }
            }

            // Credit repayment section, built with the same filter and width rule.
            if (dt.Select("Group='Settle'").Length > 0)
            {
                newXml.Add(CreatNewNode(new string('-', charWidth), _font, null));
                newXml.Add(CreatNewNode(new string(' ', charWidth), _font, null));
                newXml.Add(CreatNewNode("挂账回款", _font, null));
                foreach (DataRow dr in dt.Select("Group='Settle'"))
                {
                    if (dr == null)
                    {
                        continue;
                    }
                    if (daySettlePrint != "1" && !BaseUtil.VarToStr(dr["Name"]).Contains("总金额"))
                    {
                        continue;
                    }
                    string lineString = Quanerel.Core.BaseUtil.VarToStr(dr["Name"]) + " " + Quanerel.Core.BaseUtil.VarToStr(dr["Value"]);
                    if (PosBaseUnit.StrLen(lineString) < formatWidth)
                    {
                        newXml.Add(CreatNewNode(lineString, _font, null));
                    }
                    else
                    {
                        newXml.Add(CreatNewNode(Quanerel.Core.BaseUtil.VarToStr(dr["Name"]), _font, null));
                        newXml.Add(CreatNewNode(Quanerel.Core.BaseUtil.VarToStr(dr["Value"]), _font, null));
                    }
                }
            }

            // Store income and expense section, built with the same filter and width rule.
            if (dt.Select("Group='Convenience'").Length > 0)
            {
                newXml.Add(CreatNewNode(new string('-', charWidth), _font, null));
                newXml.Add(CreatNewNode(new string(' ', charWidth), _font, null));
                newXml.Add(CreatNewNode("门店收支", _font, null));
                foreach (DataRow dr in dt.Select("Group='Convenience'"))
                {
                    if (dr == null)
                    {
                        continue;
                    }
                    if (daySettlePrint != "1" && !BaseUtil.VarToStr(dr["Name"]).Contains("总金额"))
                    {
                        continue;
                    }
                    string lineString = Quanerel.Core.BaseUtil.VarToStr(dr["Name"]) + " " + Quanerel.Core.BaseUtil.VarToStr(dr["Value"]);
                    if (PosBaseUnit.StrLen(lineString) < formatWidth)
                    {
                        newXml.Add(CreatNewNode(lineString, _font, null));
                    }
                    else
                    {
                        newXml.Add(CreatNewNode(Quanerel.Core.BaseUtil.VarToStr(dr["Name"]), _font, null));
                        newXml.Add(CreatNewNode(Quanerel.Core.BaseUtil.VarToStr(dr["Value"]), _font, null));
                    }
                }
            }


            // Cashier log section. Every row is printed here whatever Daily_Settlement_Print says,
            // because this loop has no summary filter.
            if (dt.Select("Group='UserLog'").Length > 0)
            {
                newXml.Add(CreatNewNode(new string('-', charWidth), _font, null));
                newXml.Add(CreatNewNode(new string(' ', charWidth), _font, null));
                newXml.Add(CreatNewNode("收银日志", _font, null));
                foreach (DataRow dr in dt.Select("Group='UserLog'"))
                {
                    string lineString = Quanerel.Core.BaseUtil.VarToStr(dr["Name"]) + " " + Quanerel.Core.BaseUtil.VarToStr(dr["Value"]);
                    if (PosBaseUnit.StrLen(lineString) < formatWidth)
                    {
                        newXml.Add(CreatNewNode(lineString, _font, null));
                    }
                    else
                    {
                        newXml.Add(CreatNewNode(Quanerel.Core.BaseUtil.VarToStr(dr["Name"]), _font, null));
                        newXml.Add(CreatNewNode(Quanerel.Core.BaseUtil.VarToStr(dr["Value"]), _font, null));
                    }
                }
            }


            // Two blank br rows end the slip before it is saved.
            newXml.Add(CreatNewNode("", _font, new XAttribute("row", "br")));
            newXml.Add(CreatNewNode("", _font, new XAttribute("row", "br")));

            newXml.Save(PrintXmlName);
        }

        /// <summary>
        /// 盘点单据审核打印
        /// </summary>
        /// <param name="title"></param>
        /// <param name="sheetId"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="sheetDetailList"></param>
        /// <param name="batchId"></param>
        /// <param name="approveDate"></param>
        /// <param name="posId">收银机号</param>
        public void WriteStockTakingApproveSheet(string title, string sheetId, string key, string value, List<SheetDetail> sheetDetailList, string batchId, string approveDate, string posId)
        {
            DateTime settleTime = DateTime.Now;
            // Prints an approved stock-count sheet: a header block, then two lines per detail,
            // then quantity and amount totals.
            XElement newXml = new XElement("root");
            string newLine = string.Empty;
            string _font = "8";
            string sheetPrefix = "";
            // The sheet type is the first two characters of sheetId. A null id or one shorter than
            // two characters leaves it empty, so the price column is left out.
            if (!string.IsNullOrEmpty(sheetId) && sheetId.Length >= 2)
            {
                sheetPrefix = sheetId.Substring(0, 2);
            }

            newLine = FormatStr(title, "center", 0, false);
            newXml.Add(CreatNewNode(newLine, _font, null));
            newLine = FormatStr(PelroTor.User.posBranchName, "center", 0, false);
            newXml.Add(CreatNewNode(newLine, _font, null));
            newLine = "盘点单号:" + sheetId;
            newXml.Add(CreatNewNode(newLine, _font, null));
            newXml.Add(CreatNewNode("盘点批次:" + batchId, _font, null));
            newXml.Add(CreatNewNode("收银机号:" + posId, _font, null));
            // The extra key/value line appears only when key is not the empty string.
            if (key != "")
            {
                newLine = key + value;
                newXml.Add(CreatNewNode(newLine, _font, null));
            }
            newXml.Add(CreatNewNode("操 作 人:" + PelroTor.User.userName, _font, null));
            newXml.Add(CreatNewNode("审核日期:" + approveDate, _font, null));

            // Three equal columns from integer division; with charWidth 32 each is 10 wide, and
            // any remainder is dropped.
            int columnWidth = charWidth / 3;
            string cellStr = "  商品";
            // NewString measures the trimmed text, so the two leading spaces are not counted and
            // the header cell comes out two wider than columnWidth.
            newLine = cellStr + NewString(columnWidth, cellStr);
            string priceStr = "  单价";
            if (sheetPrefix == "RO")
            {
                // The price header is padded by the untrimmed width instead. If priceStr were
                // wider than columnWidth, the negative count would throw.
                newLine = newLine + priceStr + new string(' ', columnWidth - PosBaseUnit.StrLen(priceStr));
            }
            cellStr = "  数量";
            newLine = newLine + cellStr + NewString(columnWidth, cellStr);
            newXml.Add(CreatNewNode(newLine, _font, null));

            newXml.Add(CreatNewNode(new string('-', charWidth), _font, null));

            double _qtySum = 0;
            double _amtSum = 0;
            // Each detail takes two lines: barcode and name first, then price (for RO sheets) and
            // quantity on the line below.
            foreach (SheetDetail obj in sheetDetailList)
            {
                _qtySum += obj.ItemQty;
                // The amount total adds RetailPrice × ItemQty even when the price column is
                // hidden. An empty list gives totals of 0 and 0.00.
                _amtSum += obj.RetailPrice * obj.ItemQty;

                cellStr = "  [" + obj.Barcode.ToString().Trim() + "]" + obj.ItemName;
                // A name line shorter than the full width is padded out to charWidth; longer ones
                // print as they are and the printer wraps them.
                if (PosBaseUnit.StrLen(cellStr) < charWidth)
                {
                    newLine = cellStr + NewString(charWidth, cellStr);
                }
                else
                {
                    newLine = cellStr;
                }
                newXml.Add(CreatNewNode(newLine, _font, null));
                newLine = "";
                // For RO sheets the price starts after one blank column and has no padding after
                // it, so a wider price pushes the quantity further right.
                if (sheetPrefix == "RO")
                {
                    newLine = "".PadLeft(columnWidth);
                    cellStr = "  " + obj.RetailPrice.ToString();
                    newLine = newLine + cellStr;
                }
                // The quantity always comes after a blank column, so without a price column it
                // sits in the second third of the line.
                newLine = newLine + "".PadLeft(columnWidth);
                cellStr = "  " + obj.ItemQty.ToString();
                newLine = newLine + cellStr + NewString(columnWidth, cellStr);
                newXml.Add(CreatNewNode(newLine, _font, null));
            }

            newXml.Add(CreatNewNode(new string('-', charWidth), _font, null));

            // Quantity total uses default double formatting, while the amount is rounded to two
            // decimals.
            newXml.Add(CreatNewNode("合计数量: " + _qtySum.ToString(), _font, null));
            newXml.Add(CreatNewNode("合计金额: " + _amtSum.ToString("f2"), _font, null));

            newXml.Add(CreatNewNode("", _font, new XAttribute("row", "br")));
            newXml.Add(CreatNewNode("", _font, new XAttribute("row", "br")));

            newXml.Save(PrintXmlName);
        }

        /// <summary>
        /// 通用单据打印
        /// </summary>
        public void WriteCommonSheet(string title, string sheetId, string key, string value, List<SheetDetail> sheetDetailList)
        {
            DateTime settleTime = DateTime.Now;
            // Same layout rules as the stock-count sheet, but headed 单据编号 with the current time
            // instead of batch, terminal number and approval date.
            XElement newXml = new XElement("root");
            string newLine = string.Empty;
            string _font = "8";
            string sheetPrefix = "";
            if (!string.IsNullOrEmpty(sheetId) && sheetId.Length >= 2)
            {
                sheetPrefix = sheetId.Substring(0, 2);
            }

            newLine = FormatStr(title, "center", 0, false);
            newXml.Add(CreatNewNode(newLine, _font, null));
            newLine = FormatStr(PelroTor.User.posBranchName, "center", 0, false);
            newXml.Add(CreatNewNode(newLine, _font, null));
            newLine = "单据编号:" + sheetId;
            newXml.Add(CreatNewNode(newLine, _font, null));
            if (key != "")
            {
                newLine = key + value;
                newXml.Add(CreatNewNode(newLine, _font, null));
            }
            newXml.Add(CreatNewNode("操 作 人:" + PelroTor.User.userName, _font, null));
            newXml.Add(CreatNewNode("打印日期:" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), _font, null));

            // Column widths and the RO price column follow the same rules as in
            // WriteStockTakingApproveSheet.
            int columnWidth = charWidth / 3;
            string cellStr = "  商品";
            newLine = cellStr + NewString(columnWidth, cellStr);
            string priceStr = "  单价";
            if (sheetPrefix == "RO")
            {
                newLine = newLine + priceStr + new string(' ', columnWidth - PosBaseUnit.StrLen(priceStr));
            }
            cellStr = "  数量";
            newLine = newLine + cellStr + NewString(columnWidth, cellStr);
            newXml.Add(CreatNewNode(newLine, _font, null));

            newXml.Add(CreatNewNode(new string('-', charWidth), _font, null));

            double _qtySum = 0;
            double _amtSum = 0;
            foreach (SheetDetail obj in sheetDetailList)
            {
                _qtySum += obj.ItemQty;
                _amtSum += obj.RetailPrice * obj.ItemQty;

                cellStr = "  [" + obj.Barcode.ToString().Trim() + "]" + obj.ItemName;
                if (PosBaseUnit.StrLen(cellStr) < charWidth)
                {
                    newLine = cellStr + NewString(charWidth, cellStr);
                }
                else
                {
                    newLine = cellStr;
                }
                newXml.Add(CreatNewNode(newLine, _font, null));
                newLine = "";
                if (sheetPrefix == "RO")
                {
                    newLine = "".PadLeft(columnWidth);
                    cellStr = "  " + obj.RetailPrice.ToString();
                    newLine = newLine + cellStr;
                }
                newLine = newLine + "".PadLeft(columnWidth);
                cellStr = "  " + obj.ItemQty.ToString();
                newLine = newLine + cellStr + NewString(columnWidth, cellStr);
                newXml.Add(CreatNewNode(newLine, _font, null));
            }

            newXml.Add(CreatNewNode(new string('-', charWidth), _font, null));

            newXml.Add(CreatNewNode("合计数量: " + _qtySum.ToString(), _font, null));
            newXml.Add(CreatNewNode("合计金额: " + _amtSum.ToString("f2"), _font, null));

            newXml.Add(CreatNewNode("", _font, new XAttribute("row", "br")));
            newXml.Add(CreatNewNode("", _font, new XAttribute("row", "br")));

            newXml.Save(PrintXmlName);
        }
        #region 获取打印会员信息形式

        /// <summary>
        /// 会员卡号前半部分显示为*
        /// </summary>
        /// <param name="OldVipId"></param>
        /// <returns></returns>
        private static string VagueVipId(string OldVipId)
        {
            // Masks the first half of a card number when ShowVipCard is "1"; any other value
            // returns the id unchanged.
            string result = "";
            if (BufferList.GetSysSettingById("ShowVipCard").Value == "1")
            {
                // The masked count is the length halved by integer division. For example,
                // "1234567890" masks 5 characters and becomes "*****67890", and a 7-character id
                // masks 3.
                long voidplace = (long)(Math.Floor(BaseUtil.VarToFloat((OldVipId.Length / 2))));
                int i = 0;
                string xing_str = "";
                for (; i < voidplace; i++)
                {
                    xing_str = xing_str + "*";
                }
                // The tail from index voidplace to the end stays visible, so the result is as long
                // as the input.
                result = xing_str + OldVipId.Substring(BaseUtil.VarToInt(voidplace), BaseUtil.VarToInt(OldVipId.Length - voidplace));
            }
            else
            {
                result = OldVipId;
            }
            return result;
        }
        /// <summary> 显示会员卡，中间显示信息 中间4位*
        /// </summary>
        private static string VagueMiddleVipId(string OldVipId)
        {
            // Masks four characters in the middle of a card or phone number.
            string result = "";

            //原卡显示
            string isOldShowVipCard = BufferList.GetSysSettingById("ShowVipCard").Value;

            // When ShowVipPhone exists (its Id is non-empty), its value decides instead of
            // ShowVipCard.
            SysSetting showVipPhone = BufferList.GetSysSettingById("ShowVipPhone");
            if (!string.IsNullOrEmpty(showVipPhone.Id))
            {
                isOldShowVipCard = showVipPhone.Value;
            }

            if (isOldShowVipCard == "1")
            {
                StringBuilder builder = new StringBuilder(OldVipId);   
                // Only ids longer than 6 characters are masked. Characters 3 to 6 become "****",
                // so "13812345678" becomes "138****5678"; shorter ids come back unchanged.
                result = OldVipId.Length > 6 ? builder.Replace(OldVipId.Substring(3, 4), "****", 3, 4).ToString() : OldVipId;//隐藏几位。
            }
            else
            {
                result = OldVipId;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Empty here; derived printer classes can override it to send the saved layout to a
        /// device.
        /// </summary>
        public virtual void ExecPrint(bool IsPrint = true, bool isasynch = false) { }

        /// <summary>
        /// Empty hook for kitchen printing; it does nothing unless a derived class overrides it.
        /// </summary>
        public virtual void ExecCookPrint(string itemId, string barcode, DataTable dt = null, bool isasynch = false) { }

        /// <summary>
        /// Reads System_Print_BarcodeHeight as an integer. Callers treat zero or less as not set.
        /// </summary>
        public static int GetPrintBarcodeHeight()
        {
            int printBarHeight = BaseUtil.VarToInt(BufferList.GetSysSettingById("System_Print_BarcodeHeight").Value);
            return printBarHeight;
        }
        /// <summary>
        /// 创建条码小票打码图片
        /// </summary>
        /// <param name="retailId"></param>
        /// <param name="isQuDong"></param>
        /// <returns></returns>
        public static System.Drawing.Image CreateBarcodeImage(string retailId, bool isQuDong)
        {
            // Without a positive configured height, the default is 80 when isQuDong is true and
            // 150 otherwise.
            int printBarHeight = GetPrintBarcodeHeight();
            if (printBarHeight <= 0)
            {
                printBarHeight = isQuDong ? 80 : 150;
            }
            // Width is fixed by mode: 200 when isQuDong is true, 400 otherwise. Only the height
            // can be configured.
            return CreateBarcodeImageByWH(retailId, isQuDong ? 200 : 400, printBarHeight);
        }

        public static System.Drawing.Image CreateBarcodeImageByWH(string retailId, int width, int height)
        {
            // Encodes the text as Code128, black on white, with the human-readable label centred
            // below the bars.
            Barcode barcodeObj = new Barcode();
            barcodeObj.RotateFlipType = System.Drawing.RotateFlipType.RotateNoneFlipNone;
            barcodeObj.LabelPosition = LabelPositions.BOTTOMCENTER;
            return barcodeObj.Encode(TYPE.CODE128, retailId, System.Drawing.Color.Black, System.Drawing.Color.White, width, height);
        }

        /// <summary>
        /// 生成小票打印二维码图片
        /// 支付二维码图片
        /// </summary>
        /// <param name="qrCodeStr"></param>
        /// <returns></returns>
        public static System.Drawing.Bitmap CreateQRCodeImage(string qrCodeStr, bool isQuDong, int widthAndHeight = 200)
        {
            // Builds a QR bitmap from a UTF-8 string.
            ZXing.Common.EncodingOptions options = null;
            ZXing.QrCode.QrCodeEncodingOptions queue = new QrCodeEncodingOptions();
            queue.DisableECI = true;//关闭此处，不然识别不了
            queue.CharacterSet = "UTF-8";
            // widthAndHeight applies only when isQuDong is true; otherwise the image is always
            // 400×400 whatever size is passed.
            queue.Width = isQuDong ? widthAndHeight : 400;
            queue.Height = isQuDong ? widthAndHeight :400;
            options = queue;


            var writer = new ZXing.BarcodeWriter();
            writer.Format = ZXing.BarcodeFormat.QR_CODE;
            writer.Options = options;

            return writer.Write(qrCodeStr);
        }
        /// <summary>
        /// 便利打印
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="item"></param>
        public void WriteConvenceService(ConvenienceServicesEntity entity, ServiceItems item)
        {
            // Prints a service transaction: header, a four-column item line, a totals line, then
            // one line per payment detail.
            XElement newXml = new XElement("root");
            string newLine = string.Empty;
            string _font = "8";

            newXml.Add(CreatNewNode("", _font, new XAttribute("row", "br")));
            newLine = FormatStr(PelroTor.User.posBranchName, "center", 0, false);
            newXml.Add(CreatNewNode(newLine, _font, null));
            newXml.Add(CreatNewNode("单  号:" + entity.Id, _font, null));
            newXml.Add(CreatNewNode("收银员:" + PelroTor.User.userName, _font, null));
            newXml.Add(CreatNewNode("日  期:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), _font, null));
            newXml.Add(CreatNewNode(new string('-', charWidth), _font, null));
            newXml.Add(CreatNewNode("", _font, new XAttribute("row", "br")));

            // Four equal columns from integer division; with charWidth 32 each is 8 wide.
            int _columnWidth = charWidth / 4; //四列等宽
            int _span = 1;      //列之间的间距
            string _cellStr = "服务项目";
            // Each cell is padded to the column width but gets at least one space. For example, "
            // 12.00" (7 wide) gets 1 space, and "  1234.50" (9 wide) also gets 1, overflowing the
            // column.
            _span = _columnWidth - PosBaseUnit.StrLen(_cellStr);
            if (_span <= 0)
                _span = 1;
            newLine = _cellStr + new string(' ', _span);

            _cellStr = " 数量";
            _span = _columnWidth - PosBaseUnit.StrLen(_cellStr);
            if (_span <= 0)
                _span = 1;
            newLine += _cellStr + new string(' ', _span);

            _cellStr = " 实价";
            _span = _columnWidth - PosBaseUnit.StrLen(_cellStr);
            if (_span <= 0)
                _span = 1;
            newLine += _cellStr + new string(' ', _span);

            _cellStr = " 合计";
            _span = _columnWidth - PosBaseUnit.StrLen(_cellStr);
            if (_span <= 0)
                _span = 1;
            newLine += _cellStr + new string(' ', _span);

            newXml.Add(CreatNewNode(newLine, _font, null));
            newLine = string.Empty;

            // A null service name prints as an empty cell padded to the column width.
            _cellStr = item.Name ?? "";
            _span = _columnWidth - PosBaseUnit.StrLen(_cellStr);
            if (_span <= 0)
                _span = 1;
            newLine += _cellStr + new string(' ', _span);

            _cellStr = "  " + entity.ActualQty.ToString("0.00");
            _span = _columnWidth - PosBaseUnit.StrLen(_cellStr);
            if (_span <= 0)
                _span = 1;
            newLine += _cellStr + new string(' ', _span);

            _cellStr = "  " + entity.ActualPrice.ToString("0.00");
            _span = _columnWidth - PosBaseUnit.StrLen(_cellStr);
            if (_span <= 0)
                _span = 1;
            newLine += _cellStr + new string(' ', _span);

            _cellStr = "  " + entity.Amount.ToString("0.00");
            _span = _columnWidth - PosBaseUnit.StrLen(_cellStr);
            if (_span <= 0)
                _span = 1;
            newLine += _cellStr + new string(' ', _span);

            newXml.Add(CreatNewNode(newLine, _font, null));

            newXml.Add(CreatNewNode(new string('-', charWidth), _font, null));

            // Summary line with quantity and amount in default numeric formatting.
            newXml.Add(CreatNewNode(string.Format("数量:{0}    应付:{1}  ", entity.ActualQty, entity.Amount), _font, null));

            // The label reads 实收 for a positive quantity and 实付 for zero or negative, which covers
            // refunds.
            string _sellWay = entity.ActualQty > 0 ? "实收：" : "实付：";
            int formatWidth = charWidth;

            foreach (CybeLix.ConvenienceServicesEntryEntity model in entity.Details)
            {
                if (entity.SellWay.ToUpper() == "F" && model.PayWay == "S")
                {
                    continue;//主扫支付不打印
                }
                // Negative X payments are skipped along with the S payments above, so the printed
                // payments may not add up to the amount due.
                if (model.PayWay == "X" && model.PayAmt < 0)
                {
                    continue;//享钱被退款，不打印
                }
                string _payWay = _sellWay;
                // Every 享钱- occurrence is removed from the payment name, which is then cut to a
                // quarter of the line width.
                string _payWayName = PosBaseUnit.GetSubString(model.PayWayName.Replace("享钱-", ""), formatWidth / 4);
                string _coinName = new string(' ', formatWidth / 4);
                // For payment way A a currency name is looked up from the cached exchange rates,
                // and a negative A amount is labelled 找零 as change.
                if (model.PayWay == "A")
                {
                    _coinName = PosBaseUnit.GetSubString(BufferList.GetCachedExchangeRateById(model.CoinId).Name, formatWidth / 4);
                    if (model.PayAmt<0)
                    {
                        _payWayName = "找零";
                    }
                }
                // Amount with two decimals, right-aligned in a quarter-width field.
                string _payAmount = model.PayAmt.ToString("f2").PadLeft(formatWidth / 4);
                // Label and name are left-aligned in the left half; currency and amount are
                // right-aligned in the right half.
                string __line = FormatStr(_payWay + _payWayName, "left", (formatWidth / 2), false) + FormatStr(_coinName + _payAmount, "right", (formatWidth / 2), false);
                newXml.Add(CreatNewNode(__line, _font, null));

                // After the first printed payment the label becomes six spaces, so only the first
                // payment line carries 实收 or 实付.
                _sellWay = new string(' ', 6);
                // Card payments with a card id add a full-width card number line below the amount.
                if (model.PayWay == "C" && !string.IsNullOrEmpty(model.CardId))
                {
                    _payWay = "卡号:" + model.CardId;
                    string __line2 = FormatStr(_payWay, "left", formatWidth, true);
                    newXml.Add(CreatNewNode(__line2, _font, null));
                }
            }

            newXml.Add(CreatNewNode("", _font, new XAttribute("row", "br")));
            newXml.Add(CreatNewNode("", _font, new XAttribute("row", "br")));

            newXml.Save(PrintXmlName);
        }


        public void WritepPickToXml(string branchId, string branchName, string lineNo, string userNo, string AutoNo)
        {
            // Prints a picking slip: a barcode row holding AutoNo, then branch id, branch name and
            // worker number lines. No trailing blank rows are added.
            XElement newXml = new XElement("root");
            string newLine = string.Empty;
            string _font = "8";

            newXml.Add(CreatNewNode("", _font, new XAttribute("row", "br")));
            // The row="barcode" attribute marks this row's text as barcode content instead of
            // plain text.
            newXml.Add(CreatNewNode(AutoNo, "8", new XAttribute("row", "barcode")));
            newXml.Add(CreatNewNode(FormatStr("机构编号:" + branchId, "left", charWidth, false), _font, null));
            newXml.Add(CreatNewNode(FormatStr("机构名称:" + branchName, "left", charWidth, false), _font, null));
            newXml.Add(CreatNewNode(FormatStr("分栋作业工号:" + userNo, "left", charWidth, false), _font, null));

            newXml.Save(PrintXmlName);
        }

        private void StrToRowLine(string rowStr, int width, string valign, string _font, XElement newXml)
        {
            // Splits rowStr into lines no wider than width and adds each as a row formatted with
            // valign. Null or empty input adds nothing.
            if (BaseUtil.IsEmpty(rowStr)) return;
            int start = 0;
            int _start = 0;
            while (start < rowStr.Length)
            {
                _start = 0;
                // GetSubString returns the next piece that fits and reports through _start how
                // many characters it used; the loop advances by that count until the string is
                // used up.
                var subString = PosBaseUnit.GetSubString(rowStr.Substring(start), width, out _start);
                start += _start;
                // Empty pieces are not added, so no blank rows come from the split.
                if (subString.Length > 0)
                {
                    newXml.Add(CreatNewNode(FormatStr(subString, valign, width, false), _font, null));
                }
            }
        }
        /// <summary>
        /// 扩展字符，以充满一行
        /// </summary>
        /// <param name="charWidth"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        string NewString(int charWidth, string value)
        {
            // Returns only the spaces needed to fill value up to charWidth, measured on the
            // trimmed text. It returns an empty string when value already fills or exceeds the
            // width; this parameter shadows the charWidth field.
            string _str = "";
            int length = PosBaseUnit.StrLen(value.Trim());
            if (charWidth > length)
                _str = new string(' ', charWidth - length);
            return _str;
        }
        /// <summary>
        /// 小豆点 广告
        /// </summary>
        public void AddEvtatixAdvert(XElement newXml)
        {
            // Adds advert rows to the caller's element and saves nothing itself. It does anything
            // only when EvtatixAdvertEnable is "1" and the cached advert has a positive count and
            // a non-empty url.
            string isOpen = BufferList.GetSysSettingById("EvtatixAdvertEnable").Value;
            if (isOpen == "1")
            {
                EvtatixAdvertsResult evtatixAdvert = BufferList.evtatixAdvertsResult;
                if (evtatixAdvert != null && evtatixAdvert.count > 0 && !string.IsNullOrEmpty(evtatixAdvert.url))
                {
                    // The same presentation text, url row and QR image are repeated count times.
                    for (int i = 0; i < evtatixAdvert.count; i++)
                    {
                        // Presentation text is wrapped left-aligned to the full line width.
                        StrToRowLine(evtatixAdvert.presentation, charWidth, "left", "8", newXml);
                        newXml.Add(CreatNewNode(evtatixAdvert.url, "8", new XAttribute("row", "EvtatixAdvert")));
                        // QR code of the url at 100×100, since isQuDong is true.
                        System.Drawing.Bitmap map = CreateQRCodeImage(evtatixAdvert.url, true, 100);
                        // Each pass overwrites the same EvtatixAdvert.bmp in the application folder. A
                        // failed save is only logged, so the slip is still produced.
                        string _path = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "EvtatixAdvert.bmp";
                        try
                        {
                            map.Save(_path, System.Drawing.Imaging.ImageFormat.Bmp);
                        }
                        catch (Exception ex)
                        {
                            int errorPosition = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
                            Share.Log("AddEvtatixAdvert" + ex.Message + ":" + errorPosition, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 优声打印升高
        /// </summary>
        /// <param name="printList"></param>
        /// <param name="Title"></param>
        public void YsPrint(List<PrintInfoDetail> printList, string Title="")
        {
            // Prints one row per item, each key joined directly to its value, under an optional
            // centred title, then one blank row.
            XElement newXml = new XElement("root");
            string newLine = string.Empty;
            string _font = "8";
            if (!string.IsNullOrEmpty(Title))
            {
                newLine = FormatStr(Title, "center", 0, false);
                newXml.Add(CreatNewNode(newLine, _font, null));
            }
            foreach (var item in printList)
            {             
                newXml.Add(CreatNewNode(item.key + item.value, _font, null));               
            }
            newXml.Add(CreatNewNode("", _font, new XAttribute("row", "br")));
            newXml.Save(PrintXmlName);
        }
        /// <summary>
        /// 隐藏名称多余的字符
        /// </summary>
        /// <param name="vipName"></param>
        /// <returns></returns>
        string HideVipName(string vipName)
        {           
            // Removes every character that is not an ASCII letter, digit, whitespace or CJK
            // ideograph in the range U+4E00 to U+9FA5.
            vipName= System.Text.RegularExpressions.Regex.Replace(vipName, "[^a-zA-Z0-9\u4e00-\u9fa5\\s]", "");//去除特殊符号

            string hidevipName = BufferList.GetSysSettingById("Retail_Print_VipName").Value;
            //会员名称
            StringBuilder builder = new StringBuilder(vipName);
            string result = vipName;
            // Masking applies only when Retail_Print_VipName is "1"; otherwise the cleaned name is
            // returned.
            if (hidevipName == "1")
            {
                // A trimmed name longer than one character keeps its first character and replaces
                // the rest with "**", so "ABCD" becomes "A**". A one-character name is unchanged.
                result = vipName.Trim().Length > 1 ? builder.Replace(vipName.Trim().Substring(1, vipName.Trim().Length - 1), "**", 1, vipName.Trim().Length - 1).ToString() : vipName;//只隐藏第一个字符
            }
            return result;
        }
    }
}
