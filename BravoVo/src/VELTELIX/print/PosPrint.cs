/*
 * Builds receipt layouts as XElement trees and saves each one over PrintXml.xml in the
 * application's startup directory, so only the latest receipt stays at that fixed path. Several
 * builders also keep a dated copy under a relative print/ subfolder. Every row goes through
 * CreatNewNode with a padding value. Header lines are centered by FormatStr, whose width comes
 * from charWidth, which maps the Retail_CmdPrint_PrintWidth setting. Recharge printing runs in two
 * steps: VipCardDepositEntryToXml fills Vip.PrintProjectInfo and writes a serialized copy of the
 * recharge, then calls VipCardDepositXmlToEntry, which reprints can also call directly.
 */
using System;
using Quanerel.Core;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BravoVo.App_Code;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using JalnoVo;
using System.IO;
using CybeLix;
using DorraVik;
using BravoVo;
using PelroTor;

namespace VELTELIX.print
{
    public partial class PosPrint
    {
        /// <summary>
        /// Imports the Win32 GDI GetDeviceCaps function, which returns the device capability
        /// selected by Index for the device context hdc.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
        private static extern int GetDeviceCaps(IntPtr hdc, int Index);

        /// <summary>
        /// Fixed output path that every receipt builder here overwrites. Writing a new receipt
        /// replaces the previous one rather than queueing it.
        /// </summary>
        public string PrintXmlName
        {
            get { return Path.Combine(System.Windows.Forms.Application.StartupPath, "PrintXml.xml"); }
        }

        /// <summary>
        /// Second fixed output path; of the methods shown, only WriteTestPrint writes to it,
        /// alongside PrintXmlName.
        /// </summary>
        public string PrintXmlNameCook
        {
            get { return Path.Combine(System.Windows.Forms.Application.StartupPath, "CookPrintXml.xml"); }
        }

        #region 2016.09.14新增积分转储单
        /// <summary>
        /// Single-record points transfer slip: a centered title, store, cashier and timestamp, then
        /// the card id masked by VagueVipId, the name masked by HideVipName, and the four amounts
        /// in default double formatting. It ends with two empty row=br nodes.
        /// </summary>
        public void IntegralToBalancePrint(string vipId, string vipName, double integralOut, double integralLeft, double amtIn, double vipAmt)
        {
            DateTime dt = DateTime.Now;
            XElement root = new XElement("root");
            StringBuilder titile = new StringBuilder();
            string rowPadRight = "8";

            // FormatStr is called with Isbr false, so the centered title carries padding spaces
            // but no trailing CRLF inside the node text.
            titile = new StringBuilder(FormatStr("积分转储单", "center", 0, false));
            root.Add(CreatNewNode(titile.ToString(), rowPadRight));
            root.Add(CreatNewNode("门店：" + User.posBranchName, rowPadRight));
            root.Add(CreatNewNode("收银员：" + User.userName, rowPadRight));
            root.Add(CreatNewNode("日期：" + dt.ToString("yyyy-MM-dd HH:mm:ss"), rowPadRight));

            root.Add(CreatNewNode("会员卡号：" + VagueVipId(vipId), rowPadRight));
            root.Add(CreatNewNode("会员姓名：" + this.HideVipName(vipName), rowPadRight));
            root.Add(CreatNewNode("转出积分：" + integralOut.ToString(), rowPadRight));
            root.Add(CreatNewNode("剩余积分：" + integralLeft.ToString(), rowPadRight));
            root.Add(CreatNewNode("转入余额：" + amtIn.ToString(), rowPadRight));
            root.Add(CreatNewNode("卡总余额：" + vipAmt.ToString(), rowPadRight));

            root.Add(CreatNewNode("", rowPadRight, new XAttribute("row", "br")));
            root.Add(CreatNewNode("", rowPadRight, new XAttribute("row", "br")));

            root.Save(PrintXmlName);
        }



