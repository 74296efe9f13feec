using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

namespace BravoVo.Properties
{
    /// <summary>
    /// 程序的图片资源。安装包里的图片不在源码中，这里每个名字给出一张空白（透明）占位图，
    /// 同名只创建一次。
    /// </summary>
    internal class Resources
    {
        private static readonly Dictionary<string, Bitmap> cache = new Dictionary<string, Bitmap>();

        internal Resources()
        {
        }

        /// <summary>按名字取图片；没有这个名字时返回 null。</summary>
        internal static Bitmap GetImage(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            PropertyInfo p = typeof(Resources).GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            if (p == null || p.PropertyType != typeof(Bitmap)) return null;
            return (Bitmap)p.GetValue(null, null);
        }

        private static Bitmap Blank(string name)
        {
            lock (cache)
            {
                Bitmap bmp;
                if (!cache.TryGetValue(name, out bmp))
                {
                    bmp = new Bitmap(32, 32);
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.Clear(Color.Transparent);
                    }
                    cache[name] = bmp;
                }
                return bmp;
            }
        }

        internal static Bitmap BaseInPutClose { get { return Blank("BaseInPutClose"); } }
        internal static Bitmap ClearBtn { get { return Blank("ClearBtn"); } }
        internal static Bitmap GradeItem { get { return Blank("GradeItem"); } }
        internal static Bitmap InputBorder { get { return Blank("InputBorder"); } }
        internal static Bitmap InputBorder2 { get { return Blank("InputBorder2"); } }
        internal static Bitmap LQDH { get { return Blank("LQDH"); } }
        internal static Bitmap LoginExit { get { return Blank("LoginExit"); } }
        internal static Bitmap Retaildown { get { return Blank("Retaildown"); } }
        internal static Bitmap Retailtop { get { return Blank("Retailtop"); } }
        internal static Bitmap SetColorButton { get { return Blank("SetColorButton"); } }
        internal static Bitmap Synclog { get { return Blank("Synclog"); } }
        internal static Bitmap Synclogo { get { return Blank("Synclogo"); } }
        internal static Bitmap SysDown { get { return Blank("SysDown"); } }
        internal static Bitmap SysUp { get { return Blank("SysUp"); } }
        internal static Bitmap _10 { get { return Blank("_10"); } }
        internal static Bitmap _100 { get { return Blank("_100"); } }
        internal static Bitmap _20 { get { return Blank("_20"); } }
        internal static Bitmap _50 { get { return Blank("_50"); } }
        internal static Bitmap _check { get { return Blank("_check"); } }
        internal static Bitmap _checked { get { return Blank("_checked"); } }
        internal static Bitmap _return { get { return Blank("_return"); } }
        internal static Bitmap backImage { get { return Blank("backImage"); } }
        internal static Bitmap bg_search { get { return Blank("bg_search"); } }
        internal static Bitmap biglogo_transfail { get { return Blank("biglogo_transfail"); } }
        internal static Bitmap biglogo_transsuccess { get { return Blank("biglogo_transsuccess"); } }
        internal static Bitmap btnBlue { get { return Blank("btnBlue"); } }
        internal static Bitmap btnWxTj { get { return Blank("btnWxTj"); } }
        internal static Bitmap btn_blue { get { return Blank("btn_blue"); } }
        internal static Bitmap btn_delete { get { return Blank("btn_delete"); } }
        internal static Bitmap btn_gray { get { return Blank("btn_gray"); } }
        internal static Bitmap btn_white { get { return Blank("btn_white"); } }
        internal static Bitmap btnwhite { get { return Blank("btnwhite"); } }
        internal static Bitmap cameraArea { get { return Blank("cameraArea"); } }
        internal static Bitmap captureArea { get { return Blank("captureArea"); } }
        internal static Bitmap checkfalse { get { return Blank("checkfalse"); } }
        internal static Bitmap checktrue { get { return Blank("checktrue"); } }
        internal static Bitmap close { get { return Blank("close"); } }
        internal static Bitmap confirm { get { return Blank("confirm"); } }
        internal static Bitmap confirm_disable { get { return Blank("confirm_disable"); } }
        internal static Bitmap confirmbackgroud { get { return Blank("confirmbackgroud"); } }
        internal static Bitmap delivered { get { return Blank("delivered"); } }
        internal static Bitmap delivery { get { return Blank("delivery"); } }
        internal static Bitmap deliveryCancel { get { return Blank("deliveryCancel"); } }
        internal static Bitmap deliveryCancle { get { return Blank("deliveryCancle"); } }
        internal static Bitmap deliverying { get { return Blank("deliverying"); } }
        internal static Bitmap hand { get { return Blank("hand"); } }
        internal static Bitmap hideamt { get { return Blank("hideamt"); } }
        internal static Bitmap inputTxtBorderLeft { get { return Blank("inputTxtBorderLeft"); } }
        internal static Bitmap inputTxtBorderRight { get { return Blank("inputTxtBorderRight"); } }
        internal static Bitmap loginKey { get { return Blank("loginKey"); } }
        internal static Bitmap logo_AI { get { return Blank("logo_AI"); } }
        internal static Bitmap logo_CookPrinter { get { return Blank("logo_CookPrinter"); } }
        internal static Bitmap logo_Practice { get { return Blank("logo_Practice"); } }
        internal static Bitmap logo_RetailChange { get { return Blank("logo_RetailChange"); } }
        internal static Bitmap logo_RetailPresent { get { return Blank("logo_RetailPresent"); } }
        internal static Bitmap logo_RetailReturn { get { return Blank("logo_RetailReturn"); } }
        internal static Bitmap logo_add { get { return Blank("logo_add"); } }
        internal static Bitmap logo_base { get { return Blank("logo_base"); } }
        internal static Bitmap logo_outsetting { get { return Blank("logo_outsetting"); } }
        internal static Bitmap logo_paysetting { get { return Blank("logo_paysetting"); } }
        internal static Bitmap logo_print { get { return Blank("logo_print"); } }
        internal static Bitmap logo_retailsetting { get { return Blank("logo_retailsetting"); } }
        internal static Bitmap logo_scan { get { return Blank("logo_scan"); } }
        internal static Bitmap logo_selectcolor { get { return Blank("logo_selectcolor"); } }
        internal static Bitmap logo_shortcutkey { get { return Blank("logo_shortcutkey"); } }
        internal static Bitmap logo_xqsetting { get { return Blank("logo_xqsetting"); } }
        internal static Bitmap newEnquiryRequest { get { return Blank("newEnquiryRequest"); } }
        internal static Bitmap newItem { get { return Blank("newItem"); } }
        internal static Bitmap newNumKeyBoard { get { return Blank("newNumKeyBoard"); } }
        internal static Bitmap newPicLeftBlackBig { get { return Blank("newPicLeftBlackBig"); } }
        internal static Bitmap newPicLeftWhiteBig { get { return Blank("newPicLeftWhiteBig"); } }
        internal static Bitmap newSheetBOM { get { return Blank("newSheetBOM"); } }
        internal static Bitmap newSheetBriefStocktaking { get { return Blank("newSheetBriefStocktaking"); } }
        internal static Bitmap newSheetClearOutStocktaking { get { return Blank("newSheetClearOutStocktaking"); } }
        internal static Bitmap newSheetDeliveryReceive { get { return Blank("newSheetDeliveryReceive"); } }
        internal static Bitmap newSheetDeliveryReturnRequest { get { return Blank("newSheetDeliveryReturnRequest"); } }
        internal static Bitmap newSheetDeliveryReturning { get { return Blank("newSheetDeliveryReturning"); } }
        internal static Bitmap newSheetNewItemApply { get { return Blank("newSheetNewItemApply"); } }
        internal static Bitmap newSheetPriceAdjust { get { return Blank("newSheetPriceAdjust"); } }
        internal static Bitmap newSheetSZ { get { return Blank("newSheetSZ"); } }
        internal static Bitmap newSheetSalesTicket { get { return Blank("newSheetSalesTicket"); } }
        internal static Bitmap newSheetStockAdjust { get { return Blank("newSheetStockAdjust"); } }
        internal static Bitmap newSheetStockTaking { get { return Blank("newSheetStockTaking"); } }
        internal static Bitmap newSheetSupplierDeliveryReceiving { get { return Blank("newSheetSupplierDeliveryReceiving"); } }
        internal static Bitmap newSheetSupplierDeliveryReturning { get { return Blank("newSheetSupplierDeliveryReturning"); } }
        internal static Bitmap newSheetTransferIn { get { return Blank("newSheetTransferIn"); } }
        internal static Bitmap newSheetTransferOut { get { return Blank("newSheetTransferOut"); } }
        internal static Bitmap newSheetTransferRequest { get { return Blank("newSheetTransferRequest"); } }
        internal static Bitmap newSysCancel { get { return Blank("newSysCancel"); } }
        internal static Bitmap newSysChangeStock { get { return Blank("newSysChangeStock"); } }
        internal static Bitmap newSysEsc { get { return Blank("newSysEsc"); } }
        internal static Bitmap newSysHandInMoney { get { return Blank("newSysHandInMoney"); } }
        internal static Bitmap newSysLeaveSeat { get { return Blank("newSysLeaveSeat"); } }
        internal static Bitmap newSysLoginHome { get { return Blank("newSysLoginHome"); } }
        internal static Bitmap newSysPractice { get { return Blank("newSysPractice"); } }
        internal static Bitmap newSysReSoldItem { get { return Blank("newSysReSoldItem"); } }
        internal static Bitmap newSysSetting { get { return Blank("newSysSetting"); } }
        internal static Bitmap newSysShiftsSettlement { get { return Blank("newSysShiftsSettlement"); } }
        internal static Bitmap newSysTransLog { get { return Blank("newSysTransLog"); } }
        internal static Bitmap newSysTransfer { get { return Blank("newSysTransfer"); } }
        internal static Bitmap newSysUpdatePwd { get { return Blank("newSysUpdatePwd"); } }
        internal static Bitmap new_logo_base { get { return Blank("new_logo_base"); } }
        internal static Bitmap new_logo_outsetting { get { return Blank("new_logo_outsetting"); } }
        internal static Bitmap new_logo_paysetting { get { return Blank("new_logo_paysetting"); } }
        internal static Bitmap new_logo_print { get { return Blank("new_logo_print"); } }
        internal static Bitmap new_logo_retailsetting { get { return Blank("new_logo_retailsetting"); } }
        internal static Bitmap new_logo_shortcutkey { get { return Blank("new_logo_shortcutkey"); } }
        internal static Bitmap new_logo_xqsetting { get { return Blank("new_logo_xqsetting"); } }
        internal static Bitmap oem_Synclog { get { return Blank("oem_Synclog"); } }
        internal static Bitmap oem_Synclogo { get { return Blank("oem_Synclogo"); } }
        internal static Bitmap pay_new { get { return Blank("pay_new"); } }
        internal static Bitmap quanerel_logo { get { return Blank("quanerel_logo"); } }
        internal static Bitmap query { get { return Blank("query"); } }
        internal static Bitmap question { get { return Blank("question"); } }
        internal static Bitmap repay_new { get { return Blank("repay_new"); } }
        internal static Bitmap retailnext { get { return Blank("retailnext"); } }
        internal static Bitmap retailpre { get { return Blank("retailpre"); } }
        internal static Bitmap sheetMenu_DeliveryReceiving { get { return Blank("sheetMenu_DeliveryReceiving"); } }
        internal static Bitmap sheetMenu_DeliveryReturning { get { return Blank("sheetMenu_DeliveryReturning"); } }
        internal static Bitmap sheetMenu_EnquiryRequest { get { return Blank("sheetMenu_EnquiryRequest"); } }
        internal static Bitmap sheetMenu_PriceAdjust { get { return Blank("sheetMenu_PriceAdjust"); } }
        internal static Bitmap sheetMenu_StockAdjust { get { return Blank("sheetMenu_StockAdjust"); } }
        internal static Bitmap sheetMenu_TransferIn { get { return Blank("sheetMenu_TransferIn"); } }
        internal static Bitmap sheetMenu_TransferOut { get { return Blank("sheetMenu_TransferOut"); } }
        internal static Bitmap sheetMeun_StockTaking { get { return Blank("sheetMeun_StockTaking"); } }
        internal static Bitmap syssettingtitle { get { return Blank("syssettingtitle"); } }
        internal static Bitmap waitingLogo { get { return Blank("waitingLogo"); } }
        internal static Bitmap x1 { get { return Blank("x1"); } }
        internal static Bitmap x1_selected { get { return Blank("x1_selected"); } }
        internal static Bitmap x2 { get { return Blank("x2"); } }
        internal static Bitmap x2_selected { get { return Blank("x2_selected"); } }
        internal static Bitmap x3 { get { return Blank("x3"); } }
        internal static Bitmap x3_selected { get { return Blank("x3_selected"); } }
        internal static Bitmap x4 { get { return Blank("x4"); } }
        internal static Bitmap x4_selected { get { return Blank("x4_selected"); } }
        internal static Bitmap x9 { get { return Blank("x9"); } }
        internal static Bitmap x9_selected { get { return Blank("x9_selected"); } }
        internal static Bitmap xa { get { return Blank("xa"); } }
        internal static Bitmap xa_selected { get { return Blank("xa_selected"); } }
        internal static Bitmap xn { get { return Blank("xn"); } }
        internal static Bitmap xn_selected { get { return Blank("xn_selected"); } }
        internal static Bitmap 删格 { get { return Blank("删格"); } }
    }
}
