/*
 * Builds printable POS slips (cashier sales totals, shift summaries, hand-in, points exchange and
 * transfer, credit repayment, non-business income or expense, and deposits) as XML line lists.
 * Each method starts a fresh "root" XElement, appends one child per printed line, either through
 * CreatNewNode or as a raw "ele" element with a font attribute, fills it from a DataTable, UI
 * labels or plain arguments, and saves it to PrintXmlName. Every method ends with two row="br"
 * nodes before saving. The methods share the class's charWidth, the formatting helpers and the
 * current User state. A later call replaces the earlier file whenever PrintXmlName is unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using System.Windows.Forms;
using System.Xml.Linq;

using BravoVo;
using BravoVo.App_Code;

using CybeLix;

using Quanerel.Core;

using JalnoVo;
using PelroTor;
namespace VELTELIX.print
{
  public partial class PosPrint
    {

        /// <summary>
      /// 打印收银员销售
        /// </summary>
      public void WriteOperatorSaleSum(DataTable dt, String startTime, String endTime)
      {
          // printWdithS holds the finished line for each node, and SFontSize is the font attribute
          // passed to every node in this slip.
          string printWdithS=string.Empty;
          string SFontSize = "8";
              // Keeps only the rows for the logged-in cashier. Single quotes in the id are doubled
              // so the DataTable filter expression still parses. Only DT[0] is read below, so any
              // later rows for the same cashier are ignored.
              System.Data.DataRow[] DT = dt.Select("cashierid='" + User.oper.Id.Replace("'", "''") + "'");
       
              DateTime Now = DateTime.Now;
              XElement Kblistxml = new XElement("root");
              Kblistxml.Add(CreatNewNode("收银情况统计", SFontSize, new XAttribute("align", "center")));
              Kblistxml.Add(CreatNewNode(User.posBranchName, SFontSize, new XAttribute("align", "center")));
       
              printWdithS = "销售日期:" + startTime + "至" + endTime;
              Kblistxml.Add(CreatNewNode(printWdithS, SFontSize, null));
              Kblistxml.Add(CreatNewNode("打印日期:" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), SFontSize, null));
              // A full-width line of spaces separates the header from the figures.
              Kblistxml.Add(CreatNewNode(new string(' ', charWidth), SFontSize, null));
              int maxLen=charWidth;
              // When no row matches, each label still prints but with an empty value, so the slip
              // keeps the same shape.
              string printWidth = "赠送数量:" + (DT.Count() == 0 ? "" : DT[0]["PresentQty"].ToString());
              // Each figure line is the label text followed by whatever NewString returns for
              // charWidth and that text.
              printWdithS = printWidth + NewString(maxLen, printWidth);
              Kblistxml.Add(CreatNewNode(printWdithS, SFontSize, null));
              printWidth = "销售数量:" +(DT.Count()==0?"": DT[0]["SalesQty"].ToString());
              printWdithS = printWidth + NewString(maxLen, printWidth);
              Kblistxml.Add(CreatNewNode(printWdithS, SFontSize, null));
              printWidth = "销售金额:" + (DT.Count() == 0 ? "" : DT[0]["SalesAmt"].ToString());
              printWdithS = printWidth + NewString(maxLen, printWidth);
              Kblistxml.Add(CreatNewNode(printWdithS, SFontSize, null));
              printWidth = "退货数量:" +(DT.Count()==0?"": DT[0]["ReturnQty"].ToString());
              printWdithS = printWidth + NewString(maxLen, printWidth);
              Kblistxml.Add(CreatNewNode(printWdithS, SFontSize, null));
              printWidth = "退货金额:" +(DT.Count()==0?"": DT[0]["ReturnAmt"].ToString());
              printWdithS = printWidth + NewString(maxLen, printWidth);
              Kblistxml.Add(CreatNewNode(printWdithS, SFontSize, null));
              printWidth = "小计数量:" + (DT.Count() == 0 ? "" : DT[0]["SubQty"].ToString());
              printWdithS = printWidth + NewString(maxLen, printWidth);
              Kblistxml.Add(CreatNewNode(printWdithS, SFontSize, null));
              printWidth = "小计金额:" + (DT.Count() == 0 ? "" : DT[0]["SubAmt"].ToString());
              printWdithS = printWidth + NewString(charWidth, printWidth);
              Kblistxml.Add(CreatNewNode(printWdithS, SFontSize, null));
              // The two blank row="br" nodes end the slip. Every method here finishes the same
              // way.
              Kblistxml.Add(CreatNewNode("", SFontSize, new XAttribute("row", "br")));
              Kblistxml.Add(CreatNewNode("", SFontSize, new XAttribute("row", "br")));
              // Writes the XML to PrintXmlName. The method returns nothing, so the file is the
              // only output.
              Kblistxml.Save(PrintXmlName);
       
          
        
    
      }

        /// <summary>
        /// wd=32时用
        /// </summary>
        public void WriteCashierDaysum(Panel panDaysum, String startTime, string title, FlowLayoutPanel panVipSettleCon,string OperId="", List<UserLogModel> UserLogList = null, string endTime = null)
        {
            // Reads the numbers straight from label text on the summary panels instead of from
            // data. Labels are printed two per line, in the order they appear in the Controls
            // collection.
            DateTime Now = DateTime.Now;
            XElement Kblistxml = new XElement("root");
            string printWdithS = string.Empty;
            string SFontSize = "8";
      
           
            printWdithS = FormatStr(title, "center");
            Kblistxml.Add(CreatNewNode(printWdithS, SFontSize, null));
            printWdithS = FormatStr(User.posBranchName, "center");
            Kblistxml.Add(CreatNewNode(printWdithS, SFontSize, null));
            // The cashier line appears only when an id is passed, so the same layout serves both a
            // single cashier and a branch total.
            if (!string.IsNullOrEmpty(OperId))
            {
                Kblistxml.Add(CreatNewNode("收银员：" + OperId, SFontSize, null));
            }
            string lablename = "";
            // With no endTime, a single sales date line prints. Otherwise separate start and end
            // lines print.
            if (string.IsNullOrEmpty(endTime))
            {
                lablename = "销售日期:"+ startTime;
                Kblistxml.Add(CreatNewNode(lablename, SFontSize, null));
            }
            else
            {
                lablename = "开始时间:" + startTime;
                Kblistxml.Add(CreatNewNode(lablename, SFontSize, null));
                lablename = "结束时间:" + endTime;
                Kblistxml.Add(CreatNewNode(lablename, SFontSize, null));
            }
            Kblistxml.Add(CreatNewNode("打印日期:" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), SFontSize, null));
            int maxwidth = charWidth / 2;
            Kblistxml.Add(CreatNewNode(new string(' ', charWidth), SFontSize, null));

            //POS销售
            Kblistxml.Add(CreatNewNode("POS销售", SFontSize, null));
            // Skips the four named container controls, then casts every other child to Label. Any
            // other non-Label child would make Cast throw InvalidCastException. Only labels whose
            // name contains "DaysumsretailMoney" are kept.
            List<Label> controls = panDaysum.Controls.Cast<Control>().Where(a => a.Name != "labVipsettle1" && a.Name != "DayFlowCon" && a.Name != "FlowGZcon" && a.Name != "labVipsettle2").Cast<Label>().Where(a => a.Name.Contains("DaysumsretailMoney")).ToList();
            lablename = string.Empty;
            for (int i = 0; i < controls.Count; i++)
            {
                Label lab = controls[i];
                // A label with TabIndex 1000 is printed as is, as a caption. Any other label is
                // right-aligned in a 10-column field: padding is 10 minus PosBaseUnit.StrLen of
                // its text, so a width of 4 gets 6 spaces. A width above 10 would make the space
                // count negative and throw.
                lablename += lab.TabIndex == 1000 ? lab.Text : new string(' ', 10 - PosBaseUnit.StrLen(lab.Text)) + lab.Text;
                // After every odd index, the accumulated pair is emitted as one line and reset.
                // For example, indices 0 and 1 make line one, and 2 and 3 make line two.
                if (i % 2 == 1)
                {
                    Kblistxml.Add(CreatNewNode(lablename, SFontSize, null));
                    lablename = string.Empty;
                }
            }
            Kblistxml.Add(CreatNewNode(new string(' ', charWidth), SFontSize, null));

            //会员充值
            Kblistxml.Add(CreatNewNode("会员充值", SFontSize, null));
            // lablename is not cleared between sections. A section with an odd label count carries
            // its last label into the first line of the next section, so the label count in each
            // section must be even to keep sections apart.
            List<Label> vipRecharge = panDaysum.Controls.Cast<Control>().Where(a => a.Name != "labVipsettle1" && a.Name != "DayFlowCon" && a.Name != "FlowGZcon" && a.Name != "labVipsettle2").Cast<Label>().Where(a => a.Name.Contains("DaysumsVipRecharge")).ToList();
            
           
            for (int i = 0; i < vipRecharge.Count; i++)
            {
                Label lab = vipRecharge[i];
                // Uses the same caption and 10-column alignment rule as the POS sales block.
                lablename += lab.TabIndex == 1000 ? lab.Text : new string(' ', 10 - PosBaseUnit.StrLen(lab.Text)) + lab.Text;
                if (i % 2 == 1)
                {
                    Kblistxml.Add(CreatNewNode(lablename, SFontSize, null));
                    lablename = string.Empty;
                }
            }
            Kblistxml.Add(CreatNewNode(new string(' ', charWidth), SFontSize, null));

            //门店收支
            Kblistxml.Add(CreatNewNode("门店收支", SFontSize, null));
            // Store income and expense labels are chosen by name fragment "DaysumsConvenceService"
            // from the same filtered panel children.
            List<Label> other = panDaysum.Controls.Cast<Control>().Where(a => a.Name != "labVipsettle1" && a.Name != "DayFlowCon" && a.Name != "FlowGZcon" && a.Name != "labVipsettle2").Cast<Label>().Where(a => a.Name.Contains("DaysumsConvenceService")).ToList();
            for (int i = 0; i < other.Count; i++)
            {
                Label lab = other[i];
                lablename += lab.TabIndex == 1000 ? lab.Text : new string(' ', 10 - PosBaseUnit.StrLen(lab.Text)) + lab.Text;
                if (i % 2 == 1)
                {
                    Kblistxml.Add(CreatNewNode(lablename, SFontSize, null));
                    lablename = string.Empty;
                }
            }
            Kblistxml.Add(CreatNewNode(new string(' ', charWidth), SFontSize, null));

            //挂账回款
            if (panVipSettleCon != null && panVipSettleCon.Controls.Count > 0)
            {
                Kblistxml.Add(CreatNewNode("挂账回款", SFontSize, null));
                // Casts every child of this panel to Label without filtering, so the panel must
                // contain only labels.
                List<Label> vipsettle = panVipSettleCon.Controls.Cast<Label>().ToList();
                for (int i = 0; i < vipsettle.Count; i++)
                {
                    Label lab = vipsettle[i];
                    // Pairing is by position here, not by TabIndex. Even indices are padded to 10
                    // columns and odd indices are appended as is.
                    lablename += i % 2 == 0 ? new string(' ', 10 - PosBaseUnit.StrLen(lab.Text)) + lab.Text : lab.Text;
                    if (i % 2 == 1)
                    {
                        Kblistxml.Add(CreatNewNode(lablename, SFontSize, null));
                        lablename = string.Empty;
                    }
                }
                Kblistxml.Add(CreatNewNode(new string(' ', charWidth), SFontSize, null));
            }

            //享钱优惠
            Kblistxml.Add(CreatNewNode("享钱优惠", SFontSize, null));
            List<Label> evtatixR = panDaysum.Controls.Cast<Control>().Where(a => a.Name != "labVipsettle1" && a.Name != "DayFlowCon" && a.Name != "FlowGZcon" && a.Name != "labVipsettle2").Cast<Label>().Where(a => a.Name.Contains("evtatixR")).ToList();
            for (int i = 0; i < evtatixR.Count; i++)
            {
                Label lab = evtatixR[i];
                // Labels in the "evtatixR" and "ConvenienceR" groups get a single space separator
                // instead of 10-column alignment. Their rows are therefore not column-aligned with
                // the sections above.
                lablename += lab.TabIndex != 1000 ? new string(' ', 1) + lab.Text : lab.Text;
                if (i % 2 == 1)
                {
                    Kblistxml.Add(CreatNewNode(lablename, SFontSize, null));
                    lablename = string.Empty;
                }
            }

            // This second store income and expense block has no blank spacer line before it, and
            // neither block after the discount section gets a trailing spacer.
            Kblistxml.Add(CreatNewNode("门店收支", SFontSize, null));
            List<Label> conRetail = panDaysum.Controls.Cast<Control>().Where(a => a.Name != "labVipsettle1" && a.Name != "DayFlowCon" && a.Name != "FlowGZcon" && a.Name != "labVipsettle2").Cast<Label>().Where(a => a.Name.Contains("ConvenienceR")).ToList();
            for (int i = 0; i < conRetail.Count; i++)
            {
                Label lab = conRetail[i];
                lablename += lab.TabIndex != 1000 ? new string(' ', 1) + lab.Text : lab.Text;
                if (i % 2 == 1)
                {
                    Kblistxml.Add(CreatNewNode(lablename, SFontSize, null));
                    lablename = string.Empty;
                }
            }

            //销售情况
            if (UserLogList != null)
            {
                int del = UserLogList.Where(a => a.FunId == RetailFun.DeleteItem.ToString()).Count();
                double del1 = UserLogList.Where(a => a.FunId == RetailFun.DeleteItem.ToString()).Sum(a => a.Sum);
                int cancel = UserLogList.Where(a => a.FunId == RetailFun.RetailCancel.ToString()).Count();
                double cancel1 = UserLogList.Where(a => a.FunId == RetailFun.RetailCancel.ToString()).Sum(a => a.Sum);
                // Drawer openings are only counted, since no amount is tied to them.
                int open = UserLogList.Where(a => a.FunId == RetailFun.OpenBox.ToString()).Count();
                int hold = UserLogList.Where(a => a.FunId == RetailFun.ItemHold.ToString()).Count();
                double hold1 = UserLogList.Where(a => a.FunId == RetailFun.ItemHold.ToString()).Sum(a => a.Sum);
                Kblistxml.Add(CreatNewNode("单品删除次数:" + del.ToString(), SFontSize, null));
                Kblistxml.Add(CreatNewNode("单品删除金额:" + del1.ToString(), SFontSize, null));
                Kblistxml.Add(CreatNewNode("整单取消次数:" + cancel.ToString(), SFontSize, null));
                Kblistxml.Add(CreatNewNode("整单取消金额:" + cancel1.ToString(), SFontSize, null));
                Kblistxml.Add(CreatNewNode("挂单次数:" + hold.ToString(), SFontSize, null));
                Kblistxml.Add(CreatNewNode("挂单金额:" + hold1.ToString(), SFontSize, null));
                Kblistxml.Add(CreatNewNode("钱箱开启次数:" + open.ToString(), SFontSize, null));

            }
            // Unlike the other sections, the activity lines are not column-aligned. Amounts use
            // default double formatting, so 5.5 prints as "5.5" and 5 prints as "5".
            Kblistxml.Add(CreatNewNode("", SFontSize, new XAttribute("row", "br")));
            Kblistxml.Add(CreatNewNode("", SFontSize, new XAttribute("row", "br")));
            Kblistxml.Save(PrintXmlName);
        }

        /// <summary>
        /// 缴款单
        /// </summary>
        public void WriteHandInMoneyPrint(DataTable dt,string Branch,string Oper,string Datetime)
        {
            DateTime Now = DateTime.Now;
            XElement Kblistxml = new XElement("root");
            string SFontSize = "8";
            // The hand-in slip's font size comes from the Pos_HandInFontSize system setting when
            // that value is non-empty. Otherwise it falls back to "8".
            string HandInFontSize = BufferList.GetSysSettingById("Pos_HandInFontSize").Value;
            if (!string.IsNullOrEmpty(HandInFontSize))
            {
                SFontSize = HandInFontSize;
            }
            Kblistxml.Add(CreatNewNode("缴款单", SFontSize, new XAttribute("align", "center")));
            Kblistxml.Add(CreatNewNode("机构:" + Branch, SFontSize, null));
            Kblistxml.Add(CreatNewNode("缴款人:" + Oper, SFontSize, null));
            string printWdithS = "缴款日期:" + Datetime;
            Kblistxml.Add(CreatNewNode(printWdithS, SFontSize, null));
            // First and last transaction times are fetched only in online mode, for the current
            // user, duty time and branch. Only the first returned row is used.
            if (BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                DataTable dtR = new RetailClient().GetCashierDaysumDate(User.userId, _SysSetting.DutyTime, User.posBranchId, false, "");
                if (dtR != null && dtR.Rows.Count > 0)
                {
                    Kblistxml.Add(CreatNewNode("首笔交易时间:" + dtR.Rows[0]["BeginWorkTime"].ToString(), SFontSize, null));
                    Kblistxml.Add(CreatNewNode("末笔交易时间:" + dtR.Rows[0]["EndWorkTime"].ToString(), SFontSize, null));
                }
            }
            
            // Columns are read by position: column 3 gives the label and column 5 gives the value.
            // Rows whose column 5 is empty are skipped, and this includes DBNull, whose ToString
            // is an empty string.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i][5].ToString() != "")
                {
                    string RwdithN = dt.Rows[i][3].ToString() + ":" + dt.Rows[i][5].ToString();

                    Kblistxml.Add(CreatNewNode(RwdithN, SFontSize, null));
                }
                
            }

            Kblistxml.Add(CreatNewNode("", SFontSize, new XAttribute("row", "br")));
            Kblistxml.Add(CreatNewNode("", SFontSize, new XAttribute("row", "br")));

            Kblistxml.Save(PrintXmlName);
        }

        /// <summary>
        /// 积分兑换单
        /// </summary>
        public void WriteVipIntegral(DataTable dt, double useIntegral, double Integral, string vipId, string mobile, string inputCode = "")
        {
            XElement Kblistxml = new XElement("root");
            string printWdithS = string.Empty;
            string SFontSize = "8";
            printWdithS = FormatStr("积分兑换单", "center");
            Kblistxml.Add(CreatNewNode(printWdithS, SFontSize, null));
            Kblistxml.Add(CreatNewNode("门  店:" + User.posBranchName, SFontSize, null));
            Kblistxml.Add(CreatNewNode("收银员:" + User.userName, SFontSize, null));
            Kblistxml.Add(CreatNewNode("日  期:" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), SFontSize, null));
            Kblistxml.Add(CreatNewNode(new string('-', charWidth), SFontSize, null));
            // The header puts charWidth minus 20 spaces between the name caption and the quantity
            // and points captions, so charWidth must be at least 20.
            printWdithS = "  品名" + new string(' ', charWidth - 20).ToString() + "数量   积分   ";
            Kblistxml.Add(CreatNewNode(printWdithS, SFontSize, null));
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                double itemQty = BaseUtil.VarToFloat(dr["ItemQty"]);

                // Rows with zero quantity are left off the slip. Each remaining item prints its
                // name on one line and its figures on the next.
                if (itemQty != 0)
                {
                    Kblistxml.Add(CreatNewNode(BaseUtil.VarToStr(dr["ItemName"]), SFontSize, null));

                    double integral = BaseUtil.VarToFloat(dr["Integral"]);
                    string itemQtyString = FormatStr(itemQty == 0 ? "" : itemQty.ToString("0.###"), "left", 7);
                    // The points column is the line total, quantity times per-unit points. For
                    // example, 2 × 150 prints "300", and "0.##" drops trailing zeros.
                    string itemIntegralString = FormatStr(BaseUtil.VarToFloat(itemQty * integral).ToString("0.##"), "left", 7);
                    // Indents by charWidth minus 14 so the two fields, each formatted with width
                    // 7, sit at the right edge under the header captions.
                    string finalString = new string(' ', charWidth - 14) + itemQtyString + itemIntegralString;
                    Kblistxml.Add(CreatNewNode(finalString, SFontSize, null));
                }
            }
            Kblistxml.Add(CreatNewNode(new string('-', charWidth), SFontSize, null));
            if (User.Retail_OpenYs)
            {
                StringBuilder stringBuilder = new StringBuilder(inputCode);
                // In this mode the typed card code is printed with the four characters from index
                // 3 replaced by "****", but only when it is longer than 6 characters. For example,
                // "6228123456" becomes "622****456". Shorter codes print unmasked.
                string vipnumber = inputCode.Length > 6 ? stringBuilder.Replace(inputCode.Substring(3, 4), "****", 3, 4).ToString() : inputCode;
                Kblistxml.Add(CreatNewNode("会员卡号:" + vipnumber, SFontSize, null));
            }
            else {
                // Otherwise the member id is printed through VagueVipId, and the mobile number
                // below always goes through VagueMiddleVipId.
                Kblistxml.Add(CreatNewNode("会员卡号:" + VagueVipId(vipId), SFontSize, null));
            }
            Kblistxml.Add(CreatNewNode("手 机 号:" + VagueMiddleVipId(mobile), SFontSize, null));
            Kblistxml.Add(CreatNewNode("使用积分:" + useIntegral.ToString("0.##"), SFontSize, null));
            // Remaining points treat Integral as the balance before this exchange. For example,
            // 1000 − 300 prints "700".
            Kblistxml.Add(CreatNewNode("剩余积分:" + (Integral - useIntegral).ToString("0.##"), SFontSize, null));
            Kblistxml.Add(CreatNewNode("", SFontSize, new XAttribute("row", "br")));
            Kblistxml.Add(CreatNewNode("", SFontSize, new XAttribute("row", "br")));
            Kblistxml.Save(PrintXmlName);
        }
        /// <summary>
        /// Prints a points-to-balance transfer slip. Both the points figures and the card balance
        /// are derived from the pre-transfer values passed in.
        /// </summary>
        public void WriteVipTransfer(double InBalanceAmt, double OutIntegral, double Balance, double Integral, string vipId, string mobile)
        {
            XElement Kblistxml = new XElement("root");
            string printWdithS = string.Empty;
            string SFontSize = "8";
            printWdithS = FormatStr("积分转储单", "center");
            Kblistxml.Add(CreatNewNode(printWdithS, SFontSize, null));
            Kblistxml.Add(CreatNewNode("门  店:" + User.posBranchName, SFontSize, null));
            Kblistxml.Add(CreatNewNode("收银员:" + User.userName, SFontSize, null));
            Kblistxml.Add(CreatNewNode("日  期:" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), SFontSize, null));

            Kblistxml.Add(CreatNewNode("会员卡号:" + VagueVipId(vipId), SFontSize, null));
            Kblistxml.Add(CreatNewNode("手 机 号:" + VagueMiddleVipId(mobile), SFontSize, null));
            // The printed transfer amount is capped at the points actually held. For example,
            // Integral 80 with OutIntegral 100 prints 80.
            double ChangeIntegral = (Integral >= OutIntegral) ? OutIntegral : Integral;//转出
            Kblistxml.Add(CreatNewNode("转出积分:" + ChangeIntegral.ToString("0.##"), SFontSize, null));
            double lastIntegral = Integral - OutIntegral;
            // The remainder is rounded to two places by the two-argument VarToFloat and floored at
            // zero. In the same example, 80 − 100 = −20 prints 0.
            lastIntegral = BaseUtil.VarToFloat(lastIntegral, 2) <= 0 ? 0 : BaseUtil.VarToFloat(lastIntegral, 2);
            Kblistxml.Add(CreatNewNode("剩余积分:" + lastIntegral.ToString("0.##"), SFontSize, null));
            Kblistxml.Add(CreatNewNode("转入余额:" + InBalanceAmt.ToString("0.##"), SFontSize, null));
            // The card balance adds the credited amount to the balance passed in. For example, 50
            // + 12.5 prints "62.5".
            Kblistxml.Add(CreatNewNode("卡内余额:" + (Balance + InBalanceAmt).ToString("0.##"), SFontSize, null));
            Kblistxml.Add(CreatNewNode("", SFontSize, new XAttribute("row", "br")));
            Kblistxml.Add(CreatNewNode("", SFontSize, new XAttribute("row", "br")));
            Kblistxml.Save(PrintXmlName);
        }
        /// <summary>
        /// 挂账回款单
        /// </summary>
        public void WriteVipSettle(string vipId, string vipName, double amt1, double amt2)
        {
            // This slip and the non-business slip use font size "10" and build "ele" elements
            // directly with a font attribute. Each line passes through FormatStr first.
            XElement Kblistxml = new XElement("root");
            string printWdithS = string.Empty;
            string SFontSize = "10";
            printWdithS = FormatStr("挂账回款", "center");
            Kblistxml.Add(new XElement("ele", printWdithS, new XAttribute("font", SFontSize)));
            printWdithS = FormatStr("日  期:" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "left");
            Kblistxml.Add(new XElement("ele", printWdithS, new XAttribute("font", SFontSize)));
            printWdithS = FormatStr("门  店:" + User.posBranchName, "left");
            Kblistxml.Add(new XElement("ele", printWdithS, new XAttribute("font", SFontSize)));
            printWdithS = FormatStr("收银员:" + User.userName, "left");
            Kblistxml.Add(new XElement("ele", printWdithS, new XAttribute("font", SFontSize)));
            // The card number is printed as passed, without the masking used on the points slips.
            printWdithS = FormatStr("卡  号:" + vipId, "left");
            Kblistxml.Add(new XElement("ele", printWdithS, new XAttribute("font", SFontSize)));
            printWdithS = FormatStr("姓  名:" + vipName, "left");
            Kblistxml.Add(new XElement("ele", printWdithS, new XAttribute("font", SFontSize)));
            // Both amounts use default double formatting, so no fixed decimal places are enforced.
            printWdithS = FormatStr("本次回款:" + amt1.ToString(), "left");
            Kblistxml.Add(new XElement("ele", printWdithS, new XAttribute("font", SFontSize)));
            printWdithS = FormatStr("待回款金额:" + amt2.ToString(), "left");
            Kblistxml.Add(new XElement("ele", printWdithS, new XAttribute("font", SFontSize)));
            Kblistxml.Add(CreatNewNode("", SFontSize, new XAttribute("row", "br")));
            Kblistxml.Add(CreatNewNode("", SFontSize, new XAttribute("row", "br")));
            Kblistxml.Save(PrintXmlName);
        }
        /// <summary>
        /// 非营业收支单
        /// </summary>
        public void WriteNonBusinessPrint(JalnoVo.NonBusinessFlow model)
        {
            XElement Kblistxml = new XElement("root");
            string printWdithS = string.Empty;
            string SFontSize = "10";
            printWdithS = FormatStr("非营业收支", "center");
            Kblistxml.Add(new XElement("ele", printWdithS, new XAttribute("font", SFontSize)));
            printWdithS = FormatStr("日  期:" + model.OperDate, "left");
            Kblistxml.Add(new XElement("ele", printWdithS, new XAttribute("font", SFontSize)));
            printWdithS = FormatStr("门  店:" + User.posBranchName, "left");
            Kblistxml.Add(new XElement("ele", printWdithS, new XAttribute("font", SFontSize)));
            printWdithS = FormatStr("收银员:" + User.userName, "left");
            Kblistxml.Add(new XElement("ele", printWdithS, new XAttribute("font", SFontSize)));
            printWdithS = FormatStr("项  目:" + model.BusinessItemName, "left");
            Kblistxml.Add(new XElement("ele", printWdithS, new XAttribute("font", SFontSize)));
            // IOFlag 1 labels the amount as income. Any other value labels it as expense.
            printWdithS = FormatStr((model.IOFlag == 1 ? "收  入:" : "支  出:") + model.Amount.ToString(), "left");
            Kblistxml.Add(new XElement("ele", printWdithS, new XAttribute("font", SFontSize)));
            // The memo line is added only when a memo exists, so a slip without one is one line
            // shorter.
            if (!string.IsNullOrEmpty(model.Memo))
            {
                printWdithS = FormatStr("备  注:" + model.Memo, "left");
                Kblistxml.Add(new XElement("ele", printWdithS, new XAttribute("font", SFontSize)));
            }
            Kblistxml.Add(CreatNewNode("", SFontSize, new XAttribute("row", "br")));
            Kblistxml.Add(CreatNewNode("", SFontSize, new XAttribute("row", "br")));
            Kblistxml.Save(PrintXmlName);
        }
        /// <summary>
        /// 寄存
        /// </summary>
        public void WriteDepositC(string retailId, DataTable dt, DataTable balanceDt, string vipId)
        {
            XElement Kblistxml = new XElement("root");
            string printWdithS = string.Empty;
            string SFontSize = "8";
            // This slip starts with a blank row="br" line before the title, unlike the others.
            Kblistxml.Add(CreatNewNode("", SFontSize, new XAttribute("row", "br")));
            printWdithS = FormatStr(User.posBranchName + "寄存单", "center");
            Kblistxml.Add(CreatNewNode(printWdithS, SFontSize, null));
            Kblistxml.Add(CreatNewNode("收银员:" + User.userName, SFontSize, null));
            Kblistxml.Add(CreatNewNode("会  员:" + vipId, SFontSize, null));
            Kblistxml.Add(CreatNewNode("日  期:" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), SFontSize, null));
            Kblistxml.Add(CreatNewNode(new string('-', charWidth), SFontSize, null));
            Kblistxml.Add(CreatNewNode("", SFontSize, new XAttribute("row", "br")));
            Kblistxml.Add(CreatNewNode("本次寄存:", SFontSize, null));
            foreach (DataRow dr in dt.Rows)
            {
                // Rows with zero deposit quantity are skipped. Each item prints its name, then an
                // indented line with quantity plus unit name.
                double depositQty = BaseUtil.VarToFloat(dr["DepositQty"]);
                string unitName = dr["UnitName"].ToString();
                if (depositQty != 0)
                {
                    Kblistxml.Add(CreatNewNode(BaseUtil.VarToStr(dr["ItemName"]), SFontSize, null));

                    // Format "0" rounds the quantity to a whole number, so 1.7 prints as 2, and
                    // the unit name is appended straight after it.
                    string depositQtyString =FormatStr(depositQty == 0 ? "" : depositQty.ToString("0")+unitName, "left", 7);
                    string finalString = new string(' ', charWidth - 14) + depositQtyString;
                    Kblistxml.Add(CreatNewNode(finalString, SFontSize, null));
                }
            }
            // The balance section prints only when balanceDt has rows. Its rows still skip zero
            // quantities, so the heading can appear with no items under it.
            if (balanceDt.Rows.Count > 0)
            {
                Kblistxml.Add(CreatNewNode(new string('-', charWidth), SFontSize, null));
                Kblistxml.Add(CreatNewNode("结存:", SFontSize, null));
                foreach (DataRow dr in balanceDt.Rows)
                {
                    double depositQty = BaseUtil.VarToFloat(dr["DepositQty"]);
                    string unitName = dr["UnitName"].ToString();
                    if (depositQty != 0)
                    {
                        Kblistxml.Add(CreatNewNode(BaseUtil.VarToStr(dr["ItemName"]), SFontSize, null));

                        string depositQtyString = FormatStr(depositQty == 0 ? "" : depositQty.ToString("0") + unitName, "left", 7);
                        // Uses the same right-side indent of charWidth minus 14 as the
                        // current-deposit lines, so both sections line up.
                        string finalString = new string(' ', charWidth - 14) + depositQtyString;
                        Kblistxml.Add(CreatNewNode(finalString, SFontSize, null));
                    }
                }
            }
            Kblistxml.Add(CreatNewNode("", SFontSize, new XAttribute("row", "br")));
            Kblistxml.Add(CreatNewNode("", SFontSize, new XAttribute("row", "br")));
            Kblistxml.Save(PrintXmlName);
        }

    }
}
