/*
 * Runs a hidden window that other processes drive with posted messages to start the union pay and
 * weighing scale services. The constructor hides the form and writes its window handle to
 * kmjxc.ini under UNIONPAY/union_handleC, so a sender can look it up. It then hooks global
 * exception handlers and creates the shared static pay and scale objects. DefWndProc sends custom
 * messages to pay, scale or exit actions. The scale timer keeps polling for a weight and writing
 * it to the ini while each read returns 1.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace km_unionpay_c
{
    public partial class Km_UnionOpenForm : Form
    {
        /// <summary>
        /// Same value as the pay case in DefWndProc, which compares against the literal 1026.
        /// </summary>
        public const int CUSTOM_MESSAGE =1026; //CUSTOM_MESSAGE 自己区分的设备代码，比如为 1026
        public IntPtr hTray;
        public static string DeBug;
        public IntPtr hwnd;
        public string Handle_Pay;

        #region //发消息代码

        [DllImport("user32", EntryPoint = "EnableWindow", CharSet = CharSet.Auto)]
        public static extern int EnableWindow(IntPtr hwnd, bool bEnable);

        [DllImport("user32.dll", EntryPoint = "FindWindowA")]
        public static extern IntPtr FindWindowA(string lp1, string lp2);

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        public static extern IntPtr ShowWindow(IntPtr hWnd, int _value);

        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        public static extern int PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32", EntryPoint = "SetActiveWindow", CharSet = CharSet.Auto)]
        public static extern bool SetActiveWindow(IntPtr hWnd);

        /// <summary>
        /// Brings this form to the front before the pay and scale cases call OpenIni.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        #endregion

        #region //构造函数

        public Km_UnionOpenForm()
        {
            InitializeComponent();
            // Minimized, kept out of the taskbar and with SetVisibleCore(false), the form stays
            // hidden but can still receive messages.
            WindowState = FormWindowState.Minimized;
            this.ShowInTaskbar = false;
            SetVisibleCore(false);

            talmenex.Km_IniFile H_ini = new talmenex.Km_IniFile(System.IO.Path.Combine(Environment.CurrentDirectory, "kmjxc.ini"));
            // Reading Handle creates the native window if it does not exist yet, so the value
            // written is the handle that DefWndProc serves.
            H_ini.IniWriteValue("UNIONPAY", "union_handleC", Handle.ToString());

            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            AppDomain.CurrentDomain.UnhandledException +=
            new System.UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            // The exception handlers and DefWndProc all read these static instances and
            // dereference them without a null check.
            talmenex.Km_UnionCommon.km_payfun = new talmenex.Km_UnionPayFun();
            CalculateWeightScale.Km_ScaleCommon.km_scalefun = new CalculateWeightScale.Km_ScaleFun();
        }

        #endregion

        #region //系统异常消息捕获

        /// <summary>
        /// Sets both the pay and scale results to failed (-1 plus a message). When a result's
        /// SystemType is "CS" it saves that result through its ini writer. It then logs the
        /// exception text.
        /// </summary>
        private static void Application_ThreadException(object  sender,ThreadExceptionEventArgs  e)
        {
            talmenex.Km_UnionCommon.km_payfun.PayStrParm.Rtn = -1;
            talmenex.Km_UnionCommon.km_payfun.PayStrParm.msg = "调用失败：银联接口调用异常,请联系系统管理员！";
            if (talmenex.Km_UnionCommon.km_payfun.PayStrParm.SystemType == "CS")
            {
                talmenex.Km_UnionCommon.km_payfun.SetPayStrParm_Ini();
            }

            CalculateWeightScale.Km_ScaleCommon.km_scalefun.ScaleParm.Retruns = -1;
            CalculateWeightScale.Km_ScaleCommon.km_scalefun.ScaleParm.Message = "调用失败：称重调用异常,请联系系统管理员！";
            if (CalculateWeightScale.Km_ScaleCommon.km_scalefun.ScaleParm.SystemType == "CS")
            {
                CalculateWeightScale.Km_ScaleCommon.km_scalefun.SetScaleParm_Ini();
            }

            talmenex.Km_Log.WriteLog(e.Exception.Message, "", null);
        }

        /// <summary>
        /// Reports failures in the same way as Application_ThreadException. ExceptionObject is cast
        /// to Exception to read its message.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            talmenex.Km_UnionCommon.km_payfun.PayStrParm.Rtn = -1;
            talmenex.Km_UnionCommon.km_payfun.PayStrParm.msg = "调用失败：银联接口调用异常,请联系系统管理员！";
            if (talmenex.Km_UnionCommon.km_payfun.PayStrParm.SystemType == "CS")
            {
                talmenex.Km_UnionCommon.km_payfun.SetPayStrParm_Ini();
            }

            CalculateWeightScale.Km_ScaleCommon.km_scalefun.ScaleParm.Retruns = -1;
            CalculateWeightScale.Km_ScaleCommon.km_scalefun.ScaleParm.Message = "调用失败：称重调用异常,请联系系统管理员！";
            if (CalculateWeightScale.Km_ScaleCommon.km_scalefun.ScaleParm.SystemType == "CS")
            {
                CalculateWeightScale.Km_ScaleCommon.km_scalefun.SetScaleParm_Ini();
            }

            talmenex.Km_Log.WriteLog(((System.Exception)(e.ExceptionObject)).Message, "", null);
        }

        #endregion

        #region //获取消息

        /// <summary>
        /// Acts only when both lParam and wParam are 5. Any other message, or an unknown id, goes
        /// to the base handler. For example, PostMessage(hwnd, 1028, 5, 5) runs the scale case,
        /// while (1028, 5, 0) falls through to the base.
        /// </summary>
        protected override void DefWndProc(ref Message msg)
        {
            if (msg.LParam.ToInt32() == 5)
            {
                if (msg.WParam.ToInt32() == 5)
                {
                    switch (msg.Msg)
                    {
                        // Message 1029 is swallowed: there is no action and no call to the base
                        // handler.
                        case 1029:
                            break;
                        case 1026: //银联支付
                            SetForegroundWindow(Handle);
                            talmenex.Km_UnionCommon.km_payfun.OpenIni("CS", "", "", "");
                            break;
                        case 1027: //退出
                            // Stops polling and closes the port only if one is open, then ends the
                            // process in either case.
                            if (CalculateWeightScale.Km_ScaleCommon.km_scalefun.OpenPort)
                            {
                                timer_scale.Stop();
                                CalculateWeightScale.Km_ScaleCommon.km_scalefun.ClosePort();
                            }
                            Environment.Exit(0);
                            break;
                        case 1028: //称重
                            SetForegroundWindow(Handle);
                            // Pausing the timer stops a Tick from calling GetWeight while OpenIni
                            // reconfigures the scale. TimeStar is read again afterwards, so
                            // polling restarts only if OpenIni left it set.
                            if (CalculateWeightScale.Km_ScaleCommon.km_scalefun.TimeStar)
                            {
                                timer_scale.Stop();
                            }
                            CalculateWeightScale.Km_ScaleCommon.km_scalefun.OpenIni("CS", "", "", "", "", "", "", "", "", "","","","","","");
                            if (CalculateWeightScale.Km_ScaleCommon.km_scalefun.TimeStar)
                            {
                                timer_scale.Start();
                            }
                            break;
                        default:
                            base.DefWndProc(ref msg);
                            break;
                    }
                }
                else
                {
                    base.DefWndProc(ref msg);
                }
                
            }
            else
            {
                base.DefWndProc(ref msg);
            }
        }

        #endregion

        private void timer_scale_Tick(object sender, EventArgs e)
        {
            // Stopping the timer first keeps Tick calls from overlapping during a slow read. Any
            // result other than 1 leaves the timer stopped until a later 1028 message restarts it.
            timer_scale.Stop();
            if(CalculateWeightScale.Km_ScaleCommon.km_scalefun.GetWeight()==1)
            {
                CalculateWeightScale.Km_ScaleCommon.km_scalefun.SetScaleParm_Ini();
                timer_scale.Start();
            }
        }

        private void Km_UnionOpenForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every close request is cancelled, so the window and the handle saved in the ini stay
            // valid. Message 1027 is the exit path.
            e.Cancel = true;
        }

        private void Km_UnionOpenForm_Load(object sender, EventArgs e)
        {
            // Hides the form again when Load runs, on top of the hiding done in the constructor.
            this.Visible = false; 
        }
    }
}
