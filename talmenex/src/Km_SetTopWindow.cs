/*
 * Keeps one window in the foreground. Star starts a thread that loops forever: it compares the
 * current foreground window with the handle given to the constructor, calls SetForegroundWindow
 * when they differ, then sleeps about 1 ms. Close aborts that thread, so Star must run first,
 * because Th is only assigned there.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;

namespace talmenex
{
    public class Km_SetTopWindow
    {
        #region 变量
        Thread Th;
        IntPtr MainInt;
        #endregion

        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        public Km_SetTopWindow(IntPtr MainIntPrt)
        {
            MainInt = MainIntPrt;
        }

        public void Star()
        {
            Th = new Thread(SetForm);
            Th.Start();
        }

        private void SetForm()
        {
            while(true)
            {
                if (MainInt != GetForegroundWindow())
                {
                        SetForegroundWindow((IntPtr)MainInt);
                }
                Thread.Sleep(1);
            }
           
        }

        public void Close()
        {
            Th.Abort();
        }
    }
}
