/*
 * Prints a receipt on the built-in printer of a ToledoISmartEvo scale through the
 * CalculateWeightScale.ToledoISmartEvo calls instead of the spooler. ExecPrint sets the print
 * contrast and loads PrintXmlName. If the root element has new="yes", NewPrint assembles lines
 * from div children; otherwise OldPrint prints whole ele nodes according to their display
 * attribute. Four lines of spaces are then queued, and BeginPrint(0) is called last. Every text
 * call passes 24 and panelWidth - 6 unchanged.
 */
using System;
using System.Drawing.Imaging;
using System.Xml;
using ZenveVia;
using ZenveVia;
using BravoVo;
using BravoVo.App_Code;
using PriroVex;
using Quanerel.Core;

namespace VELTELIX.print
{
    public class ToledoISmartEvoPrint : PosPrint
    {
        #region 执行小票打印
        public override void ExecPrint(bool IsPrint = true, bool isasynch = false)
        {
            try
            {
                if (!BravoVo.App_Code.BufferList.isPosPrint && IsPrint)
                {
                    return;
                }
                // The contrast is set before any text is queued.
                CalculateWeightScale.ToledoISmartEvo.SetPrintContrast(5);

                //本地xml
                XmlDocument doc = new XmlDocument();
                doc.Load(PrintXmlName);
                //本地xml的根节点
                XmlElement rootElement = doc.DocumentElement;
                XmlNodeList nodes = rootElement.GetElementsByTagName("ele");

                if (rootElement.GetAttribute("new") == "yes")
                {
                    NewPrint(nodes);
                }
                else
                {
                    OldPrint(nodes);
                }

                // The four lines of charWidth spaces come after the content and before BeginPrint.
                CalculateWeightScale.ToledoISmartEvo.PrintTextByPaperWidth(new string(' ', charWidth), 24, (panelWidth - 6));
                CalculateWeightScale.ToledoISmartEvo.PrintTextByPaperWidth(new string(' ', charWidth), 24, (panelWidth - 6));
                CalculateWeightScale.ToledoISmartEvo.PrintTextByPaperWidth(new string(' ', charWidth), 24, (panelWidth - 6));
                CalculateWeightScale.ToledoISmartEvo.PrintTextByPaperWidth(new string(' ', charWidth), 24, (panelWidth - 6));
                // This is called only after all lines have been queued. Any exception before it
                // skips this call and is handled by the catch below.
                CalculateWeightScale.ToledoISmartEvo.BeginPrint(0);

            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("ToledoISmartEvoPrint", "ExecPrint", "", "打印错误", ex);
                if (!isasynch)
                {
                    MessageHelper.ShowInfo(ex.Message);
                }
            }
        }
        #endregion

        private void NewPrint(XmlNodeList personNodes)
        {
            string printLine = "";

            foreach (XmlNode node in personNodes)
            {
                printLine = "";
                // printLine is cleared at the start of each node, so each node prints only its
                // own text. A br div ends a printed line (a blank one when no text came before it).
                foreach (XmlNode delNode in ((XmlElement)node).GetElementsByTagName("div"))
                {
                    bool isBR = ((XmlElement)delNode).GetAttribute("row").ToString() == "br";
                    string delStr = ((XmlElement)delNode).InnerText;

                    printLine += delStr;

                    if (isBR)
                    {
                        // A br with no text collected prints a single space, so blank lines still
                        // take up room.
                        CalculateWeightScale.ToledoISmartEvo.PrintTextByPaperWidth(printLine == "" ? " " : printLine, 24, (panelWidth - 6));
                        printLine = "";
                    }
                }

                // Text after the last br in a node is printed as its own line.
                if (printLine != "")
                {
                    CalculateWeightScale.ToledoISmartEvo.PrintTextByPaperWidth(printLine, 24, (panelWidth - 6));
                }
            }
        }

        private void OldPrint(XmlNodeList personNodes)
        {
            foreach (XmlNode node in personNodes)
            {
                String size = ((XmlElement)node).GetAttribute("font").ToString();
                string displayNodeInfo = ((XmlElement)node).GetAttribute("display").ToString();

                string alignStr = ((XmlElement)node).GetAttribute("align").ToString();
                string line = FormatStr(((XmlElement)node).InnerText, alignStr);

                // Only display="1" prints the node's text, aligned through FormatStr with the
                // align attribute. Display "QRCode" prints an image, and any other value is
                // skipped.
                if (displayNodeInfo != "1")
                {
                    if (displayNodeInfo == "QRCode")
                    {
                        string barcodeStr = ((XmlElement)node).InnerText;
                        if (!string.IsNullOrWhiteSpace(barcodeStr))
                        {
                            // The QR image overwrites QrCode.bmp in the application folder and is
                            // printed from that file. QuDongPrint reads the same path for its
                            // QRCode rows.
                            System.Drawing.Bitmap qrCode = CreateQRCodeImage(barcodeStr, false, 200);
                            string path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QrCode.bmp";
                            qrCode.Save(path, ImageFormat.Bmp);
                            CalculateWeightScale.ToledoISmartEvo.PrintBitmapFile(path, 0);
                        }
                    }
                }
                else
                {
                    CalculateWeightScale.ToledoISmartEvo.PrintTextByPaperWidth(line, 24, (panelWidth - 6));
                }
            }
        }
    }
}