        /// <summary>
        /// 积分转储单—集合
        /// </summary>
        /// <param name="lis">会员Id、会员名称、转出积分、剩余积分、转入余额、会员余额</param>
        public void IntegralToBalancePrint(List<Tuple<string,string,double,double,double,double>> lis)
        {
            // Same layout as the single-record overload, except the store, cashier and date header
            // is written once and each tuple adds its own six-line block.
            DateTime dt = DateTime.Now;
            XElement root = new XElement("root");
            StringBuilder titile = new StringBuilder();
            string rowPadRight = "8";

            titile = new StringBuilder(FormatStr("积分转储单", "center", 0, false));
            root.Add(CreatNewNode(titile.ToString(), rowPadRight));
            root.Add(CreatNewNode("门店：" + User.posBranchName, rowPadRight));
            root.Add(CreatNewNode("收银员：" + User.userName, rowPadRight));
            root.Add(CreatNewNode("日期：" + dt.ToString("yyyy-MM-dd HH:mm:ss"), rowPadRight));

            // A null or empty list still saves a receipt with only the header, which replaces
            // whatever PrintXmlName held before.
            if (lis != null && lis.Any())
            {
                foreach (var item in lis)
                {
                    string vipId = item.Item1, vipName = item.Item2;
                    double integralOut = item.Item3, integralLeft = item.Item4, amtIn = item.Item5, vipAmt = item.Item6;
                    root.Add(CreatNewNode("会员卡号：" + VagueVipId(vipId), rowPadRight));
                    root.Add(CreatNewNode("会员姓名：" + this.HideVipName(vipName), rowPadRight));
                    root.Add(CreatNewNode("转出积分：" + integralOut.ToString(), rowPadRight));
                    root.Add(CreatNewNode("剩余积分：" + integralLeft.ToString(), rowPadRight));
                    root.Add(CreatNewNode("转入余额：" + amtIn.ToString(), rowPadRight));
                    root.Add(CreatNewNode("卡总余额：" + vipAmt.ToString(), rowPadRight));
                    // Each record ends with two br rows, so consecutive records on one slip are
                    // separated by the same gap that ends a single-record slip.
                    root.Add(CreatNewNode("", rowPadRight, new XAttribute("row", "br")));
                    root.Add(CreatNewNode("", rowPadRight, new XAttribute("row", "br")));
                } 
            }

            root.Save(PrintXmlName);
        }
        #endregion
        /// <summary>
        /// 增加减少积分单
        /// </summary>
        /// <param name="vip"></param>
        /// <param name="integralSum"></param>
        /// <param name="integral"></param>
        public void IntegralIncreaseOrDecreasePrint(JalnoVo.Vip vip, double integralSum, double integral)
        {
            // Points adjustment slip. Unlike the transfer slip, vip.Id and vip.VipName are printed
            // without masking; integralSum is the change and integral is the resulting available
            // total.
            DateTime dt = DateTime.Now;
            XElement root = new XElement("root");
            string name = string.Empty;
            string rowPadRight = "8";
            name = FormatStr(User.posBranchName, "center", 0, false);
            root.Add(CreatNewNode(name, rowPadRight));
            root.Add(CreatNewNode("操作日期:" + dt.ToString("yyyy-MM-dd HH:mm:ss"), rowPadRight));
            root.Add(CreatNewNode("收 银 员:" + User.userName, rowPadRight));
            root.Add(CreatNewNode("卡   号:" + vip.Id, rowPadRight));
            root.Add(CreatNewNode("姓   名:" + vip.VipName, rowPadRight));
            root.Add(CreatNewNode("增减积分:" + integralSum.ToString(), rowPadRight));
            root.Add(CreatNewNode("可用积分:" + integral.ToString(), rowPadRight));
            root.Add(CreatNewNode("", rowPadRight, new XAttribute("row", "br")));
            root.Add(CreatNewNode("", rowPadRight, new XAttribute("row", "br")));
            root.Save(PrintXmlName);
            //保存副本
            string dirPath = "print/IntegralIncreaseOrDecreasePrint/" + DateTime.Now.ToString("yyyyMMdd");
            if (!System.IO.Directory.Exists(dirPath))
            {
                System.IO.Directory.CreateDirectory(dirPath);
            }
            // The copy's file name has one-second resolution, so a second adjustment printed
            // within the same second replaces the earlier copy.
            root.Save(dirPath + "/" + dt.ToString("yyyyMMddHHmmss") + ".xml");
        }
        /// <summary>
        /// 会员退卡打印小票
        /// </summary>
        /// <param name="vip"></param>
        /// <param name="returnPayAmt"></param>
        /// <param name="returnDeposit"></param>
        /// <param name="smallChange"></param>
        public void returnVipPrint(JalnoVo.Vip vip, double returnPayAmt, double returnDeposit, double smallChange)
        {
            // Card return slip. The refund line always shows cash as the payment method, and the
            // deposit and small-change lines appear only for positive values.
            DateTime dt = DateTime.Now;
            XElement root = new XElement("root");

            string name = string.Empty;
            string rowPadRight = "8";

            name = FormatStr(User.posBranchName, "center", 0, false);
            root.Add(CreatNewNode(name, rowPadRight));
            root.Add(CreatNewNode("退卡日期:" + dt.ToString("yyyy-MM-dd HH:mm:ss"), rowPadRight));
            root.Add(CreatNewNode("收 银 员:" + User.userName, rowPadRight));
            root.Add(CreatNewNode("卡   号:" + vip.Id, rowPadRight));
            root.Add(CreatNewNode("姓   名:" + vip.VipName, rowPadRight));
            root.Add(CreatNewNode("退卡金额:" + returnPayAmt.ToString(), rowPadRight));
            root.Add(CreatNewNode("支付方式: 现金", rowPadRight));
            // A zero or negative deposit produces no line; for example, returnDeposit 0 and
            // smallChange 2.5 print only the small-change row.
            if (returnDeposit > 0)
            {
                root.Add(CreatNewNode("退卡押金:" + returnDeposit.ToString(), rowPadRight));
            }
            if (smallChange>0)
            {
                root.Add(CreatNewNode("电子零钱:" + smallChange.ToString(), rowPadRight));
            }
            root.Add(CreatNewNode("", rowPadRight, new XAttribute("row", "br")));
            root.Add(CreatNewNode("", rowPadRight, new XAttribute("row", "br")));

            root.Save(PrintXmlName);
            //保存副本
            string dirPath = "print/vipreturnVip/" + DateTime.Now.ToString("yyyyMMdd");
            if (!System.IO.Directory.Exists(dirPath))
            {
                System.IO.Directory.CreateDirectory(dirPath);
            }
            root.Save(dirPath + "/" + dt.ToString("yyyyMMddHHmmss") + ".xml");
        }

