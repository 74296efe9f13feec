/*
 * Drives a scale and a receipt printer through native functions in BiCai.dll, called by P/Invoke.
 * Open calls InitScale and marks the scale open when it returns 0. GetScaleReturnParams clears the
 * weight and flags, asks the library for a weight and a state code, maps that code to flags, and
 * then lets the base class fill dictParams. Zero and tare calls go straight to the library. Print
 * walks an XML layout, sends its rows through PrintText and PrintBitmap, and then feeds and
 * optionally cuts; OpenPrinterInit and ClosePrinter log any nonzero return codes.
 */
using System;
using System.Collections.Generic;
using System.Xml;


namespace CalculateWeightScale
{
    public class BiCai_XC800 : CalulateWeight
    {
        /// <summary>
        /// 碧彩 初始化小票机端口
        /// </summary>
        [System.Runtime.InteropServices.DllImport("BiCai.dll")]
        public static extern int InitScale();

        /// <summary>
        /// 碧彩 关闭小票机端口
        /// </summary>
        [System.Runtime.InteropServices.DllImport("BiCai.dll")]
        public static extern int CloseScale();

        /// <summary>
        /// 碧彩 读取电子秤数据   0 成功
        /// </summary>
        /// <param name="curWeight">重量</param>
        /// <param name="state">稳定状态 0：未知  1：不稳定  2：欠载  3：零位  4：稳定  5:超载</param>
        /// <returns>10001: 传入参数为空 10002: 电子秤未连接或发生错误 10003: 逻辑执行出错</returns>
        [System.Runtime.InteropServices.DllImport("BiCai.dll")]
        public static extern int GetCurrentWeightAndState(ref double curWeight, ref int state);

        /// <summary>
        /// 碧彩 电子秤清零
        /// </summary>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("BiCai.dll")]
        public static extern int ZeroScale();

        /// <summary>
        /// 碧彩 称去皮
        /// </summary>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("BiCai.dll")]
        public static extern int SetTare();

        /// <summary>
        /// 碧彩 初始化打印端口
        /// </summary>
        /// <returns>0:成功</returns>
        [System.Runtime.InteropServices.DllImport("BiCai.dll")]
        public static extern int InitPrinter();

        /// <summary>
        /// 碧彩 关闭打印端口
        /// </summary>
        /// <returns>0:成功</returns>
        [System.Runtime.InteropServices.DllImport("BiCai.dll", EntryPoint = "ClosePrinter")]
        public static extern int Close_Printer();

        /// <summary>
        /// 碧彩 打印文字
        /// </summary>
        /// <param name="str">需要打印的字符</param>
        /// <param name="FontSize">字体大小,默认8</param>
        /// <returns>0:成功</returns>
        [System.Runtime.InteropServices.DllImport("BiCai.dll")]
        public static extern int PrintText(string str, int FontSize);

        /// <summary>
        /// 碧彩 打印机走纸描述
        /// </summary>
        /// <param name="PrintType">打印类型   0：走纸2cm    1：切刀  2：真空箱推出</param>
        /// <returns>0:成功</returns>
        [System.Runtime.InteropServices.DllImport("BiCai.dll")]
        public static extern int BeginPrint(int PrintType);

        /// <summary>
        /// 碧彩 打印图形
        /// </summary>
        /// <param name="filePath">图片路径</param>
        /// <returns>0:成功</returns>
        [System.Runtime.InteropServices.DllImport("BiCai.dll")]
        public static extern int PrintBitmap(string filePath);

        /// <summary>
        /// A display name and the class name, joined by '*'.
        /// </summary>
        public static string ScaleNameType = "碧彩-XC-800-PC秤*BiCai_XC800";
        public static string ScaleTip = @"1、选择秤即可
        2、其他设置无要求
        注意：打印使用指令打印，可根据情况自行选择";
        
        public BiCai_XC800()
        {
            IsPCPrint = true;
        }

        /// <summary>
        /// 碧彩 开启电子秤
        /// </summary>
        public override void Open()
        {
            try
            {
                // The library is initialized only while IsOpened is false. A nonzero return leaves
                // IsOpened false, so the next Open calls InitScale again.
                if (IsOpened == false)
                {
                    int i = InitScale();
                    IsOpened = i == 0;
                }
            }
            catch (Exception ex)
            {
                // If BiCai.dll cannot be loaded, the first native call throws, and that exception
                // is logged here.
                Log.WriteLog("碧彩-XC-800", "请求打开端口过程出错。错误原因：" + ex.Message, null);
            }
        }

