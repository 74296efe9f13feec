/*
 * Starts the POS client. It installs global exception handlers, stops if another copy is running,
 * and prepares the data directory, the config entry and the SQLite sales database. It then runs
 * the data-integrity and login dialogs before the main menu. Order matters: CopySaleData reads the
 * SQLiteDataSales key that UpdateOrCreateAppSetting writes when it is missing. Both exception
 * handlers log first and then share ExceptionShow to turn the exception into a user message.
 */
using PriroVex;
using CybeLix;
using DorraVik;
using TalleNia_Controls;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.Setting;
using BravoVo.UpgradeService;
using BelleLin;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace BravoVo
{
    using System.Xml;

    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Both handlers are hooked before any other work, so failures in the startup steps
            // below are logged too.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException); //设置未处理的异常捕捉
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Passing "U" as the first argument skips the single-instance check, letting this copy
            // start while another is running.
            if (args.Length == 0 || args[0] != "U")
            {
                var currentProcessName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
                // The count includes this process, so a result above one means another copy is
                // running. The match is on the literal name "BravoVo", so a renamed executable is
                // not counted.
                int runningCount = System.Diagnostics.Process.GetProcesses().Where(a => a.ProcessName == "BravoVo").Count();
                if (runningCount > 1)
                {
                    return;
                }
            }

            //数据目录不存在则创建
            PriroVex.LogRecorder.EnsureLogDirExist("");

            //修改配置文件
            UpdateOrCreateAppSetting();

            //拷贝Base库和业务库
            CopySaleData();

            // 数据完整性检查
            if (new CommonBll().DataIntegrityCheck())
            {
                // The fix-up sync dialog is shown only when the integrity check returns true; its
                // result is not checked.
                new LoginFixDataSync().ShowDialog();
            }

            // Only the exact setting value "1" turns CloseLog on.
            Share.CloseLog = BufferList.GetSysSettingById("Close_Pos_Log").Value == "1";

            // 登录同步
            DialogResult loginRes = new LoginSync().ShowDialog();
            Share.Log("校验完成,结果为:" + loginRes, true);
            // Any result other than OK lets Main return here, so the process ends without the main
            // menu.
            if (loginRes == DialogResult.OK)
            {
                Application.Run(new MainMenuForm());
            }
        }

        private static void UpdateOrCreateAppSetting()
        {
            Share.Log("Sqlite分库，写配置文件开始1", true);
            // Runs only when the key is absent from the loaded config; an existing entry, whatever
            // its value, is left alone.
            if (ConfigurationManager.AppSettings["SQLiteDataSales"] == null)
            {
                Share.Log("Sqlite分库，写配置文件2222", true);
                string key = "SQLiteDataSales";
                string value = System.IO.Path.Combine("Data", "BravoVo_Data_Sales");

                string xmlFile = string.Empty;
                xmlFile = Application.ExecutablePath + ".config";

                XmlDocument doc = new XmlDocument();
                // Load and the node lookup sit outside the try, so a missing or malformed config
                // file throws out of this method instead of showing the error dialog.
                doc.Load(xmlFile);

                XmlNode xNode = doc.SelectSingleNode("//appSettings");

                try
                {
                    Share.Log("Sqlite分库，写配置文件333", true);
                    XmlElement elem = (XmlElement)xNode.SelectSingleNode("//add[@key='" + key + "']");
                    // Updates a matching add element if the file has one, else appends one under
                    // appSettings, e.g. key SQLiteDataSales with value Data\BravoVo_Data_Sales on
                    // Windows.
                    if (elem != null)
                    {
                        elem.SetAttribute("value", value);
                        Share.Log("Sqlite分库，写配置文件444" + value, true);
                    }
                    else
                    {
                        XmlElement elem2 = doc.CreateElement("add");
                        elem2.SetAttribute("key", key);
                        elem2.SetAttribute("value", value);
                        xNode.AppendChild(elem2);
                        Share.Log("Sqlite分库，写配置文件555" + value, true);
                    }

                    // Overwrites the config file in place with indented XML; a write failure lands
                    // in the catch below and startup carries on.
                    using (XmlTextWriter xtw2 = new XmlTextWriter(xmlFile, null))
                    {
                        xtw2.Formatting = Formatting.Indented;
                        doc.WriteTo(xtw2);
                        xtw2.Flush();
                        Share.Log("Sqlite分库，写配置文件666", true);
                    }
                    Share.Log("Sqlite分库，写配置文件完成,下一步重启门店POS", true);
                    // Reached only after the writer has flushed the new setting to disk.
                    ConfigUtil.ReStartApp();
                }
                catch (Exception er)
                {
                    MessageHelper.ShowError("Sqlite分库，写配置文件失败" + er.Message);
                }
            }
        }

        private static void CopySaleData()
        {
            try
            {
                Share.Log("Sqlite分库，复制业务库开始", true);
                // 没有Base库时按内置表结构新建
                MiraRen.SQLiteHelper.CreateBaseDatabase();
                var asm = System.Reflection.Assembly.GetExecutingAssembly();
                // Both database paths are resolved against the executing assembly's directory,
                // with the file names taken from the config keys.
                string baseFile = System.IO.Path.Combine(new System.IO.FileInfo(asm.Location).Directory.FullName, ConfigurationManager.AppSettings["SQLiteDatabase"]);
                string saleFile = System.IO.Path.Combine(new System.IO.FileInfo(asm.Location).Directory.FullName, ConfigurationManager.AppSettings["SQLiteDataSales"]);
                System.IO.FileInfo fiBase = new System.IO.FileInfo(baseFile);
                System.IO.FileInfo fiSale = new System.IO.FileInfo(saleFile);
                Share.Log("复制业务库开始111:" + baseFile, true);
                Share.Log("复制业务库开始222:" + saleFile, true);
                Share.Log("fiBase.Exists:" + fiBase.Exists, true);
                Share.Log("fi2.Exists:" + fiSale.Exists, true);
                // The base database is cloned only when the sales file is missing or zero bytes
                // long; an existing non-empty sales file is kept.
                if (!fiSale.Exists || fiSale.Length <= 0)
                {
                    Share.Log("开始备份咯", true);
                    // The base file is first backed up into a folder named with today's date in
                    // yyyy-MM-dd form beside it; a second run on the same day overwrites that
                    // backup.
                    string bakPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(baseFile), DateTime.Now.ToString("yyyy-MM-dd"));
                    string bakFile = System.IO.Path.Combine(bakPath, System.IO.Path.GetFileName(baseFile));

                    System.IO.FileInfo fi = new System.IO.FileInfo(baseFile);
                    if (fi.Exists)
                    {
                        if (!System.IO.Directory.Exists(bakPath))
                        {
                            System.IO.Directory.CreateDirectory(bakPath);
                        }
                        fi.CopyTo(bakFile, true);
                    }

                    Share.Log("复制业务库正式开始333:将基础库复制为业务库", true);
                    //将基础库复制为业务库
                    System.IO.File.Copy(baseFile, saleFile, true);
                    fiSale = new System.IO.FileInfo(saleFile);
                    Share.Log("复制业务库正式开始444:" + saleFile, true);
                    // fiBase was read before the copy, so the table clean-up runs only if the base
                    // file existed when paths were resolved; fiSale is re-read so it sees the new
                    // copy.
                    if (fiSale.Exists && fiBase.Exists)
                    {
                        Share.Log("复制业务库完成，准备删除表，基础库删业务表，业务库删基础表。", true);
                        UpgradeHelperBase.UpdateSqliteBase();
                        UpgradeHelperSale.UpdateSqliteSale();
                    }
                }
                Share.Log("Sqlite分库，复制业务库结束", true);
            }
            catch (Exception ex)
            {
                // Rethrowing means a failed copy stops startup and reaches the unhandled-exception
                // handler.
                throw ex;
            }
        }

        /// <summary>
        /// winform应用程序依赖项异常捕捉
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Exception error = e.Exception;
            string sSource = error.Source;
            // A failed native call (a Windows DLL entry that is not there) comes without a target site.
            string sFunction = error.TargetSite?.Name;
            string sStackTrace = error.StackTrace;
            string sAppVer = new AppVersion().CurrentVersion;
            string sExceptionMsg = error.Message;
            // The exception is logged and shown, and the application keeps running afterwards.
            LogRecorder.AddExceptionRec(sSource, sFunction, "", sExceptionMsg, error, "");
            ExceptionShow(error);
        }

        /// <summary>
        /// winform非依赖项异常捕捉
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception er = e.ExceptionObject as Exception;
            string sSource = er.Source;
            string sFunction = er.TargetSite?.Name;
            string sStackTrace = er.StackTrace;
            string sAppVer = new AppVersion().CurrentVersion;
            string sExceptionMsg = er.Message;
            LogRecorder.AddExceptionRec(sSource, sFunction, "", sExceptionMsg, er, "");

            // The lookup uses the current process name, so it includes this process itself.
            System.Diagnostics.Process[] pro = System.Diagnostics.Process.GetProcessesByName(System.Diagnostics.Process.GetCurrentProcess().ProcessName);
            foreach (var item in pro)
            {
                // Any matching process with an empty main window title triggers the notice and
                // ends the whole program with code 0; otherwise the error is shown, once per
                // matching process.
                if (string.IsNullOrEmpty(item.MainWindowTitle))
                {
                    MessageHelper.ShowInfo("程序异常，将自动关闭，请联系管理员处理。");
                    System.Environment.Exit(0);
                }
                else
                    ExceptionShow(er);
            }
        }

        /// <summary>
        /// 异常处理信息显示
        /// </summary>
        /// <param name="ex"></param>
        static void ExceptionShow(Exception ex)
        {
            // Checks run in order and the first matching type wins. WebException, SignException,
            // DBException and ServiceException get fixed texts; ApiException, YsException and all
            // other types show the exception's own message.
            if (ex is System.Net.WebException)//网络异常
            {
                MessageHelper.ShowWarning("网络异常，无法连接服务器，请稍后在操作", "");
            }
            else if (ex is ApiException)//错误码
            {
                MessageHelper.ShowInfo(ex.Message);
            }
            else if (ex is SignException)//签名异常
            {
                MessageHelper.ShowWarning("接口签名错误，请联系管理员处理", "");
            }
            else if (ex is DBException)
            {
                MessageHelper.ShowWarning("服务器数据库异常，请联系管理员处理", "");
            }
            else if (ex is ServiceException)
            {
                MessageHelper.ShowWarning("服务器异常，请联系管理员处理", "");
            }
            else if (ex is YsException)
            {
                // 业务异常, 显示异常本身的信息.
                MessageHelper.ShowInfo(ex.Message);
            }
            else
            {
                MessageHelper.ShowInfo(ex.Message);
            }
        }
    }

    /// <summary>
    /// A flat row of stock quantity per item and branch, marked Serializable so the runtime
    /// serializers accept it.
    /// </summary>
    [Serializable]
    public class TempEntity
    {
        public int OrderNum { get; set; }
        public string BranchName { get; set; }
        public string MnemonicCode { get; set; }
        public string ItemBarcode { get; set; }
        public string ItemId { get; set; }
        public string ItemName { get; set; }
        public double StockQty { get; set; }
    }
}