        /// <summary>
        /// Reads the txtNumTopBlank setting as an int. A value that is empty or only whitespace
        /// yields 0; any other text is converted by BaseUtil.VarToInt.
        /// </summary>
        public int GetTxtNumTopBlank()
        {
            string str = BufferList.GetSysSettingById("txtNumTopBlank").Value;
            if (!string.IsNullOrEmpty(str.Trim()))
            {
                return BaseUtil.VarToInt(str);
            }
            else
            {
                return 0;
            }
        } 

        /// <summary>
        /// Collects the PrinterTitle1..3 settings in order and skips null or empty ones. For
        /// example, title1 "A", title2 "" and title3 "C" give ["A", "C"], so the list has at most
        /// three entries.
        /// </summary>
        public List<string> printerTitleList
        {
            get
            {
                List<string> list = new List<string>();
                string title1 = BufferList.GetSysSettingById("PrinterTitle1").Value;
                if (!string.IsNullOrEmpty(title1))
                {
                    list.Add(title1);
                }

                string title2 = BufferList.GetSysSettingById("PrinterTitle2").Value;
                if (!string.IsNullOrEmpty(title2))
                {
                    list.Add(title2);
                }
                string title3 = BufferList.GetSysSettingById("PrinterTitle3").Value;
                if (!string.IsNullOrEmpty(title3))
                {
                    list.Add(title3);
                }

                return list;
            }
        }

        /// <summary>
        /// Footer counterpart of printerTitleList: PrinterFooter1..3 in order, with empty values
        /// dropped.
        /// </summary>
        public List<string> printerFooterList
        {
            get
            {
                List<string> list = new List<string>();
                string Footer1 = BufferList.GetSysSettingById("PrinterFooter1").Value;
                if (!string.IsNullOrEmpty(Footer1))
                {
                    list.Add(Footer1);
                }

                string Footer2 = BufferList.GetSysSettingById("PrinterFooter2").Value;
                if (!string.IsNullOrEmpty(Footer2))
                {
                    list.Add(Footer2);
                }
                string Footer3 = BufferList.GetSysSettingById("PrinterFooter3").Value;
                if (!string.IsNullOrEmpty(Footer3))
                {
                    list.Add(Footer3);
                }

                return list;
            }
        }

        /// <summary>
        /// Bottom counterpart of GetTxtNumTopBlank; empty or whitespace-only text gives 0.
        /// </summary>
        public int GetTxtNumDownBlank()
        {
            string str = BufferList.GetSysSettingById("txtNumDownBlank").Value;
            if (!string.IsNullOrEmpty(str.Trim()))
            {
                return BaseUtil.VarToInt(str);
            }
            else
            {
                return 0;
            }
        } 

        /// <summary>
        /// Converts the Retail_CmdPrint_PrintWidth setting on every access. charWidth and PicWidth
        /// both branch on this value.
        /// </summary>
        public int panelWidth
        {
            get
            {
                return BaseUtil.VarToInt(BufferList.GetSysSettingById("Retail_CmdPrint_PrintWidth").Value);
            }
        }
        /// <summary>
        /// The setting key depends on isCookPrint: Retail_CookCmdPrint_PrintWidth when it is true,
        /// Retail_WeighScale_Type otherwise.
        /// </summary>
        public string weightScaleType
        {
            get
            {
                return BufferList.GetSysSettingById(isCookPrint?"Retail_CookCmdPrint_PrintWidth":"Retail_WeighScale_Type").Value;
            }
        }

        /// <summary>
        /// 这是用于生成XmlData节点用的
        /// </summary>
        /// <returns></returns>
        public int charWidth
        {
            get
            {
                // Only four panelWidth values are mapped. Any other value, including 0 from an
                // empty setting, keeps the default 32; for example, 80 gives 48 and 76 gives 40.
                int width = 32;
                switch (panelWidth)
                {
                    case 56:
                        width = 28;
                        break;
                    case 58:
                        width = 32;
                        break;
                    case 76:
                        width = 40;
                        break;
                    case 80: 
                        width = 48;
                        break;
                }
                return width;
            }
        }

