/*
 * Builds XML documents that describe point-of-sale slips and writes them under the application
 * folder: test, points adjustment, card return, card opening, member recharge and sales slips.
 * Each builder creates a "root" XElement, appends one element per printed line through
 * CreatNewNode, and saves it. A "row" attribute of "br", "barcode" or "WXQRCode" marks special
 * rows. Line layout follows the paper-width setting: charWidth and PicWidth map it to a line
 * length and a picture width, and FormatStr pads or cuts text to fit. The recharge and sales flows
 * first serialize the business object to a dated file, then call the matching XmlToEntry method,
 * with sales slips laid out from the template in BufferList.PosTemplates.
 */
using DorraVik;
using BravoVo;
using BravoVo.App_Code;
using Quanerel.Core;
using VelleVel;
using JalnoVo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using PelroTor;

namespace VELTELIX.print
{
    public partial class PosPrintNew
    {
        /// <summary>
        /// 解析XML的路径(收银插的小票)
        /// </summary>
        public string PrintXmlName
        {
            get
            {
                // Resolved against the executable's folder, not the working directory. The slip
                // builders overwrite this single file, so it only ever holds the latest slip.
                return Path.Combine(Application.StartupPath, "PrintXml.xml");
            }
        }
        /// <summary>
        /// 厨房打印小票所需数据
        /// </summary>
        public string PrintXmlNameCook
        {
            get
            {
                // WriteTestPrint saves the same test document here as well as to PrintXmlName.
                return Path.Combine(Application.StartupPath, "CookPrintXml.xml");
            }
        }
        /// <summary>
        /// 称重打印机型号
        /// </summary>
        public string weightScaleType
        {
            get
            {
                // The setting read depends on isCookPrint. Once RetailEntryToXml has set that
                // flag, this returns the kitchen print-width value instead of the scale type. The
                // lookup runs on every access.
                return BufferList.GetSysSettingById(isCookPrint ? "Retail_CookCmdPrint_PrintWidth" : "Retail_WeighScale_Type").Value;
            }
        }
        /// <summary>
        /// 小票顶部自定义空行数
        /// </summary>
        /// <returns></returns>
        public int GetTxtNumTopBlank()
        {
            // An empty or whitespace-only setting gives 0 top blank lines; any other text is
            // converted by BaseUtil.VarToInt.
            string setValue = BufferList.GetSysSettingById("txtNumTopBlank").Value;
            if (!string.IsNullOrEmpty(setValue.Trim()))
            {
                return BaseUtil.VarToInt(setValue);
            }
            return 0;
        }

        public List<string> printerTitleList
        {
            get
            {
                // Collects up to three header lines from PrinterTitle1, 2 and 3, in that order,
                // skipping null or empty ones. A whitespace-only line is kept because only
                // IsNullOrEmpty is tested. The list is rebuilt on each access.
                List<string> list = new List<string>();
                string titleLine = BufferList.GetSysSettingById("PrinterTitle1").Value;
                if (!string.IsNullOrEmpty(titleLine))
                {
                    list.Add(titleLine);
                }
                titleLine = BufferList.GetSysSettingById("PrinterTitle2").Value;
                if (!string.IsNullOrEmpty(titleLine))
                {
                    list.Add(titleLine);
                }
                titleLine = BufferList.GetSysSettingById("PrinterTitle3").Value;
                if (!string.IsNullOrEmpty(titleLine))
                {
                    list.Add(titleLine);
                }
                return list;
            }
        }

        public List<string> printerFooterList
        {
            get
            {
                // Same pattern as printerTitleList for the three footer settings: 0 to 3 entries,
                // in numbering order, with empty ones dropped.
                List<string> list = new List<string>();
                string footerLine = BufferList.GetSysSettingById("PrinterFooter1").Value;
                if (!string.IsNullOrEmpty(footerLine))
                {
                    list.Add(footerLine);
                }
                footerLine = BufferList.GetSysSettingById("PrinterFooter2").Value;
                if (!string.IsNullOrEmpty(footerLine))
                {
                    list.Add(footerLine);
                }
                footerLine = BufferList.GetSysSettingById("PrinterFooter3").Value;
                if (!string.IsNullOrEmpty(footerLine))
                {
                    list.Add(footerLine);
                }
                return list;
            }
        }

