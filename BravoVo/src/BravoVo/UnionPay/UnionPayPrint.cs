/*
 * Sends a saved card-payment receipt text file to a printer by one of two routes. When the setting
 * "Retail_IsUsingCmdPrint" is "1", the file text is read and written straight to the lpt1 port
 * through ZebraGesigner. Otherwise the file is handed to the Windows shell with the "Print" verb.
 * Print chooses the file by receipt type and honours the BufferList.isPosPrint switch. Print_ZL
 * chooses the file the same way but always uses the shell route. UnionPayToolPrint takes any file
 * path.
 */
using BravoVo.App_Code;
using System.IO;
using System.Text;
using System.Diagnostics;

namespace BravoVo.UnionPay
{
    public class UnionPayPrint
    {
        /// <summary>
        /// 打印银联小票 直接使用打印工具打印
        /// </summary>
        public static void Print(string type)
        {
            // When the global POS print switch is off, nothing is printed and no file is touched.
            if (!BufferList.isPosPrint)
                return;
            string fileName = "";
            // Only the exact string "SM" selects the scan receipt file; any other value, null
            // included, prints the standard receipt.
            if (type == "SM")
            {
                fileName = @"C:\AllPaySoftpos\Scanreceipt.txt";
            }
            else
            {
                fileName = @"C:\AllPaySoftpos\receipt.txt";
            }
            // Only the exact value "1" selects raw port output; any other value falls through to
            // the shell print path.
            bool isCmd = BufferList.GetSysSettingById("Retail_IsUsingCmdPrint").Value == "1" ? true : false;
            if (isCmd)
            {
                // 终端 打印
                VELTELIX.print.ZebraGesigner printObj = new VELTELIX.print.ZebraGesigner();

                // A missing receipt file throws here, before the port is opened.
                string content = System.IO.File.ReadAllText(fileName, Encoding.Default);
                printObj.Open("lpt1");
                printObj.Write(content);
                printObj.Close();
            }
            else
            {
                // windows 打印
                Process p = new Process();
                p.StartInfo.FileName = fileName;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // The shell prints the file with the application registered for its extension.
                // Start returns without waiting for the job to finish.
                p.StartInfo.Verb = "Print";
                p.Start();
            }
        }
        /// <summary>
        /// 打印银联小票 直接使用打印工具打印 使用的是系统默认的打印机
        /// </summary>
        public static void Print_ZL(string type)
        {
            // Unlike Print, this ignores both the POS print switch and the port setting.
            string fileName = "";
            if (type == "SM")
            {
                fileName = @"C:\AllPaySoftpos\Scanreceipt.txt";
            }
            else
            {
                fileName = @"C:\AllPaySoftpos\receipt.txt";
            }

            Process p = new Process();
            p.StartInfo.FileName = fileName;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.StartInfo.Verb = "Print";
            p.Start();
         }

        /// <summary>
        /// 银联小票打印工具
        /// </summary>
        /// <param name="fileName">打印小票文件名</param>
        public static void UnionPayToolPrint(string fileName)
        {
            // This uses the same setting rule as Print, but prints whatever path the caller
            // supplies.
            bool isCmd = BufferList.GetSysSettingById("Retail_IsUsingCmdPrint").Value == "1" ? true : false;
            if (isCmd)
            {
                // 终端 打印
                VELTELIX.print.ZebraGesigner printObj = new VELTELIX.print.ZebraGesigner();

                string content = System.IO.File.ReadAllText(fileName, Encoding.Default);
                printObj.Open("lpt1");
                printObj.Write(content);
                printObj.Close();
            }
            else
            {
                // windows 打印
                Process p = new Process();
                p.StartInfo.FileName = fileName; // 调用外表程序
                p.StartInfo.CreateNoWindow = true; // 不创建窗口
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; // 窗口隐藏
                p.StartInfo.Verb = "Print"; // 动词
                p.Start(); // 开始执行
            }
        }
    }
}
