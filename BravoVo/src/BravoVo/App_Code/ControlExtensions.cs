/*
 * Runs a delegate on the thread that owns a control. If the caller is on another thread, the
 * delegate goes through Invoke, which blocks, or BeginInvoke, which returns at once; otherwise it
 * runs directly.
 */
using System;
using System.Windows.Forms;

namespace BravoVo.App_Code
{
    public static class ControlExtensions
    {
        /// <summary>
        /// 非UI线程调用UI线程
        /// </summary>
        /// <param name="control"></param>
        /// <param name="code"></param>
        public static void UiThreadInvoke(this Control control, Action code)
        {
            if (control.InvokeRequired) control.Invoke(code); else code();
        }

        /// <summary>
        /// 非UI线程调用UI线程(异步)
        /// </summary>
        /// <param name="control"></param>
        /// <param name="code"></param>
        public static void UiThreadBeginInvoke(this Control control, Action code)
        {
            // On the owning thread this also runs synchronously, so only off-thread callers get
            // deferred execution.
            if (control.InvokeRequired) control.BeginInvoke(code); else code();
        }
    }
}