        /// <summary>
        /// 小票底部自定义空行数
        /// </summary>
        /// <returns></returns>
        public int GetTxtNumDownBlank()
        {
            // Mirror of GetTxtNumTopBlank for the bottom margin. RetailXmlToEntry adds this many
            // br rows after the template's own bottom blank rows.
            string setValue = BufferList.GetSysSettingById("txtNumDownBlank").Value;
            if (!string.IsNullOrEmpty(setValue.Trim()))
            {
                return BaseUtil.VarToInt(setValue);
            }
            return 0;
        }
        /// <summary>
        /// 打印宽度
        /// </summary>
        public int panelWidth
        {
            get
            {
                // Paper width from the settings. charWidth and PicWidth switch on this value, so
                // only 56, 58, 76 and 80 are recognised and any other value falls to their
                // defaults.
                return BaseUtil.VarToInt(BufferList.GetSysSettingById("Retail_CmdPrint_PrintWidth").Value);
            }
        }
        public int charWidth
        {
            get
            {
                // Maps paper width to characters per line: 56 gives 28, 58 gives 32, 76 gives 40
                // and 80 gives 48. Any other value keeps the default of 32.
                int charWidth = 32;
                switch (panelWidth)
                {
                    case 56:
                        charWidth = 28;
                        break;
                    case 58:
                        charWidth = 32;
                        break;
                    case 76:
                        charWidth = 40;
                        break;
                    case 80:
                        charWidth = 48;
                        break;
                }
                return charWidth;
            }
        }
        public string FormatStr(string str, string align, int _charWidth = 0, bool Isbr = true)
        {
            // A positive _charWidth overrides the paper-derived line length; 0 or a negative value
            // uses charWidth.
            int leng = (_charWidth > 0 ? _charWidth : charWidth);
            int strleng = PosBaseUnit.StrLen(str);
            if (align == "center" && leng > strleng)
            {
                // For centering, an odd leftover space goes to the right. Example: width 32 and
                // text length 9 give 11 spaces before and 12 after. Lengths come from
                // PosBaseUnit.StrLen, not string.Length.
                int fuf = (leng - strleng) / 2;
                str = new string(' ', fuf) + str + new string(' ', (leng - fuf - strleng));
            }
            if (align == "right" && leng > strleng)
            {
                str = new string(' ', leng - strleng) + str;
            }
            if (align == "left" && leng > strleng)
            {
                str += new string(' ', leng - strleng);
            }
            // Text longer than the width is cut with PosBaseUnit.GetSubString. An unrecognised
            // align value skips the padding above but still reaches this cut and the fill below.
            if (leng < strleng)
            {
                str = PosBaseUnit.GetSubString(str, leng);
            }
            // Re-measured after cutting: if the cut piece is shorter than the width, trailing
            // spaces bring it back up to the width.
            strleng = PosBaseUnit.StrLen(str);
            if (strleng < leng)
            {
                str += new string(' ', leng - strleng);
            }
            // Isbr appends CRLF. Callers that build one XML element per line pass false.
            if (Isbr)
            {
                str += "\r\n";
            }
            return str;
        }

        public string FormatStrWithoutSub(string str, string align, int width = 0)
        {
            // Pads like FormatStr but never cuts: text longer than the width is returned whole. An
            // unrecognised align value returns the text unchanged, and no line break is added.
            if (width == 0) width = charWidth;
            int strleng = PosBaseUnit.StrLen(str);
            if (align == "center" && width > strleng)
            {
                int fuf = (width - strleng) / 2;
                str = new string(' ', fuf) + str + new string(' ', (width - fuf - strleng));
            }
            if (align == "right" && width > strleng)
            {
                str = new string(' ', width - strleng) + str;
            }
            if (align == "left" && width > strleng)
            {
                str += new string(' ', width - strleng);
            }
            return str;
        }

        public float PicHeight
        {
            get
            {
                // Fixed picture height of 40; only the width depends on paper size.
                return 40;
            }
        }
        public float PicWidth
        {
            get
            {
                // Picture width by paper width: 56 gives 200, 58 gives 210, 76 gives 280 and 80
                // gives 300. Any other value keeps 300.
                float picWidth = 300;
                switch (panelWidth)
                {
                    case 56:
                        picWidth = 200;
                        break;
                    case 58:
                        picWidth = 210;
                        break;
                    case 76:
                        picWidth = 280;
                        break;
                    case 80:
                        picWidth = 300;
                        break;
                }
                return picWidth;
            }
        }


        #region 生成测试打印的XML对象节点
        public void WriteTestPrint()
        {
            DateTime now = DateTime.Now;
            // A two-line slip at font size 8, saved to both the receipt file and the kitchen file.
            XElement root = new XElement("root");

            XElement xEleTitle = CreatNewNode("测试打印", "8");
            root.Add(xEleTitle);

            string printText = "Good Luck~~打印成功了！";
            XElement xEleText1 = CreatNewNode(printText, "8");
            root.Add(xEleText1);

            root.Save(PrintXmlName);
            root.Save(PrintXmlNameCook);
        }
        #endregion

        #region 积分换购
        /// <summary>
        /// Points adjustment slip: branch name centered, then date, cashier, card id, member name,
        /// the change integralSum and the available integral, then two br rows. Numbers use the
        /// default double.ToString, not fixed decimals.
        /// </summary>
        public void IntegralIncreaseOrDecreasePrint(Vip vip, double integralSum, double integral)
        {
            DateTime now = DateTime.Now;
            XElement root = new XElement("root");

            string retailTemp1 = string.Empty;
            string fontSize = "8";

            // Centered to charWidth without a line break, so the branch line fills the whole
            // width.
            retailTemp1 = FormatStr(User.posBranchName, "center", 0, false);


            XElement xEleXD = CreatNewNode(retailTemp1, fontSize);
            root.Add(xEleXD);

            XElement xEleTitle = CreatNewNode("退卡日期:" + now.ToString("yyyy-MM-dd HH:mm:ss"), fontSize);
            root.Add(xEleTitle);

            string strOperName = "收 银 员:" + User.userName;
            XElement xEleText1 = CreatNewNode(strOperName, fontSize);
            root.Add(xEleText1);

            XElement xEleText2 = CreatNewNode("卡   号:" + vip.Id, fontSize);
            root.Add(xEleText2);

            string strVipName = "姓   名:" + vip.VipName;
            XElement xEleText3 = CreatNewNode(strVipName, fontSize);
            root.Add(xEleText3);

            string strAmt = "增减积分:" + integralSum.ToString();
            XElement xEleText5 = CreatNewNode(strAmt, fontSize);
            root.Add(xEleText5);

            string strInteg = "可用积分:" + integral.ToString();
            XElement xEleText6 = CreatNewNode(strInteg, fontSize);
            root.Add(xEleText6);

            // Two empty rows tagged row="br" close the slip.
            XElement xEleBR = CreatNewNode("", fontSize, new XAttribute("row", "br"));
            root.Add(xEleBR);

            XElement xEleBR2 = CreatNewNode("", fontSize, new XAttribute("row", "br"));
            root.Add(xEleBR2);

            // Written first to the shared print file, then copied to the archive.
            root.Save(PrintXmlName);

            // The archive path is relative, so it lands under the process working directory, with
            // one folder per day. File names have one-second resolution: two slips saved in the
            // same second share a name, and the later save replaces the earlier one.
            string path = "print/IntegralIncreaseOrDecreasePrint/" + DateTime.Now.ToString("yyyyMMdd");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            root.Save(path + "/" + now.ToString("yyyyMMddHHmmss") + ".xml");
        }
        #endregion

