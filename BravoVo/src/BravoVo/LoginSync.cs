/*
 * Startup splash form that runs POS start-up in stages kept in loadType. On Load it checks the
 * font and settings and starts a BackgroundWorker; stage 0 checks connectivity and app upgrades,
 * then stage 1 runs SQL upgrades. When that run completes, an online machine starts a SyncEngine
 * thread whose callbacks move the progress bar and finally set stage 2 and rerun the worker;
 * offline goes to stage 2 directly. Stage 2 loads local resources, runs PosInit and closes the
 * form with DialogResult.OK, after which FormClosed calls loadData. Label, progress and close
 * updates are marshalled to the UI thread because they arrive from worker and sync threads.
 */
using BravoVo.App_Code;
using BravoVo.UpgradeService;
using PriroVex;
using PriroVex.Service;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Management;
using CybeLix;
using JalnoVo;
using Newtonsoft.Json;
using System.Security.Cryptography;
using DorraVik;
using System.Threading;
using BravoVo.Common;
using BravoVo.MenuSetting;
using BravoVo.Setting;
using BravoVo.CameraAI;
using PelroTor;

namespace BravoVo
{
    public class LoginSync : Form, IMessageNotify, ILogRecorder
    {
        /// <summary>
        /// Total entity count used as the denominator in OnEntityEventNotify; it is static, so it
        /// is shared by every instance.
        /// </summary>
        public static int updateNum = 0;//差异总数
        /// <summary>
        /// Number of entities reported ALREADY_LATEST so far; static and only ever incremented
        /// here.
        /// </summary>
        public static int addNum = 0;//已加载数
        #region 全局变量
        /// <summary>
        /// Built when the type is first initialised, so the constructor's OEM lookup runs at that
        /// point.
        /// </summary>
        private static readonly LoginSync _instance = new LoginSync();
        public SyncEngine SyncAssistant { get; set; }
        /// <summary>
        /// Lets SetTextMesssage re-invoke itself on the UI thread through Control.Invoke.
        /// </summary>
        private delegate void SetPos(double ipos); //代理
        private AppStartUtil appStartUtil;
        #endregion

        #region 控件
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblSyncInfo;
        private System.Windows.Forms.Label lab_Versions;
        private System.Windows.Forms.Label SyncErrorMsg;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel5;
        private BravoVo.UserControls.CustomProgressBar progressBar1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        public System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel3;
        private BravoVo.UserControls.PanelEnhanced panel6;
        #endregion