        /// <summary>
        /// Pads or truncates str to a target width measured by PosBaseUnit.StrLen. _charWidth above
        /// 0 overrides charWidth, and Isbr appends CRLF after sizing, so the line break never
        /// counts toward the width.
        /// </summary>
        public string FormatStr(string str, string align, int _charWidth = 0, bool Isbr = true)
        {
            var tmp_charWidth = _charWidth > 0 ? _charWidth : charWidth;
            var len = PosBaseUnit.StrLen(str);
            // Centering puts the odd leftover space on the right: with width 10 and a StrLen of 3,
            // side is (10-3)/2 = 3, giving 3 spaces before and 10-3-3 = 4 after.
            if (align == "center" && tmp_charWidth > len)
            {
                int side = (tmp_charWidth - len) / 2;
                str = new string(' ', side) + str + new string(' ', tmp_charWidth - side - len);
            }
            // The align values are compared exactly; any other string, or a length equal to the
            // width, leaves str unpadded.
            if (align == "right" && tmp_charWidth > len)
            {
                str = new string(' ', tmp_charWidth - len) + str;
            }
            if (align == "left" && tmp_charWidth > len)
            {
                str = str + new string(' ', tmp_charWidth - len);
            }
            ////这里是字符串的截断，要考虑到中文是2个长度的，字符串长度受纸张大小影响
            if (tmp_charWidth < len)
            {
                str = PosBaseUnit.GetSubString(str, tmp_charWidth);
            }
            if (Isbr)
            {
                str += "\r\n";
            }
            return str;
        }
        /// <summary>
        /// 重载不带截断的FormatStr方法
        /// </summary>
        public string FormatStrWithoutSub(string str, string align, int width = 0)
        {
            //如果宽度为零，则补为默认宽度
            if (width == 0)
            {
                width = charWidth;
            }
            var len = PosBaseUnit.StrLen(str);
            if (align == "center" && width > len)
            {
                int side = (width - len) / 2; 
                str = new string(' ', side) + str + new string(' ', width - side - len);
            }
            if (align == "right" && width > len)
            {
                str = new string(' ', width - len) + str;
            }
            if (align == "left" && width > len)
            {
                str = str + new string(' ', width - len);
            }
            return str;
        }
        /// <summary>
        /// Fixed height of 40, independent of paper width.
        /// </summary>
        public float PicHeight
        {
            get { return 40; }
        }
        public float PicWidth
        {
            get
            {
                // Same panelWidth keys as charWidth; an unmapped width falls back to 300, the same
                // value as 80.
                float Width = 300;
                switch (panelWidth)
                {
                    case 56:
                        Width = 200;
                        break;
                    case 58:
                        Width = 210;
                        break;
                    case 76:
                        Width = 280;
                        break;
                    case 80:
                        Width = 300;
                        break;
                }
                return Width;
            } 
        }

        

        #region　  测试打印
        
        /// <summary>
        /// 测试打印
        /// </summary>
        public void WriteTestPrint()
        {
            // dt is never used. The two rows go to both PrintXmlName and PrintXmlNameCook, so the
            // two output files end up identical.
            DateTime dt = DateTime.Now;

            XElement root = new XElement("root");
           
            root.Add(CreatNewNode("测试打印", "8"));
            root.Add(CreatNewNode("Good Luck~~打印成功了！", "8"));

            root.Save(PrintXmlName);
            root.Save(PrintXmlNameCook);
        }

        #endregion

        //打印内容到XML文件
        public void VipCardOpenEntryToXml(CybeLix.VipMEntity vipEntity, CybeLix.VipOpenCardGift ovcres,
            JalnoVo.VipCls vipCls,
            bool IsFirstBuyFlag = true)
        {
            //根据配置文件判断是否显示会员姓名
            string vipNameFlag = BufferList.GetSysSettingById("Retail_Print_VipName").Value;

            DateTime dt = DateTime.Now;
            // dt feeds the printed date and SaveDtSeconds feeds the copy's file name. Both read
            // DateTime.Now separately, so they can differ slightly.
            DateTime SaveDtSeconds = DateTime.Now;
            XElement root = new XElement("root");
            string name = string.Empty;
            string rowPadRight = "8";
            name = FormatStr(User.posBranchName, "center", 0, false);
            root.Add(CreatNewNode(name, rowPadRight));
            root.Add(CreatNewNode("日    期:" + dt.ToString("yyyy-MM-dd HH:mm:ss"), rowPadRight));
            root.Add(CreatNewNode("收 银 员:" + User.userName, rowPadRight));
            root.Add(CreatNewNode("卡    号:" + VagueVipId(vipEntity.Id), rowPadRight));

            //根据业务需求做的更改
            if (!IsFirstBuyFlag)
            {
                if (vipNameFlag == "1")
                {
                    root.Add(CreatNewNode("姓    名:" + HideVipName(vipEntity.Name), rowPadRight));
                }
                else
                {
                    root.Add(CreatNewNode("姓    名:" + vipEntity.Name, rowPadRight));
                }
            }
            else
            {
                root.Add(CreatNewNode("姓    名:" + HideVipName(vipEntity.Name), rowPadRight));
            }
            string strVipCocts = "会    费";
            root.Add(CreatNewNode("押    金:" + vipEntity.CashPledge.ToString(), rowPadRight));
            root.Add(CreatNewNode(strVipCocts + ":" + vipEntity.Deposit.ToString(), rowPadRight));
            root.Add(CreatNewNode("会员类别:" + vipEntity.VipClsName, rowPadRight));

            // The expiry line needs VipTypeFlag "1" or "2" and a positive Validity. EndDate is
            // parsed with BaseUtil.VarToDate and printed as a date only.
            if (vipCls.VipTypeFlag == "1" || vipCls.VipTypeFlag == "2")
            {
                if (vipCls.Validity > 0)
                {
                    root.Add(CreatNewNode("有效期至:" + BaseUtil.VarToDate(vipEntity.EndDate).ToString("yyyy-MM-dd"), rowPadRight));
                }
            }
            root.Add(CreatNewNode("", rowPadRight, new XAttribute("row", "br")));

            #region 开卡赠送
            // The whole gift section, including its closing br row, is skipped unless
            // OpenCardGiftFlag is "1". Within it, the money, points and coupon parts each depend
            // on their own flag.
            if (ovcres.OpenCardGiftFlag == "1")
            {
                if (ovcres.OpenCardMoneyFlag == "1")
                {
                    root.Add(CreatNewNode("开卡赠送金额：" + ovcres.OpenCardPresentMoney.ToString() + " 余额：" + ovcres.Balance.ToString(), rowPadRight));
                }
                if (ovcres.OpenCardIntegralFlag == "1")
                {
                    root.Add(CreatNewNode("开卡赠送积分：" + ovcres.OpenCardPresentIntegral.ToString() + " 可用积分：" + ovcres.Integral.ToString(), rowPadRight));
                }
                if (ovcres.OpenCardTicketFlag == "1")
                {
                    root.Add(CreatNewNode("开卡赠券：", rowPadRight));

                    // Tickets with an empty GiftTicketId are skipped entirely, including their
                    // separator. Each printed ticket gets a dashed rule and a blank row, both
                    // charWidth long, then a barcode row and its memo when present.
                    foreach (var item in ovcres.OpenCardGiftList)
                    {
                        if (!string.IsNullOrEmpty(item.GiftTicketId))
                        {
                            root.Add(CreatNewNode(new string('-', charWidth), rowPadRight));
                            root.Add(CreatNewNode(new string(' ', charWidth), rowPadRight));
                            root.Add(CreatNewNode(item.GiftTicketId, rowPadRight, new XAttribute("row", "barcode")));
                            if (!string.IsNullOrEmpty(item.Memo))
                            {
                                root.Add(CreatNewNode(item.Memo, rowPadRight));
                            }
                        }
                    }
                }

                root.Add(CreatNewNode("", rowPadRight, new XAttribute("row", "br")));
            }
            #endregion

            //这个是必须的
            root.Add(CreatNewNode("", rowPadRight, new XAttribute("row", "br")));
            root.Save(PrintXmlName);
            //保存副本
            string dirPath = "print/vipopenVip/" + DateTime.Now.ToString("yyyyMMdd");
            if (!System.IO.Directory.Exists(dirPath))
            {
                System.IO.Directory.CreateDirectory(dirPath);
            }
            // The copy lands in print/vipopenVip/<day>/ named by second; repeating an opening
            // within the same second overwrites the copy.
            root.Save(dirPath + "/" + SaveDtSeconds.ToString("yyyyMMddHHmmss") + ".xml");
        }