        /// <summary>
        /// 碧彩 关闭电子秤端口
        /// </summary>
        public override void Close()
        {
            try
            {
                if (IsOpened == true)
                {
                    // IsOpened becomes false whatever CloseScale returns.
                    CloseScale();
                    IsOpened = false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("碧彩-XC-800", "取重错误。错误原因：\n错误原因：" + ex.Message, null);
            }

        }

        /// <summary>
        /// 碧彩 获取电子秤数据
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // 获取重量
            try
            {
                // The library fills the weight and the state through the ref arguments.
                Double curWeight = 0;//重量
                int state = 0;//稳定度
                int resCode = GetCurrentWeightAndState(ref curWeight, ref state);//0：成功  ，其他的话都错误
                //状态标识
                WeightOut = 0;
                // Values are reset before the result is checked, so a failed read reports weight 0
                // with every flag false. An example is code 10002, no scale connected.
                IsZero = false;
                IsStable = false;
                IsBelowLoad = false;
                IsOverLoad = false;
                if (resCode == 0) //0 为成功
                {
                    WeightOut = Convert.ToDecimal(curWeight);
                    // State 4 means stable in the library, so IsStable is set true only for state 4.
                    IsStable = state == 4;
                    // State 3 sets zero, 2 sets underload and 5 sets overload. States 0 and 1
                    // leave every flag false.
                    IsZero = state == 3;
                    IsBelowLoad = (state == 2);
                    IsOverLoad = state == 5;
                }
            }
            catch (Exception ex)
            {

                // If the native call itself throws, the reset lines are skipped and the previous
                // values go on to dictParams.
                Log.WriteLog("碧彩-XC-800", "取重错误。错误原因：\n错误原因：" + ex.Message, null);
            }

            // Runs even after an exception, so dictParams is always assigned.
            base.GetScaleReturnParams(out dictParams);
        }

        /// <summary>
        /// 碧彩 置零
        /// </summary>
        public override void SendZero()
        {
            // The return code is not used; a result shows only in later readings.
            ZeroScale();
        }
        /// <summary>
        /// 碧彩 去皮
        /// </summary>
        /// <param name="str"></param>
        public override void SendTare(string str)
        {
            // The string argument is not passed to the library.
            SetTare();
        }
        /// <summary>
        /// 碧彩 打印
        /// </summary>
        /// <param name="printParams"></param>
        public override void Print(Dictionary<string, string> printParams)
        {
            // A missing key or non-numeric text throws out of Print before anything is printed.
            int charWidth = int.Parse(printParams["charWidth"].ToString());
            int panelWidth = int.Parse(printParams["panelWidth"].ToString());
            string printXmlName = printParams["PrintXmlName"].ToString();

            XmlDocument xdoc = new XmlDocument();
            xdoc.Load(printXmlName);
            // Every ele element is printed in document order, and text rows use font size 8.
            XmlNodeList eleList = xdoc.DocumentElement.GetElementsByTagName("ele");
            foreach (XmlNode node in eleList)
            {
                string row = ((XmlElement)node).GetAttribute("row");
                string labelValue = ((System.Xml.XmlElement)node).InnerText;

                if (row == "QRCodeFile")
                {
                    string picName = ((System.Xml.XmlElement)node).InnerText;
                    if (!string.IsNullOrWhiteSpace(picName))
                    {
                        // The element text is passed to the library as an image file path.
                        PrintBitmap(picName);
                    }
                }
                else if (row == "br")
                {
                    // A br row prints one line made of charWidth spaces.
                    PrintText(new string(' ', charWidth), 8);
                }
                else
                {
                    PrintText(labelValue, 8);
                }
            }
            // Mode 0 feeds the paper forward. When Print_Cut is "1", mode 1 is sent to cut the paper.
            BeginPrint(0);
            // Only the exact string "1" triggers the cut; any other value, including null, skips
            // it.
            if (Print_Cut == "1")
            {
                BeginPrint(1);
            }

        }

        /// <summary>
        /// 碧彩 打开小票机
        /// </summary>
        public override void OpenPrinterInit()
        {
            int printercode = -1;
            try
            {
                // A nonzero code is logged, not thrown, so the caller cannot see a printer that
                // failed to open.
                printercode = InitPrinter();
                if (printercode != 0)
                {
                    Log.WriteLog("碧彩", "OpenPrinterInit 返回打印状态：失败" + printercode.ToString(), null);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("碧彩", "OpenPrinterInit ：" + ex.ToString(), null);
            }
        }
        /// <summary>
        /// 碧彩 关闭小票机
        /// </summary>
        public override void ClosePrinter()
        {
            int printercode = -1;
            try
            {
                // As with opening, a nonzero code and any exception are only logged.
                printercode = Close_Printer();
                if (printercode != 0)
                {
                    Log.WriteLog("碧彩", "ClosePrinter 返回打印状态：失败" + printercode.ToString(), null);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("碧彩", "ClosePrinter ：" + ex.ToString(), null);
            }
        }
    }
}
