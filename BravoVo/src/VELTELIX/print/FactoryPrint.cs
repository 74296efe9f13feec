/*
 * Picks the receipt printer implementation from system settings and, for one serial-attached
 * printer kind, runs the print job. GetPrintObj reads settings by id: a "CookPrint" type always
 * gets QuDongPrint, while any other type is decided in a fixed order of precedence.
 * OtherPrint.ExecPrint copies the inherited width and XML template fields into a PrintParams and
 * hands them to NecPrint, but only when the configured printer name is "NEC".
 */
using BravoVo.App_Code;
using System;

namespace VELTELIX.print
{
    /// <summary>
    /// 打印工厂
    /// </summary>
    public class FactoryPrint
    {
        /// <summary>
        /// 获得打印对象
        /// </summary>
        /// <param name="type"></param>
        public static PosPrint GetPrintObj(string type = "")
        {
            // Each flag is true only when its setting is exactly "1"; any other value, including
            // empty, counts as off.
            var IsUsingCmdPrint = BravoVo.App_Code.BufferList.GetSysSettingById("Retail_IsUsingCmdPrint").Value == "1" ? true : false;
            var IsUsingOtherPrint = BravoVo.App_Code.BufferList.GetSysSettingById("Retail_IsUsingOtherPrint").Value == "1" ? true : false;
            string printType = "";
            var isPcPrint = CalculateWeightScale.weightCalculateFactory.IsPCPrint(BravoVo.App_Code.BufferList.GetSysSettingById("Retail_WeighScale_Type").Value);
            if (type == "CookPrint")
            {
                printType = BravoVo.App_Code.BufferList.GetSysSettingById("CookPrintType").Value;
                return new QuDongPrint();
            }
            else
            {
                printType = BravoVo.App_Code.BufferList.GetSysSettingById("PrintType").Value;
                // Order decides the result: an empty or "4" PrintType returns plain PosPrint
                // before any flag is checked, so PrintType "4" with IsUsingCmdPrint on still gets
                // PosPrint.
                if (printType == "" || printType == "4")
                {
                    return new PosPrint();
                }
                else if (isPcPrint)
                {
                    return new PCScalePrint();
                }
                else if (IsUsingCmdPrint)
                {
                    return new ZhiLingPrint();
                }
                else if (IsUsingOtherPrint)
                {
                    return new OtherPrint();
                }
                else
                {
                    return new QuDongPrint();
                }
            }
        }
    }
    
    /// <summary>
    /// 串口下的其他类型打印机
    /// </summary>
    public class OtherPrint : PosPrint
    {
        public override void ExecPrint(bool IsPrint = true, bool isasynch = false)
        {
            try
            {
                // Skips printing only when IsPrint is true and POS printing is off; with IsPrint
                // false the job runs anyway.
                if (!BravoVo.App_Code.BufferList.isPosPrint && IsPrint)
                {
                    return;
                }

                var printParams = new PrintParams();
                printParams.CharWidth = charWidth;
                printParams.PanelWidth = panelWidth;
                printParams.PrintXmlName = PrintXmlName;
                printParams.PrintCut = BravoVo.App_Code.BufferList.GetSysSettingById("Print_Cut").Value == "1";
                var printName = BravoVo.App_Code.BufferList.GetSysSettingById("retailPrinter").Value;
                // The inner try lets driver failures be logged and shown with the printer name;
                // the outer one catches failures in reading settings.
                try
                {
                    // Any other printer name does nothing and raises no message.
                    if (printName == "NEC")
                    {
                        new NecPrint().Print(printParams);
                    }
                }
                catch (Exception ex)
                {
                    PriroVex.LogRecorder.AddExceptionRec("OtherPrint", "ExecPrint", "", "打印错误(" + printName + ")", ex, "");
                    // Asynchronous calls only log the failure, so no dialog blocks a background
                    // job.
                    if (!isasynch)
                    {
                        BravoVo.MessageHelper.ShowInfo("打印错误(" + printName + ")，请检查打印机是否设置正确并且可用", null);
                    }
                }
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("OtherPrint", "ExecPrint", "", "打印错误", ex, "");
                if (!isasynch)
                {
                    BravoVo.MessageHelper.ShowInfo("打印错误" + ex.Message, null);
                }
            }
        }
    }
}