        #region 退卡
        /// <summary>
        /// Card return slip: the same header lines as the points slip, then the refunded amount and
        /// a fixed cash payment line.
        /// </summary>
        public void returnVipPrint(Vip vip, double returnPayAmt, double returnDeposit)
        {
            DateTime now = DateTime.Now;
            XElement root = new XElement("root");

            string retailTemp1 = string.Empty;
            string fontSize = "8";

            retailTemp1 = FormatStr(User.posBranchName, "center", 0, false);


            XElement xEleXD = CreatNewNode(retailTemp1, fontSize);
            root.Add(xEleXD);

            XElement xEleTitle = CreatNewNode("退卡日期:" + now.ToString("yyyy-MM-dd HH:mm:ss"), fontSize);
            root.Add(xEleTitle);

            string strOperName = "收 银 员:" + User.userName;
            XElement xEleText1 = CreatNewNode(strOperName, fontSize);
            root.Add(xEleText1);

            XElement xEleText2 = CreatNewNode("卡   号:" + vip.Id, fontSize);
            root.Add(xEleText2);

            string strVipName = "姓   名:" + vip.VipName;
            XElement xEleText3 = CreatNewNode(strVipName, fontSize);
            root.Add(xEleText3);

            string strAmt = "退卡金额:" + returnPayAmt.ToString();
            XElement xEleText5 = CreatNewNode(strAmt, fontSize);
            root.Add(xEleText5);

            XElement xEleText6 = CreatNewNode("支付方式: 现金", fontSize);
            root.Add(xEleText6);

            // The deposit line appears only for a positive returnDeposit; zero or negative amounts
            // are left off.
            if (returnDeposit > 0)
            {
                string strAmtDeposit = "退卡押金:" + returnDeposit.ToString();
                XElement xEleText7 = CreatNewNode(strAmtDeposit, fontSize);
                root.Add(xEleText7);
            }

            XElement xEleBR = CreatNewNode("", fontSize, new XAttribute("row", "br"));
            root.Add(xEleBR);

            XElement xEleBR2 = CreatNewNode("", fontSize, new XAttribute("row", "br"));
            root.Add(xEleBR2);

            root.Save(PrintXmlName);

            // Archived per day under a relative path, named by the second like the points slip.
            string path = "print/vipreturnVip/" + DateTime.Now.ToString("yyyyMMdd");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            root.Save(path + "/" + now.ToString("yyyyMMddHHmmss") + ".xml");
        }
        #endregion

