/*
 * Builds the XML layouts for the cashier and member slips: an operator sales summary, a cashier
 * day-end report, a payment hand-in slip, a points redemption slip, a member credit repayment
 * slip, and deposit and pickup slips. Each method starts a fresh "root" XElement and appends one
 * element per printed line, mostly through CreatNewNode with a font size and an optional alignment
 * or row attribute. Each method ends with two "br" rows and saves the tree to the shared
 * PrintXmlName path, replacing whatever the previous call wrote there. The methods only produce
 * that file and print nothing themselves. Line widths come from the shared charWidth field.
 */
using CybeLix;
using MiraRen;
using JalnoVo;
using BravoVo;
using BravoVo.App_Code;
using Quanerel.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using BravoVo.MenuSetting;
using System.Windows.Forms;
using PelroTor;

namespace VELTELIX.print
{
    public partial class PosPrintNew
    {
        /// <summary>
        /// 打印收银统计
        /// </summary>
        /// <param name="dt"></param>
        public void WriteOperatorSaleSum(DataTable dt, string startTime, string endTime)
        {
            string str = string.Empty;
            string fontSize = "8";
            // The filter string is built by pasting the current operator id into a
            // DataTable.Select expression, so only that cashier's rows are kept. Only rows[0] is
            // read. When nothing matches, each figure below prints its label followed by an empty
            // value.
            DataRow[] rows = dt.Select("cashierid='" + User.oper.Id + "'");

            DateTime now = DateTime.Now;
            XElement oElement = new XElement("root");
            oElement.Add(CreatNewNode("收银情况统计", fontSize, new XAttribute("align", "center")));
            oElement.Add(CreatNewNode(User.posBranchName, fontSize, new XAttribute("align", "center")));
            str = "销售日期:" + startTime + "至" + endTime;
            oElement.Add(CreatNewNode(str, fontSize, null));
            oElement.Add(CreatNewNode("打印日期:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), fontSize, null));
            // A line of charWidth spaces serves as a blank spacer between the header and the
            // figures.
            oElement.Add(CreatNewNode(new string(' ', charWidth), fontSize, null));
            int length = charWidth;
            str = "赠送数量:" + ((rows.Count() == 0) ? "" : rows[0]["PresentQty"].ToString());
            // NewString receives the target width and the text built so far, and its result is
            // appended to the line. Every figure line goes through the same step with length,
            // which holds charWidth.
            str = str + NewString(length, str);
            oElement.Add(CreatNewNode(str, fontSize, null));
            str = "销售数量:" + ((rows.Count() == 0) ? "" : rows[0]["SalesQty"].ToString());
            str = str + NewString(length, str);
            oElement.Add(CreatNewNode(str, fontSize, null));
            str = "销售金额:" + ((rows.Count() == 0) ? "" : rows[0]["SalesAmt"].ToString());
            str = str + NewString(length, str);
            oElement.Add(CreatNewNode(str, fontSize, null));
            str = "退货数量:" + ((rows.Count() == 0) ? "" : rows[0]["ReturnQty"].ToString());
            str = str + NewString(length, str);
            oElement.Add(CreatNewNode(str, fontSize, null));
            str = "退货金额:" + ((rows.Count() == 0) ? "" : rows[0]["ReturnAmt"].ToString());
            str = str + NewString(length, str);
            oElement.Add(CreatNewNode(str, fontSize, null));
            str = "小计数量:" + ((rows.Count() == 0) ? "" : rows[0]["SubQty"].ToString());
            str = str + NewString(length, str);
            oElement.Add(CreatNewNode(str, fontSize, null));
            str = "小计金额:" + ((rows.Count() == 0) ? "" : rows[0]["SubAmt"].ToString());
            // charWidth is used directly here, which is the same value that length holds above.
            str = str + NewString(charWidth, str);
            oElement.Add(CreatNewNode(str, fontSize, null));
            // Two empty "br" rows close every slip in this file and give the paper a trailing
            // feed.
            oElement.Add(CreatNewNode("", fontSize, new XAttribute("row", "br")));
            oElement.Add(CreatNewNode("", fontSize, new XAttribute("row", "br")));
            // XElement.Save overwrites the file at PrintXmlName, so only the latest slip's layout
            // is kept.
            oElement.Save(PrintXmlName);
        }

        /// <summary>
        /// 收银员日结数据打印
        /// </summary>
        /// <param name="OperId">:是否是按收银员日结</param>
        /// <param name="startTime"></param>
        /// <param name="title"></param>
        /// <param name="panDaysum"></param>
        /// <param name="panVipSettleCon">回款面板</param>
        public void WriteCashierDaysum(Panel panDaysum, string startTime, string title, FlowLayoutPanel panVipSettleCon, string OperId = "", List<UserLogModel> UserLogList = null, string endTime = null)
        {
            DateTime now = DateTime.Now;
            XElement oElement = new XElement("root");

            string str = string.Empty;
            string fontSize = "8";
            // The title and branch name are centred through FormatStr. WriteOperatorSaleSum
            // centres its header with an align attribute instead.
            str = FormatStr(title, "center", 0, false);
            oElement.Add(CreatNewNode(str, fontSize, null));
            str = FormatStr(User.posBranchName, "center", 0, false);
            oElement.Add(CreatNewNode(str, fontSize, null));
            // With the default empty OperId, no cashier line is printed.
            if (!string.IsNullOrEmpty(OperId))
            {
                oElement.Add(CreatNewNode("收银员：" + OperId, fontSize, null));
            }
            string rowText = "";
            // A null or empty endTime gives one sales-date line. Otherwise separate start-time and
            // end-time lines are printed.
            if (string.IsNullOrEmpty(endTime))
            {
                rowText = "销售日期:" + startTime;
                oElement.Add(CreatNewNode(rowText, fontSize, null));
            }
            else
            {
                rowText = "开始时间:" + startTime;
                oElement.Add(CreatNewNode(rowText, fontSize, null));
                rowText = "结束时间:" + endTime;
                oElement.Add(CreatNewNode(rowText, fontSize, null));
            }

            oElement.Add(CreatNewNode("打印日期:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), fontSize, null));
            int halfWidth = charWidth / 2;
            oElement.Add(CreatNewNode(new string(' ', charWidth), fontSize, null));
            //POS销售
            oElement.Add(CreatNewNode("POS销售", fontSize, null));
            // Four named containers are excluded before Cast<Label>. Every other control on
            // panDaysum must therefore be a Label, or the cast throws InvalidCastException while
            // the list is built. The labels for this section are then chosen by a substring match
            // on their names, and they keep panel order.
            List<Label> list = (from a in panDaysum.Controls.Cast<Control>()
                                where (((a.Name != "labVipsettle1") && (a.Name != "DayFlowCon")) && (a.Name != "FlowGZcon")) && (a.Name != "labVipsettle2")
                                select a).Cast<Label>()
                                .Where(l => l.Name.Contains("DaysumsretailMoney"))
                                .ToList<Label>();
            // rowText is cleared only here and after each emitted pair. The sections below keep
            // appending to it without a reset, which is what lets a leftover label carry over.
            rowText = string.Empty;
            for (int i = 0; i < list.Count; i++)
            {
                Label label = list[i];
                // Each label is right-aligned in a 10-column field measured by PosBaseUnit.StrLen.
                // For example, text with StrLen 4 gets 6 leading spaces. Text longer than 10 makes
                // the space count negative, and the string constructor then throws. Labels whose
                // TabIndex is 0x3e8 are appended without padding.
                rowText = rowText + (((label.TabIndex != 0x3e8) ? (new string(' ', 10 - PosBaseUnit.StrLen(label.Text)) + label.Text) : (label.Text)));
                // Labels are paired in panel order, two per printed line. A line is emitted only
                // after each odd index, so an odd count leaves the last label in rowText, and it
                // carries over as the start of the next section's first line.
                if ((i % 2) == 1)
                {
                    oElement.Add(CreatNewNode(rowText, fontSize, null));
                    rowText = string.Empty;
                }
            }
            oElement.Add(CreatNewNode(new string(' ', charWidth), fontSize, null));

            //充值
            oElement.Add(CreatNewNode("会员充值", fontSize, null));
            // This uses the same exclusion and cast rule as the POS section, and selects names
            // containing "DaysumsVipRecharge". rowText may still hold an unpaired label from the
            // previous loop.
            List<Label> topUp = (from a in panDaysum.Controls.Cast<Control>()
                                 where (((a.Name != "labVipsettle1") && (a.Name != "DayFlowCon")) && (a.Name != "FlowGZcon")) && (a.Name != "labVipsettle2")
                                 select a).Cast<Label>()
                                 .Where(l => l.Name.Contains("DaysumsVipRecharge"))
                                 .ToList<Label>();
            for (int i = 0; i < topUp.Count; i++)
            {
                Label label = topUp[i];
                rowText = rowText + ((label.TabIndex != 0x3e8) ? (new string(' ', 10 - PosBaseUnit.StrLen(label.Text)) + label.Text) : label.Text);
                if ((i % 2) == 1)
                {
                    oElement.Add(CreatNewNode(rowText, fontSize, null));
                    rowText = string.Empty;
                }
            }
            oElement.Add(CreatNewNode(new string(' ', charWidth), fontSize, null));
            //便利服务门店收支
            oElement.Add(CreatNewNode("门店收支", fontSize, null));
            // Store income and expense labels are matched by "DaysumsConvenceService" and paired
            // the same way.
            List<Label> convenceService = (from a in panDaysum.Controls.Cast<Control>()
                                           where (((a.Name != "labVipsettle1") && (a.Name != "DayFlowCon")) && (a.Name != "FlowGZcon")) && (a.Name != "labVipsettle2")
                                           select a).Cast<Label>()
                                           .Where(l => l.Name.Contains("DaysumsConvenceService"))
                                           .ToList<Label>();
            for (int i = 0; i < convenceService.Count; i++)
            {
                Label label = convenceService[i];
                rowText = rowText + ((label.TabIndex != 0x3e8) ? (new string(' ', 10 - PosBaseUnit.StrLen(label.Text)) + label.Text) : label.Text);
                if ((i % 2) == 1)
                {
                    oElement.Add(CreatNewNode(rowText, fontSize, null));
                    rowText = string.Empty;
                }
            }
            oElement.Add(CreatNewNode(new string(' ', charWidth), fontSize, null));
            // The repayment section, with its heading and spacer, appears only when a panel is
            // supplied and holds at least one control. All of its controls are cast to Label
            // without any name filter.
            if ((panVipSettleCon != null) && (panVipSettleCon.Controls.Count > 0))
            {
                oElement.Add(CreatNewNode("挂账回款", fontSize, null));
                List<Label> settleLabels = panVipSettleCon.Controls.Cast<Label>().ToList<Label>();
                for (int i = 0; i < settleLabels.Count; i++)
                {
                    Label label = settleLabels[i];
                    // Padding here follows position, not TabIndex: even indices are right-aligned
                    // in 10 columns, and odd indices are appended as they are. With four labels,
                    // for example, lines are emitted after i=1 and after i=3.
                    rowText = rowText + (((i % 2) == 0) ? (new string(' ', 10 - PosBaseUnit.StrLen(label.Text)) + label.Text) : label.Text);
                    if ((i % 2) == 1)
                    {
                        oElement.Add(CreatNewNode(rowText, fontSize, null));
                        rowText = string.Empty;
                    }
                }
                oElement.Add(CreatNewNode(new string(' ', charWidth), fontSize, null));
            }
            //享钱优惠
            oElement.Add(CreatNewNode("享钱优惠", fontSize, null));
            List<Label> discount = (from a in panDaysum.Controls.Cast<Control>()
                                    where (((a.Name != "labVipsettle1") && (a.Name != "DayFlowCon")) && (a.Name != "FlowGZcon")) && (a.Name != "labVipsettle2")
                                    select a).Cast<Label>()
                                    .Where(l => l.Name.Contains("evtatixR"))
                                    .ToList<Label>();
            for (int i = 0; i < discount.Count; i++)
            {
                Label label = discount[i];
                // In this section and the next, a non-0x3e8 label gets a single leading space
                // instead of the 10-column alignment.
                rowText = rowText + ((label.TabIndex != 0x3e8) ? (new string(' ', 1) + label.Text) : label.Text);
                if ((i % 2) == 1)
                {
                    oElement.Add(CreatNewNode(rowText, fontSize, null));
                    rowText = string.Empty;
                }
            }
            //便利服务门店收支
            oElement.Add(CreatNewNode("门店收支", fontSize, null));
            List<Label> retailMny = (from a in panDaysum.Controls.Cast<Control>()
                                     where (((a.Name != "labVipsettle1") && (a.Name != "DayFlowCon")) && (a.Name != "FlowGZcon")) && (a.Name != "labVipsettle2")
                                     select a).Cast<Label>()
                                     .Where(l => l.Name.Contains("ConvenienceR"))
                                     .ToList<Label>();
            // Nothing emits rowText after this loop. A label left unpaired here, or carried in
            // from earlier, never reaches the slip.
            for (int i = 0; i < retailMny.Count; i++)
            {
                Label label = retailMny[i];
                rowText = rowText + ((label.TabIndex != 0x3e8) ? (new string(' ', 1) + label.Text) : label.Text);
                if ((i % 2) == 1)
                {
                    oElement.Add(CreatNewNode(rowText, fontSize, null));
                    rowText = string.Empty;
                }
            }
            // The operation-log statistics are printed only when a log list is passed. Each
            // statistic filters entries whose FunId equals the name of a RetailFun value.
            if (UserLogList != null)
            {
                int deleteItemTimes = UserLogList.Where(a => a.FunId == RetailFun.DeleteItem.ToString()).Count();
                // For example, three DeleteItem entries with Sum 2.5, 1 and 0 give a count of 3
                // and an amount of 3.5. The amounts use the default double formatting.
                double deleteItemSum = UserLogList.Where(a => a.FunId == RetailFun.DeleteItem.ToString()).Sum(a => a.Sum);

                int itemScrap = UserLogList.Where(a => a.FunId == RetailFun.RetailCancel.ToString()).Count();
                double itemScrapSum = UserLogList.Where(a => a.FunId == RetailFun.RetailCancel.ToString()).Sum(a => a.Sum);


                // Cash-box openings are counted only. No amount is summed for them.
                int openBoxTime = UserLogList.Where(a => a.FunId == RetailFun.OpenBox.ToString()).Count();
                int itemHoldTime = UserLogList.Where(a => a.FunId == RetailFun.ItemHold.ToString()).Count();

                double itemHoldSum = UserLogList.Where(a => a.FunId == RetailFun.ItemHold.ToString()).Sum(a => a.Sum);
                oElement.Add(CreatNewNode("单品删除次数:" + deleteItemTimes.ToString(), fontSize, null));
                oElement.Add(CreatNewNode("单品删除金额:" + deleteItemSum.ToString(), fontSize, null));
                oElement.Add(CreatNewNode("整单取消次数:" + itemScrap.ToString(), fontSize, null));
                oElement.Add(CreatNewNode("整单取消金额:" + itemScrapSum.ToString(), fontSize, null));
                oElement.Add(CreatNewNode("挂单次数:" + itemHoldTime.ToString(), fontSize, null));
                oElement.Add(CreatNewNode("挂单金额:" + itemHoldSum.ToString(), fontSize, null));
                oElement.Add(CreatNewNode("钱箱开启次数:" + openBoxTime.ToString(), fontSize, null));
            }
            oElement.Add(CreatNewNode("", fontSize, new XAttribute("row", "br")));
            oElement.Add(CreatNewNode("", fontSize, new XAttribute("row", "br")));

            oElement.Save(PrintXmlName);
        }
        /// <summary>
        /// 缴款打印
        /// </summary>
        /// <param name="dt">缴款跟货类型列表</param>
        /// <param name="Branch">机构</param>
        /// <param name="Datetime">日期</param>
        public void WriteHandInMoneyPrint(System.Data.DataTable dt, string Branch, string Oper,string Datetime)
        {
            DateTime now = DateTime.Now;
            XElement oElement = new XElement("root");
            string fontSize = "8";
            // A non-empty Pos_HandInFontSize system setting replaces the default size "8" for
            // every line of this slip.
            string font = BufferList.GetSysSettingById("Pos_HandInFontSize").Value;
            if (!string.IsNullOrEmpty(font))
            {
                fontSize = font;
            }
            oElement.Add(CreatNewNode("缴款单", fontSize, new XAttribute("align", "center")));
            oElement.Add(CreatNewNode("机构:" + Branch, fontSize, null));
            oElement.Add(CreatNewNode("缴款人:" + Oper, fontSize, null));
            // Datetime is printed exactly as the caller formatted it.
            string str = "缴款日期:" + Datetime;
            oElement.Add(CreatNewNode(str, fontSize, null));

            // The first and last transaction times are fetched only when MainMenuForm.isInternet
            // is true. They are printed only if the call returns at least one row, and only the
            // first row is used.
            if (MainMenuForm.isInternet)
            {
                var savedDt = new RetailClient().GetCashierDaysumDate(User.userId, _SysSetting.DutyTime, User.posBranchId, false, "");
                if (savedDt != null && savedDt.Rows.Count > 0)
                {
                    oElement.Add(CreatNewNode("首笔交易时间:" + savedDt.Rows[0]["BeginWorkTime"].ToString(), fontSize, null));
                    oElement.Add(CreatNewNode("末笔交易时间:" + savedDt.Rows[0]["EndWorkTime"].ToString(), fontSize, null));
                }
            }

            // Columns are read by position: index 3 gives the line label and index 5 the value. dt
            // must have at least six columns. Rows whose column 5 is empty are skipped.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i][5].ToString() != "")
                {
                    oElement.Add(CreatNewNode(dt.Rows[i][3].ToString() + ":" + dt.Rows[i][5].ToString(), fontSize, null));
                }
            }
            oElement.Add(CreatNewNode("", fontSize, new XAttribute("row", "br")));
            oElement.Add(CreatNewNode("", fontSize, new XAttribute("row", "br")));
            oElement.Save(PrintXmlName);
        }


        /// <summary>
        /// 积分兑换单打印
        /// </summary>
        /// <param name="useIntegral">本次使用积分</param>
        /// <param name="Integral">可用积分</param>
        /// <param name="vipId"></param>
        /// <param name="mobile"></param>
        public void WriteVipIntegral(DataTable dt, double useIntegral, double Integral, string vipId, string mobile)
        {
            XElement oElement = new XElement("root");

            string str = string.Empty;
            string fontSize = "8";
            str = FormatStr("积分兑换单", "center", 0, false);
            oElement.Add(CreatNewNode(str, fontSize, null));
            oElement.Add(CreatNewNode("门  店:" + User.posBranchName, fontSize, null));
            oElement.Add(CreatNewNode("收银员:" + User.userName, fontSize, null));
            oElement.Add(CreatNewNode("日  期:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), fontSize, null));
            oElement.Add(CreatNewNode(new string('-', charWidth), fontSize, null));
            // The header pads the gap with charWidth - 20 spaces, so charWidth below 20 makes the
            // string constructor throw.
            str = "  品名" + new string(' ', charWidth - 20).ToString() + "数量   积分   ";
            oElement.Add(CreatNewNode(str, fontSize, null));
            foreach (DataRow row in dt.Rows)
            {
                double itemQty = BaseUtil.VarToFloat(row["ItemQty"]);
                // Rows with zero quantity are left off the slip. Each other item prints its name
                // on one line and its quantity and points on the line below.
                if (itemQty != 0)
                {
                    oElement.Add(CreatNewNode(BaseUtil.VarToStr(row["ItemName"]), fontSize, null));
                    double eachIntegral = BaseUtil.VarToFloat(row["Integral"]);
                    String itemQtyStr = FormatStr(itemQty.ToString("0.###"), "left", 7, false);
                    // The points shown are the quantity times the per-item Integral. For example,
                    // 2 × 150 prints "300". Quantities show up to three decimals and points up to
                    // two.
                    String eIntegralStr = FormatStr(BaseUtil.VarToFloat(itemQty * eachIntegral).ToString("0.##"), "left", 7, false);
                    // charWidth - 14 leading spaces push the two 7-wide fields to the right-hand
                    // side of the line.
                    str = new string(' ', charWidth - 14) + itemQtyStr + eIntegralStr;
                    oElement.Add(CreatNewNode(str, fontSize, null));
                }
            }
            oElement.Add(CreatNewNode(new string('-', charWidth), fontSize, null));
            // The card number goes through VagueVipId before it is printed. The mobile number is
            // printed as given.
            oElement.Add(CreatNewNode("会员卡号:" + VagueVipId(vipId), fontSize, null));
            oElement.Add(CreatNewNode("手 机 号:" + mobile, fontSize, null));
            oElement.Add(CreatNewNode("使用积分:" + useIntegral.ToString("0.##"), fontSize, null));
            // The remaining balance is computed here and not passed in: Integral 500 with
            // useIntegral 120 prints "380".
            oElement.Add(CreatNewNode("剩余积分:" + (Integral - useIntegral).ToString("0.##"), fontSize, null));
            oElement.Add(CreatNewNode("", fontSize, new XAttribute("row", "br")));
            oElement.Add(CreatNewNode("", fontSize, new XAttribute("row", "br")));
            oElement.Save(PrintXmlName);
        }

        /// <summary>
        /// 会员挂账回款打印
        /// </summary>
        /// <param name="vipId"></param>
        public void WriteVipSettle(string vipId, string vipName, double amt1, double amt2)
        {
            XElement oElement = new XElement("root");

            string str = string.Empty;
            // This slip uses size 10 and builds its "ele" elements directly with a font attribute.
            // Only the two trailing breaks go through CreatNewNode.
            string fontSize = "10";

            str = FormatStr("挂账回款", "center", 0, false);
            oElement.Add(new XElement("ele", str, new XAttribute("font", fontSize)));
            str = FormatStr("日  期:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "left", 0, false);
            oElement.Add(new XElement("ele", str, new XAttribute("font", fontSize)));
            str = FormatStr("门  店:" + User.posBranchName, "left", 0, false);
            oElement.Add(new XElement("ele", str, new XAttribute("font", fontSize)));
            str = FormatStr("收银员:" + User.userName, "left", 0, false);
            oElement.Add(new XElement("ele", str, new XAttribute("font", fontSize)));
            str = FormatStr("卡  号:" + vipId, "left", 0, false);
            oElement.Add(new XElement("ele", str, new XAttribute("font", fontSize)));
            str = FormatStr("姓  名:" + vipName, "left", 0, false);
            oElement.Add(new XElement("ele", str, new XAttribute("font", fontSize)));
            // Both amounts use the default double ToString, with no fixed number of decimals.
            str = FormatStr("本次回款:" + amt1.ToString(), "left", 0, false);
            oElement.Add(new XElement("ele", str, new XAttribute("font", fontSize)));
            str = FormatStr("待回款金额:" + amt2.ToString(), "left", 0, false);
            oElement.Add(new XElement("ele", str, new XAttribute("font", fontSize)));
            oElement.Add(CreatNewNode("", fontSize, new XAttribute("row", "br")));
            oElement.Add(CreatNewNode("", fontSize, new XAttribute("row", "br")));
            oElement.Save(PrintXmlName);
        }

        /// <summary>
        /// 寄存单打印
        /// </summary>
        /// <param name="vipId"></param>
        public void WriteDepositC(string retailId, DataTable dt, DataTable balanceDt, string vipId)
        {
            XElement oElement = new XElement("root");

            string str = string.Empty;
            string fontSize = "8";
            // A blank "br" row comes before the title on both deposit slips.
            oElement.Add(CreatNewNode("", fontSize, new XAttribute("row", "br")));
            str = FormatStr(User.posBranchName + "寄存单", "center", 0, false);
            oElement.Add(CreatNewNode(str, fontSize, null));
            oElement.Add(CreatNewNode("收银员:" + User.userName, fontSize, null));
            oElement.Add(CreatNewNode("会  员:" + vipId, fontSize, null));
            oElement.Add(CreatNewNode("日  期:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), fontSize, null));
            oElement.Add(CreatNewNode(new string('-', charWidth), fontSize, null));
            oElement.Add(CreatNewNode("", fontSize, new XAttribute("row", "br")));

            oElement.Add(CreatNewNode("本次寄存:", fontSize, null));
            foreach (DataRow row in dt.Rows)
            {
                // DepositQty is formatted with "0", so fractions are rounded to a whole number:
                // 2.4 prints "2". The unit name follows directly, with no space between.
                double itemQty = BaseUtil.VarToFloat(row["DepositQty"]);
                string unitName = row["UnitName"].ToString();
                if (itemQty != 0)
                {
                    oElement.Add(CreatNewNode(BaseUtil.VarToStr(row["ItemName"]), fontSize, null));
                    String itemQtyStr = FormatStr(itemQty.ToString("0") + unitName, "left", 7, false);
                    str = new string(' ', charWidth - 14) + itemQtyStr;
                    oElement.Add(CreatNewNode(str, fontSize, null));
                }
            }
            // The balance section and its separator appear only when balanceDt has rows. Rows with
            // zero DepositQty are skipped there as well.
            if (balanceDt.Rows.Count > 0)
            {
                oElement.Add(CreatNewNode(new string('-', charWidth), fontSize, null));
                oElement.Add(CreatNewNode("结存:", fontSize, null));
                foreach (DataRow row in balanceDt.Rows)
                {
                    double itemQty = BaseUtil.VarToFloat(row["DepositQty"]);
                    string unitName = row["UnitName"].ToString();
                    if (itemQty != 0)
                    {
                        oElement.Add(CreatNewNode(BaseUtil.VarToStr(row["ItemName"]), fontSize, null));
                        String itemQtyStr = FormatStr(itemQty.ToString("0") + unitName, "left", 7, false);
                        str = new string(' ', charWidth - 14) + itemQtyStr;
                        oElement.Add(CreatNewNode(str, fontSize, null));
                    }
                }
            }
            oElement.Add(CreatNewNode("", fontSize, new XAttribute("row", "br")));
            oElement.Add(CreatNewNode("", fontSize, new XAttribute("row", "br")));
            oElement.Save(PrintXmlName);
        }

        /// <summary>
        /// 领取单打印
        /// </summary>
        /// <param name="vipId"></param>
        public void WriteDepositQ(DataTable dt, DataTable balanceDt, string vipId)
        {
            XElement oElement = new XElement("root");
            string str = string.Empty;
            string fontSize = "8";
            oElement.Add(CreatNewNode("", fontSize, new XAttribute("row", "br")));
            str = FormatStr(User.posBranchName + "领取单", "center", 0, false);
            oElement.Add(CreatNewNode(str, fontSize, null));
            oElement.Add(CreatNewNode("收银员:" + User.userName, fontSize, null));
            oElement.Add(CreatNewNode("会  员:" + vipId, fontSize, null));
            oElement.Add(CreatNewNode("日  期:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), fontSize, null));
            oElement.Add(CreatNewNode(new string('-', charWidth), fontSize, null));
            oElement.Add(CreatNewNode("", fontSize, new XAttribute("row", "br")));
            oElement.Add(CreatNewNode("本次领取:", fontSize, null));
            foreach (DataRow row in dt.Rows)
            {
                // This slip reads the "Qty" column for the items collected now, while its balance
                // section below reads "DepositQty".
                double itemQty = BaseUtil.VarToFloat(row["Qty"]);
                string unitName = row["UnitName"].ToString();
                if (itemQty != 0)
                {
                    oElement.Add(CreatNewNode(BaseUtil.VarToStr(row["ItemName"]), fontSize, null));
                    String itemQtyStr = FormatStr(itemQty.ToString("0") + unitName, "left", 7, false);
                    str = new string(' ', charWidth - 14) + itemQtyStr;
                    oElement.Add(CreatNewNode(str, fontSize, null));
                }
            }
            // As on the deposit slip, the balance block appears only for a non-empty balanceDt.
            // Rows are filtered and formatted the same way.
            if (balanceDt.Rows.Count > 0)
            {
                oElement.Add(CreatNewNode(new string('-', charWidth), fontSize, null));
                oElement.Add(CreatNewNode("结存:", fontSize, null));
                foreach (DataRow row in balanceDt.Rows)
                {
                    double itemQty = BaseUtil.VarToFloat(row["DepositQty"]);
                    string unitName = row["UnitName"].ToString();
                    if (itemQty != 0)
                    {
                        oElement.Add(CreatNewNode(BaseUtil.VarToStr(row["ItemName"]), fontSize, null));
                        String itemQtyStr = FormatStr(itemQty.ToString("0") + unitName, "left", 7, false);
                        str = new string(' ', charWidth - 14) + itemQtyStr;
                        oElement.Add(CreatNewNode(str, fontSize, null));
                    }
                }
            }
            oElement.Add(CreatNewNode("", fontSize, new XAttribute("row", "br")));
            oElement.Add(CreatNewNode("", fontSize, new XAttribute("row", "br")));
            oElement.Save(PrintXmlName);
        }
    }
}