        /// <summary>
        /// 打印购买超级会员
        /// </summary>
        /// <param name="Vip"></param>
        /// <param name="payList"></param>
        /// <param name="desc"></param>
        public void BuySuperVipEntryToXml(Vip Vip,List<RetailPay> payList,string desc)
        {
            //根据配置文件判断是否显示会员姓名
            string vipNameFlag = BufferList.GetSysSettingById("Retail_Print_VipName").Value;

            DateTime SaveDtSeconds = DateTime.Now;
            XElement root = new XElement("root");
            string name = string.Empty;
            string rowPadRight = "8";
            name = FormatStr(User.posBranchName, "center", 0, false);
            root.Add(CreatNewNode(name, rowPadRight));
            root.Add(CreatNewNode("", rowPadRight, new XAttribute("row", "br")));
            root.Add(CreatNewNode("购买时间:" + SaveDtSeconds.ToString("yyyy-MM-dd HH:mm:ss"), rowPadRight));
            root.Add(CreatNewNode("收银员:" + User.userName, rowPadRight));
            // Three ways to show the card. With Retail_OpenYs on and CardFlag not "1", InputCode
            // is masked in place; with Retail_OpenYs on and CardFlag "1", CardId goes through
            // VagueMiddleVipId; otherwise Id goes through VagueVipId.
            if (User.Retail_OpenYs && Vip.CardFlag != "1")
            {
                StringBuilder tempSb = new StringBuilder(Vip.InputCode);
                // For an InputCode longer than 6, the four characters starting at index 3 become
                // ****; for example, "12345678" prints as "123****8". Codes of 6 or fewer
                // characters print unmasked.
                string tempCard = Vip.InputCode.Length > 6 ? tempSb.Replace(Vip.InputCode.Substring(3, 4), "****", 3, 4).ToString() : Vip.InputCode;
                root.Add(CreatNewNode("卡号:" + tempCard, rowPadRight));
            }
            //增加卡号 v3.0.5890.25287
            else if (User.Retail_OpenYs && Vip.CardFlag == "1")
            {
                root.Add(CreatNewNode("卡号：" + VagueMiddleVipId(Vip.CardId), rowPadRight));
            }
            else
            {
                root.Add(CreatNewNode("卡号:" + VagueVipId(Vip.Id), rowPadRight));
            }
            if (vipNameFlag == "1")
            {
                root.Add(CreatNewNode("姓名:" + HideVipName(Vip.VipName), rowPadRight));
            }
            else
            {
                root.Add(CreatNewNode("姓名:" + Vip.VipName, rowPadRight));
            }
            root.Add(CreatNewNode("付费套餐:" + Vip.PlusTypeName, rowPadRight));
            // Only the first payment row is printed; payList must hold at least one entry or the
            // indexer throws.
            root.Add(CreatNewNode("付费金额:" + payList[0].PayAmt.ToString("f2"), rowPadRight));
            root.Add(CreatNewNode("生效时间:" + BaseUtil.VarToDate(Vip.ApplyTime).ToString("yyyy-MM-dd"), rowPadRight));
            root.Add(CreatNewNode("付款方式:" + payList[0].PayWayName, rowPadRight));
            // The memo, including its label, is printed in pieces of PosBaseUnit.GetSubString with
            // a fixed limit of 28 rather than charWidth. After each piece is printed, that text is
            // removed from the builder, and the loop ends once the builder is empty.
            StringBuilder memo = new StringBuilder("备注:" + desc);
            while (memo.Length != 0)
            {
                string str = PosBaseUnit.GetSubString(memo.ToString(), 28);
                root.Add(CreatNewNode(str, rowPadRight));
                // Replace removes every occurrence of the piece from the remaining memo, not only
                // the leading one.
                memo = memo.Replace(str, "");
            }

            root.Add(CreatNewNode("", rowPadRight, new XAttribute("row", "br")));
            root.Add(CreatNewNode("", rowPadRight, new XAttribute("row", "br")));
            root.Save(PrintXmlName);
            //保存副本
            string dirPath = "print/buySuperVip/" + DateTime.Now.ToString("yyyyMMdd");
            if (!System.IO.Directory.Exists(dirPath))
            {
                System.IO.Directory.CreateDirectory(dirPath);
            }
            root.Save(dirPath + "/" + SaveDtSeconds.ToString("yyyyMMddHHmmss") + ".xml");
        }

