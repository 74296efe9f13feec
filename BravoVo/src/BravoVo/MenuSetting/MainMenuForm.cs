using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.MessageQueue;
using BravoVo.RetailPos;
using BravoVo.RetailPos.RetailPosForm;
using DorraVik;
using Factoty_PayUnionPay;
using JalnoVo;
using PelroTor;
using PriroVex;
using PriroVex.Service;
using PriroVex.Util;

namespace BravoVo.MenuSetting
{
    /// <summary>
    /// 主窗口：登录同步完成后由 Program 运行。启动订单提交和打印两个队列，打开销售界面；
    /// 保存程序全局状态（网络、客显、叠加器、扫码秤参数等）。
    /// </summary>
    public class MainMenuForm : Form
    {
        /// <summary>服务器可用（NetworkTool 检测后写入）。</summary>
        public static bool isInternet = false;
        public static bool isInternetOld = false;
        /// <summary>"1" 正常，"0" 服务器数据库异常，"-1" 网络异常。</summary>
        public static string InternetStatic = "-1";
        public static CustomerDisplay customerDisplayInstance = new CustomerDisplay();
        public static KMVideoSuperposer.VideoSuperposerClient vsc = new KMVideoSuperposer.VideoSuperposerClient();
        public static FroeVip FroeVip;
        public static bool EvtatixTakeOut = false;
        public static bool OpenFrogFaceCom = false;
        public static string[] ScaleSettingParams;
        /// <summary>门店银联模式（Branch.UnionPayFlag），"0" 为自动模式。</summary>
        public static string UnionPayFlag = "0";
        /// <summary>系统设置 Pay_UnionPay_Type。</summary>
        public static string System_UnionPayType = "0";
        /// <summary>银联支付对象（系统设置 Pay_UnionPay_Type 选定的提供方；未选时 UnionPay_Type 为 null）。</summary>
        public static PayUnionPayClass ppc = new PayUnionPayClass();
        /// <summary>占用客显端口的旧收银程序（系统设置 OldCashApp，逗号分隔）。</summary>
        public static Dictionary<string, string> OldCashAppList = new Dictionary<string, string>();
        /// <summary>无操作自动退出的分钟数，0 为不退出。</summary>
        public static int ExitTime = 0;

        private static Thread deleteThread;
        private RetailPages retailPages;
        private System.Threading.Timer networkTimer;
        private System.Threading.Timer syncTimer;

        public MainMenuForm()
        {
            this.Name = "MainMenuForm";
            this.Text = "BravoVo";
            this.FormBorderStyle = FormBorderStyle.None;
            this.WindowState = FormWindowState.Maximized;
            this.BackColor = Color.White;
            this.ShowInTaskbar = true;
            this.Load += new EventHandler(this.MainMenuForm_Load);
        }

        public static void LoadSettings()
        {
            // The log-in sync skips the item cache (SyncEngine.CompleteSync) and an offline start
            // runs no sync: the sale screen's item and promotion caches are loaded here.
            MiraRen.CacheInfo.LoadCacheItemList(User.posBranchId, _SysSetting.RetailStyle.ItemsOrder, _SysSetting.Managescope);
            PromotionCommon.LoadPromotionList();

            System_UnionPayType = BufferList.GetSysSettingById("Pay_UnionPay_Type").Value ?? "0";
            ppc = PayUnionPayFactory.GetInstance(BufferList.GetSysSettingById("Pay_UnionPay_Type").Value) ?? new PayUnionPayClass();
            string oldApps = BufferList.GetSysSettingById("OldCashApp").Value;
            OldCashAppList = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(oldApps))
            {
                foreach (string app in oldApps.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    OldCashAppList[app.Trim()] = app.Trim();
                }
            }
        }

        /// <summary>启动订单提交和打印队列。</summary>
        public static void StartQueues()
        {
            OrderProcessQueueInstance.Instance().Start(OrderProcessServer.ProcessOrder);
            PrintQueueInstance.Instance().Start(OrderProcessServer.ProcessPrint);
        }

