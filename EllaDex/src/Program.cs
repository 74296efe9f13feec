/*
 * Starts the upgrade tool: it adjusts the first command-line argument, makes sure the offline POS
 * process BRAVOVO is closed, and checks or discovers the path of the POS executable. SetUpResource
 * and EnsureParms share the CtorParmIsValid flag. Any failure, including the user declining to
 * close the POS, clears the flag, and Main then returns before creating any UI. On success Main
 * stores the POS path in GlobalAsset, registers an assembly resolver for the POS folder and runs
 * MainFrom.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace EllaDex
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Only the first argument is touched, and each caret becomes a space, so
            // C:\Program^Files\Pos\BravoVo.exe becomes C:\Program Files\Pos\BravoVo.exe.
            if (args.Length != 0) args[0] = args[0].Replace('^', ' ');
            SetUpResource(ref args);
            if (!CtorParmIsValid) return;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // args[0] exists here: either it was passed in or EnsureParms replaced args with a
            // one-element array; otherwise the flag would be false.
            GlobalAsset.PosAppExePath = args[0];
            // The POS exe is loaded into this process to read its version; its own references are
            // in the POS folder, so they are loaded from there (from bytes, like the exe, so that
            // the upgrade can still replace them).
            Dictionary<string, Assembly> posAssemblies = new Dictionary<string, Assembly>();
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                string file = Path.Combine(GlobalAsset.PosAppRootPath, new AssemblyName(e.Name).Name + ".dll");
                lock (posAssemblies)
                {
                    if (!posAssemblies.ContainsKey(file))
                        posAssemblies[file] = File.Exists(file) ? Assembly.Load(File.ReadAllBytes(file)) : null;
                    return posAssemblies[file];
                }
            };
            Application.Run(new MainFrom());
        }

        private static void SetUpResource(ref string[] args)
        {
            // The flag starts as valid; only the decline path here and the failure branches in
            // EnsureParms clear it.
            CtorParmIsValid = true;
            FileLogRecorder.Instance.AddEventRec("Program", "启动升级工具");
            //观察离线POS是否关闭
            if (Process.GetProcessesByName("BRAVOVO").Length != 0)
            {
                // A POS process that is already exiting gets half a second to finish before the
                // user is asked.
                Thread.Sleep(500);
                if (Process.GetProcessesByName("BRAVOVO").Length != 0)
                {
                    if (Notify.Confirm("升级前需要关闭离线POS程序，现在关闭?", "确 认"))
                    {
                        // The process is checked again because it may have exited while the dialog
                        // was open; only the first process with that name is killed.
                        if (Process.GetProcessesByName("BRAVOVO").Length != 0)
                        {
                            Process.GetProcessesByName("BRAVOVO")[0].Kill();
                        }
                    }
                    else
                    {
                        CtorParmIsValid = false;
                        FileLogRecorder.Instance.AddEventRec("Program", "离线POS程序尚未关闭");
                        // Returning here skips EnsureParms, so Main stops on the cleared flag.
                        return;
                    }
                }
            }

            EnsureParms(ref args);
        }


        private static void EnsureParms(ref string[] args)
        {
            ILogRecorder log = FileLogRecorder.Instance;
            IMessageNotify msg = Notify.Instance;

            if (args == null || args.Length == 0)
            {
                // For a tool in C:\X\Tool this tries C:\X\BravoVo\BravoVo.exe, then
                // C:\X\Debug\BravoVo.exe.
                string startPath = Path.GetDirectoryName(Application.ExecutablePath);
                string path = Path.Combine(Directory.
                                               GetParent(startPath).FullName, 
                               Path.Combine("BravoVo", "BravoVo.exe"));
                if (File.Exists(path))
                {
                    // Replacing args through ref is what lets Main read the discovered path as
                    // args[0].
                    args = new string[] { path };
                    log.AddEventRec("无参数构造函数时使用相对路径确定离线POS可执行文件路径:"+path
                        , "Program.EnsureParms");
                    CtorParmIsValid = true;
                }
                else
                {
                    path = Path.Combine(Directory.
                                         GetParent(startPath).FullName,
                                     Path.Combine("Debug", "BravoVo.exe"));
                    if (File.Exists(path))
                    {
                        args = new string[] { path };
                        log.AddEventRec("无参数构造函数时使用相对路径确定离线POS可执行文件路径:"+path
                            , "Program.EnsureParms");
                        CtorParmIsValid = true;
                    }
                    else
                    {
                        // Neither candidate exists, so the error is logged, shown to the user and
                        // the flag is cleared, with args left empty.
                        var ex = new ArgumentException(
                            "程序构造函数中不包含离线POS程序路径参数，且使用相对路径无法确定离线POS可执行文件");
                        log.AddExceptionRec("Program", "EnsureParms", "",
                                            "程序构造函数中不包含离线POS程序路径参数", ex);
                        msg.NotifyUi(string.Format("程序初始化出错:{0}", ExceptionAnalyst.Simplify(ex)));
                        CtorParmIsValid = false;
                    }
                }
            }
            else
            {
                string posPath = args[0];
                // Only the first argument is checked; any extra arguments are ignored.
                if (!File.Exists(posPath))
                {
                    var ex = new ArgumentException(string.Format("未找到离线POS EXE 程序:{0}", posPath));
                    log.AddExceptionRec("Program", "EnsureParms", "", "离线POS EXE 程序不存在", ex);
                    msg.NotifyUi(string.Format("离线POS EXE 程序不存在:{0}",
                                               ExceptionAnalyst.Simplify(ex)));
                    CtorParmIsValid = false;
                }
                else
                {
                    string posDir = Path.GetDirectoryName(posPath);
                    if (posDir != null && !Directory.Exists(posDir))
                    {
                        var ex = new ArgumentException(string.Format("未找到离线POS程序根目录:{0}", posDir));
                        log.AddExceptionRec("Program", "EnsureParms", "",
                                            "程序构造函数中的离线POS程序根目录不存在", ex);
                        msg.NotifyUi(string.Format("程序构造函数中的离线POS程序根目录不存在:{0}",
                                                   ExceptionAnalyst.Simplify(ex)));
                        CtorParmIsValid = false;
                    }
                }
            }

        }

        private static bool CtorParmIsValid { get; set; }
    }
}
