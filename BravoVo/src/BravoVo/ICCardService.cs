/*
 * Sends card reads, writes, clears and renewals to one of eight card reader driver classes, picked
 * by the Pos_CardWriterType setting codes "1" to "8". ValidateSetting loads the settings into
 * shared static fields, and every operation reads those fields afterwards, so it must run first.
 * The one exception is ReaderCard with IsAuto set, which relies on an earlier call. ReaderCard
 * takes three strings from the driver (ID, attribute, balance) and unpacks them into a
 * ReturnICCard, and WriteCard packs one back into the same three strings. When
 * Retail_ICCard_QuanerelProduct_Flag is "1", only the ID and the balance are used. Otherwise the
 * attribute string also carries the ID tail, the deposit, the remaining count and the card kind
 * flag.
 */
using System;
using System.Speech.Synthesis;
using BravoVo.CardService.MTICFunc;
using BravoVo.CardService.MHICFunc;
using BravoVo.CardService;
using Quanerel.Core;
using JalnoVo;
using BravoVo.VipForm;
using BravoVo.App_Code;
using VelleVel;
using BravoVo.CardService.YLE280;
using PelroTor;

namespace BravoVo
{
    public class ICCardService
    {
        /// <summary>
        /// Static state shared by every method here and filled by ValidateSetting. Writer type,
        /// port and balance flag are reread on each call. InitPassword and CardAreaStr are fetched
        /// only while they are still empty, so once they are set they keep their values for the
        /// life of the process.
        /// </summary>
        static string Pos_CardWriterType = "";
        static string Pos_CardPort = "";
        static string InitPassword = "";
        static string CardAreaStr = "";
        static string Vip_ICBalance_Flag = "";
        /// <summary>
        /// When true, ReaderCard skips ValidateSetting and suppresses error beeps. The fields above
        /// must already have been filled by an earlier ValidateSetting call, or the type stays ""
        /// and nothing is read.
        /// </summary>
        public static bool IsAuto = false;
        /// <summary>
        /// Returns true when the settings are complete. Each failed check throws with a message, or
        /// returns false instead when IsAutoCheck is true. Called without arguments, it therefore
        /// either returns true or throws.
        /// </summary>
        public static bool ValidateSetting(bool IsAutoCheck = false)
        {
            Pos_CardWriterType = BufferList.GetSysSettingById("Pos_CardWriterType").Value;
            Pos_CardPort = BufferList.GetSysSettingById("Pos_CardPort").Value;
            Vip_ICBalance_Flag = BufferList.GetSysSettingById("Vip_ICBalance_Flag").Value;
            if (string.IsNullOrEmpty(InitPassword))
            {
                InitPassword = BufferList.GetSysSettingById("Vip_ICCard_InitPassword").Value;//密码
            }
            if (string.IsNullOrEmpty(CardAreaStr))
            {
                CardAreaStr = BufferList.GetSysSettingById("Vip_DischargeCard_Area").Value;//扇区
            }

            // Checks run in this order: type or port missing, type "0" (not set), password, then
            // sector. The first failure decides the result.
            if (string.IsNullOrEmpty(Pos_CardWriterType) || string.IsNullOrEmpty(Pos_CardPort))
            {
                if (IsAutoCheck) { return false; }
                throw new Exception("读写卡器类型或端口设置错误，请检查设置项。");
            }
            if (Pos_CardWriterType == "0")
            {
                if (IsAutoCheck) { return false; }
                throw new Exception("读写卡器类型未设置，请检查设置项。");
            }
            // The password is required only when User.Retail_OpenYs is false.
            if (!User.Retail_OpenYs && string.IsNullOrEmpty(InitPassword))
                {
                    if (IsAutoCheck) { return false; }
                    throw new Exception("后台没有设置客户库密码，请设置。");
                }
                // Reader type "3" needs no sector setting; every other type does.
                if (string.IsNullOrEmpty(CardAreaStr) && Pos_CardWriterType != "3")//非卡鑫
                {
                    if (IsAutoCheck) { return false; }
                    throw new Exception("后台没有设置射频卡使用扇区，请设置!");
                }
            return true;
        }
        /// <summary>
        /// 读卡操作
        /// </summary>
        /// <param name="isBeep">是否显示错误提示框（带有提示声音）</param>
        /// <returns></returns>
        public static ReturnICCard ReaderCard(bool isBeep = true)
        {
            // The defaults matter: if the type code matches no branch, or the driver leaves the
            // strings empty, the caller gets an empty Id and zero balance rather than an error.
            ReturnICCard ICCard = new ReturnICCard();
            try
            {
                if (IsAuto || ValidateSetting())
                {
                    // IsAuto forces a quiet read even if the caller asked for beeps.
                    if (IsAuto) { isBeep = false; }
                    string readCardID = "";
                    string readCardAttribute = "";
                    string readCardBalance = "";
                    // Separate ifs rather than else-if, but the field holds one value, so at most
                    // one driver is called.
                    if (Pos_CardWriterType == "1")//满泰矽谷
                    {
                        MTICService.ReadCard(isBeep, ref readCardID, ref readCardAttribute, ref readCardBalance);
                    }
                    if (Pos_CardWriterType == "2")//华视美达
                    {
                        MHICService.ReadCard(isBeep, ref readCardID, ref readCardAttribute, ref readCardBalance);
                    }
                    if (Pos_CardWriterType == "3")//卡鑫
                    {
                        MH_RDEB_ICServic.ReadCard(isBeep, ref readCardID, ref readCardAttribute, ref readCardBalance);
                    }
                    if (Pos_CardWriterType == "4")//华视美达新F1
                    {
                        MH_URF_R330_ICService.ReadCard(isBeep, ref readCardID, ref readCardAttribute, ref readCardBalance);
                    }
                    if (Pos_CardWriterType == "5")//华美飞华视美达YLE280M1
                    {
                        YLE280_M1__ICServic.ReadCard(isBeep, ref readCardID, ref readCardAttribute, ref readCardBalance);
                    }
                    if (Pos_CardWriterType == "6")//华视美达U010高频射频卡
                    {
                        MH_RF_U010_ICService.ReadCard(isBeep, ref readCardID, ref readCardAttribute, ref readCardBalance);
                    }
                    if (Pos_CardWriterType == "7")//宏烨SRD-U100M
                    {
                        SRD_U100_ICService.ReadCard(isBeep, ref readCardID, ref readCardAttribute, ref readCardBalance);
                    }
                    if (Pos_CardWriterType == "8")//华视美达-飞华视美达SRD-U100M
                    {
                        MH_SRD_U100_ICService.ReadCard(isBeep, ref readCardID, ref readCardAttribute, ref readCardBalance);
                    }

                    // In this mode the attribute string is ignored. Deposit and count are zeroed
                    // and the card is treated as a balance card (flag "0"). Any exception here is
                    // replaced by a "card not issued by this system" error.
                    if (BufferList.GetSysSettingById("Retail_ICCard_QuanerelProduct_Flag").Value == "1")
                    {
                        try
                        {
                            ICCard.Id = readCardID;
                            ICCard.Deposit = 0;
                            ICCard.RemainCounter = 0;
                            ICCard.VipClsCardFlag = "0";
                            ICCard.Balance = readCardBalance.VarToFloat();
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.Message);
                            throw new Exception("此卡非本系统发行,无法解析卡。");
                        }
                    }
                    else
                    {
                        // Returns the default card at once, skipping the Trim and member-balance
                        // lookup below.
                        if (string.IsNullOrEmpty(readCardID) || string.IsNullOrEmpty(readCardAttribute))
                        {
                            return ICCard;
                        }
                        try
                        {
                            // Attribute layout, matching WriteCard: chars 0–3 are the last four of
                            // the 20-char '*'-padded ID, 4–6 the deposit, 7–8 the remaining count,
                            // 9 the flag. For Id "12345", the ID string is "***************1" and
                            // the attribute starts "2345"; joining them and removing '*' gives
                            // "12345" back.
                            ICCard.Id = (readCardID + readCardAttribute.Substring(0, 4)).Replace("*", "");
                            ICCard.Deposit = readCardAttribute.Substring(4, 3).VarToFloat();
                            // An attribute of 10 or more characters gives the count and flag; a
                            // shorter one defaults them to 0 and "0". One shorter than 7
                            // characters makes Substring throw, which the catch turns into the
                            // "not issued by this system" error.
                            ICCard.RemainCounter = readCardAttribute.Length > 9 ? readCardAttribute.Substring(7, 2).VarToInt() : 0;
                            ICCard.VipClsCardFlag = readCardAttribute.Length > 9 ? readCardAttribute.Substring(9, 1) : "0";
                            // With flag "0" the balance string holds money. With any other flag
                            // the same field holds an item Id as text.
                            if (ICCard.VipClsCardFlag == "0")
                            {
                                ICCard.Balance = readCardBalance.VarToFloat();
                            }
                            else
                            {
                                ICCard.ItemId = readCardBalance;
                            }
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.Message);
                            throw new Exception("此卡非本系统发行,无法解析卡。");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            // Id is never null here because the constructor sets it to "".
            ICCard.Id = ICCard.Id.Trim();
            // When Vip_ICBalance_Flag is "1", the balance read from the card is replaced by the
            // stored balance of the matching member. The lookup is local when offline and online
            // otherwise. An ExceptionInfo from the online lookup is swallowed, so the card's own
            // balance is kept.
            if (Vip_ICBalance_Flag == "1")
            {
                Vip vip = new Vip();
                if (!MenuSetting.MainMenuForm.isInternet)
                {
                    vip = VipHelper.GetLocalCardInfo(ICCard.Id);
                }
                else
                {
                    try
                    {
                        vip = VipHelper.GetVipByMobileOrId(ICCard.Id);//判断卡是否存在在系统中 
                    }
                    catch (ExceptionInfo)
                    {
                    }
                }
                // No match (null, or a member with empty Id) leaves the card balance unchanged.
                if (vip != null && !string.IsNullOrEmpty(vip.Id))//如果发现有匹配的会员
                {
                    ICCard.Balance = vip.Balance;
                }
            }
            return ICCard;
        }
        /// <summary>
        /// 写卡操作
        /// </summary>
        /// <param name="icCard">卡信息</param>
        /// <returns>成功返回true</returns>
        public static bool WriteCard(ReturnICCard icCard)
        {
            try
            {
                bool written = false;
                if (ValidateSetting())
                {
                    string writeCardID = "";
                    string writeCardAttribute = "";
                    string writeCardBalance = "";
                    // Same mode as in ReaderCard: the attribute stays empty and the balance is
                    // written with two decimals, e.g. 12.5 becomes "12.50".
                    if (BufferList.GetSysSettingById("Retail_ICCard_QuanerelProduct_Flag").Value == "1")
                    {
                        writeCardID = icCard.Id;
                        writeCardBalance = icCard.Balance.ToString("f2");
                    }
                    else
                    {
                        // PadLeft does not shorten, so for an Id longer than 20 characters only
                        // the first 20 are written: 16 into the ID and 4 into the attribute.
                        string strCardID = icCard.Id.PadLeft(20, '*');
                        // Zero-padded to at least three characters so the reader's fixed offsets
                        // line up; for example "50" becomes "050".
                        string strDeposit = icCard.Deposit.VarToStr().PadLeft(3, '0');
                        string strRemainCounter = icCard.RemainCounter.VarToStr().PadLeft(2, '0');
                        writeCardID = strCardID.Substring(0, 16);
                        // Defaults the flag on the caller's own object, so the caller sees "0"
                        // after the call.
                        if (string.IsNullOrEmpty(icCard.VipClsCardFlag))
                        {
                            icCard.VipClsCardFlag = "0";
                        }
                        // 4 + 3 + 2 + 1 = 10 characters when deposit and count fit their widths.
                        // Example: Id "12345", deposit "050", count "03", flag "0" gives
                        // "2345050030".
                        writeCardAttribute = strCardID.Substring(16, 4) + strDeposit + strRemainCounter + icCard.VipClsCardFlag;
                        writeCardBalance = "";
                        if (icCard.VipClsCardFlag == "0")
                        {
                            writeCardBalance = icCard.Balance.ToString("f2");
                        }
                        else
                        {
                            writeCardBalance = icCard.ItemId;
                        }
                    }
                    // IsFirst is passed to the driver unchanged; what it does there is up to the
                    // driver.
                    if (Pos_CardWriterType == "1")//满泰矽谷
                    {
                        written = MTICService.WriteCard(writeCardID, writeCardAttribute, writeCardBalance, icCard.IsFirst);
                    }
                    if (Pos_CardWriterType == "2")//华视美达
                    {
                        written = MHICService.WriteCard(writeCardID, writeCardAttribute, writeCardBalance, icCard.IsFirst);
                    }
                    if (Pos_CardWriterType == "3")//卡鑫
                    {
                        written = MH_RDEB_ICServic.WriteCard(writeCardID, writeCardAttribute, writeCardBalance, icCard.IsFirst);
                    }
                    if (Pos_CardWriterType == "4")//华视美达新F1
                    {
                        written = MH_URF_R330_ICService.WriteCard(writeCardID, writeCardAttribute, writeCardBalance, icCard.IsFirst);
                    }
                    if (Pos_CardWriterType == "5")//华美飞华视美达YLE280M1
                    {
                        written = YLE280_M1__ICServic.WriteCard(writeCardID, writeCardAttribute, writeCardBalance, icCard.IsFirst);
                    }
                    if (Pos_CardWriterType == "6")//华视美达U010高频射频卡
                    {
                        written = MH_RF_U010_ICService.WriteCard(writeCardID, writeCardAttribute, writeCardBalance, icCard.IsFirst);
                    }
                    if (Pos_CardWriterType == "7")//宏烨SRD-U100M
                    {
                       written = SRD_U100_ICService.WriteCard(writeCardID, writeCardAttribute, writeCardBalance, icCard.IsFirst);
                    }
                    if (Pos_CardWriterType == "8")//华视美达-飞华视美达SRD-U100M
                    {
                        written = MH_SRD_U100_ICService.WriteCard(writeCardID, writeCardAttribute, writeCardBalance, icCard.IsFirst);
                    }
                    // Returns the driver's result; a type outside "1"–"8" leaves written false.
                    if (written)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return false;
        }
        /// <summary>
        /// 清空原先写的卡
        /// </summary>
        /// <returns></returns>
        public static bool ClearCard()
        {
            // Returns the driver's result; an unmatched type gives false, and errors thrown by
            // ValidateSetting reach the caller.
            if (ValidateSetting())
            {
                if (Pos_CardWriterType == "1")//满泰矽谷
                {
                    return MTICService.ClearCard();
                }
                if (Pos_CardWriterType == "2")//华视美达
                {
                    return MHICService.ClearCard();
                }
                if (Pos_CardWriterType == "3")//卡鑫
                {
                    return MH_RDEB_ICServic.ClearCard();
                }
                if (Pos_CardWriterType == "4")//华视美达新F1
                {
                    return MH_URF_R330_ICService.ClearCard();
                }
                if (Pos_CardWriterType == "5")//华美飞华视美达YLE280M1
                {
                    return YLE280_M1__ICServic.ClearCard();
                }
                if (Pos_CardWriterType == "6")//华视美达U010高频射频卡
                {
                    return MH_RF_U010_ICService.ClearCard();
                }
                if (Pos_CardWriterType == "7")//宏烨SRD-U100M
                {
                    return SRD_U100_ICService.ClearCard();
                }
                if (Pos_CardWriterType == "8")//华视美达-飞华视美达SRD-U100M
                {
                    return MH_SRD_U100_ICService.ClearCard();
                }
            }
            return false;
        }
        /// <summary>
        /// 延时卡锁住时钟
        /// </summary>
        /// <returns></returns>
        public static bool RenewCard()
        {
            // Unlike the other operations, there is no branch for type "5", so that reader always
            // gets false here.
            if (ValidateSetting())
            {
                if (Pos_CardWriterType == "1")//满泰矽谷
                {
                    return MTICService.RenewCard();
                }
                if (Pos_CardWriterType == "2")//华视美达
                {
                    return MHICService.RenewCard();
                }
                if (Pos_CardWriterType == "3")//卡鑫
                {
                    return MH_RDEB_ICServic.RenewCard();
                }
                if (Pos_CardWriterType == "4")//华视美达新F1
                {
                    return MH_URF_R330_ICService.RenewCard();
                }
                if (Pos_CardWriterType == "6")//华视美达U010高频射频卡
                {
                    return MH_RF_U010_ICService.RenewCard();
                }
                 if (Pos_CardWriterType == "7")//宏烨SRD-U100M
                {
                    return SRD_U100_ICService.RenewCard();
                }
                if (Pos_CardWriterType == "8")//华视美达-飞华视美达SRD-U100M
                {
                    return MH_SRD_U100_ICService.RenewCard();
                }
            }
            return false;
        }

    }
    /// <summary>
    /// Carries card data between the card methods above and their callers. ReadStatus, WriteStatus,
    /// ErrorMsg, ItemName and EndDate are not set by ReaderCard or WriteCard.
    /// </summary>
    public class ReturnICCard
    {
        /// <summary>
        /// The constructor sets these to the same values again.
        /// </summary>
        public bool ReadStatus = true;
        public bool WriteStatus = true;
        public string ErrorMsg = "";
        public ReturnICCard()
        {
            //会员卡号
            Id = "";
            //会员卡类型
            VipClsCardFlag = "";
            //卡押金
            Deposit = 0.00D;
            //会员卡余额
            Balance = 0.00D;
            //卡内项目名称
            ItemName = "";
            //卡内项目内容
            ItemId = "";
            //卡内剩余次数
            RemainCounter = 0;
            //卡到期日期
            EndDate = "";
            // False by default; WriteCard forwards it to the driver.
            IsFirst = false;
            ReadStatus = true;
            WriteStatus = true;
            ErrorMsg = "";
        }
        /// <summary>
        /// 会员卡号 或会员id
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 会员卡类型
        /// </summary>
        public string VipClsCardFlag { get; set; }
        /// <summary>
        /// 卡押金
        /// </summary>
        public double Deposit { get; set; }
        /// <summary>
        /// 会员卡余额
        /// </summary>
        public double Balance { get; set; }
        /// <summary>
        /// 卡内项目Id
        /// </summary>
        public string ItemId { get; set; }
        /// <summary>
        /// 卡内项目名称
        /// </summary>
        public string ItemName { get; set; }
        /// <summary>
        /// 卡内剩余次数
        /// </summary>
        public int RemainCounter { get; set; }
        /// <summary>
        /// 卡内期限日期
        /// </summary>
        public string EndDate { get; set; }
        /// <summary>
        /// 是否首次读卡--IC卡特有
        /// </summary>
        public bool IsFirst { get; set; }
    }
}