        #region 开卡
        /// <summary>
        /// 回会员开卡小票
        /// </summary>
        public void VipCardOpenEntryToXml(CybeLix.VipMEntity vipEntity, CybeLix.VipOpenCardGift ovcres, bool IsFirstBuyFlag = true)
        {
            // Decides whether the member name goes through HideVipName when IsFirstBuyFlag is
            // false. Read once per call.
            string xiaopStr = BufferList.GetSysSettingById("Retail_Print_VipName").Value;

            DateTime now = DateTime.Now;
            DateTime now2 = DateTime.Now;
            XElement root = new XElement("root");
            string retailTemp1 = string.Empty;
            string fontSize = "8";

            retailTemp1 = FormatStr(User.posBranchName, "center", 0, false);


            XElement xEleXD = CreatNewNode(retailTemp1, fontSize);
            root.Add(xEleXD);

            XElement xEleTitle = CreatNewNode("日    期:" + now.ToString("yyyy-MM-dd HH:mm:ss"), fontSize);
            root.Add(xEleTitle);

            string strOperName = "收 银 员:" + User.userName;
            XElement xEleText1 = CreatNewNode(strOperName, fontSize);
            root.Add(xEleText1);

            // The card id is printed through VagueVipId rather than raw.
            XElement xEleText2 = CreatNewNode("卡    号:" + VagueVipId(vipEntity.Id), fontSize);
            root.Add(xEleText2);

            // With IsFirstBuyFlag true (the default), HideVipName is always applied. With false,
            // it is applied only when Retail_Print_VipName is "1"; otherwise the plain name
            // prints.
            if (!IsFirstBuyFlag)
            {
                if (xiaopStr == "1")
                {
                    string strVipName = "姓    名:" + HideVipName(vipEntity.Name);
                    XElement xEleText3 = CreatNewNode(strVipName, fontSize);
                    root.Add(xEleText3);
                }
                else
                {
                    string strVipName = "姓    名:" + vipEntity.Name;
                    XElement xEleText3 = CreatNewNode(strVipName, fontSize);
                    root.Add(xEleText3);
                }
            }
            else
            {
                string strVipName = "姓    名:" + HideVipName(vipEntity.Name);
                XElement xEleText3 = CreatNewNode(strVipName, fontSize);
                root.Add(xEleText3);
            }

            // The membership fee line prints vipEntity.Deposit, while the deposit line above
            // prints CashPledge.
            string strMeberFee = "会    费";

            XElement xEleText4 = CreatNewNode("押    金:" + vipEntity.CashPledge.ToString(), fontSize);
            root.Add(xEleText4);

            string strAmt = strMeberFee + ":" + vipEntity.Deposit.ToString();
            XElement xEleText5 = CreatNewNode(strAmt, fontSize);
            root.Add(xEleText5);

            string strMeberCatgory = "会员类别:" + vipEntity.VipClsName;
            XElement xEleText6 = CreatNewNode(strMeberCatgory, fontSize);
            root.Add(xEleText6);

            // EndDate goes through BaseUtil.VarToDate and prints as a date only, as yyyy-MM-dd.
            string strValidDate = "有效期至:" + BaseUtil.VarToDate(vipEntity.EndDate).ToString("yyyy-MM-dd");
            XElement xEleText7 = CreatNewNode(strValidDate, fontSize);
            root.Add(xEleText7);

            XElement xEleBR = CreatNewNode("", fontSize, new XAttribute("row", "br"));
            root.Add(xEleBR);
            // The gift block appears only when OpenCardGiftFlag is "1". The money, points and
            // ticket parts each need their own flag equal to "1", so any mix of them can appear.
            if (ovcres.OpenCardGiftFlag == "1")
            {
                if (ovcres.OpenCardMoneyFlag == "1")
                {
                    string strGiftJiner = "开卡赠送金额：" + ovcres.OpenCardPresentMoney.ToString() + " 余额：" + ovcres.Balance.ToString();
                    XElement xEleText8 = CreatNewNode(strGiftJiner, fontSize);
                    root.Add(xEleText8);
                }
                if (ovcres.OpenCardIntegralFlag == "1")
                {
                    string strGiftIntegral = "开卡赠送积分：" + ovcres.OpenCardPresentIntegral.ToString() + " 可用积分：" + ovcres.Integral.ToString();
                    XElement xEleText9 = CreatNewNode(strGiftIntegral, fontSize);
                    root.Add(xEleText9);
                }
                if (ovcres.OpenCardTicketFlag == "1")
                {
                    XElement xEleText10 = CreatNewNode("开卡赠券：", fontSize);
                    root.Add(xEleText10);

                    // Tickets with an empty GiftTicketId are skipped. Each kept ticket prints a
                    // dashed rule of charWidth, a line of charWidth spaces, the ticket id as a
                    // barcode row and, when present, its memo.
                    foreach (CybeLix.OpenCardGift ogift in ovcres.OpenCardGiftList)
                    {
                        if (!string.IsNullOrEmpty(ogift.GiftTicketId))
                        {
                            XElement xEleTempLine = CreatNewNode(new string('-', charWidth), fontSize);
                            root.Add(xEleTempLine);

                            XElement xEleTempEmpty = CreatNewNode(new string(' ', charWidth), fontSize);
                            root.Add(xEleTempEmpty);

                            XElement xEleText11 = CreatNewNode(ogift.GiftTicketId, fontSize, new XAttribute("row", "barcode"));
                            root.Add(xEleText11);

                            if (!string.IsNullOrEmpty(ogift.Memo))
                            {
                                XElement xEleText12 = CreatNewNode(ogift.Memo, fontSize);
                                root.Add(xEleText12);
                            }

                        }
                    }
                }

                // xEleBR above separates the card details from the gift block. With xEleBR1 below,
                // the slip ends with two br rows whether or not gifts were printed.
                XElement xEleBR2 = CreatNewNode("", fontSize, new XAttribute("row", "br"));
                root.Add(xEleBR2);
            }


            XElement xEleBR1 = CreatNewNode("", fontSize, new XAttribute("row", "br"));
            root.Add(xEleBR1);

            root.Save(PrintXmlName);

            //POS打印 保存回会员开卡小票
            string path = "print/vipopenVip/" + DateTime.Now.ToString("yyyyMMdd");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // The file name uses now2, while the folder uses a fresh DateTime.Now; both paths are
            // relative to the working directory.
            root.Save(path + "/" + now2.ToString("yyyyMMddHHmmss") + ".xml");
        }
        #endregion