        /// <summary>
        /// 打印充值副本
        /// </summary>
        /// <param name="Vip"></param>
        /// <param name="Recharge"></param>
        /// <param name="payList"></param>
        /// <param name="rechargeSchemelist"></param>
        public void VipCardDepositEntryToXml(Vip Vip,
            VipRecharge Recharge,
            List<RetailPay> payList,
            List<RechargeSchemeManage> rechargeSchemelist,
            List<VipConsumeItemEntity> vipConsumeItemList, 
            bool isReturnDeposit,
            List<PrintGiftInfo> PrintGift)
        {
            // The payments and the member are attached to the recharge before serialization. The
            // final call then reads them back from Recharge, so they must be set first.
            Recharge.retailPay = payList;
            Recharge.vip = Vip;

            // Only card flags "1" and "2" build project lines. They are appended to
            // Vip.PrintProjectInfo, which VipCardDepositXmlToEntry prints in its last branch, so
            // the caller's Vip object is modified.
            if (Vip.VipClsCardFlag == "1" || Vip.VipClsCardFlag == "2")
            {
                //这个方法考虑了已存在项目，累加有效期和次数，制作一个“扁平化”处理后的数据，再添加到打印（副本）中
                //这里是考虑到重打印（或是副本打印）时候vipconsumeitem中没有目标项目时服务器返回是List0时无法读取有效期
                List<RechargeSchemeManage> newRechargeSchemelist = new List<RechargeSchemeManage>();
                foreach (RechargeSchemeManage ele in rechargeSchemelist)
                {
                    var vipItemName = ele.ItemName;
                    string tmpValidDate;
                    int tmpValidCount;

                    var tmpNow = DateTime.Now;
                    // The default expiry is today plus ele.Validate months; for example, a
                    // Validate of "3" on the 10th gives the 10th three months later, formatted
                    // yyyy-MM-dd.
                    tmpNow = tmpNow.AddMonths(BaseUtil.VarToInt(ele.Validate));
                    tmpValidDate = tmpNow.ToString("yyyy-MM-dd");
                    // A deposit return makes the count negative whatever the stored sign, so
                    // UseCounter 10 prints as -10 and -10 also prints as -10.
                    tmpValidCount = isReturnDeposit ? Math.Abs(ele.UseCounter) * (-1) : Math.Abs(ele.UseCounter);

                    if (vipConsumeItemList != null && vipConsumeItemList.Count() > 0)
                    {
                        // Item ids are matched after trimming both sides, and only the first match
                        // is used for the date and the count.
                        var tmpConsume = vipConsumeItemList.Where(a => a.ItemId.Trim() == ele.ItemId.Trim());
                        if (tmpConsume != null && tmpConsume.Count() > 0)
                        {
                            // The later of the card's existing EndDate and the computed date wins.
                            // tmpNow.ToString() then uses the default culture format with a time
                            // part, unlike the yyyy-MM-dd form used when there is no match.
                            tmpNow = BaseUtil.VarToDate(tmpConsume.First().EndDate) > BaseUtil.VarToDate(tmpValidDate)
                                ? BaseUtil.VarToDate(tmpConsume.First().EndDate) : BaseUtil.VarToDate(tmpValidDate);
                            tmpValidDate = tmpNow.ToString();
                            // When the card already holds the item, the printed count is the
                            // remaining count plus the scheme count, sign-adjusted for a deposit
                            // return as on the line above.
                            tmpValidCount =BaseUtil.VarToInt(tmpConsume.First().RemainCounter) + tmpValidCount;
                        }
                    }

                    //新建对象
                    newRechargeSchemelist.Add(new RechargeSchemeManage() { ItemName = vipItemName, EndDate = tmpValidDate, UseCounter = tmpValidCount });
                }

                //添加打印数据
                foreach (RechargeSchemeManage ele in newRechargeSchemelist)
                {
                    // Flag "1" prints the item name and its validity; flag "2" also prints the
                    // remaining count between them.
                    if (Vip.VipClsCardFlag == "1")
                    {
                        Vip.PrintProjectInfo.Add(ele.ItemName);
                        Vip.PrintProjectInfo.Add("有效期：" + ele.EndDate);
                    }

                    if (Vip.VipClsCardFlag == "2")
                    {
                        Vip.PrintProjectInfo.Add(ele.ItemName);
                        Vip.PrintProjectInfo.Add("剩余次数：" + ele.UseCounter.ToString() + "次");
                        Vip.PrintProjectInfo.Add("有效期：" + ele.EndDate);
                    } 
                }
            }  
            //打印充值副本
            DateTime newTime = Convert.ToDateTime(Recharge.OperDate);
            string dirPath =System.Windows.Forms.Application.StartupPath + "/print/vipDeposit/" + "Recharge" + newTime.ToString("yyyyMMdd");
            if (!System.IO.Directory.Exists(dirPath))
            {
                System.IO.Directory.CreateDirectory(dirPath);
            }
            string xmlData = XmlUtil.Serializer(typeof(VipRecharge), Recharge);
            // The file is named by Recharge.Id, so saving the same recharge again overwrites its
            // copy.
            System.IO.File.WriteAllText(dirPath + "/" + Recharge.Id + ".xml", xmlData);

                // The first print always passes isRepeatPrint false, so the "(重打印)" marker appears
                // only when the method is called directly for a reprint.
                VipCardDepositXmlToEntry(Recharge.vip, 
                    Recharge, 
                    Recharge.retailPay, false,isReturnDeposit,rechargeSchemelist,PrintGift);
        }