        private void MainMenuForm_Load(object sender, EventArgs e)
        {
            LoadSettings();
            if (new Logins(this).ShowDialog() != DialogResult.OK)
            {
                this.Exit();
                return;
            }
            StartQueues();
            this.networkTimer = new System.Threading.Timer(o => CheckNetwork(), null, 0, 10000);
            AppConfigValue acv = AppConfigChecker.RetrieveAppConfigValue();
            if (acv.IsValid)
            {
                this.syncTimer = new System.Threading.Timer(o => AutoSync(), null, TimeSpan.FromMinutes(acv.RefreshInterval), TimeSpan.FromMinutes(acv.RefreshInterval));
            }
            else
            {
                Share.Log(acv.ErrMessage, true);
            }
            this.OpenRetailPage();

        }

        /// <summary>打开销售界面；销售界面关闭时主窗口随之退出。</summary>
        public void OpenRetailPage()
        {
            if (this.retailPages != null && !this.retailPages.IsDisposed)
            {
                this.retailPages.Activate();
                return;
            }
            Share.Log("打开销售界面", true);
            this.retailPages = new RetailPages();
            this.retailPages.FormClosed += (s, e) => this.Close();
            this.retailPages.Show(this);
        }

        /// <summary>网络状态：NetworkTool 检查服务器（每 30 秒，写入 isInternet），isInternetOld 为主窗口最近看到的状态。</summary>
        public static void CheckNetwork()
        {
            bool online = NetworkTool.Instance().Internet;
            if (online != isInternetOld)
            {
                Share.Log(online ? "网络连接" : "网络断开", true);
            }
            isInternetOld = online;
        }

        /// <summary>自动同步（SYNC_INTERVAL 分钟一次）：联网且上一次自动同步已结束时，下载总部的新资料并上传未传的单据。</summary>
        public static void AutoSync()
        {
            if (GlobalAsset.IsRunningSync || !NetworkTool.Instance().Internet)
            {
                return;
            }
            GlobalAsset.IsRunningSync = true;
            try
            {
                new SyncEngine(null, false, false, 3).StartSync();
            }
            catch (Exception ex)
            {
                Share.Log("自动同步出现异常：" + ex.Message, true);
            }
        }

        /// <summary>设置修改并重新登录后：重新载入主窗口的设置，销售界面重新载入付款方式。</summary>
        public void RefreshForm()
        {
            LoadSettings();
            if (this.retailPages != null && !this.retailPages.IsDisposed)
            {
                this.retailPages.LoadPay();
            }
        }

        /// <summary>会员管理权限：与功能菜单“会员”按钮的判断相同。</summary>
        public static bool CheckVipMain()
        {
            string operatorGrant = new OperatorBLL().Load(User.userId).CashierGrant ?? "";
            string VipAllGrant = operatorGrant.Length >= 23 ? operatorGrant.Substring(16, 7) : "0000000";
            string VipFlag = "";
            foreach (int i in new[] { 25, 24, 41, 46, 61, 63, 64 })
            {
                VipFlag += operatorGrant.Length > i ? operatorGrant.Substring(i, 1) : "0";
            }
            int add = _SysSetting.VersionType == "E" ? 1 : 0;
            VipFlag += operatorGrant.Length > 69 + add ? operatorGrant.Substring(69 + add, 1) : "0";
            VipFlag += operatorGrant.Length > 70 + add ? operatorGrant.Substring(70 + add, 1) : "0";
            return !(VipAllGrant == "0000000" && VipFlag == "000000000");
        }

        /// <summary>停止（false）后台清理线程；收银时调用，避免与付款争用数据库。</summary>
        public static void DeleteThread(bool isRun)
        {
            if (!isRun && deleteThread != null && deleteThread.IsAlive)
            {
                deleteThread.Join(1000);
            }
        }

        /// <summary>退出程序：停止订单和打印队列后退出。</summary>
        public void Exit()
        {
            Share.Log("退出系统", true);
            OrderProcessQueueInstance.Instance().Stop();
            PrintQueueInstance.Instance().Stop();
            Application.Exit();
            // Called from the function menu, a dialog: under Mono the quit that Application.Exit posts ends only
            // that dialog's loop and Application.Run never returns, so the process ends here, as it does on Windows.
            Environment.Exit(0);
        }
    }
}