        /// <summary>
        /// 防止窗体闪烁的重写  WS_EX_COMPOSITED
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                createParams.ExStyle |= 0x02000000;//继承自 Control 的 CreateParams 属性调用时，
                                                   //应先调用父级。这一带 WS_EX_COMPOSITED 样式的调用，在所有子控件被绘制之前，
                                                   //先绘制背景。但是，WS_EX_COMPOSITED 样式递归应用至所有子类，
                                                   //双缓冲会延续应用至任何递归子控件
                if (App_Code._SysSetting.IsXpOr2003 == "true")
                {
                    // Only applied when IsXpOr2003 holds the exact string "true".
                    createParams.ExStyle |= 0x00080000;// WS_EX_LAYERED 样式可确保双缓冲的图形平滑地显示出来，
                                                       //没有任何闪烁伪像，也没有透明的子窗口。
                }
                return createParams;
            }
        }
        /// <summary>
        /// Stage selector read by DoWork, ProgressChanged and RunWorkerCompleted: 0 connect and
        /// upgrade app, 1 SQL upgrade and sync, 2 local init and close. Its default of 0 makes the
        /// first worker run start at stage 0.
        /// </summary>
        public int loadType;
        public static LoginSync Instance
        {
            get { return _instance; }
        }
        public LoginSync()
        {
            InitializeComponent();

            this.lab_Versions.Text = BravoVo.App_Code._SysSetting.VersionsInfo;
            this.appStartUtil = new AppStartUtil();
            try
            {
                if (BravoVo.MenuSetting.MainMenuForm.isInternet)
                {
                    CybeLix.ClientGlobal.BaseAddress = BravoVo.Setting.ConfigUtil.GetApiBaseAddress();
                    var model = new CybeLix.SysClient().GetOem();
                    // Branding changes only when GetOem returns exactly two entries with "1"
                    // first; the second entry becomes the window title and version name, and both
                    // logo panels switch to the OEM images. Any exception is only logged, so the
                    // default branding stays.
                    if (model != null && model.Any() && model.Count == 2 && model[0] == "1")
                    {
                        BravoVo.App_Code._SysSetting.VersionName = model[1];
                        BravoVo.App_Code._SysSetting.IsOem = true;

                        this.Text = BravoVo.App_Code._SysSetting.VersionName;
                        this.panel1.BackgroundImage = Properties.Resources.oem_Synclogo;
                        this.panel1.BackgroundImageLayout = ImageLayout.Stretch;
                        this.panel5.BackgroundImage = Properties.Resources.oem_Synclog;
                    }
                }
            }
            catch (Exception ex)
            {
                Share.Log("获取OEM" + ex.Message, true);
            }
        }
        #region IMessageNotify Members
        /// <summary>
        /// Left empty: this form ignores these IMessageNotify notifications.
        /// </summary>
        public void NotifyUI(string message)
        {

        }
        public void AlertUI(string message)
        {
        }

        public void OnInternetUnAvalibale()
        {
        }

        public void OnWcfUnAvaliable()
        {
        }
        public void OnSqlUnAvaliable()
        {
        }
        public void OnInitRunningItems()
        {

        }
        /// <summary>
        /// Progress mapping: the first event sets the bar to 10, and each ALREADY_LATEST event adds
        /// one to addNum and sets 10 + 100*(9*addNum-1)/(10*updateNum) with integer division. With
        /// updateNum = 5 this gives 26 after the first entity and 98 after the fifth. With
        /// updateNum = 0 the first branch is skipped, so no division by zero occurs.
        /// </summary>
        public void OnEntityEventNotify(object sender, EntityEventArgs e)
        {
            if (addNum == 0)
            {
                SetTextMesssage(10);
            }

            lblSyncInfoStr = string.Format("正在同步数据{0}...", e.EntityName);
            
            var totalEntityNum = updateNum;
            if (addNum < totalEntityNum && e.FinishType == OperFinishType.ALREADY_LATEST)
            {
                addNum++;
                SetTextMesssage(10 + 100 * (9 * addNum - 1) / (10 * totalEntityNum));
            }
            else if (addNum == totalEntityNum)
            {
                // Reached once every entity is counted, including when updateNum is 0; this only
                // marks stage 2, and the worker is restarted by OnSyncCompleted.
                loadType = 2;
            }

            // Partial failures are shown in the error label instead of stopping the sync.
            if (e.FinishType == OperFinishType.PART_FINISH && !string.IsNullOrEmpty(e.DetailMessage))
            {
                UpdateSyncErrorMsg(e.DetailMessage + ",请查看日志");
            }
        }
        public event EventHandler SyncCompleted;
        /// <summary>
        /// Raises SyncCompleted, then moves to stage 2 and starts the worker again. RunWorkerAsync
        /// throws InvalidOperationException if the worker is still busy.
        /// </summary>
        public void OnSyncCompleted()
        {
            lblSyncInfoStr = "数据同步完成";
            BufferList.ResetBufferList();

            if (SyncCompleted != null)
                SyncCompleted(this, EventArgs.Empty);

            loadType = 2;
            this.backgroundWorker1.RunWorkerAsync();
        }

        /// <summary>
        /// Called on the worker thread. The order matters because the Evtatix control must be
        /// initialised before the channel, sign and anti-plug calls that use it. Each failing Evtatix
        /// check ends the whole process with Exit(0).
        /// </summary>
        private void PosInit()
        {
            Share.DebugLog("POS版本验证", true);
            this.VersionCheck();

            Share.DebugLog("初始化享钱控件", true);
            this.InitEvtatixCtrl();

            Share.DebugLog("初始化银联", true);
            this.Initchannel();

            Share.DebugLog("验证享钱的合法性", true);
            this.EvtatixCheckSignValid();

            Share.DebugLog("获取软注册信息", true);
            this.GetAuth();

            Share.DebugLog("验证享钱防插", true);
            this.EvtatixAntiPlug();

            Share.DebugLog("初始化结束", true);

            this.InitAISetting();
            Share.DebugLog("初始化AI秤结束", true);
        }

        /// <summary>
        /// InitErpInfo returning false ends the process with exit code 0 once the message box is
        /// shown.
        /// </summary>
        private void InitEvtatixCtrl()
        {
            EvtatixPayBLL.Init(IntPtr.Zero);
            if (!EvtatixCommon.InitErpInfo())
            {
                MessageHelper.ShowInfo("环境异常,无法正常使用享钱.请联系软件服务商解决此问题");
                System.Environment.Exit(0);
            };
        }
        private void Initchannel()
        {
            string ret;
            // The service answers with a JSON string in ret; when it is empty, none of the bank
            // fields are touched.
            EvtatixPayBLL.RegApiTrans("/channel/cust/erpQueryByCustId", "", out ret);
            if (!string.IsNullOrEmpty(ret))
            {
                var model = JsonConvert.DeserializeObject<RegApiTransResult>(ret);
                if (model != null && model.code == "0")
                {
                    if (model.data != null)
                    {
                        BufferList.gs_bank_code = model.data.channelCode;
                        // Joins three fields with slashes, e.g. strategySwitch 1, channelCode
                        // "C1", funType 2 gives "1/C1/2/".
                        BufferList.gs_bank_name = model.data.strategySwitch + "/" + model.data.channelCode + "/" + model.data.funType + "/";
                        // The rate is reset to 0 and only set to payProportion, together with
                        // gs_gmc_type, when a channel code exists and strategySwitch equals 1.
                        BufferList.gs_bank_rate = 0;
                        if (!string.IsNullOrEmpty(BufferList.gs_bank_code) && model.data.strategySwitch == 1)
                        {
                            BufferList.gs_bank_rate = model.data.payProportion;
                            BufferList.gs_gmc_type = BufferList.gs_bank_code;
                        }
                    }
                }
                else
                {
                    // A response whose code is not "0" stores the service message as the bank
                    // error text.
                    BufferList.gs_bank_errtext = model.msg;
                }
            }
        }

        private void EvtatixCheckSignValid()
        {
            List<string> strUrl = new List<string>();
            strUrl.Add("www.baidu.com");
            strUrl.Add("www.cctv.com");
            strUrl.Add("www.alipay.com");
            Random ran = new Random();
            // Random.Next(3) picks index 0, 1 or 2, so one of the three sites is probed.
            int index = ran.Next(strUrl.Count);
            string selectUrl = strUrl[index];

            //进入地址随机访问一个网站，如果访问成功，则进行验证软件合法性
            if (MainMenuForm.isInternet && EvtatixCommon.IsUrlSuscess(selectUrl))
            {
                EvtatixCommon.CheckSignValid();
                if (!EvtatixCommon.IsCheckSignValid)
                {
                    MessageHelper.ShowInfo("环境异常,无法正常使用享钱.请联系软件服务商解决此问题");
                    System.Environment.Exit(0);
                }
            }
        }

        private void GetAuth()
        {
            try
            {
                // Offline machines skip this step, leaving gs_dog_id unchanged.
                if (MainMenuForm.isInternet)
                {
                    SysClient clientSys = new SysClient();
                    string custid = Quanerel.Core.BaseUtil.VarToStr(clientSys.GetCustId());
                    string custName = Quanerel.Core.BaseUtil.VarToStr(clientSys.GetCustName());
                    EvtatixGetErpInfo getModel = new EvtatixGetErpInfo();
                    getModel.custId = custid;
                    getModel.custTypeId = 0;
                    getModel.erpVersion = "V20.29.15.20220930";
                    getModel.erpProductType = App_Code._SysSetting.EvtatixProductType;
                    getModel.merchantID = BufferList.GetSysSettingById("EvtatixCustID").Value;
                    getModel.erpMerchantDesc = custName;
                    getModel.erpShopId = User.posBranchId;
                    getModel.erpShopDesc = User.posBranchName;
                    getModel.posId = User.posId;
                    // The customer id is kept in BufferList.gs_dog_id; exceptions from the service
                    // calls are only logged.
                    BufferList.gs_dog_id = custid;
                }
            }
            catch (Exception ex)
            {
                Share.Log("获取softCustId失败" + ex.Message, true);
            }
        }

        private void EvtatixAntiPlug()
        {
            string errMsg = string.Empty;
            // Passes the full path of km_enc.dll in the startup folder; on false the returned
            // errMsg is shown and the process exits with code 0.
            bool ret = EvtatixAntiPlugToolBLL.AntiPlug(Application.StartupPath.ToString() + "\\km_enc.dll", ref errMsg);
            if (!ret)
            {
                MessageHelper.ShowInfo(string.Format("{0} 请联系软件服务商解决此问题", errMsg));
                System.Environment.Exit(0);
            }
        }

        private void VersionCheck()
        {
            if (MainMenuForm.isInternet)
            {
                try
                {
                    int id = new UtilClient().GetVersionNumber();
                    // Takes the part after the last dot as an integer: "V20.29.15.20220930" gives
                    // 20220930. A higher server number only shows a message and start-up goes on.
                    int posNum = Quanerel.Core.BaseUtil.VarToInt("V20.29.15.20220930".Split('.').Last());
                    if (id > posNum)
                    {
                        MessageHelper.ShowInfo("POS版本过低，请升级版本。");
                    }
                }
                catch
                {
                    // Any failure, including a bad conversion, is logged and the check is dropped.
                    Share.Log("获取服务器版本号失败。", true);
                }
            }
        }

        /// <summary>
        /// 初始化AI秤
        /// </summary>
        private void InitAISetting()
        {
            // AI scale setup runs only when the Km_AIScale_V20 setting equals "1"; the item data
            // loads after the scale is initialised.
            if (BufferList.GetSysSettingById("Km_AIScale_V20").Value == "1")
            {
                CameraAI.ZHJScaleAI20.Instance().InitAI(User.posId);
                BufferList.LoadAIItemData();
            }
        }
        #endregion

        public void OnStartSync()
        {
            lblSyncInfoStr = "开始同步数据...";
        }

        public event EventHandler OnDisposed;

        #region ILogRecorder Members

        public void AddEventRec(string message, string source)
        {
            // Message and source are joined with no separator between them.
            LogRecorder.AddEventRec(message + source);
        }

        public void AddExceptionRec(string source, string method, string parms, string message, Exception ex)
        {
            LogRecorder.AddExceptionRec(source, method, parms, message, ex);
        }

        #endregion
        /// <summary>
        /// 检查上个月数据是否删除，没有进行删除
        /// </summary>
        private void DeleteBackupsData()
        {
            
            var date = ConfigUtil.GetAppSettingValue("DeleteDataDate");
            // When DeleteDataDate is missing from the config, nothing is backed up or deleted.
            if (date != null)
            {
                // Compares year and month only, so backup and delete run at most once per calendar
                // month; the stored date is updated only after both succeed.
                if(Convert.ToDateTime(date).ToString("yyyy-MM") != DateTime.Now.ToString("yyyy-MM"))
                {
                    this.CopyData();
                    this.DeleteData();
                    ConfigUtil.AddAppSetting("DeleteDataDate", DateTime.Now.ToString("yyyy-MM-dd"));
                }
            }
        }
        /// <summary>
        /// 备份数据
        /// </summary>
        private void CopyData()
        {
            try
            {
                string sourceFile = ConfigurationManager.AppSettings["SQLiteDatabase"];
                string sourceFile1 = ConfigurationManager.AppSettings["SQLiteDataSales"];

                // Inserts a folder named after today's yyyy-MM-dd before the file name, e.g.
                // "...\data\pos.db" becomes "...\data\<today>\pos.db".
                string destinationFile = sourceFile.Insert(sourceFile.LastIndexOf("\\") + 1, DateTime.Now.ToString("yyyy-MM-dd") + "\\");
                string destinationFile1 = sourceFile1.Insert(sourceFile1.LastIndexOf("\\") + 1, DateTime.Now.ToString("yyyy-MM-dd") + "\\");
                // The folder to create is derived from the first database path only.
                string newPath = sourceFile.Substring(0, sourceFile.LastIndexOf("\\") + 1) + DateTime.Now.ToString("yyyy-MM-dd");
                System.IO.FileInfo file = new System.IO.FileInfo(sourceFile);
                if (file.Exists)
                {
                    if (!System.IO.Directory.Exists(newPath))
                        System.IO.Directory.CreateDirectory(newPath);
                    file.CopyTo(destinationFile, true);//若文件存在，则覆盖
                }
                System.IO.FileInfo file1 = new System.IO.FileInfo(sourceFile1);
                if (file1.Exists)
                {
                    if (!System.IO.Directory.Exists(newPath))
                        System.IO.Directory.CreateDirectory(newPath);
                    file1.CopyTo(destinationFile1, true);//若文件存在，则覆盖
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void DeleteData()
        {
            SaleSQLBLL saleSQLBLL = new SaleSQLBLL();
            saleSQLBLL.DeleteHistoryData();
        }

         #region 点击登录按钮执行的操作

        /// <summary>
        /// 初始化资源
        /// </summary>
        /// <remarks></remarks>
        private void InitResource()
        {
            // The SyncEngine gets this form as its notification target and runs StartSync on its
            // own thread, so its callbacks do not arrive on the UI thread.
            SyncAssistant = new SyncEngine(this,true,true,1,"") { loginSync = this };
            Thread th = new Thread(SyncAssistant.StartSync);
            th.Start();
        }
        private void UpdateSyncErrorMsg(string message)
        {
            // Does nothing before the label's handle exists; Invoke runs the update on the UI
            // thread, and an empty message hides the label.
            if (SyncErrorMsg.IsHandleCreated)
                SyncErrorMsg.Invoke(new Action(() =>
                                                   {
                                                       SyncErrorMsg.Text = message;
                                                       SyncErrorMsg.Visible = !string.IsNullOrEmpty(message);
                                                   }));
        }
        #endregion

        private void LoginSync_Load(object sender, EventArgs e)
        {
            LoginSyncBegin();
        }

        /// <summary>
        /// LoginSync 加载事件
        /// </summary>
        public void LoginSyncBegin()
        {
            App_Code._SysSetting.loadStyle();

            // A missing font ends the process before any worker starts.
            if (!appStartUtil.CheckFont())
            {
                MessageHelper.ShowInfo("MS Reference Sans Serif 字体不存在,请联系供应商");
                Environment.Exit(0);
            }
            appStartUtil.CheckWcfConfig();
            appStartUtil.CheckMac();//获取mac档案
            appStartUtil.DownloadAndUploadEvtatixSetting();
            appStartUtil.DownloadAndUploadShoubeiSetting();
            appStartUtil.DownloadEleReceiptSetting();
            this.WindowState = FormWindowState.Maximized;
            // loadType is still 0 here on the first run, so the worker begins with connectivity
            // and app upgrade checks.
            backgroundWorker1.RunWorkerAsync();
        }
        /// <summary>
        /// loadtype=0 进门自动加载宝宝;
        /// loadtype=1 点击登录按钮登录之后同步数据跟进度条
        /// loadtype=2 关闭登录窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            Share.Log("检查离线POS程序升级：loadType=" + loadType + ".", false);

            //进门自动加载宝宝
            if (loadType == 0)
            {
                // Reporting 0 with loadType 0 shows the connecting text.
                backgroundWorker1.ReportProgress(0);
                appStartUtil.checkoutInternet();
                appStartUtil.CheckAppUpgrade();

                //点击登录按钮执行升级sql，同步数据
                loadType = 1;
                // Reports again after the switch to stage 1 so the label shows the upgrade text;
                // CheckSqlUpgrade gets the worker to report its own percentages.
                backgroundWorker1.ReportProgress(0);
                this.appStartUtil.CheckSqlUpgrade(this.backgroundWorker1);
            }

            // A run that starts at stage 0 ends at 1 and skips this block; stage 2 needs a fresh
            // RunWorkerAsync from OnSyncCompleted or RunWorkerCompleted.
            if (loadType == 2)
            {
                backgroundWorker1.ReportProgress(0);
                appStartUtil.LoadlocalhostResources();
                BufferList.ResetBufferList();
                this.PosInit();

                // The bar is forced to 100 before the form closes.
                SetTextMesssage(100);

                // Set on the UI thread (Mono closes a modal form on the thread that sets its
                // DialogResult, and FormClosed then makes the scale, display and second screen
                // there); the FormClose setter marshals the actual Close to the UI thread.
                Invoke(new Action(() => DialogResult = DialogResult.OK));
                FormClose = true;
            }
        }

        /// <summary>
        /// Runs on the UI thread; the label text depends on the stage current when the report is
        /// handled.
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (loadType == 0)
            {
                lblSyncInfoStr = "正在连接服务器,请稍等...";
            }
            if (loadType == 1)
            {
                lblSyncInfoStr = "正在升级文件,请稍等...";
                // Percentages are applied to the bar only in stage 1, where CheckSqlUpgrade
                // reports them.
                SetTextMesssage(e.ProgressPercentage);
            }
            if (loadType == 2)
            {
                lblSyncInfoStr = string.Empty;//先清除,让客户能够感觉到加载的变化
                lblSyncInfoStr = "正在初始化本地资源,请稍等...";
            }
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // After the stage 0/1 run, online machines start the sync thread and wait for
            // OnSyncCompleted, while offline ones go straight to stage 2. A stage-2 run finishing
            // here has loadType 2 and skips this block.
            if (loadType == 1)
            {
                if (MainMenuForm.isInternet)
                {
                    this.InitResource();
                }
                else
                {
                    loadType = 2;
                    backgroundWorker1.RunWorkerAsync();
                }
            }
            // An exception in DoWork still closes the form with DialogResult.OK.
            if (e.Error != null)
            {
                // This runs on a pool thread when the sync thread started the worker.
                Invoke(new Action(() => DialogResult = DialogResult.OK));
                FormClose = true;
            }
        }
        private void LoginSync_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs after the form closes, whether from stage 2 or from a worker error, and loads
            // the data that opens the scale and customer display.
            appStartUtil.loadData();
            Share.Log("打开称、客显完成", true);
        }
        #region 属性设置
        /// <summary>
        /// 给控件一个委托
        /// </summary>
        private string lblSyncInfoStr
        {
            // Write-only; from a non-UI thread the update is sent through lblSyncInfo.Invoke, and
            // an empty value hides the label.
            set
            {
                var info = value;
                if (lblSyncInfo.InvokeRequired)
                {
                    lblSyncInfo.Invoke(new Action(() =>
                                                      {
                                                          lblSyncInfo.Text = value;
                                                          lblSyncInfo.Visible = !string.IsNullOrEmpty(value);
                                                      }));
                }
                else
                {
                    lblSyncInfo.Text = info;
                    lblSyncInfo.Visible = !string.IsNullOrEmpty(value);
                }
            }
        }

        private bool FormClose
        {
            set
            {
                // isClose is always true, so any assigned value closes the form; off the UI thread
                // the Close call goes through lblSyncInfo's Invoke.
                var isClose = true;
                if (this.InvokeRequired)
                {
                    lblSyncInfo.Invoke(new Action(() =>
                                                      {
                                                          if (isClose)
                                                              Close();
                                                      }));
                }
                else
                {
                    if (isClose)
                        Close();
                }
            }
        }
        /// <summary>
        /// 进度条进度实际调整内容
        /// </summary>
        /// <param name="ipos"></param>
        private void SetTextMesssage(double ipos)
        {
            // From a non-UI thread the method calls itself through the SetPos delegate on the UI
            // thread, then sets the bar there.
            if (this.InvokeRequired)
            {
                SetPos sp = SetTextMesssage;
                this.Invoke(sp, new object[] { ipos });
            }
            else
            {
                // Convert.ToInt32 rounds the double to the nearest integer, with halves going to
                // the even value.
                this.progressBar1.Value = Convert.ToInt32(ipos);
            }
        }
        #endregion

        #region 窗体设计

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a 1024x768 form whose three-column table keeps an 800-pixel centre
        /// column holding the logo, progress area and version row.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginSync));
            this.lblSyncInfo = new System.Windows.Forms.Label();
            this.lab_Versions = new System.Windows.Forms.Label();
            this.SyncErrorMsg = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.progressBar1 = new BravoVo.UserControls.CustomProgressBar();
            this.panel3 = new System.Windows.Forms.Panel();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.panel6 = new BravoVo.UserControls.PanelEnhanced(this.components);
            this.panel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel6.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSyncInfo
            // 
            this.lblSyncInfo.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblSyncInfo.AutoSize = true;
            this.lblSyncInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblSyncInfo.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.lblSyncInfo.ForeColor = System.Drawing.Color.White;
            this.lblSyncInfo.Location = new System.Drawing.Point(223, 118);
            this.lblSyncInfo.Name = "lblSyncInfo";
            this.lblSyncInfo.Size = new System.Drawing.Size(102, 21);
            this.lblSyncInfo.TabIndex = 2;
            this.lblSyncInfo.Text = "努力加载中...";
            this.lblSyncInfo.Visible = false;
            // 
            // lab_Versions
            // 
            this.lab_Versions.BackColor = System.Drawing.Color.Transparent;
            this.lab_Versions.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lab_Versions.ForeColor = System.Drawing.Color.FromArgb(156, 160, 163);
            this.lab_Versions.Location = new System.Drawing.Point(24, 2);
            this.lab_Versions.Margin = new System.Windows.Forms.Padding(0);
            this.lab_Versions.Name = "lab_Versions";
            this.lab_Versions.Size = new System.Drawing.Size(735, 25);
            this.lab_Versions.TabIndex = 7;
            this.lab_Versions.Text = "版权所有 © 1999-2020 示例软件有限公司";
            this.lab_Versions.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // SyncErrorMsg
            // 
            this.SyncErrorMsg.AutoSize = true;
            this.SyncErrorMsg.BackColor = System.Drawing.Color.Transparent;
            this.SyncErrorMsg.Font = new System.Drawing.Font("宋体", 12F);
            this.SyncErrorMsg.ForeColor = System.Drawing.Color.Black;
            this.SyncErrorMsg.Location = new System.Drawing.Point(395, 128);
            this.SyncErrorMsg.Name = "SyncErrorMsg";
            this.SyncErrorMsg.Size = new System.Drawing.Size(0, 16);
            this.SyncErrorMsg.TabIndex = 8;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BackgroundImage = Properties.Resources.Synclogo;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.panel1.Location = new System.Drawing.Point(202, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(396, 80);
            this.panel1.TabIndex = 9;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.lab_Versions);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(115, 702);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(794, 29);
            this.panel2.TabIndex = 11;
            // 
            // panel5
            // 
            this.panel5.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.panel5.BackColor = System.Drawing.Color.Transparent;
            this.panel5.BackgroundImage = Properties.Resources.Synclog;
            this.panel5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel5.Location = new System.Drawing.Point(200, 3);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(400, 400);
            this.panel5.TabIndex = 12;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 800F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.panel2, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.panel4, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 1, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 415F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1024, 768);
            this.tableLayoutPanel1.TabIndex = 14;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.SyncErrorMsg);
            this.panel4.Controls.Add(this.lblSyncInfo);
            this.panel4.Controls.Add(this.progressBar1);
            this.panel4.Controls.Add(this.panel1);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(115, 502);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(794, 144);
            this.panel4.TabIndex = 14;
            // 
            // progressBar1
            // 
            this.progressBar1.BackColor = System.Drawing.Color.White;
            this.progressBar1.Location = new System.Drawing.Point(130, 86);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(0);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(540, 27);
            this.progressBar1.TabIndex = 13;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.panel5);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(115, 87);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(794, 409);
            this.panel3.TabIndex = 15;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // panel6
            // 
            this.panel6.BackgroundImage = Properties.Resources.backImage;
            this.panel6.Controls.Add(this.tableLayoutPanel1);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(1024, 768);
            this.panel6.TabIndex = 16;
            // 
            // LoginSync
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(1024, 768);
            this.Controls.Add(this.panel6);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LoginSync";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "正在加载";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LoginSync_FormClosed);
            this.Load += new System.EventHandler(this.LoginSync_Load);
            this.panel2.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
