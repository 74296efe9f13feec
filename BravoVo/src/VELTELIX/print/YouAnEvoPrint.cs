/*
 * Prints a receipt on a YouAnEvo device by reading the ticket XML and sending each line through
 * the CalculateWeightScale.YouAnEvo API. ExecPrint uses a grouped layout for templates whose root
 * has new="yes" and a flat per-element layout otherwise. It then queues four blank lines and
 * starts the job. Errors are logged, and shown to the user only for synchronous prints.
 */
using System;
using System.Xml;
using System.Drawing.Imaging;
using PriroVex;
using CalculateWeightScale;
namespace VELTELIX.print
{
    public class YouAnEvoPrint : PosPrint
    {
        public override void ExecPrint(bool IsPrint = true, bool isasynch = false)
        {
            try
            {

                // Printing is skipped only when POS printing is disabled and IsPrint is true; with
                // IsPrint false the receipt prints anyway.
                if (!BravoVo.App_Code.BufferList.isPosPrint)
                {
                    //isPosPrint为false
                    if (IsPrint)
                    {
                        return;
                    }
                }
                // The contrast is set before any text is queued.
                CalculateWeightScale.YouAnEvo.SetPrintContrast(5);
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(PrintXmlName);
                XmlElement root = xmlDoc.DocumentElement;
                XmlNodeList personNodes = root.GetElementsByTagName("ele");
                //v4.0新模板打印设置new="yes",旧的要适配                
                if (root.GetAttribute("new") == "yes")
                {
                    NewPrint(personNodes);
                }
                else
                {
                    OldPrint(personNodes);
                }
                // Four lines of charWidth spaces are queued after the content, before BeginPrint
                // starts output.
                CalculateWeightScale.YouAnEvo.PrintTextByPaperWidth(new String(' ', charWidth), 24, panelWidth-6);
                CalculateWeightScale.YouAnEvo.PrintTextByPaperWidth(new String(' ', charWidth), 24, panelWidth - 6);
                CalculateWeightScale.YouAnEvo.PrintTextByPaperWidth(new String(' ', charWidth), 24, panelWidth - 6);
                CalculateWeightScale.YouAnEvo.PrintTextByPaperWidth(new String(' ', charWidth), 24, panelWidth - 6);
                CalculateWeightScale.YouAnEvo.BeginPrint(0);
            }
            catch (Exception ce)
            {
                LogRecorder.AddExceptionRec("YouAnEvoPrint", "ExecPrint", "", "打印错误", ce, "");
                if (!isasynch)
                {
                    BravoVo.MessageHelper.ShowInfo(ce.Message);
                }
            }
        }

        /// <summary>
        /// Within each ele, div texts are joined, and a line prints at every div marked row="br";
        /// anything left prints when the ele ends. For example, divs "A", "B" (br), "C" print "AB"
        /// then "C". A br with nothing gathered prints a single space so the blank line still
        /// appears.
        /// </summary>
        private void NewPrint(XmlNodeList personNodes)
        {
            string sm_buf = "";
            foreach (XmlElement item in personNodes)
            {
                sm_buf = "";
                foreach (XmlNode v in item.GetElementsByTagName("div"))
                {
                    XmlElement div = (XmlElement)v;
                    bool browflag = div.GetAttribute("row").ToString() == "br";
                    string text = div.InnerText;
                    sm_buf += text;
                    if (browflag)
                    {
                        CalculateWeightScale.YouAnEvo.PrintTextByPaperWidth(sm_buf == "" ? " " : sm_buf, 24, panelWidth-6);
                        sm_buf = "";
                    }
                }
                if (sm_buf != "")
                {
                    CalculateWeightScale.YouAnEvo.PrintTextByPaperWidth(sm_buf, 24, panelWidth - 6);
                }
            }
        }
        /// <summary>
        /// Only display="1" prints text and display="QRCode" prints an image; any other element is
        /// skipped.
        /// </summary>
        private void OldPrint(XmlNodeList personNodes)
        {
            foreach (XmlNode item in personNodes)
            {
                XmlElement div = (XmlElement)item;
                string font = div.GetAttribute("font");
                string display = div.GetAttribute("display");
                string align = div.GetAttribute("align");
                string text = FormatStr(div.InnerText, align, 0, true);
                if (display != "1")
                {
                    if (display == "QRCode")
                    {
                        string content = div.InnerText;
                        if (!string.IsNullOrWhiteSpace(content))
                        {
                            using (System.Drawing.Bitmap qrcode = PosPrint.CreateQRCodeImage(content, false, 200))
                            {
                                // The QR image is saved as QrCode.bmp in the application folder,
                                // replacing any earlier file, and printed from there.
                                string filePath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QrCode.bmp";
                                qrcode.Save(filePath, ImageFormat.Bmp);
                                CalculateWeightScale.YouAnEvo.PrintBitmapFile(filePath, 0);
                            }
                        }
                    }
                }
                else
                {
                    CalculateWeightScale.YouAnEvo.PrintTextByPaperWidth(text, 24, panelWidth-6);
                }
            }
        }
    }
}
