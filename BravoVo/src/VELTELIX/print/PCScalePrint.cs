/*
 * Sends a receipt to the weigh scale's print routine as a string dictionary. ExecPrint gathers the
 * char and panel widths, the XML template file, an emptied barcode folder and, for the current
 * PrintType, the top and bottom template pictures as Base64 with their sizes. It then passes
 * these, with the raw Print_Cut value, to weightCalculateFactory.Print for the configured scale
 * type. Failures are logged with the scale type and shown to the user unless the call is
 * asynchronous.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalculateWeightScale;
using DorraVik;
using BravoVo.App_Code;

namespace VELTELIX.print
{
   /// <summary>
   /// Print path chosen by FactoryPrint when the weigh scale type reports PC printing.
   /// </summary>
   public class PCScalePrint:PosPrint
    {
        public override void ExecPrint(bool IsPrint = true, bool isasynch = false)
        {
            try
            {
                if (!BravoVo.App_Code.BufferList.isPosPrint && IsPrint)
                {
                    return;
                }
                var printParams = new Dictionary<string, string>();
                printParams.Add("charWidth", this.charWidth.ToString());
                printParams.Add("panelWidth", this.panelWidth.ToString());
                printParams.Add("PrintXmlName", PrintXmlName);
                // Each call empties the barcode folder, so barcode images from an earlier receipt
                // are deleted.
                printParams.Add("BarcodePath", GetBarcodePath());
                // Passed on as the raw setting string, not turned into a bool as OtherPrint does.
                var isCut = BravoVo.App_Code.BufferList.GetSysSettingById("Print_Cut").Value;
                var printType = BravoVo.App_Code.BufferList.GetSysSettingById("PrintType").Value;
                var posTemplateBLL = new POSTemplateBLL();
                var posTemplatepics = posTemplateBLL.GetPosTemplatePics(printType);
                // With no template rows, no picture keys are added and only the base parameters
                // are sent.
                if (posTemplatepics != null && posTemplatepics.Rows.Count > 0)
                {
                    // Only the first row whose Position is "Top" is used; further matches are
                    // ignored.
                    var posTemplatePic=posTemplatepics.Select().FirstOrDefault(row => row["Position"].ToString() == "Top");
                    if (posTemplatePic != null)
                    {
                        // If FileData is not a byte array the cast throws, the outer catch handles
                        // it and nothing is printed.
                        var fileBuffer = (byte[])posTemplatePic["FileData"];
                        printParams.Add("TopFileData", Convert.ToBase64String(fileBuffer));
                        printParams.Add("TopPicWidth", posTemplatePic["PicWidth"].ToString());
                        printParams.Add("TopPicHeight", posTemplatePic["PicHeight"].ToString());
                    }

                    posTemplatePic=posTemplatepics.Select().FirstOrDefault(row => row["Position"].ToString() == "Bottom");
                    if (posTemplatePic != null)
                    {
                        var fileBuffer = (byte[])posTemplatePic["FileData"];
                        printParams.Add("BottomFileData", Convert.ToBase64String(fileBuffer));
                        printParams.Add("BottomPicWidth", posTemplatePic["PicWidth"].ToString());
                        printParams.Add("BottomPicHeight", posTemplatePic["PicHeight"].ToString());
                    }
                }
                CalculateWeightScale.weightCalculateFactory.Print(weightScaleType, printParams, isCut);
            }
            catch (Exception ex)
            {
                   PriroVex.LogRecorder.AddExceptionRec("PCScalePrint", "ExecPrint", "", "打印错误(" + weightScaleType + ")", ex, "");
                    if (!isasynch)
                    {
                        BravoVo.MessageHelper.ShowInfo(ex.Message, null);
                    }
            }
        }
        /// <summary>
        /// 运行路径下的 barcode 文件夹是否存在,存在先删除后创建
        /// </summary>
        private string GetBarcodePath()
        {
            // The folder sits under the application's startup directory.
            var barcodePath = System.Windows.Forms.Application.StartupPath + "\\barcode\\";
            if (Directory.Exists(barcodePath))
            {
                // Deletes recursively, removing every file and subfolder inside.
                Directory.Delete(barcodePath, true);
            }
            Directory.CreateDirectory(barcodePath);
            return barcodePath;
        }

    }
}
