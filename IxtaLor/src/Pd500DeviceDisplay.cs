/*
 * Drives a PD500 display through native TPD500DLL functions and keeps up to two text rows on
 * screen with two ten-second timers. Open connects to the named port and shows the welcome line.
 * DisplayData accepts only the PD500_TRUE and PD500_FALSE commands and splits its data on "&" into
 * rows for DisplayItems. After each DisplayItems call exactly one timer runs: with PD500_FALSE the
 * maxTimer redraws the remembered rows every ten seconds, and with PD500_TRUE the clearTimer
 * returns the screen to the welcome line. The port name, remembered rows, timers and isOpen flag
 * are static and shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Timers;
using System.IO.Ports;

namespace IxtaLor
{
    public class Pd500DeviceDisplay : IIxtaLor
    {
        private bool isOpened;

        #region 枚举和常量定义
        private const int FILE_DOWN_BOOTLOGO = 1;//开机LOGO
        private const int FILE_DOWN_BACKGROUND = 2;//背景LOGO
        private const int FILE_DOWN_CENTERLOGO = 3;//中央LOGO
        private const int ERR_SC_SUCCESS = 0;//操作成功
        private const int ERR_SC_NOTACTIVE = 1;//Display设备尚未激活
        private const int ERR_SC_BUSY = 2;//Display设备正忙
        private const int ERR_SC_TIMEOUT = 3;//Display设备超时
        private const int ERR_DS_CHECKERR = 4;//校验和错误
        private const int ERR_DS_FILENOTEEXIST = 5;//文件不存在
        private const int ERR_DS_WRONGFILENO = 6;//错误的文件参数
        private const int ERR_DS_DOWNFAILED = 7;//图片下载失败或者格式错误
        private const int ERR_DS_ISEMPTY = 8;//该字库内容为空
        private const int ERR_DS_FAILED = 9;//Display发生错误
        private const int ERR_DS_BAD_FORMAT = 10;//下载的文件格式不对
        #endregion

        #region d
        /// <summary>
        /// These native entry points take ANSI strings and use StdCall; unlike PD1800's OpenCom,
        /// OpenComm takes the port name itself plus a baud rate.
        /// </summary>
        [DllImport("TPD500DLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern Boolean OpenComm(string sComm, int iBaudRate);

        [DllImport("TPD500DLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void CloseComm();

        [DllImport("TPD500DLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int DSP_Init();//Display初始化

        [DllImport("TPD500DLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int DSP_ClearScreen();//清屏

        [DllImport("TPD500DLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int DSP_Restart();//重启display

        [DllImport("TPD500DLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int DSP_GetFirmwareVersion();//获取Display固件版本号

        [DllImport("TPD500DLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int DSP_SetBaudrate(int baudrate);//修改显示屏通讯波特率,数据格式固定 8，N, 1

        [DllImport("TPD500DLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int DSP_SetCharset(string charsetname);//修改自动显示的英文字库

        [DllImport("TPD500DLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int DSP_SetCodepage(int codepage);//修改自动显示的内置代码页

        [DllImport("TPD500DLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int DSP_Display(string sText, int iCodepage);//在显示屏显示用户的纯文本信息

        [DllImport("TPD500DLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int DSP_Display_At(string sText, int iCodepage, int iRow, int iColumn);//与上述类似 需要指定显示行和显示列

        [DllImport("TPD500DLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int DSP_UploadPicture(string FileName, string FilePathName);//上传图片文件

        [DllImport("TPD500DLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int DSP_ShowPicture(int n);//显示Flash中存储的图片,n 表示文件名的序号

        [DllImport("TPD500DLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int DSP_SetPlayed(int Reg);//设置自动播放图片 为0时候关闭 为1时候打开

        [DllImport("TPD500DLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int DSP_SetStandbyTime(int Time);//设置待机展示图片时间 为0时候关闭

        [DllImport("TPD500DLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int DSP_SetPlayInterval(int Time);//设置自动播放图片时间间隔 单位:秒

        [DllImport("TPD500DLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int DSP_DisplayBinaryImage(string FilePathName, int X, int Y);//显示指定位置的指定图片

        [DllImport("TPD500DLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int DSP_DisplayQrCode(string Text, int X, int Y);//在顾客屏指定坐标输出QR二维码

        [DllImport("TPD500DLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int DSP_DisplayQrCodeOnPicture(string Text, int X, int N);//在指定图片上输出QR二维码
        #endregion

        /// <summary>
        /// The last port name given to Open; it is static so that DisplayItems can reopen the same
        /// port.
        /// </summary>
        static string comName;
        private static CustomerDisplayInfo customerDisplayInfo;

        public bool Open(string portName)
        {
            // Returns OpenComm's result; the welcome screen is drawn whether or not the open
            // succeeded.
            comName = portName;
            // baudRate is the string "9600", which fits in Int16; a value above 32767, such as
            // "38400" from Baudrates, would make Convert.ToInt16 throw an OverflowException.
            bool successed = OpenComm(comName, Convert.ToInt16(baudRate));
            // If Init has not run yet, DisplayItems calls Init and then Open again, so OpenComm
            // runs a second time and the welcome line is drawn by both the inner and the outer
            // call.
            DisplayItems();
            return successed;
        }

        public bool Init()
        {
            // The results of DSP_Init and DSP_SetCodepage are not checked; Init always reports
            // true and sets the static isOpen flag.
            DSP_Init();
            DSP_SetCodepage(936);//中文页面
            isOpen = true;
            return true;
        }

        public bool DisplayData(string data, string displayCommand)
        {
            // Other commands return true without touching the display; the comparison is exact and
            // case-sensitive.
            if (-1 == Array.IndexOf<string>(new string[] { "PD500_TRUE", "PD500_FALSE" }, displayCommand)) {//只处理PD500的命令
                return true;
            }
            // Null data shows the welcome line and forgets the remembered rows. Otherwise, for
            // example, "Cola 3.00&Total 3.00" with PD500_TRUE gives two rows and starts the
            // clearTimer. An empty string gives one empty entry, which clears the screen and draws
            // nothing.
            if (data == null) {
                DisplayItems();
            } else {
                string[] dataArray = data.Split(new string[] { "&" }, StringSplitOptions.None);
                DisplayItems(dataArray, displayCommand.Equals("PD500_TRUE") ? true : false);
            }
            return true;
        }

        public bool OpenCurrencyBox()
        {
            // Does nothing and reports success.
            return true;
        }

        public bool Close()
        {
            // The timers are not stopped here; after Close, their handlers return early because
            // isOpen is false.
            DSP_ClearScreen();
            CloseComm();
            isOpen = false;
            return true;
        }
        private string[] Charsets = { "USA", "France", "Germany", "UK", "Denmark I", "Sweden", "Italy", "Spain", "Japan", "Norway", "Denmark II", "Slavonic", "Russia" };//英文字库
        private string[] Codepages = {
									"437", "737", "850", "852", "857", "858", "860", "863", "864", "865", "866", "874", "932", "936", 
									"949", "950", "1250", "1251", "1252", "1253", "1254", "1255", "1256", "1257", "1258"
								};//显示代码页
        private string[] UploadPictures = { "P1.jpg", "P2.jpg", "P3.jpg", "P4.jpg", "P5.jpg", "P6.jpg", "P7.jpg", "P8.jpg", "P9.jpg", "P10.jpg", "Picture_logo.jpg", "logo_m0.jpg", "head_pic.jpg", "Guest.jpg" };//上传图片
        private string[] AlignX = { "Left", "Center", "Right" };
        private string[] AlignY = { "Top", "Center", "Bottom" };
        private static string[] Baudrates = { "9600", "19200", "38400", "57600", "115200" };//波特率 

        private static readonly string baudRate = "9600";

        public CustomerDisplayInfo CustomerDisplayInfo {
            get {
                // The first read creates the static settings; DefaultDisplayCnt is 2, matching the
                // two rows DisplayItems draws, and DisplayCommand is empty, since DisplayData
                // recognises its commands by fixed names.
                if (customerDisplayInfo == null) {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "PD500DeviceDisplay".ToUpper();
                    customerDisplayInfo.CustomerDisplayName = "PAVO_PD500 易通";
                    customerDisplayInfo.StopBits = StopBits.One;
                    customerDisplayInfo.BaudRate = 9600;
                    customerDisplayInfo.DataBits = 8;
                    customerDisplayInfo.IsCanUseSpeak = false; // 提示音
                    customerDisplayInfo.IsCanDynamicPrice = false;
                    customerDisplayInfo.IsCanOpenCurrencyBox = false;
                    customerDisplayInfo.IsCanDoubleRowDisplay = false;
                    customerDisplayInfo.DefaultDisplayCnt = 2;
                    customerDisplayInfo.DisplayCommand = new Dictionary<string, string>();
                }
                return customerDisplayInfo;
            }
        }

        /// <summary>
        /// A static copy of the last rows shown, with two entries, read by the maxTimer; null means
        /// the welcome line is shown instead.
        /// </summary>
        static string[] ItemsDisplay = null;
        public void DisplayItems(string[] items = null, bool allowDel = false)
        {
            // When Init has not run, the display is initialised and the port is reopened with the
            // stored name; the nested Open call comes back here with isOpen already true.
            if (!isOpen) {//还没初始化
                Init();
                Open(comName);
            }
            // Both timers are created together on first use, so checking maxTimer alone covers
            // clearTimer too; they keep the default AutoReset and fire every ten seconds once
            // enabled.
            if (maxTimer == null) {
                maxTimer = new System.Timers.Timer();
                maxTimer.Interval = 10000d;
                maxTimer.Elapsed += new ElapsedEventHandler(maxTimer_Elapsed);
                clearTimer = new System.Timers.Timer();
                clearTimer.Interval = 10000d;
                clearTimer.Elapsed += new ElapsedEventHandler(clearTimer_Elapsed);
            }
            try {
                // Stopping both first means the timer enabled in finally starts a fresh ten-second
                // interval from this call.
                maxTimer.Stop();
                clearTimer.Stop();
                // The screen is cleared unless exactly three items arrive with the third equal to
                // key_wantClearG; in that case the new rows are written over the current content.
                if (items == null || items.Length != 3 || !items[2].Equals("key_wantClearG")) {
                    DSP_ClearScreen();
                }
                if (items != null) {
                    // At most the first two items are drawn, item i on row i at column 1 with code
                    // page 936; empty entries are skipped, so that row keeps whatever is already
                    // there.
                    for (int i = 1;i <= (items.Length > 2 ? 2 : items.Length);i++) {
                        if (!string.IsNullOrEmpty(items[i - 1]))
                            DSP_Display_At(items[i - 1], 936, i, 1);//在指定行显示 
                    }
                } else {
                    DSP_Display_At("*****   欢迎光临   *****", 936, 1, 1);//在指定行显示 
                }
                if (items == null) {
                    // items is null here, so the remembered rows are dropped and the maxTimer will
                    // show the welcome line.
                    ItemsDisplay = items;
                } else {
                    // Non-empty entries replace the remembered rows and empty ones keep the
                    // previous text; for example, remembered A and B with items "" and C become A
                    // and C.
                    if (ItemsDisplay == null) ItemsDisplay = new string[2];
                    for (int i = 1;i <= (items.Length > 2 ? 2 : items.Length);i++) {
                        if (!string.IsNullOrEmpty(items[i - 1])) ItemsDisplay[i - 1] = items[i - 1];
                    }
                }

            } catch (Exception ex) {
                Share.WriteLog("PD500", "DisplayItems 失败", ex);
            } finally {
                // Exactly one timer is left running, chosen by allowDel, even when drawing failed.
                maxTimer.Enabled = !allowDel;
                clearTimer.Enabled = allowDel;
            }

        }
        static long itemsTime = 0;
        static System.Timers.Timer maxTimer = null;
        static System.Timers.Timer clearTimer = null;
        /// <summary>
        /// Ticks arrive on a thread-pool thread; each tick redraws the remembered rows, or the
        /// welcome line when there are none, and logs failures instead of throwing.
        /// </summary>
        private static void maxTimer_Elapsed(object sender,ElapsedEventArgs e) {
            try {
                if (!isOpen) return;
                DSP_ClearScreen();
                if (ItemsDisplay != null) {
                    for (int i = 1;i <= (ItemsDisplay.Length > 2 ? 2 : ItemsDisplay.Length);i++) {
                        if (!string.IsNullOrEmpty(ItemsDisplay[i - 1]))
                            DSP_Display_At(ItemsDisplay[i - 1], 936, i, 1);//在指定行显示 
                    }
                } else {
                    DSP_Display_At("*****   欢迎光临   *****", 936, 1, 1);//在指定行显示 
                }
            } catch (Exception ex) {
                Share.WriteLog("PD500", "DisplayItems 失败", ex);
            }
        }
        /// <summary>
        /// Each tick shows only the welcome line; the remembered rows are kept, so a later maxTimer
        /// run can still redraw them.
        /// </summary>
        private static void clearTimer_Elapsed(object sender,ElapsedEventArgs e) {
            try {
                if (!isOpen) return;
                DSP_ClearScreen();
                DSP_Display_At("*****   欢迎光临   *****", 936, 1, 1);//在指定行显示 
            } catch (Exception ex) {
                Share.WriteLog("PD500", "DisplayItems 失败", ex);
            }
        }
        /// <summary>
        /// Set by Init and cleared by Close; shared by all instances, it gates the lazy start in
        /// DisplayItems and both timer handlers.
        /// </summary>
        private static bool isOpen = false;
    }
}
