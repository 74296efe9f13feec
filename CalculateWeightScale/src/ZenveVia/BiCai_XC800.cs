/*
 * Drives the XC-800 scale and its printer through native functions in BiCai.dll rather than a
 * serial port. Open and Close start and stop the scale session. GetScaleReturnParams reads a
 * weight and a state code, then hands off to the base method to build the dictionary. Zero and
 * tare calls go straight to the library. Print passes an XML template to the library line by line
 * and then calls BeginPrint, and OpenPrinterInit and ClosePrinter wrap printer start-up and
 * shutdown.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
namespace ZenveVia
{
    /// <summary>
    /// 碧彩XC800计价秤的实现
    /// </summary>
    public class BiCai_XC800 : CalulateWeight
    {
        #region 标签系统名称
        /// <summary>
        /// 标签系统名称。
        /// 1. 多个字符串需用*隔开。前台界面显示ScaleTip的信息，而不是ScaleName的具体实际名称。
        /// </summary>
        public static string ScaleNameType = "碧彩-XC-800-PC秤*BiCai_XC800";
        public static string ScaleTip = "1、选择秤即可\r\n        2、其他设置无要求\r\n        3、安装路径不能带中文\r\n        " +
          "注意：打印使用指令打印，可根据情况自行选择";
     #endregion

        /// <summary>
        /// Every import uses stdcall, and the calls in this class treat a return of 0 as success.
        /// </summary>
        [DllImport("BiCai.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int InitScale();

        [DllImport("BiCai.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int CloseScale();

        [DllImport("BiCai.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetCurrentWeightAndState(ref double curWeight, ref int state);

        [DllImport("BiCai.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int ZeroScale();

        [DllImport("BiCai.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int SetTare();

        [DllImport("BiCai.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int InitPrinter();

        /// <summary>
        /// Imported under a different name because this class already has an instance ClosePrinter
        /// override with the same empty parameter list; EntryPoint keeps the library's function
        /// name.
        /// </summary>
        [DllImport("BiCai.dll", EntryPoint = "ClosePrinter", CallingConvention = CallingConvention.StdCall)]
        public static extern int Close_Printer();

        /// <summary>
        /// The string is marshalled with the default P/Invoke character set, which is ANSI.
        /// </summary>
        [DllImport("BiCai.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintText(string str, int FontSize);

        [DllImport("BiCai.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int BeginPrint(int PrintType);


        [DllImport("BiCai.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintBitmap(string filePath);

       
        public BiCai_XC800()
        {
            // Sets IsPCPrint; printing goes through the library's printer functions.
            this.IsPCPrint = true;
        }

        /// <summary>
        /// 打开通道
        /// </summary>
        public override void Open()
        {
            try
            {
                if (this.IsOpened == false)
                {
                    // IsOpened becomes true only when InitScale returns 0; a non-zero result
                    // leaves it false, so the next Open tries again.
                    int flag = InitScale();
                    this.IsOpened = flag == 0;
                }
            }
            catch (Exception X)
            {
                Log.WriteLog("碧彩-XC-800", "请求打开端口过程出错。错误原因：" + X.Message);
            }
        }

        /// <summary>
        /// 关闭通道
        /// </summary>
        public override void Close()
        {
            try
            {
                if (this.IsOpened == true)
                {
                    // IsOpened is cleared whatever CloseScale returns.
                    CloseScale();
                    this.IsOpened = false;
                }
            }
            catch (Exception Y)
            {
                Log.WriteLog("碧彩-XC-800", "取重错误。错误原因：\n错误原因：" + Y.Message);
            }
        }
        
        /// <summary>
        /// 取重数据
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            try
            {
                double weight = 0;
                int flag = 0;
                int resultFlag = 0;
                // The library fills weight and flag through the ref parameters; a resultFlag of 0
                // means the read worked.
                resultFlag = GetCurrentWeightAndState(ref weight, ref flag);
                // Weight and all flags are cleared first, so a failed read reports 0, unstable.
                this.WeightOut = 0M;
                this.IsZero = false;
                this.IsStable = false;
                this.IsBelowLoad = false;
                this.IsOverLoad = false;
                //如果取重成功
                if (resultFlag == 0)
                {
                    // The double is converted to decimal. Any other state code, 1 included, leaves
                    // all four flags false.
                    this.WeightOut = Convert.ToDecimal(weight);
                    // State codes: 1 unstable, 2 underload, 3 zero, 4 stable, 5 overload.
                    this.IsStable = flag == 4;
                    this.IsZero = flag == 3;
                    this.IsBelowLoad = flag == 2 ? true : false;
                    this.IsOverLoad = flag == 5 ? true : false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("碧彩-XC-800", "取重错误。错误原因：\n错误原因：" + ex.Message);
            }
            // The base method applies the IsCheck counter and builds the dictionary from the
            // values set above; it also runs after the read has thrown.
            base.GetScaleReturnParams(out dictParams);
        }

        /// <summary>
        /// 清零
        /// </summary>
        public override void SendZero()
        {
            // The return codes of ZeroScale and SetTare are ignored, and tareWeight is not updated
            // here.
            ZeroScale();
        }

        /// <summary>
        /// 去皮
        /// </summary>
        /// <param name="str"></param>
        public override void SendTare(string str)
        {
            SetTare();
        }

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="printParams"></param>
        public override void Print(Dictionary<string, string> printParams)
        {
            // printParams must contain charWidth, panelWidth and PrintXmlName. QRCodeFile entries
            // are printed as bitmaps from the given path, br prints one run of charWidth spaces,
            // and every other row prints as text at size 8.
            int charWidth = int.Parse(printParams["charWidth"].ToString());
            int panelWidth = int.Parse(printParams["panelWidth"].ToString());
            string xmlName = printParams["PrintXmlName"].ToString();
            XmlDocument xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlName);
            XmlElement root = xmlDoc.DocumentElement;
            XmlNodeList employeeNodes = root.GetElementsByTagName("ele");
            foreach (XmlNode node in employeeNodes)
            {
                string flag = ((System.Xml.XmlElement)node).GetAttribute("row");
                string row = ((System.Xml.XmlElement)node).InnerText;
                if (flag == "QRCodeFile")
                {
                    string QRCodeFile = ((System.Xml.XmlElement)node).InnerText;
                    if (!String.IsNullOrWhiteSpace(QRCodeFile))
                    {
                       PrintBitmap(QRCodeFile);
                    }
                }
                else if (flag == "br")
                {
                    PrintText(new String(' ', charWidth), 8);
                }
                else
                {
                    PrintText(row, 8);
                }
            }
            // BeginPrint(0) is called once, after every element has been passed to the library.
            BeginPrint(0);
            // When Print_Cut is "1", the default, BeginPrint(1) cuts the paper at the end of the
            // job.
            if (Print_Cut == "1")
            {
                BeginPrint(1); 
            }
        }

        /// <summary>
        /// 打开打印机
        /// </summary>
        public override void OpenPrinterInit()
        {
            // A non-zero return is only logged; the caller gets no result and no exception.
            int printerFlag = -1;
            try
            {
                printerFlag = InitPrinter();
                if (printerFlag != 0)
                {
                    Log.WriteLog("碧彩", "OpenPrinterInit 返回打印状态：失败" + printerFlag);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("碧彩", "OpenPrinterInit ：" + ex.ToString());
            }
        }

        /// <summary>
        /// 关闭打印机
        /// </summary>
        public override void ClosePrinter()
        {
            // Same handling as OpenPrinterInit: a non-zero return or an exception is logged and
            // not passed on.
            int printerFlag = -1;
            try
            {
                printerFlag = Close_Printer();
                if (printerFlag != 0)
                {
                    Log.WriteLog("碧彩", "ClosePrinter 返回打印状态：失败" + printerFlag);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("碧彩", "ClosePrinter ：" + ex.ToString());
            }
        }
    }
}