        #region 会员充值
        public void VipCardDepositEntryToXml(Vip Vip, VipRecharge Recharge, List<RetailPay> payList, List<RechargeSchemeManage> rechargeSchemelist, List<CybeLix.VipConsumeItemEntity> vipConsumeItemList, bool isReturnDeposit, List<PrintGiftInfo> PrintGift)
        {
            // The payment list and member are attached to Recharge before it is serialized. The
            // saved file therefore carries them, and the print call below reads them back from
            // Recharge.
            Recharge.retailPay = payList;
            Recharge.vip = Vip;

            // For flag "1" and "2" cards, each recharge scheme becomes lines in
            // Vip.PrintProjectInfo, which VipCardDepositXmlToEntry prints in its last branch.
            if (Vip.VipClsCardFlag == "1" || Vip.VipClsCardFlag == "2")  //卡类型是折扣卡
            {
                List<RechargeSchemeManage> newrechargeSchemelist = new List<RechargeSchemeManage>();
                foreach (var ele in rechargeSchemelist)
                {
                    string temp = ele.ItemName;
                    string tempDate;
                    int tempNum;
                    DateTime tempDateTime = DateTime.Now;
                    // The default expiry is today plus ele.Validate months, formatted as
                    // yyyy-MM-dd.
                    tempDateTime = tempDateTime.AddMonths(BaseUtil.VarToInt(ele.Validate));
                    tempDate = tempDateTime.ToString("yyyy-MM-dd");
                    // The sign follows the direction, whatever sign UseCounter had. Example:
                    // UseCounter 10 gives 10 on a recharge and -10 when isReturnDeposit is true.
                    tempNum = isReturnDeposit ? Math.Abs(ele.UseCounter) * -1 : Math.Abs(ele.UseCounter);
                    if (vipConsumeItemList != null && vipConsumeItemList.Count() > 0)
                    {
                        // Matched on trimmed ItemId; only the first matching consume item is used.
                        var vipvals = vipConsumeItemList.Where(a => a.ItemId.Trim() == ele.ItemId.Trim());
                        if (vipvals != null && vipvals.Count() > 0)//判断充值档案里是不是存在当前项目
                        {
                            // If the member already holds this item, the later of the stored end
                            // date and the new one is kept. The remaining count becomes the stored
                            // count plus the scheme count, which is negative when a deposit is returned.
                            tempDateTime = BaseUtil.VarToDate(vipvals.First().EndDate) > BaseUtil.VarToDate(tempDate) ? BaseUtil.VarToDate(vipvals.First().EndDate) : BaseUtil.VarToDate(tempDate);
                            // The chosen date is formatted with the default DateTime.ToString,
                            // which includes the time, while unmatched items keep yyyy-MM-dd.
                            tempDate = tempDateTime.ToString();
                            // Example: a stored RemainCounter of 15 plus a returned scheme of -10
                            // prints 5.
                            tempNum = BaseUtil.VarToInt(vipvals.First().RemainCounter) + tempNum;
                        }
                    }
                    // A new scheme object holds only the name, end date and count. The caller's
                    // rechargeSchemelist is left as is, and that original list is what gets passed
                    // to the print step.
                    newrechargeSchemelist.Add(new RechargeSchemeManage() { ItemName = temp, EndDate = tempDate, UseCounter = tempNum });
                }
                foreach (var newrechargeScheme in newrechargeSchemelist)
                {
                    // Flag "1" prints the name and expiry; flag "2" adds a remaining-count line
                    // between them. Lines are appended to the existing PrintProjectInfo, so two
                    // calls with the same Vip repeat them.
                    if (Vip.VipClsCardFlag == "1")
                    {
                        Vip.PrintProjectInfo.Add(newrechargeScheme.ItemName);
                        Vip.PrintProjectInfo.Add("有效期：" + newrechargeScheme.EndDate);
                    }
                    if (Vip.VipClsCardFlag == "2")
                    {
                        Vip.PrintProjectInfo.Add(newrechargeScheme.ItemName);
                        Vip.PrintProjectInfo.Add("剩余次数：" + newrechargeScheme.UseCounter + "次");
                        Vip.PrintProjectInfo.Add("有效期：" + newrechargeScheme.EndDate);
                    }
                }

            }

            //数据持久化保存
            DateTime now = Convert.ToDateTime(Recharge.OperDate);
            // The folder is keyed by the recharge's OperDate, not today, under the executable
            // folder. Convert.ToDateTime above throws if OperDate cannot be parsed.
            string path = Application.StartupPath + "/print/vipDeposit/Recharge" + now.ToString("yyyyMMdd");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            string str = XmlUtil.Serializer(typeof(VipRecharge), Recharge);
            // One file per recharge Id; saving the same Id again replaces it.
            System.IO.File.WriteAllText(path + "/" + Recharge.Id + ".xml", str);

            //数据持久化保存完之后,接着生成小票所需的XML对象
            VipCardDepositXmlToEntry(Recharge.vip, Recharge, Recharge.retailPay, false, isReturnDeposit, rechargeSchemelist, PrintGift);
        }

