/*
 * Prints a receipt laid out in an XML file through the OPOS printer control opened under
 * "NEC.PTR.1". Each "ele" element becomes output by its "row" attribute: "br" gives an empty line,
 * "QRCode" prints nothing, and any other value prints the element's text plus CRLF. The device is
 * opened, claimed and enabled before printing, and cleared, released and closed after it.
 */
using OposPOSPrinter_1_11_Lib;
using System.Xml;
using System.Windows.Forms;
namespace VELTELIX.print
{
    /// <summary>
    /// NEC打印机
    /// </summary>
    public class NecPrint
    {
        public void Print(PrintParams printParams)
        {
            string printXmlName = printParams.PrintXmlName;
            XmlDocument xmlDocument = new XmlDocument();
            // A missing or malformed file throws here, before the device is opened.
            xmlDocument.Load(printXmlName);
            XmlNodeList elementsByTagName = xmlDocument.DocumentElement.GetElementsByTagName("ele");
            OPOSPOSPrinter oPOSPOSPrinter = new OPOSPOSPrinterClass();
            // Result codes from the device calls are written to the log.
            int resultCode = oPOSPOSPrinter.Open("NEC.PTR.1");
            BravoVo.Share.Log("Open=" + resultCode, true);
            resultCode = oPOSPOSPrinter.ClaimDevice(0);
            BravoVo.Share.Log("ClaimDevice=" + resultCode, true);
            // Output is accepted only once the device is enabled, so this must follow the claim.
            oPOSPOSPrinter.DeviceEnabled = true;
            foreach (XmlNode item in elementsByTagName)
            {
                string attribute = ((XmlElement)item).GetAttribute("row");
                string innerText = ((XmlElement)item).InnerText;
                switch (attribute)
                {
                    case "br":
                        oPOSPOSPrinter.PrintNormal(1, "\r\n");
                        break;
                    case "QRCode":
                        break;
                    default:
                        oPOSPOSPrinter.PrintNormal(1, innerText + "\r\n");
                        break;
                }
            }
            if (printParams.PrintCut)
            {
                // Cutting happens once, after all lines, and only when Print_Cut was "1".
                resultCode = oPOSPOSPrinter.CutPaper(90);
                BravoVo.Share.Log("CutPaper=" + resultCode, true);
            }
            oPOSPOSPrinter.ClearOutput();
            oPOSPOSPrinter.ReleaseDevice();
            oPOSPOSPrinter.Close();
        }
    }
}
