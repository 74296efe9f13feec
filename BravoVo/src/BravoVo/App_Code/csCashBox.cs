using System;
using System.Runtime.InteropServices;

namespace csCashBox
{
    /// <summary>接在小票打印机上的钱箱：向打印机发送开钱箱指令（ESC p 0 25 250）。经 winspool.drv 原样写入打印机。</summary>
    public class CashDrawer
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class DOCINFO
        {
            public string pDocName;
            public string pOutputFile;
            public string pDataType;
        }

        [DllImport("winspool.drv", EntryPoint = "OpenPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool OpenPrinter(string printerName, out IntPtr hPrinter, IntPtr pDefault);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "StartDocPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool StartDocPrinter(IntPtr hPrinter, int level, [In] DOCINFO di);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndDocPrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool StartPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool WritePrinter(IntPtr hPrinter, byte[] bytes, int count, out int written);

        public static bool OpenDrawer(string printerName)
        {
            byte[] command = { 0x1B, 0x70, 0x00, 0x19, 0xFA };
            IntPtr hPrinter;
            if (!OpenPrinter(printerName, out hPrinter, IntPtr.Zero))
            {
                return false;
            }
            try
            {
                DOCINFO di = new DOCINFO { pDocName = "OpenDrawer", pDataType = "RAW" };
                if (!StartDocPrinter(hPrinter, 1, di))
                {
                    return false;
                }
                StartPagePrinter(hPrinter);
                int written;
                bool ok = WritePrinter(hPrinter, command, command.Length, out written);
                EndPagePrinter(hPrinter);
                EndDocPrinter(hPrinter);
                return ok && written == command.Length;
            }
            finally
            {
                ClosePrinter(hPrinter);
            }
        }
    }
}