        /// <summary>
        /// Lays out the recharge slip from a VipRecharge and writes only PrintXmlName, with no
        /// archive copy. With isRepeatPrint, the header carries a reprint marker. isReturnDeposit
        /// flips the sign of scheme points.
        /// </summary>
        public void VipCardDepositXmlToEntry(Vip Vip, VipRecharge Recharge, List<RetailPay> payList, bool isRepeatPrint = false, bool isReturnDeposit = false, List<RechargeSchemeManage> rechargeSchemelist = null, List<PrintGiftInfo> PrintGift = null)
        {
            XElement root = new XElement("root");    //单个XML的根节点
            // Reprint header: the branch name, then in parentheses the localized reprint word from
            // lang.GetData followed by the fixed text.
            string retailTemp1 = isRepeatPrint ? User.posBranchName + "(" + lang.GetData("chongdayin", "重打印") + "重打印)" : User.posBranchName;//校区名
            string retailTemp1_one = string.Empty;
            // Font size 10 here, larger than the 8 used by the other slips.
            string fontSize = "10";

            retailTemp1_one = FormatStr(retailTemp1, "center", 0, false);

            XElement xEle = CreatNewNode(retailTemp1_one, fontSize);
            root.Add(xEle);


            XElement xEleXD = CreatNewNode("充值日期:" + Recharge.OperDate, fontSize);
            root.Add(xEleXD);

            string opername = "";
            OperatorBLL operBLL = new OperatorBLL();
            // The cashier name comes from the operator record for Recharge.OperId. When none is
            // found, the current user's name is printed instead.
            var operModel = operBLL.Load(Recharge.OperId);
            if (operModel != null)
            {
                opername = operModel.Name;
            }
            else
            {
                opername = User.userName;
            }
            string strOperName = "收 银 员:" + opername;
            XElement xEleText1 = CreatNewNode(strOperName, fontSize);
            root.Add(xEleText1);


            XElement xEleText2 = CreatNewNode("卡号:" + VagueVipId(Vip.Id), fontSize);
            root.Add(xEleText2);

            XElement xEleText3 = CreatNewNode("姓名:" + HideVipName(Vip.VipName), fontSize);
            root.Add(xEleText3);

            // Amounts use "f2", two decimals: 100 prints as 100.00.
            string strAmt = "充值金额:" + Recharge.PayAmt.ToString("f2");
            XElement xEleText4 = CreatNewNode(strAmt, fontSize);
            root.Add(xEleText4);

            // Branch order: Retail_OpenYs takes precedence over the card flag. Otherwise flag "0"
            // cards get the balance and scheme gifts, and any other flag prints the
            // PrintProjectInfo block.
            if (User.Retail_OpenYs)
            {
                string strAmtSend = "赠送金额:" + Recharge.PresentAmt.ToString("f2");
                XElement xEleText5 = CreatNewNode(strAmtSend, fontSize);
                root.Add(xEleText5);

                // The balance is Vip.Balance plus Recharge.Amount; for example, 50 and 120 print
                // 170.00.
                string strBalance = "卡内余额:" + (Vip.Balance + Recharge.Amount).ToString("f2");
                XElement xEleText6 = CreatNewNode(strBalance, fontSize);
                root.Add(xEleText6);
            }
            else if (Vip.VipClsCardFlag == "0") //充值卡
            {
                string strAmtSend = "赠送金额:" + Recharge.PresentAmt.ToString("f2");
                XElement xEleText5 = CreatNewNode(strAmtSend, fontSize);
                root.Add(xEleText5);

                string strBalance = "卡内余额:" + (Vip.Balance + Recharge.Amount).ToString("f2");
                XElement xEleText6 = CreatNewNode(strBalance, fontSize);
                root.Add(xEleText6);

                if (rechargeSchemelist != null && rechargeSchemelist.Count > 0)
                {
                    // Only the first scheme in the list decides the gift type.
                    RechargeSchemeManage rechargeSchemeModel = rechargeSchemelist[0];
                    if (rechargeSchemeModel.PresentType == "2")  //按积分赠送
                    {
                        // Points are plus or minus |PresentIntegral|. With 50 points and
                        // Vip.Integral 200, a recharge prints 50.00 and 250.00, and a returned
                        // deposit prints -50.00 and 150.00.
                        double presentIntegral = (isReturnDeposit ? -1 : 1) * Math.Abs(BaseUtil.VarToFloat(rechargeSchemeModel.PresentIntegral));
                        string strAmtSend2 = "赠送积分:" + presentIntegral.ToString("f2");
                        XElement xEleText7 = CreatNewNode(strAmtSend2, fontSize);
                        root.Add(xEleText7);

                        string strBalance2 = "卡内积分:" + (Vip.Integral + presentIntegral).ToString("f2");
                        XElement xEleText8 = CreatNewNode(strBalance2, fontSize);
                        root.Add(xEleText8);
                    }
                    else if (rechargeSchemeModel.PresentType == "1" && BufferList.GetSysSettingById("Retail_Print_GiftCertificate").Value == "1" && PrintGift != null)//充值赠券打印(转换为新模版打印)
                    {
                        // Ticket gifts print only when PresentType is "1", the
                        // Retail_Print_GiftCertificate setting is "1" and PrintGift is not null.
                        // Entries without a GiftTicketId are skipped.
                        XElement remarkTitle1 = CreatNewNode("套餐赠劵：", fontSize);
                        root.Add(remarkTitle1);

                        XElement xEleTempLine = CreatNewNode(new string('-', charWidth), fontSize);
                        root.Add(xEleTempLine);

                        foreach (PrintGiftInfo rowText in PrintGift)
                        {
                            if (!string.IsNullOrEmpty(rowText.GiftTicketId))
                            {
                                // The activity, item, validity and condition texts go through
                                // StrToRowLine at charWidth, left aligned, before the ticket
                                // barcode row.
                                StrToRowLine(rowText.ActivityName, charWidth, "left", fontSize, root);
                                StrToRowLine(rowText.ItemName, charWidth, "left", fontSize, root);//添加返回行
                                StrToRowLine(rowText.ValidDays, charWidth, "left", fontSize, root);//添加返回行
                                StrToRowLine(rowText.Conditions, charWidth, "left", fontSize, root);//添加返回行

                                XElement xEleText11 = CreatNewNode(rowText.GiftTicketId, fontSize, new XAttribute("row", "barcode"));
                                root.Add(xEleText11);
                                if (!string.IsNullOrEmpty(rowText.Memo))
                                {
                                    XElement xEleText12 = CreatNewNode(rowText.Memo, fontSize);
                                    root.Add(xEleText12);
                                }
                            }
                        }
                    }
                }
            }
            else  //卡类型折扣卡
            {
                // Prints the lines built in VipCardDepositEntryToXml between two dashed rules; a
                // null or empty list prints nothing.
                if (Vip.PrintProjectInfo != null && Vip.PrintProjectInfo.Count > 0)
                {
                    XElement remarkTitle1 = CreatNewNode(new string('-', charWidth), fontSize);
                    root.Add(remarkTitle1);

                    foreach (var remark in Vip.PrintProjectInfo)
                    {
                        XElement remarkTitle2 = CreatNewNode(remark, fontSize);
                        root.Add(remarkTitle2);
                    }

                    XElement remarkTitle3 = CreatNewNode(new string('-', charWidth), fontSize);
                    root.Add(remarkTitle3);
                }
            }


            XElement xEleBR1 = CreatNewNode("付款信息", fontSize);
            root.Add(xEleBR1);
            // One line per payment. SellWay "D" rows print as change. The others print the payment
            // name, looked up through PaymentBLL.Select separately for each row.
            foreach (RetailPay pay in payList)
            {
                string strPayAmtStr = "";
                if (pay.SellWay == "D")
                { strPayAmtStr = "找零:" + pay.PayAmt.ToString("f2"); }
                else
                { strPayAmtStr = new DorraVik.PaymentBLL().Select(pay.PayWay).Name + ":" + pay.PayAmt.ToString("f2"); }

                XElement xEleTextPay = CreatNewNode(strPayAmtStr, fontSize);
                root.Add(xEleTextPay);
            }
            //公司二维码
            if (!string.IsNullOrEmpty(Recharge.OnlineRechargeSchemeId) && !string.IsNullOrEmpty(Recharge.PicCode64))
            {
                // A QR row is added only when both OnlineRechargeSchemeId and PicCode64 are set;
                // PicCode64 becomes the element text, tagged row="WXQRCode".
                XElement xEleText12 = CreatNewNode(Recharge.PicCode64, fontSize, new XAttribute("row", "WXQRCode"));
                root.Add(xEleText12);

                string strqrcode = FormatStr("注意：扫码关注即可领劵！", "center", 0, false);
                XElement xEle3qrcode = CreatNewNode(strqrcode, fontSize);
                root.Add(xEle3qrcode);
            }

            XElement xEleBR = CreatNewNode("", fontSize, new XAttribute("row", "br"));
            root.Add(xEleBR);
            XElement xEleBR2 = CreatNewNode("", fontSize, new XAttribute("row", "br"));
            root.Add(xEleBR2);
            // Only PrintXmlName is written; the recharge data itself was saved by
            // VipCardDepositEntryToXml.
            root.Save(PrintXmlName);
        }
        #endregion

