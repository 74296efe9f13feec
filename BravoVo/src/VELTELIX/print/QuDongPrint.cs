/*
 * Prints receipts and kitchen tickets through the Windows print spooler by reading XML layout
 * files and drawing each element on a PrintDocument page. ExecPrint sends the receipt to the
 * configured retail printer, and pd_PrintPage_Print lays it out, adding the template's top and
 * bottom pictures through PrintTicketPic. ExecCookPrint stores the item key in the static
 * PosPrint.cookPrintItemId and then prints one job per kitchen printer row. pd_PrintPage_CookPrint
 * reads that key to find its XML file, so the key must be set before the job starts. A running y
 * offset carries the vertical position from one element to the next.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Xml;
using CybeLix;
using DorraVik;
using TalleNia_Controls;
using MiraRen;
using VelleVel;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.Properties;
using Quanerel.Core;
using ZenveVia;
using BravoVo;
using PriroVex;

namespace VELTELIX.print
{
public class QuDongPrint : PosPrint
    {
        /// <summary>
        /// IsPrint set to false skips the isPosPrint switch and forces a print. When isasynch is
        /// true, errors are only logged and no message box is shown, so background callers are
        /// never blocked.
        /// </summary>
        public override void ExecPrint(bool IsPrint = true, bool isasynch = false)
        {
            try
            {
                if (!BufferList.isPosPrint && IsPrint)
                {
                    return;
                }

                // Both settings are read on every call, so a change to the printer configuration
                // applies to the next receipt without a restart.
                string retailPrinter = BufferList.GetSysSettingById("retailPrinter").Value;
                string cookPrinters = BufferList.GetSysSettingById("CookPrinter").Value;

                // The retail entry is always added first, so it is printed before any kitchen
                // entry is considered.
                List<KeyValuePair<string, string>> printInfos = new List<KeyValuePair<string, string>>();
                printInfos.Add(new KeyValuePair<string, string>("Print", retailPrinter));

                // The kitchen printer is listed only when the setting is non-empty and is not the
                // literal 无.
                if (!string.IsNullOrEmpty(cookPrinters) && cookPrinters != "无")
                {
                    printInfos.Add(new KeyValuePair<string, string>("CookPrint", cookPrinters));
                }

                foreach (var print in printInfos)
                {
                    // This returns rather than continues, which ends the whole loop. That is
                    // harmless only because the CookPrint entry is always last in the list.
                    if (print.Key == "CookPrint" && !isCookPrint)
                    {
                        return;
                    }

                    if (!string.IsNullOrEmpty(print.Key))
                    {
                        // 打印使用驱动打印

                        using (PrintDocument pd = new PrintDocument())
                        {
                            // This inner catch is per printer, so a failing retail printer is
                            // logged and reported without reaching the outer handler.
                            try
                            {
                                if (print.Key == "Print")
                                {
                                    //注册打印事件
                                    pd.DocumentName = pd.PrinterSettings.MaximumCopies.ToString();
                                    pd.PrintPage += new PrintPageEventHandler(pd_PrintPage_Print);
                                    // StandardPrintController prints without the WinForms
                                    // "printing page" status dialog that the default controller
                                    // shows.
                                    pd.PrintController = new StandardPrintController();
                                    pd.PrinterSettings.PrinterName = print.Value;
                                    pd.Print();
                                }
                            }
                            catch (Exception ex)
                            {
                                LogRecorder.AddExceptionRec("QuDongPrint", "ExecPrint", "", "驱动打印错误(" + print.Value + ")", ex);
                                if (!isasynch)
                                {
                                    MessageHelper.ShowInfo("驱动打印错误(" + print.Value + ")" + ex.Message);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("QuDongPrint", "ExecPrint", "", "驱动打印错误", ex);
                if (!isasynch)
                {
                    MessageHelper.ShowInfo("驱动打印错误" + ex.Message);

                }
            }

        }
        /// <summary>
        /// The key is itemId and barcode joined with "#". For example, itemId 12 and barcode ab
        /// give "12#ab", and pd_PrintPage_CookPrint then loads CookPrintXml(12#ab).xml.
        /// </summary>
        public override void ExecCookPrint(string itemId, string barcode, DataTable dt, bool isasynch = false)
        {
            try
            {
                // This is set before the isPosPrint check, so the static key changes even when
                // printing is switched off. It is shared by every job in the loop below.
                PosPrint.cookPrintItemId = itemId + "#" + barcode;
                if (!BufferList.isPosPrint)
                {
                    return;
                }

                // Each row with a non-empty CookPrinter gets its own job, and every row prints the
                // same XML file. A failure on one printer is caught inside the loop, so the
                // remaining rows still print.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string cookPrinter = dt.Rows[i]["CookPrinter"].ToString();

                    if (!string.IsNullOrEmpty(cookPrinter))
                    {
                        using (PrintDocument pd = new PrintDocument())
                        {
                            try
                            {
                                pd.DocumentName = pd.PrinterSettings.MaximumCopies.ToString();
                                pd.PrintPage += new PrintPageEventHandler(pd_PrintPage_CookPrint);
                                pd.PrintController = new StandardPrintController();
                                pd.PrinterSettings.PrinterName = cookPrinter;
                                pd.Print();
                            }
                            catch (Exception ex)
                            {
                                LogRecorder.AddExceptionRec("QuDongPrint", "ExecPrint", "", "驱动打印错误(" + cookPrinter + ")", ex);
                                if (!isasynch)
                                {
                                    MessageHelper.ShowInfo("驱动打印错误(" + cookPrinter + ")" + ex.Message);

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("QuDongPrint", "ExecPrint", "", "驱动打印错误", ex);

                if (!isasynch)
                {
                    MessageHelper.ShowInfo("驱动打印错误" + ex.Message);

                }
            }
        }

        #region 用于驱动打印
        /// <summary>
        /// Handles PrintPage for the receipt. It loads PrintXmlName on every page event and walks
        /// the ele nodes in document order, advancing y down the page. The template's Top picture
        /// goes above the content and its Bottom picture below it.
        /// </summary>
        private void pd_PrintPage_Print(object sender, PrintPageEventArgs e)
        {

            XmlDocument doc = new XmlDocument();
            doc.Load(PrintXmlName);
            XmlNodeList nodes = doc.DocumentElement.GetElementsByTagName("ele");
            System.Drawing.Brush myBrush = SystemBrushes.ControlText;
            float y = 0;
            float x = 0;

            string barcodeStr = "";
            if (BufferList.PosTemplates != null)
            {
                PrintTicketPic(BufferList.PosTemplates, e, "Top", x, ref y);
            }
            foreach (XmlNode node in nodes)
            {
                // The font attribute is the point size and defaults to 8. A bold attribute of 1
                // selects the bold style.
                String size = ((XmlElement)node).GetAttribute("font").ToString();
                if (string.IsNullOrEmpty(size))
                {
                    size = "8";
                }
                Font ft;
                //字体加粗
                string bold = ((XmlElement)node).GetAttribute("bold");
                if (!string.IsNullOrEmpty(bold) && BaseUtil.VarToInt(bold) == 1)
                {
                    ft = new System.Drawing.Font("黑体", BaseUtil.VarToInt(size), FontStyle.Bold);
                }
                else
                {
                    ft = new System.Drawing.Font("黑体", BaseUtil.VarToInt(size));
                }
                // barcodeStr is cleared for each node because the check after the switch uses it
                // to decide whether to add one more line of height.
                barcodeStr = "";
                string printPicture = string.Empty;
                switch (((XmlElement)node).GetAttribute("row").ToString())
                {
                    case "br"://换行
                        y = y + ft.GetHeight(e.Graphics); ;
                        break;
                    case "half"://换行
                        // A half row moves down one third of the current font's line height.
                        y = y + ft.GetHeight(e.Graphics) / 3; ;
                        break;
                    case "EvtatixAdvert":
                    case "QRCode":
                        if (((XmlElement)node).GetAttribute("row").ToString() == "EvtatixAdvert")
                        {
                            printPicture = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "EvtatixAdvert.bmp";
                        }
                        else
                        {
                            printPicture = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QrCode.bmp";
                        }

                        if (File.Exists(printPicture))
                        {


                            using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(printPicture)))
                            {

                                Bitmap image = new Bitmap(printPicture);
                                int picWidth = 180;
                                // Picture width is 290 for templates whose TemplateWidth contains
                                // 80 or 76. Otherwise it stays 180.
                                if (BufferList.PosTemplates != null && (BufferList.PosTemplates.TemplateWidth.Contains("80") || BufferList.PosTemplates.TemplateWidth.Contains("76")))
                                {
                                    picWidth = 290;
                                }
                                else if (BufferList.PosTemplates != null && (BufferList.PosTemplates.TemplateWidth.Contains("58") || BufferList.PosTemplates.TemplateWidth.Contains("56")))
                                {
                                    picWidth = 180;
                                }
                                if (picWidth > image.Width)
                                {
                                    // Narrower images are centred within picWidth. For example,
                                    // picWidth 290 and image width 200 give an offset of (290 -
                                    // 200) / 2 = 45. The division is done in integers before the
                                    // result becomes a float.
                                    float cha = (picWidth - image.Width) / 2;
                                    e.Graphics.DrawImage(image, x + cha, y);

                                }
                                else
                                {
                                    e.Graphics.DrawImage(image, x, y);

                                }

                                y = y + image.Height;
                            }
                        }

                        break;
                    case "lqdh":
                        // Page width minus the margin width is used as the drawing width. When no
                        // barcode height is configured, it also serves as the height.
                        int width = e.PageBounds.Width - e.MarginBounds.Width; //计算当前的纸张宽度，用于计费条码的宽度
                        int height = PosPrint.GetPrintBarcodeHeight();
                        if (height <= 0)
                        {
                            height = width / 1;
                        }


                        Bitmap cacheLqdh = BravoVo.Properties.Resources.LQDH;
                        if (cacheLqdh != null)
                        {
                            // The image is drawn in the right third of that width. For width 120
                            // it starts at x + 80 and is 40 wide, with a third of the height.
                            // Because of integer division, width * 2 / 3 is truncated.
                            e.Graphics.DrawImage(cacheLqdh, (x + width * 2 / 3), y, width / 3, height / 3); //计算居右的位置
                        }
                        break;
                    case "barcode":
                        barcodeStr = ((XmlElement)node).InnerText;
                        if (string.IsNullOrWhiteSpace(barcodeStr))
                        {
                            break;
                        }
                        int width2 = e.PageBounds.Width - e.MarginBounds.Width; //计算当前的纸张宽度，用于计费条码的宽度
                        int height2 = PosPrint.GetPrintBarcodeHeight();


                        if (height2 <= 0)
                        {
                            // With no configured height, the barcode is one third as tall as it is
                            // wide. For example, a width of 300 gives a height of 100.
                            height2 = width2 / 3;
                        }
                        Image barcodeImage = PosPrint.CreateBarcodeImageByWH(barcodeStr, width2, height2);
                        if (barcodeImage != null)
                        {
                            e.Graphics.DrawImage(barcodeImage, x, y);

                            //下面打印条码对应的数字码
                            y = y + barcodeImage.Height + 5;
                            // The digits under the barcode are passed to FormatStr with "center"
                            // and charWidth. The returned text replaces barcodeStr, so the check
                            // after the switch adds another line of height if it is non-empty.
                            barcodeStr = FormatStr(barcodeStr, "center", charWidth, true);
                            e.Graphics.DrawString(barcodeStr, ft, myBrush, x, y);
                            y = y + ft.GetHeight(e.Graphics);
                        }
                        break;
                    case "WXQRCode":
                        try
                        {
                            // InnerText is base64 image data. The image is scaled to 200 by 200,
                            // centred on the full page width, and moves y down by 200. A decode
                            // failure is only logged, and printing continues with the next node.
                            barcodeStr = ((XmlElement)node).InnerText;
                            if (!string.IsNullOrEmpty(barcodeStr))
                            {
                                using (MemoryStream stream = new MemoryStream())
                                {
                                    byte[] imgArry = Convert.FromBase64String(barcodeStr);
                                    stream.Write(imgArry, 0, imgArry.Length);
                                    using (System.Drawing.Bitmap imgZoom = new Bitmap(stream))
                                    {
                                        Bitmap bimg = new Bitmap(imgZoom, 200, 200);
                                        int imgWidth = (e.PageBounds.Width - bimg.Width) / 2;
                                        e.Graphics.DrawImage(bimg, imgWidth, y);
                                        y = y + 200;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LogRecorder.AddExceptionRec("QuDongPrint", "ExecPrint", "", "驱动打印(关注二维码图片错误)", ex);
                        }
                        break;


                    default:
                        barcodeStr = ((XmlElement)node).InnerText;
                        // size is never empty by this point because of the default above, so only
                        // empty text is skipped here.
                        if (size != "" && barcodeStr != "")
                        {
                            e.Graphics.DrawString(barcodeStr, ft, myBrush, x, y);
                        }
                        break;
                }

                // For plain text this is the line advance. In the barcode and WXQRCode cases it
                // adds to the advance already made inside the case.
                if (barcodeStr != "")
                {
                    y = y + ft.GetHeight(e.Graphics); ;
                }

            }

            //打印省略号，因为标签机打印可能会存在最后一行的字体显示不全的问题
            Font dotFont = new Font("黑体", BaseUtil.VarToInt(8));
            // The dot is drawn one 8-point line above the final y.
            e.Graphics.DrawString(".", dotFont, myBrush, x, y - dotFont.GetHeight());

            if (BufferList.PosTemplates != null)
            {
                PrintTicketPic(BufferList.PosTemplates, e, "Bottom", x, ref y);
            }
        }

        /// <summary>
        /// 打印小票图片
        /// </summary>
        /// <param name="template"></param>
        /// <param name="e"></param>
        private void PrintTicketPic(POSTemplate template, PrintPageEventArgs e, string flag, float x, ref float y)
        {
            // Reads the template's pictures and uses the first row whose Position equals flag
            // ("Top" or "Bottom"). When there is no table, no rows, or no matching row, nothing is
            // drawn and y is left unchanged.
            POSTemplateBLL bll = new POSTemplateBLL();
            DataTable picTable = bll.GetPosTemplatePics(template.Id);
            if (picTable == null || picTable.Rows.Count == 0)
            {
                return;
            }

            DataRow row = picTable.Select().FirstOrDefault(a => a["Position"].ToString() == flag);

            if (row == null)
            {
                return;
            }

            float printWidth;
            float printHeight;
            // Sizes that cannot be parsed fall back to the PicWidth and PicHeight members.
            if (!float.TryParse(row["PicWidth"].ToString(), out printWidth))
            {
                printWidth = PicWidth;
            }
            if (!float.TryParse(row["PicHeight"].ToString(), out printHeight))
            {
                printHeight = PicHeight;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                byte[] picData = (byte[])row["FileData"];
                stream.Write(picData, 0, picData.Length);

                using (Bitmap imgZoom = new Bitmap(stream))
                {
                    Bitmap oBitmap = new Bitmap(imgZoom, (int)printWidth, (int)printHeight);
                    // The picture is centred on the page. For a page width of 300 and a printWidth
                    // of 200, x1 is (int)100 / 2 = 50.
                    int x1 = (int)(e.PageBounds.Width - printWidth) / 2;
                    e.Graphics.DrawImage(oBitmap, x1, y);
                }
            }

            // y moves by the requested print height rather than the source image height, because
            // the bitmap was scaled to that size.
            y = y + printHeight;
        }

        private void pd_PrintPage_CookPrint(object sender, PrintPageEventArgs e)
        {
            // The file name depends on PosPrint.cookPrintItemId, so this handler needs
            // ExecCookPrint to have set the key for the current item.
            string xmlNameCookNew = PrintXmlNameCook.Replace("CookPrintXml.xml", "CookPrintXml(" + PosPrint.cookPrintItemId + ").xml");

            XmlDocument doc = new XmlDocument();
            doc.Load(xmlNameCookNew);
            XmlNodeList nodes = doc.DocumentElement.GetElementsByTagName("ele");
            System.Drawing.Brush myBrush = SystemBrushes.ControlText;

            float y = 0;
            float x = 0;
            string barcodeStr = "";

            foreach (XmlNode node in nodes)
            {
                String size = ((XmlElement)node).GetAttribute("font").ToString();
                if (string.IsNullOrEmpty(size))
                {
                    size = "8";
                }
                // Kitchen tickets always use the regular weight of 宋体 and ignore any bold
                // attribute.
                Font ft = new System.Drawing.Font("宋体", BaseUtil.VarToInt(size));
                barcodeStr = "";
                switch (((XmlElement)node).GetAttribute("row").ToString())
                {
                    case "br":      //换行
                        y = y + ft.GetHeight(e.Graphics); ;
                        break;
                    case "QRCode":

                        string printPicture = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QrCode.bmp";

                        if (File.Exists(printPicture))
                        {
                            Bitmap image = new Bitmap(printPicture);
                            // A QR image exactly 100 pixels wide is shifted 40 to the right. Other
                            // widths are drawn at the left edge.
                            if (image.Width == 100)
                            {
                                e.Graphics.DrawImage(image, x + 40, y);
                            }
                            else
                            {
                                e.Graphics.DrawImage(image, x, y);
                            }

                            y = y + image.Height;
                        }

                        break;

                    case "barcode":
                        barcodeStr = ((XmlElement)node).InnerText;
                        if (string.IsNullOrWhiteSpace(barcodeStr))
                        {
                            break;
                        }
                        Image barcodeImage = PosPrint.CreateBarcodeImage(barcodeStr, true);
                        if (barcodeImage != null)
                        {
                            Bitmap newImage = new Bitmap(barcodeImage);
                            e.Graphics.DrawImage(newImage, x, y);

                            //下面打印条码对应的数字码
                            y = y + 85;
                            barcodeStr = FormatStr(barcodeStr, "center", charWidth, true);
                            e.Graphics.DrawString(barcodeStr, ft, myBrush, x, y);
                            y = y + ft.GetHeight(e.Graphics);
                        }

                        break;
                    default:
                        barcodeStr = ((XmlElement)node).InnerText;
                        if (size != "" && barcodeStr != "")
                        {
                            e.Graphics.DrawString(barcodeStr, ft, myBrush, x, y);
                        }

                        break;
                }

                if (barcodeStr != "")
                {
                    y = y + ft.GetHeight(e.Graphics); ;
                }

            }
        }


        #endregion
    }
}
