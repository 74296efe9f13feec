/*
 * Renders a retail receipt with GDI+ onto a tall in-memory bitmap, laid out by the "ele" elements
 * of the print XML. It then crops the bitmap, enlarges it tenfold, saves it as a JPEG in a per-day
 * folder and uploads it as base64 through YsApiBusiness, keeping a copy in a fail folder when the
 * upload returns false. SaveTicketPic draws the template's top and bottom pictures and moves the
 * shared vertical cursor by ref. MillimetersToPixelsWidth turns millimetre sizes into pixels from
 * the screen's device caps, and both the canvas width and barcode heights depend on it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DorraVik;
using JalnoVo;
using FenveLix;
using Quanerel.Core;
using BravoVo.App_Code;
using BravoVo.Properties;

namespace VELTELIX.print
{
    public partial class PosPrint
    {
        #region 用于GDI+打印
        /// <summary>
        /// Static, so the value is shared by every PosPrint instance.
        /// </summary>
        public static bool isCookPrint = false;
        public static string cookPrintItemId = "";
        /// <summary>
        /// 新鲜打印模式
        /// </summary>
        string freshNotPrintPriceAndNum = BufferList.GetSysSettingById("Fresh_NotPrintPriceAndNum").Value;

        /// <summary>
        /// 绘图打印--并保存小票
        /// </summary>
        /// <param name="PosRetail"></param>
        public void pd_SaveImage_Print(Retail PosRetail)
        {
            Graphics myG = null;
            Bitmap sendPicture = null;//用于缩小画布
            Bitmap matched = null;//用于最终缩小画布后 

            #region 参数、画图、初始化

            try
            {
                // Canvas width in pixels; for example a screen reporting 1920 px over 508 mm gives
                // about 3.78 px/mm, so an 80 mm panel becomes about 302 px.
                int width = (int)PosPrint.MillimetersToPixelsWidth(panelWidth);

                // Fixed 3000 px height; anything drawn below it is clipped, and the image is later
                // cropped to the height actually used.
                sendPicture = new Bitmap(width, 3000);
                myG = Graphics.FromImage(sendPicture);
                myG.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                myG.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                myG.Clear(Color.White);

                XmlDocument xml = new XmlDocument();
                // With no resolver, Load does not fetch external DTDs or entities referenced by
                // the layout file.
                xml.XmlResolver = null;
                xml.Load(PrintXmlName);
                // Each "ele" element is one row, read through its font, bold and row attributes
                // and its inner text.
                XmlNodeList xnl = xml.DocumentElement.GetElementsByTagName("ele");
                Brush PenBlack = SystemBrushes.ControlText;
                // Vertical cursor in pixels; every row, picture and blank line adds to it, and
                // SaveTicketPic advances it through ref.
                float height = 0;
                //初始化x坐标
                float x = 5;
                string key = "";
                //保存上部图表
                if (BufferList.PosTemplates != null)
                {
                    // The top template picture goes in before any XML row, so rows start below it.
                    SaveTicketPic(BufferList.PosTemplates, myG, "Top", x, ref height);
                }

                foreach (XmlNode xnf in xnl)
                {
                    string fontSize = ((XmlElement)xnf).GetAttribute("font").ToString();

                    #region 赋值与初始化 
                    // An empty font attribute falls back to 8 points.
                    if (string.IsNullOrEmpty(fontSize)) fontSize = "8";
                    Font font;
                    string bold = ((XmlElement)xnf).GetAttribute("bold");

                    // Bold is used only when the attribute converts to 1.
                    if (!string.IsNullOrEmpty(bold) && BaseUtil.VarToInt(bold) == 1)
                        font = new Font("黑体", BaseUtil.VarToInt(fontSize), FontStyle.Bold);
                    else
                        font = new Font("黑体", BaseUtil.VarToInt(fontSize));

                    // Cleared per row so that the shared line advance after the switch fires only
                    // for rows that set text.
                    key = "";

                    string imgFilePath = string.Empty;
                    string rowFlag = ((XmlElement)xnf).GetAttribute("row").ToString();

                    switch (rowFlag)
                    {
                        case "br":
                            height += font.GetHeight(myG);
                            break;

                        case "half":
                            // Despite the name, this advances by a third of the line height.
                            height += font.GetHeight(myG) / 3;
                            break;

                        case "EvtatixAdvert": //小兰订订广告
                        case "QRCode"://生成二维码
                            // Both image rows read a fixed bitmap file from the application base
                            // directory and are skipped silently when it is missing.
                            if (rowFlag == "EvtatixAdvert")
                            {
                                imgFilePath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "EvtatixAdvert.bmp";
                            }
                            else
                            {
                                imgFilePath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QrCode.bmp";

                            }
                            if (System.IO.File.Exists(imgFilePath))
                            {
                                using (MemoryStream ms = new MemoryStream(System.IO.File.ReadAllBytes(imgFilePath)))
                                {
                                    Bitmap printImage = new Bitmap(imgFilePath);

                                    // Target width for centring: 180 px by default, 290 px when
                                    // the template width contains "80" or "76".
                                    int prientWith = 180;//默认值 
                                    if (BufferList.PosTemplates != null && (BufferList.PosTemplates.TemplateWidth.Contains("80") || BufferList.PosTemplates.TemplateWidth.Contains("76")))
                                    {
                                        prientWith = 290;
                                    }
                                    else if (BufferList.PosTemplates != null && (BufferList.PosTemplates.TemplateWidth.Contains("58") || BufferList.PosTemplates.TemplateWidth.Contains("56")))
                                    {
                                        //此条件有保证后续会调整到55
                                        prientWith = 180;
                                    }

                                    if (prientWith > printImage.Width)
                                    {
                                        // The subtraction is integer division before becoming
                                        // float; a 290 target with a 199 px image gives 91 / 2 =
                                        // 45 px offset.
                                        float differentWidth = (prientWith - printImage.Width) / 2;
                                        myG.DrawImage(printImage, x + differentWidth, height);
                                    }
                                    else
                                    {
                                        myG.DrawImage(printImage, x, height);
                                    }

                                    // Advances by the image's own height, whatever width was
                                    // targeted.
                                    height += printImage.Height;
                                }
                            }
                            break;

                        case "lqdh"://砸蛋打印二维码
                            int printImageWidth = width;
                            // Height comes from the barcode height setting in millimetres; a value
                            // of zero or less falls back to the full canvas width.
                            int printImageHeight = (int)PosPrint.MillimetersToPixelsWidth(GetPrintBarcodeHeight());
                            if (printImageHeight <= 0)
                            {
                                printImageHeight = (int)printImageWidth / 1;
                            }
                            Bitmap newMenu = Resources.LQDH;
                            if (newMenu == null)
                            {
                                break;
                            }
                            else
                            {
                                // Draws a third-size image at the right third of the canvas; with
                                // width 300 it lands at x + 200, 100 by 100 px. The cursor is not
                                // moved, so the next row starts at the same height.
                                myG.DrawImage(newMenu, x + printImageWidth * 2 / 3, height, printImageWidth / 3, printImageHeight / 3);
                                break;
                            }

                        case "barcode"://打印条码
                            key = ((XmlElement)xnf).InnerText;
                            // A blank barcode value skips the row without moving the cursor.
                            if (string.IsNullOrWhiteSpace(key)) { break; }

                            int printBarcodeWith = width;
                            int printBarcodeHeight = (int)PosPrint.MillimetersToPixelsWidth(GetPrintBarcodeHeight());
                            if (printBarcodeHeight <= 0)
                            {
                                // Fallback height is a third of the width, for example 100 px for
                                // a 300 px canvas.
                                printBarcodeHeight = (int)printBarcodeWith / 3;
                            }
                            Image barcodeImage = CreateBarcodeImageByWH(key, printBarcodeWith, printBarcodeHeight);
                            if (barcodeImage == null) { break; }
                            myG.DrawImage(barcodeImage, x, height);
                            // Leaves a 5 px gap under the barcode before the caption.
                            height = height + barcodeImage.Height + 5;
                            // The caption is the barcode text centred in charWidth characters.
                            key = FormatStr(key, "center", charWidth, true);
                            myG.DrawString(key, font, PenBlack, x, height);
                            // Together with the shared advance after the switch, the caption row
                            // moves the cursor by two line heights.
                            height += font.GetHeight(myG);
                            break;

                        case "WXQRCode"://打印绑定二维码
                            try
                            {
                                key = ((XmlElement)xnf).InnerText;
                                if (!string.IsNullOrEmpty(key))
                                {
                                    using (System.IO.MemoryStream memStream = new System.IO.MemoryStream())
                                    {
                                        // Inner text is a base64-encoded image; bad data or an
                                        // unreadable image is caught below and only logged.
                                        byte[] bytIn = Convert.FromBase64String(key);
                                        memStream.Write(bytIn, 0, bytIn.Length);
                                        using (System.Drawing.Bitmap addressPic = new System.Drawing.Bitmap(memStream))
                                        {
                                            System.Drawing.Bitmap bitmap1 = new System.Drawing.Bitmap(addressPic, 200, 200);
                                            // Scaled to 200 by 200 and centred; a 300 px canvas
                                            // gives a 50 px left margin.
                                            int xLeft1 = (width - bitmap1.Width) / 2;
                                            myG.DrawImage(bitmap1, xLeft1, height);

                                            height += 200;
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                FenveLix.LogRecorder.AddExceptionRec("QuDongPrint", "ExecPrint", "", "驱动打印(关注二维码图片错误)", ex);
                            }
                            break;

                        default:
                            // Any other row value is plain text drawn at the left margin.
                            key = ((XmlElement)xnf).InnerText;
                            if(fontSize != "" && key != "")
                            {
                                myG.DrawString(key, font, PenBlack, x, height);
                            }
                            break;
                    }
                    //每行换行一次
                    if (key != "")
                    {
                        // One line advance for every row that left key non-empty, including
                        // barcode and WXQRCode rows.
                        height += font.GetHeight(myG);
                    }
                    #endregion
                }

                //因为切刀问题从xml手动调至整行固定[销小以后要重新设置]
                Font FooterMinfont = new Font("黑体", BaseUtil.VarToInt(8));
                // The dot is drawn in the line slot just above the cursor, so it sits on the last
                // line already used.
                myG.DrawString(".", FooterMinfont, PenBlack, x, height - FooterMinfont.GetHeight());
                //底部图片
                if (BufferList.PosTemplates != null)
                {
                    // The bottom picture is placed after all rows and the dot.
                    SaveTicketPic(BufferList.PosTemplates, myG, "Bottom", x, ref height);
                }

                #endregion

                #region 保存小票

                // Crop height is the cursor minus one 8-point line, rounded up; for a cursor of
                // 850.4 and a line of about 12 px, this gives 839 px.
                Rectangle destRect = new Rectangle(0, 0, width, (int)Math.Ceiling(height - FooterMinfont.GetHeight()));//因为有些底部的小标提醒因为位置问题导致被切低
                matched = new Bitmap(destRect.Width, destRect.Height);
                myG = Graphics.FromImage(matched);
                // Copies the top-left region of the tall canvas into the cropped bitmap.
                myG.DrawImage(sendPicture, 0, 0, destRect, GraphicsUnit.Pixel);

                // Enlarges tenfold; 302 by 839 becomes 3020 by 8390 px.
                matched = new Bitmap(matched, destRect.Width * 10, destRect.Height * 10);
                DateTime time = Convert.ToDateTime(PosRetail.OperDate);
                // One folder per operation day, named "Retail" followed by the date as yyyyMMdd.
                string path = Application.StartupPath + "/print/TicketImage/Retail" + time.ToString("yyyyMMdd");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);

                }
                // The file is named by the retail's UniquenessStr, so saving the same retail again
                // overwrites it.
                matched.Save(path + "/" + PosRetail.UniquenessStr + ".jpg", ImageFormat.Jpeg);

                //打印完成后的上传有数电子小票
                Request_UploadTicket_ReqData request = new FenveLix.Request_UploadTicket_ReqData();
                using (MemoryStream mstream = new MemoryStream())
                {
                    // The JPEG is encoded again into memory, rewound and read back whole to build
                    // the base64 payload.
                    matched.Save(mstream, ImageFormat.Jpeg);
                    byte[] imgBytes = new byte[mstream.Length];
                    mstream.Position = 0;
                    mstream.Read(imgBytes, 0, (int)mstream.Length);
                    request.image = Convert.ToBase64String(imgBytes);
                }
                    request.imageType = "jpg";
                // Shop id comes from the "zt_shopid" system setting.
                request.shopAdminId = BufferList.GetSysSettingById("zt_shopid").Value;//zt_shopid
                request.storeId = PelroTor.User.posBranchId;
                // The order id is the same UniquenessStr used for the file name, linking the saved
                // image to the upload.
                request.thirdOrderId = PosRetail.UniquenessStr;
                //调用APi
                YsApiBusiness YsBiz = new YsApiBusiness();
                // A false result keeps a copy in the fail folder under the same name; an exception
                // from the call goes to the outer catch.
                if (!YsBiz.UploadTicket(request))
                {
                    BravoVo.Share.Log("有数电子小票上传失败", true);
                    //缓存入本地文件
                    string failpath = Application.StartupPath + "/print/TicketImage/fail";
                    if (!Directory.Exists(failpath))
                    {
                        Directory.CreateDirectory(failpath);

                    }
                    matched.Save(failpath + "/" + PosRetail.UniquenessStr + ".jpg", ImageFormat.Jpeg);
                }
                #endregion
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {

                if (myG != null) myG.Dispose();
                if (matched != null) matched.Dispose();
                if (sendPicture != null) sendPicture.Dispose();
            }
        }
        /// <summary>
        /// 保存并打印小票图片
        /// </summary>
        /// <param name="flag">Top:顶部图片，Bottom:底部图片</param>
        private void SaveTicketPic(JalnoVo.POSTemplate template, Graphics g, string flag, float x, ref float y)
        {
            //1.获取所需要的图片
            DataTable dt = new POSTemplateBLL().GetPosTemplatePics(template.Id);
            // With no pictures for the template, it returns without moving the cursor.
            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }
            // Uses the first row whose Position matches flag, "Top" or "Bottom".
            DataRow dr = dt.Select().FirstOrDefault(a => a["Position"].ToString() == flag);
            if (dr == null)
            {
                return;
            }
            float maxWidth;
            // Unparseable sizes fall back to this instance's PicWidth and PicHeight.
            if (!float.TryParse(dr["PicWidth"].ToString(), out maxWidth))
            {
                maxWidth = this.PicWidth;
            }
            float maxHeight;
            if (!float.TryParse(dr["PicHeight"].ToString(), out maxHeight))
            {
                maxHeight = this.PicHeight;
            }
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] bytes = (byte[])dr["FileData"];
                ms.Write(bytes, 0, bytes.Length);
                using (var bitmap = new Bitmap(ms))
                {
                    // Stretched to exactly maxWidth by maxHeight, so the aspect ratio is not kept.
                    Bitmap bitmap2 = new Bitmap(bitmap, (int)maxWidth, (int)maxHeight);
                    // Centred in the panel width; a 302 px panel and a 200 px picture give (302 -
                    // 200) / 2 = 51.
                    int xLeft = (int)((int)MillimetersToPixelsWidth(panelWidth) - maxWidth) / 2;
                    g.DrawImage(bitmap2, xLeft, y);
                }
            }
            // Advances by the requested height, not the source image's height.
            y += maxHeight;
        }
        #endregion

        #region 用于打印设置
        public static double MillimetersToPixelsWidth(double length)
        {
            // A throwaway Panel supplies a window handle for reading the display's device context.
            Panel panelForScreenResolution = new Panel();
            // Get info about current display wich ask for sizes
            Graphics graphics = Graphics.FromHwnd(panelForScreenResolution.Handle);
            IntPtr hdcDesk = graphics.GetHdc();

            // HORZSIZE = screen width in mm
            // HORZRES = screen width in pixels
            int mmXDesk = GetDeviceCaps(hdcDesk, 4);
            // Index 8 is the horizontal resolution in pixels, paired with index 4, the physical
            // width in millimetres.
            int pixelXDesk = GetDeviceCaps(hdcDesk, 8);

            graphics.ReleaseHdc(hdcDesk);
            graphics.Dispose();
            panelForScreenResolution.Dispose();

            // Pixels per millimetre times length; 1920 / 508 * 80 gives about 302.4.
            return (double)pixelXDesk / (double)mmXDesk * (double)length;
        }
        #endregion
    }

    /// <summary>
    /// Holds one receipt row's id, font, text and bold flag as public fields.
    /// </summary>
    public class RetailPrintInfo
    {
        public string RowId;

        public string RowFont;

        public string RowStr;

        public bool RowBold;
    }
}