        #region 生成POS收银小票的XML对象节点（老接口放弃使用, 采用新接口RetailXmlToEntry）

        /// <summary>
        /// POS打印 保存小票
        /// </summary>
        public void RetailEntryToXml(Retail PosRetail, Vip vip, double printIntegral = 0)//产生当天小票文件到List集合
        {
            // printIntegral and vip are stored on the Retail before it is serialized, so the saved
            // file includes them.
            PosRetail.printIntegral = printIntegral;
            PosRetail.vip = vip;
            //数据持久化保存
            DateTime now = Convert.ToDateTime(PosRetail.OperDate);
            // Saved under the executable folder, in one folder per OperDate day and one file per
            // Retail Id.
            string path = Application.StartupPath + "/print/Retail/Retail" + now.ToString("yyyyMMdd");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            string str = XmlUtil.Serializer(typeof(Retail), PosRetail);
            System.IO.File.WriteAllText(path + "/" + PosRetail.Id + ".xml", str);

            //先生成收银小票, 并且转成对象数据, 再做解析转成XML对象
            RetailXmlToEntry(PosRetail, vip);

            //数据持久化保存完之后,接着生成小票所需的XML对象
            string cookPrintTypeValue = BufferList.GetSysSettingById("CookPrintType").Value;
            // Kitchen slips are built only when CookPrintType is neither "无" nor empty.
            // CookXmlToEntry runs once per entry and its return values are summed. Any positive
            // total sets isCookPrint, and this method never sets it back to false.
            if (cookPrintTypeValue != "无" && cookPrintTypeValue != "")
            {
                int cookLineCount = 0;
                for (int i = 0; i < PosRetail.RetailEntryList.Count; i++)
                {
                    cookLineCount += CookXmlToEntry(PosRetail.RetailEntryList[i], PosRetail.OperDate, vip, false);//保存点菜小票到指定文件夹（同时返回可打印明细条数）
                }

                if (cookLineCount > 0)
                    isCookPrint = true;
            }
        }

        /// <summary>
        /// Lays out template header rows into newXml. Nodes that share a row id are joined on one
        /// line, and each joined line is then split into charWidth pieces, one element per piece.
        /// </summary>
        private void CreateTopTextXml(XElement newXml, XmlNodeList topTextList, string branchStr = "", bool isRepeatPrint = false)
        {
            List<RetailPrintInfo> rowList = new List<RetailPrintInfo>();
            RetailPrintInfo rowTxt = null;
            string rowStr = "";
            string oldRowId = "-1";

            List<XmlNode> topList = topTextList.Cast<XmlNode>().ToList();
            // Rows are sorted by number only when no node has row 0; if any node has row 0,
            // document order is kept. Convert.ToInt32 throws on non-numeric row text.
            if (!topList.Any(a => BaseUtil.VarToInt(a.SelectSingleNode("row").InnerText) == 0))
            {
                topList = topList.OrderBy(a => Convert.ToInt32(a.SelectSingleNode("row").InnerText)).ToList();
            }
            if (isRepeatPrint)
            {
                string fontSize = "8";
                newXml.Add(CreatNewNode(FormatStr("（" + lang.GetData("chongdayin", "重打印") + "重打印）", "center", 0, false), fontSize));
            }

            foreach (XmlNode xml_text in topList)
            {
                string rowId = xml_text.SelectSingleNode("row").InnerText;  //行
                string rowFont = xml_text.SelectSingleNode("font").InnerText;  //字体
                string rowName = xml_text.SelectSingleNode("name").InnerText;  //列名称
                string rowValign = xml_text.SelectSingleNode("valign").InnerText; //排列方向 L C R
                string rowValue = xml_text.SelectSingleNode("value").InnerText;  //值
                int rowWidth = Convert.ToInt32(xml_text.SelectSingleNode("width").InnerText);  //宽度

                #region 顶部添加分隔线
                // A value containing SplitLine adds a dashed rule of charWidth and skips the rest
                // of that node.
                if (rowValue.Contains("SplitLine"))
                {
                    newXml.Add(CreatNewNode(new string('-', charWidth), rowFont));
                    continue;
                }
                #endregion
                // A new output row starts when the row id changes or is "0", so "0" nodes are
                // never merged. A row's font comes from its first node.
                if (oldRowId != rowId || rowId == "0")
                {
                    rowTxt = new RetailPrintInfo(){ RowId = rowId, RowFont = rowFont, RowStr = string.Empty };
                    rowList.Add(rowTxt);
                    rowStr = string.Empty;
                    oldRowId = rowId;
                }
                // The [机构] column prints branchStr, cut into pieces of rowWidth, each padded with
                // the node's alignment. Any other column prints its name at rowWidth, cut if
                // longer.
                if (rowName == "[机构]")
                {
                    int i = 0;
                    while (i < branchStr.Length)
                    {
                        int msgLen = 0;
                        string subStr = PosBaseUnit.GetSubString(branchStr.Substring(i), rowWidth, out msgLen);
                        i += msgLen;
                        if (subStr.Length > 0)
                            rowStr += this.FormatStr(subStr, rowValign, rowWidth, false);
                    }
                }
                else
                {
                    rowStr += FormatStr(rowName, rowValign, rowWidth, false);
                }
                // After every column, the accumulated text is written back into the current row
                // object.
                if (rowTxt != null)
                {
                    rowTxt.RowStr = rowStr;
                }
            }
            // Example with charWidth 32: columns of 24 and 24 measure 48 and print as a 32-wide
            // line followed by a 16-wide line.
            foreach (var rowText in rowList)
            {
                string wordStr = rowText.RowStr;
                int pos = 0;
                while (pos < wordStr.Length)
                {
                    int msgLen = 0;
                    string subStr = PosBaseUnit.GetSubString(wordStr.Substring(pos), charWidth, out msgLen);
                    pos += msgLen;

                    if (subStr.Length > 0)
                        newXml.Add(CreatNewNode(subStr, rowText.RowFont));
                }
            }
        }
        #endregion