        /// <summary>
        /// 新增重复打印业务，把副本写入到打印单据中
        /// </summary>
        public void VipCardDepositXmlToEntry(Vip Vip,
            VipRecharge Recharge,
            List<RetailPay> payList,
            bool isRepeatPrint = false, bool isReturnDeposit= false,
            List<RechargeSchemeManage> rechargeSchemelist = null
            ,List<PrintGiftInfo> PrintGift = null)
        {
            // Builds the recharge receipt from a Vip, a recharge and its payments. Rows here use
            // padding "10" rather than "8". A reprint appends a marker to the store name in the
            // centered header.
            XElement root = new XElement("root");
            string name = isRepeatPrint ? User.posBranchName + "(重打印)" : User.posBranchName;
            string singlePick = string.Empty;
            string rowPadRight = "10";
            name = FormatStr(name, "center", 0, false);
            root.Add(CreatNewNode(name, rowPadRight));
            root.Add(CreatNewNode("充值日期:" + Recharge.OperDate, rowPadRight));
            #region 获取最新的姓名
            string tempOperator = "";
            OperatorBLL oor = new OperatorBLL();
            // The cashier name is reloaded by Recharge.OperId, so a reprint shows the operator
            // stored on the recharge; only when no operator loads does it fall back to the
            // logged-in user.
            Operator entity = oor.Load(Recharge.OperId);
            if (entity != null)
            {
                tempOperator = entity.Name;
            }
            else
            {
                tempOperator = User.userName;
            }
            #endregion
            root.Add(CreatNewNode("收 银 员:" + tempOperator, rowPadRight));

            // Same card-number masking rules as in BuySuperVipEntryToXml.
            if (User.Retail_OpenYs && Vip.CardFlag != "1")
            {
                StringBuilder tempSb = new StringBuilder(Vip.InputCode);
                string tempCard = Vip.InputCode.Length > 6 ? tempSb.Replace(Vip.InputCode.Substring(3, 4), "****", 3, 4).ToString() : Vip.InputCode;
                root.Add(CreatNewNode("卡号:" + tempCard, rowPadRight));
            }
            //增加卡号 v3.0.5884.25229
            else if (User.Retail_OpenYs && Vip.CardFlag == "1")
            {
                root.Add(CreatNewNode("卡号：" + VagueMiddleVipId(Vip.CardId), rowPadRight));
            }
            else
            {
                root.Add(CreatNewNode("卡号:" + VagueVipId(Vip.Id), rowPadRight));
            }

            root.Add(CreatNewNode("姓名:" + HideVipName(Vip.VipName), rowPadRight));
            root.Add(CreatNewNode("充值金额:" + Recharge.PayAmt.ToString("f2"), rowPadRight));

            // The balance printed is Vip.Balance plus Recharge.Amount; for example, 100 and 50
            // print "150.00". Retail_OpenYs takes precedence over the card flag, so in that mode
            // no gift or project lines are printed.
            if (User.Retail_OpenYs)
            {
                root.Add(CreatNewNode("赠送金额:" + Recharge.PresentAmt.ToString("f2"), rowPadRight));
                root.Add(CreatNewNode("卡内余额:" + (Vip.Balance + Recharge.Amount).ToString("f2"), rowPadRight));
            }
            else if (Vip.VipClsCardFlag == "0")
            {
                root.Add(CreatNewNode("赠送金额:" + Recharge.PresentAmt.ToString("f2"), rowPadRight));
                root.Add(CreatNewNode("卡内余额:" + (Vip.Balance + Recharge.Amount).ToString("f2"), rowPadRight));
                //这段逻辑是为了支持积分算法时会员充值打小票要显示该套餐下赠送的积分为多少
                if (rechargeSchemelist != null && rechargeSchemelist.Count > 0)
                {
                    // Only the first scheme in the list decides the gift type. PresentType "2"
                    // prints points and "1" prints coupons; any other type prints nothing extra.
                    RechargeSchemeManage tmpEntity = rechargeSchemelist[0];
                    if (tmpEntity.PresentType == "2")//赠送积分
                    {
                        // The gift points are forced negative for a deposit return: a
                        // PresentIntegral of "50" becomes -50, and the card total prints as
                        // Integral - 50.
                        double tmpValue =(isReturnDeposit?-1:1)* Math.Abs(BaseUtil.VarToFloat(tmpEntity.PresentIntegral));
                        root.Add(CreatNewNode("赠送积分:" + tmpValue.ToString("f2"), rowPadRight));
                        root.Add(CreatNewNode("卡内积分:" + (Vip.Integral + tmpValue).ToString("f2"), rowPadRight));
                    }
                    else if (tmpEntity.PresentType == "1")//赠送优惠劵
                    {
                        // Coupons print only when Retail_Print_GiftCertificate is "1" and
                        // PrintGift is non-null. Entries with an empty GiftTicketId are skipped,
                        // and each text field goes through StrToRowLine at charWidth with left
                        // alignment.
                        if (BravoVo.App_Code.BufferList.GetSysSettingById("Retail_Print_GiftCertificate").Value
                            == "1"
                            && PrintGift!=null)
                        {
                            #region 打印赠品
                            root.Add(CreatNewNode("套餐赠劵：", rowPadRight));
                            root.Add(CreatNewNode(new string('-', charWidth), rowPadRight));
                             foreach (var item in PrintGift)
                             {
                                 if (!string.IsNullOrEmpty(item.GiftTicketId))
                                 {
                                     StrToRowLine(item.ActivityName, charWidth, "left", rowPadRight, root);
                                     StrToRowLine(item.ItemName, charWidth, "left", rowPadRight, root);
                                     StrToRowLine(item.ValidDays, charWidth, "left", rowPadRight, root);
                                     StrToRowLine(item.Conditions, charWidth, "left", rowPadRight, root);
                                     root.Add(CreatNewNode(item.GiftTicketId, rowPadRight, new XAttribute("row", "barcode")));
                                     if (!string.IsNullOrEmpty(item.Memo))
                                     {
                                         root.Add(CreatNewNode(item.Memo, rowPadRight));
                                     }
                                 }
                             }
                             #endregion
                        }
                    }
                }
            }
            else
            {
                // Prints the lines collected in Vip.PrintProjectInfo between two dashed rules.
                // This branch also covers reprints where the caller has filled that list itself; a
                // null or empty list prints nothing.
                if (Vip.PrintProjectInfo != null && Vip.PrintProjectInfo.Count > 0)
                {
                    root.Add(CreatNewNode(new string('-', charWidth), rowPadRight));

                    foreach (string str in Vip.PrintProjectInfo)
                    {
                        root.Add(CreatNewNode(str, rowPadRight));
                    }
                    root.Add(CreatNewNode(new string('-', charWidth), rowPadRight));
                }
            }

            root.Add(CreatNewNode("付款信息", rowPadRight));
            #region
            // Rows with SellWay "D" print as change. Every other row looks up its payment name
            // through a new PaymentBLL for each row, and the amount uses two decimals.
            foreach (RetailPay rp in payList)
            {
                string p = "";
                if (rp.SellWay == "D")
                {
                    p = "找零:" + rp.PayAmt.ToString("f2");
                }
                else
                {
                    p = new DorraVik.PaymentBLL().Select(rp.PayWay).Name + ":" + rp.PayAmt.ToString("f2");
                }
                root.Add(CreatNewNode(p, rowPadRight));
            }
            #endregion

            #region 2015.8.28带赠劵的礼品卡，添加二维码
            // The QR row needs both an online scheme id and PicCode64 to be non-empty. PicCode64
            // is stored as the node text, and a centered note follows it.
            if (!string.IsNullOrEmpty(Recharge.OnlineRechargeSchemeId) &&
                !string.IsNullOrEmpty(Recharge.PicCode64))
            {
                root.Add(CreatNewNode(Recharge.PicCode64, rowPadRight, new XAttribute("row", "WXQRCode")));
                var tmpInfo = FormatStr("注意：扫码关注即可领劵！", "center", 0, false);
                root.Add(CreatNewNode(tmpInfo, rowPadRight));
            }
            #endregion 

            root.Add(CreatNewNode("", rowPadRight, new XAttribute("row", "br")));
            root.Add(CreatNewNode("", rowPadRight, new XAttribute("row", "br")));

            // Unlike the other builders, this method keeps no dated copy of its own; the
            // serialized recharge from VipCardDepositEntryToXml serves for reprints.
            root.Save(PrintXmlName);
        }
    }
}
