/*
 * Builds a list of the printer names installed on this machine, in the order the system reports
 * them.
 */
using System.Drawing.Printing;
using System.Collections.Generic;
using System;

namespace BravoVo.MenuSetting.SystemSetting.SetPrinter
{
    class LocalPrinter
    { 
        //打印文档
        private static PrintDocument fPrintDocument = new PrintDocument();

        /// <summary>
        /// 获取本机已安装的打印机
        /// </summary>
        /// <returns></returns>
        public static List<string> GetLocalPrinters()
        {
            List<string> printers = new List<string>();
            foreach (string sPrint in PrinterSettings.InstalledPrinters)
            {
                // A name already in the list is skipped, so each printer name appears at most
                // once.
                if (!printers.Contains(sPrint))
                    printers.Add(sPrint);
            }
            return printers;
        }
    }
}