        #region 根据XML模板格式生成小票报文

        /// <summary>
        /// 新方法Xml模板生成小票(利用动态生成列格式的XML模板文件, 动态生成小票)
        /// </summary>
        /// <param name="PosRetail"></param>
        /// <param name="vip"></param>
        public void RetailXmlToEntry(Retail PosRetail, Vip vip, bool isCookPrintflag = false, bool isRepeatPrint = false)
        {
            // A missing template, or one with empty XML, returns before anything is written,
            // leaving the previous PrintXml.xml in place.
            string fontSize = "8";
            POSTemplate tmpl = BufferList.PosTemplates;
            if (tmpl == null || string.IsNullOrEmpty(tmpl.XML))
                return;

            XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(tmpl.XML);

            // The root is tagged new="yes", unlike the plain roots of the other slips.
            XElement newXml = new XElement("root", new XAttribute("new", "yes"));

            //调顶部小票明细的绘制(形参依次表示: 模板对象, 小票明细对象, 收银端小票打印的XML对象节点, 是否重打印)
            NewCreateTopTextXml(doc, PosRetail, newXml, isRepeatPrint);

            /*中间商品部分*/
            double normalTotalAmt = CreateSalesTextXml(doc, PosRetail, newXml);
            // The total returned by CreateSalesTextXml is passed to CreatePayTextXml. This dashed
            // rule sits between the goods section and the totals.
            newXml.Add(CreatNewNode(new string('-', charWidth), "8"));

            /*底部合计部分*/
            CreatePayTextXml(doc, PosRetail, vip, normalTotalAmt, newXml);

            /*底部推荐菜*/
            CreateRecommendListXml(PosRetail, newXml);

            /*底部会员信息*/
            CreatePrintProjectInfoXml(vip, newXml);

            /*底部自定义部分*/
            CreateBottomTextXml(doc, PosRetail, newXml);

            // Sections are appended in a fixed order: header, goods, totals, recommendations,
            // member project lines, custom bottom text, then the QR code.
            CreateQRCodeXml(PosRetail, newXml);

            XmlNodeList Xml_bottoms = doc.DocumentElement.GetElementsByTagName("bottom");
            // The template must contain a bottom node named 下空行, or First throws. Its value gives
            // the number of br rows. An empty value uses the count of such nodes instead.
            var valueString = Xml_bottoms.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "下空行").First().SelectSingleNode("value").InnerText;
            int lineNum = BaseUtil.VarToInt(valueString);
            if (string.IsNullOrEmpty(valueString))
            {
                lineNum = Xml_bottoms.Cast<XmlNode>().Where(a => a.SelectSingleNode("name").InnerText == "下空行").Count();
            }
            for (int i = 0; i < lineNum; i++)
            {
                newXml.Add(CreatNewNode("", fontSize, new XAttribute("row", "br")));
            }

            //小票底部空行，按设置增加
            int numBottom = GetTxtNumDownBlank();
            // Extra bottom margin from the txtNumDownBlank setting, added after the template's own
            // blank rows.
            for (int i = 0; i < numBottom; i++)
            {
                newXml.Add(CreatNewNode("", fontSize, new XAttribute("row", "br")));
            }
            //文件保存
            newXml.Save(PrintXmlName);
        }

        #region 二次重构小票(将模板转换为XML对象集合)
        /// <summary>
        /// 新方法Xml模板生成小票的顶部信息
        /// </summary>
        private void NewCreateTopTextXml(XmlDocument doc, Retail PosRetail, XElement newXml, bool isRepeatPrint)
        {
            // The reprint marker here uses ASCII parentheses, while CreateTopTextXml uses
            // full-width ones.
            if (isRepeatPrint)
            {
                newXml.Add(CreatNewNode(FormatStr("(" + lang.GetData("chongdayin", "重打印") + "重打印)", "center", 0, false), "8"));
            }

            XmlNodeList Xml_Elements_top_text = doc.DocumentElement.GetElementsByTagName("top_text");
            // top_text nodes are laid out before top_data nodes, both through ConvertTopData
            // against the same Retail.
            ConvertTopData(Xml_Elements_top_text, PosRetail, newXml);

            XmlNodeList Xml_Elements_top_data = doc.DocumentElement.GetElementsByTagName("top_data");
            ConvertTopData(Xml_Elements_top_data, PosRetail, newXml);
        }
        #endregion ---

        #endregion -根据XML模板格式生成小票报文
    }
}
