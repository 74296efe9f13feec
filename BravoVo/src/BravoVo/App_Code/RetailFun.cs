/*
 * Numeric codes for cash-register functions. Other code stores the number rather than the name, as
 * in the default FunList entries in _SysSetting such as "10011,钱箱", which match OpenBox, ItemHold
 * (10004) and operVipManage (115). Most codes sit in the 10001–10047 run, but some fall outside
 * it: small values below 120, 20001–20002, 22206, 30001 and 90001.
 */
namespace BravoVo.App_Code
{
    /// <summary>
    /// 收银功能编号
    /// </summary>
    public enum RetailFun
    {
        UpdateItemNum = 10001,
        InputDiscount = 10002,
        UpdateItemPrice = 10003,
        /// <summary>
        /// 挂单
        /// </summary>
        ItemHold = 10004,
        DeleteItem = 10005,
        SetVip = 10006,
        SetAssistant = 10007,
        RetailReturn = 10008,
        ItemPresent = 10009,
        /// <summary>
        /// 钱箱
        /// </summary>
        OpenBox = 10011,
        ItemQuery = 10013,
        RetailPrint = 10014,
        StockQuery = 10015,
        Bfdsaddfas = 10016,
        LeaveWork = 10017,
        SheetDicount = 10018,
        RetailCancel = 10019,
        RetailMemo = 10020,
        RetailOther = 10021,
        ShowExchangeItem = 10022,
        ShowReSoldItemButton = 10023,
        ShowHandInMoneyButton = 10024,
        ItemRemovePi = 10025,
        ShowReturnSmallChangeButton = 10026,
        /// <summary>
        /// ItemClearPi takes 90001, far outside the 100xx run around it, so do not assume that
        /// neighbouring members have neighbouring codes.
        /// </summary>
        ItemClearPi = 90001,
        zero = 10028,
        ItemCZ = 10029,
        RetailKeys = 10030,
        RetailOnline = 20001,
        ThirdRetailOnline = 20002,
        ShowKeyHelp = 112,
        IsOpenPosPrint = 113,
        KeySet = 114,
        /// <summary>
        /// 会员管理
        /// </summary>
        operVipManage = 115,
        AsyncData = 116,
        ItemGiftUse = 118,
        /// <summary>
        /// These three members use two-digit values (38, 40, 27) rather than the five-digit codes
        /// used by most entries.
        /// </summary>
        lastItemInfo = 38,
        nextItemInfo = 40,
        RetailExc = 27,
        IsOpenPosWeights = 10045,
        ItemDepositReceive = 10027,
        ChangeStorage = 10031,
        UploadLocalFile = 10032,
        ShowService = 10033,
        ShowPrize = 10034,
        UnionPayFunc = 10040,
        SheetBarcodePrint = 10035,
        ShowUnionPayMenu = 10036,
        YsIntegralExChange = 10043,
        SetItemSort = 10044,
        UnionPayRePrint = 10046,
        UnionPaySettle = 10047,
        GiftTicketCancel = 22206,
        /// <summary>
        /// 修改享钱设置（操作日志）
        /// </summary>
        UpdateEvtatix = 30001
    }
}
