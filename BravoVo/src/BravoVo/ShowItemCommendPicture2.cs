/*
 * Forwards checkout events from the POS to a customer-facing second-screen form, which is created
 * lazily and kept in one shared static field. GetItemCommendInstance must run first, with the
 * IsDoubleScreen setting equal to "1", because the other methods skip their work while that field
 * is null. When User.posEvtatixWSPay is set, no form is created, and Exec sends the item list to
 * WSPayCommon instead. The QR form opened by OpenQrCode is stored statically so that CloseQrCode
 * can reach it later.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using JalnoVo;
using Newtonsoft.Json;
using BravoVo.Common;
using BravoVo.App_Code;
using PelroTor;

namespace BravoVo
{
    /// <summary>
    /// 双屏显示商品推荐图片
    /// </summary>
    public sealed class ShowItemCommendPicture2
    {
        /// <summary>
        /// A single form shared by every caller; it is created once and never reset to null in this
        /// class.
        /// </summary>
        private static PosShowDoubleScreen.ScreenForm2 ScreenInstance;
        //加粉二维码
        public static QrCodeDS qr;

        private ShowItemCommendPicture2()
        {

        }
        /// <summary>
        /// 获取双屏显示屏对象
        /// </summary>
        /// <returns></returns>
        public static PosShowDoubleScreen.ScreenForm2 GetItemCommendInstance()
        {
            // In WSPay mode the method returns null without creating or returning any existing
            // form.
            if (User.posEvtatixWSPay)
                return null;
            String isDoubleScreen = BufferList.GetSysSettingById("IsDoubleScreen").Value;
            // The setting is read on every call, but it only matters before creation; once built,
            // the form is returned even if the setting later changes.
            if (ScreenInstance == null && isDoubleScreen == "1")
            {
                ScreenInstance = new PosShowDoubleScreen.ScreenForm2();
                Share.Log("ScreenForm--初始化", true);
            }
            return ScreenInstance;
        }

        /// <summary>
        /// 收银明细里面的商品数据，吧小票以及可热选商品拖过去
        /// </summary>
        /// <param name="leftList1"></param>
        public static void Exec(UserControls.RetailPos.leftList leftList1)
        {
            if (User.posEvtatixWSPay)
            {
                // The list is stored on WSPayCommon before showing, so that class keeps a
                // reference to the current item list.
                BravoVo.Common.WSPayCommon.leftList1 = leftList1;
                BravoVo.Common.WSPayCommon.ShowWxScreen(leftList1);
                return;
            }
            if (ScreenInstance != null)
            {
                ScreenInstance.Exec(leftList1);
            }
        }
        /// <summary>
        /// 显示收银总金额
        /// </summary>
        /// <param name="totalMoney"></param>
        public static void ExecTotalMoney(double totalMoney)
        {
            if (!User.posEvtatixWSPay && ScreenInstance != null)
            {
                ScreenInstance.ExecTotalMoney(totalMoney);
            }
           
        }
        /// <summary>
        /// 扫码支付时在双屏显示支付面板
        /// </summary>
        /// <param name="strType">显示类型</param>
        /// <param name="posRetail">收银单据</param>
        public static void ShowPayMoney(string strType=null,Retail posRetail=null)
        {
            if (ScreenInstance != null)
            {
                if (strType == "SP" && posRetail!=null)
                {
                    Screen[] screens = Screen.AllScreens;
                    // A second monitor is required because the panel is placed relative to
                    // screens[1].
                    if (screens.Count() > 1)
                    {
                        PosShowDoubleScreen.PanlAdd frmeThankyou = new PosShowDoubleScreen.PanlAdd(posRetail);
                        //设置在双屏显示
                        Point p = new Point(screens[1].Bounds.Location.X + (ScreenInstance.Width - frmeThankyou.Width) / 2, screens[1].Bounds.Location.Y + (ScreenInstance.Height - frmeThankyou.Height) / 2);
                        frmeThankyou.Location = p;
                        frmeThankyou.Show();
                    }
                }
            }
        }

        /// <summary>
        /// 切换会员，便于会员查看推荐商品
        /// </summary>
        /// <param name="vip">会员信息</param>
        /// <param name="commendList">推荐商品</param>
        public static void SetVipId(Vip vip, List<ItemRecommend> commendList)
        {
            if (ScreenInstance != null)
            {
                ScreenInstance.SetVipId(vip, commendList);
            }
        }

        /// <summary>
        /// 加粉群二维码
        /// </summary>
        /// <param name="QrCode"></param>
        public static void OpenQrCode(string QrCode)
        {
            if (ScreenInstance != null)
            {
                // Each call builds a new form and overwrites qr, so CloseQrCode only reaches the
                // most recent one.
                qr = new QrCodeDS();
                qr.QrCode = QrCode;
                qr.Show();
            }
        }
        /// <summary>
        /// 关闭二维码
        /// </summary>
        public static void CloseQrCode()
        {
            // This does nothing unless OpenQrCode ran first; qr is not cleared after closing.
            if (ScreenInstance != null && qr != null)
            {
                qr.ToClose();
            }
        }
    }
}
