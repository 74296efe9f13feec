/*
 * Sends receipts and kitchen slips to thermal printers as raw bytes over a port opened with Win32
 * CreateFile. ExecPrint lists the main port and, when configured, a kitchen port. For each one it
 * opens ZebraGesigner, walks the ticket XML's ele elements by their row attribute, writes text,
 * bitmaps and template pictures, cuts if enabled, and closes in finally. ExecCookPrint does the
 * same for one item's slip on the kitchen port only. ZebraGesigner holds the one port handle, so
 * Open must come before any write.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using PriroVex;
using DorraVik;
using BravoVo.App_Code;


namespace VELTELIX.print
{
    //指令打印大部分热敏打印机，支持的有斑马打印机。针式和立式不支持指令打印
    public class ZhiLingPrint : PosPrint
    {
        /// <summary>
        /// Same early exit as the other printers: skip only when POS printing is off and IsPrint is
        /// true.
        /// </summary>
        public override void ExecPrint(bool IsPrint = true, bool isasynch = false)
        {
            try
            {
                if (!BravoVo.App_Code.BufferList.isPosPrint)
                {
                    //isPosPrint为false 且打印面板打印
                    
                    if (IsPrint )
                    {
                        return;
                    }
                }
                
                // One ZebraGesigner is reused for both ports; finally closes it on each pass, so
                // each port is opened afresh.
                ZebraGesigner Zg = new ZebraGesigner();
                //是否打印条码
                string IsBarcode = BravoVo.App_Code.BufferList.GetSysSettingById("System_Print_IsBarcode").Value;
                // Port names come from settings and are passed unchanged to CreateFile, so they
                // must be names it can open.
                string PortName = BravoVo.App_Code.BufferList.GetSysSettingById("Retail_CmdPrint_Port").Value;
                string PortName2 = BravoVo.App_Code.BufferList.GetSysSettingById("Retail_CmdPrint_Port2").Value;

                // The main printer is always first, so the kitchen entry, when present, is handled
                // second.
                var printlist = new List<KeyValuePair<string, string>>();
                printlist.Add(new KeyValuePair<string, string>("Print", PortName));
                // "无" in the setting counts as no kitchen printer, just like an empty value.
                if (!string.IsNullOrEmpty(PortName2) && PortName2 != "无")
                {
                    printlist.Add(new KeyValuePair<string, string>("CookPrint", PortName2));
                }
                foreach (KeyValuePair<string, string> printer in printlist)
                {
                    // Each printer has its own try, so a failure on one port is logged and
                    // reported without skipping the next port.
                    try
                    {
                        
                        //根据设置确认后厨是否打印
                        if (printer.Key == "CookPrint"&& !isCookPrint)
                        {
                            // This return leaves ExecPrint altogether. Because the kitchen entry
                            // is last in the list, the main receipt has already been printed by
                            // then.
                            return;
                        }
                       
                        bool isOpen = Zg.Open(printer.Value);
                        System.Threading.Thread.Sleep(200);
                        if (!isOpen)
                        {
                            // The exception goes to the per-printer catch, where it is logged with
                            // the port, and finally still runs.
                            throw new Exception("端口打不开，打印失败！");
                        }

                        XmlDocument xmlDoc = new XmlDocument();
                        // The main receipt and the kitchen slip are read from separate XML files.
                        if (printer.Key == "Print")
                        {
                            xmlDoc.Load(PrintXmlName);
                        }
                        else
                        {
                            xmlDoc.Load(PrintXmlNameCook);
                        }
                      
                        XmlElement root = xmlDoc.DocumentElement;
                        XmlNodeList personNodes = root.GetElementsByTagName("ele");
                        //打小票图片
                        if (printer.Key == "Print" && BravoVo.App_Code.BufferList.PosTemplates != null)
                        {
                            // Template pictures go on the main receipt only, when a template is
                            // loaded: "Top" before the lines and "Bottom" after them.
                            this.PrintTicketPic(BravoVo.App_Code.BufferList.PosTemplates, Zg, "Top");
                        }

                        foreach (XmlNode item in personNodes)
                        {
                            string text = "";
                            // Each element's row attribute chooses how it prints; a missing
                            // attribute gives "" and falls to the default text case.
                            string row = ((XmlElement)item).GetAttribute("row").ToString();
                            string picPath = String.Empty;
                            switch (row)
                            {
                                case "bt":
                                    text = ((XmlElement)item).InnerText;
                                    Zg.Write("");//引导符
                                    Zg.Write(text);
                                    Zg.Write("\x1c" + "!" + "\x02");//下E。
                                    Zg.Write("\x1b" + "!" + "\x02");//表示选择十二点阵
                                    Zg.Write("\n\r");
                                    break;
                                case "br":
                                    // A br element writes a space and then a line break, so the
                                    // blank line still advances the paper.
                                    Zg.Write(" ");
                                    Zg.Write("\n\r");
                                    break;
                                case "EvtatixAdvert":
                                case "QRCode":
                                    // Both image rows print a prebuilt bitmap from the application
                                    // folder; if the file is missing, nothing prints.
                                    if (row == "EvtatixAdvert")
                                    {
                                        picPath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "EvtatixAdvert.bmp";
                                    }
                                    else
                                    {
                                        picPath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QrCode.bmp";
                                    }
                                    if (File.Exists(picPath))
                                    {
                                        // Decoding from bytes already read into a MemoryStream
                                        // means the Bitmap does not keep the file on disk open.
                                        using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(picPath)))
                                        {
                                            Bitmap barimg = new Bitmap(ms);
                                            Zg.WriteBitmap(barimg);
                                        }
                                    }
                                    break;
                                case "barcode":
                                    text = ((XmlElement)item).InnerText;
                                    // An empty barcode value prints nothing, not even the line
                                    // break.
                                    if (string.IsNullOrWhiteSpace(text)) break;
                                    Zg.Write("\n\r");
                                    Image barcode = PosPrint.CreateBarcodeImage(text, false);
                                    if (barcode != null)
                                    {
                                        Bitmap map = new Bitmap(barcode);
                                        Zg.WriteBitmap(map);
                                    }
                                    // The barcode value is also printed as text under the image,
                                    // centered to charWidth.
                                    text = FormatStr(text, "center", charWidth,true);
                                    Zg.Write(text);
                                    break;
                                case "WXQRCode":
                                    // A bad image in this element is logged here and does not stop
                                    // the rest of the receipt.
                                    try
                                    {
                                        text = ((XmlElement)item).InnerText;
                                        if (!string.IsNullOrEmpty(text))
                                        {
                                            using (var ms = new System.IO.MemoryStream())
                                            {
                                                // InnerText holds Base64 image data. The decoded
                                                // picture is scaled to 400x400 before printing.
                                                var buffer = Convert.FromBase64String(text);
                                                ms.Write(buffer, 0, buffer.Length);
                                                using (Bitmap pic = new Bitmap(ms))
                                                {
                                                    Bitmap map = new Bitmap(pic, 400, 400);
                                                    Zg.WriteBitmap(map);
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception ce)
                                    {
                                        LogRecorder.AddExceptionRec("ZhiLingPrint", "ExecPrint", "", "驱动打印(关注二维码图片错误)", ce, "");
                                    }
                                    break;
                                default:
                                    text = ((XmlElement)item).InnerText;
                                    Zg.Write(text);
                                    Zg.Write("\n\r");
                                    break;
                            }
                        }

                        //打小票图片
                        if (printer.Key == "Print" && BravoVo.App_Code.BufferList.PosTemplates != null)
                        {
                            this.PrintTicketPic(BravoVo.App_Code.BufferList.PosTemplates, Zg, "Bottom");
                        }

                        // The paper is cut only when Print_Cut is "1", once after each printer's
                        // output.
                        if (BravoVo.App_Code.BufferList.GetSysSettingById("Print_Cut").Value == "1")
                        {
                            Zg.CutPaper();
                        }
                    }
                    catch (Exception ce)
                    {
                        LogRecorder.AddExceptionRec("ZhiLingPrint", "ExecPrint", "", "指令打印错误(" + printer.ToString() + ")", ce, "");
                        if (!isasynch)
                        {
                            BravoVo.MessageHelper.ShowInfo("指令打印错误(" + printer.ToString() + ")" + ce.Message);
                        }
                    }
                    finally
                    {
                        // Close runs on success, failure or return, and leaves the handle at -1
                        // for the next printer.
                        Zg.Close();
                    }
                }
            }
            catch (Exception ce)
            {
                // Catches failures outside the per-printer loop, such as reading settings or
                // building the list.
                LogRecorder.AddExceptionRec("QuDongPrint", "ExecPrint", "", "指令打印错误", ce, "");
                if (!isasynch)
                {
                    BravoVo.MessageHelper.ShowInfo("指令打印错误" + ce.Message);
                }
            }
        }

        /// <summary>
        /// 打印小票前后的图片
        /// </summary>
        private void PrintTicketPic(JalnoVo.POSTemplate template, ZebraGesigner zg, string flag)
        {
            // Prints the first stored picture whose Position equals flag ("Top" or "Bottom"); no
            // rows or no match prints nothing. PicWidth and PicHeight fill in when the stored size
            // does not parse. The float size is truncated by the int cast, so 380.7 becomes 380.
            var dt = new DorraVik.POSTemplateBLL().GetPosTemplatePics(template.Id);
            if (dt == null || dt.Rows.Count == 0) return;
            var row = dt.Select().FirstOrDefault(a => { return a["Position"].ToString() == flag; });
            if (row == null) return;
            //图片宽
            float width;
            if (!float.TryParse(row["PicWidth"].ToString(), out width))
            {
                width = PicWidth;
            }
            //图片高
            float height;
            if (!float.TryParse(row["PicHeight"].ToString(), out height))
            {
                height = PicHeight;
            }
            using (var ms = new System.IO.MemoryStream())
            {
                // FileData holds encoded image bytes, which are decoded through a MemoryStream and
                // resized to width by height.
                var buffer = (byte[])row["FileData"];
                ms.Write(buffer, 0, buffer.Length);
                using (Bitmap pic = new Bitmap(ms))
                {
                    Bitmap map = new Bitmap(pic, (int)width, (int)height);
                    zg.WriteBitmap(map);
                }
            }

        }

        /// <summary>
        /// Prints one item's kitchen slip, keyed by itemId and barcode, on the kitchen port only.
        /// Unlike ExecPrint, it exits whenever POS printing is disabled. It also prints nothing
        /// when no kitchen port is set or kitchen printing is off.
        /// </summary>
        public override void ExecCookPrint(string itemId, string barcode, DataTable dt = null, bool isasynch = false)
        {
            try
            {
                // The id is stored before the enable check, so it is set even when nothing prints.
                cookPrintItemId = itemId + "#" + barcode;
                if (!BravoVo.App_Code.BufferList.isPosPrint)
                { return; }

                ZebraGesigner Zg = new ZebraGesigner();
                //是否打印条码
                string IsBarcode = BravoVo.App_Code.BufferList.GetSysSettingById("System_Print_IsBarcode").Value;
                string PortName = BravoVo.App_Code.BufferList.GetSysSettingById("Retail_CmdPrint_Port").Value;
                string PortName2 = BravoVo.App_Code.BufferList.GetSysSettingById("Retail_CmdPrint_Port2").Value;

                var printlist = new List<KeyValuePair<string, string>>();
                printlist.Add(new KeyValuePair<string, string>("Print", PortName));
                if (!string.IsNullOrEmpty(PortName2) && PortName2 != "无")
                {
                    printlist.Add(new KeyValuePair<string, string>("CookPrint", PortName2));
                }
                foreach (KeyValuePair<string, string> printer in printlist)
                {
                    // An item's kitchen slip goes to the kitchen port only.
                    if (printer.Key != "CookPrint") continue;
                    try
                    {
                        //根据设置确认后厨是否打印
                        if (printer.Key == "CookPrint" && !isCookPrint)
                        {
                            // Same early return as in ExecPrint; it ends the whole method, and
                            // only the kitchen entry can reach it.
                            return;
                        }

                        bool isOpen = Zg.Open(printer.Value);
                        System.Threading.Thread.Sleep(200);
                        if (!isOpen)
                        {
                            throw new Exception("端口打不开，打印失败！");
                        }

                        XmlDocument xmlDoc = new XmlDocument();
                        if (printer.Key == "CookPrint")
                        {
                            // Each item has its own XML file, named by inserting the key. For
                            // example, itemId "12" and barcode "690" turn CookPrintXml.xml into
                            // CookPrintXml(12#690).xml. If PrintXmlNameCook lacks that file name,
                            // Replace leaves the path as it is.
                            string xmlPath = PrintXmlNameCook.Replace("CookPrintXml.xml", "CookPrintXml(" + cookPrintItemId + ").xml");
                            xmlDoc.Load(xmlPath);
                        }
                       
                        XmlElement root = xmlDoc.DocumentElement;
                        XmlNodeList personNodes = root.GetElementsByTagName("ele");

                        foreach (XmlNode item in personNodes)
                        {
                            string text = "";
                            string row = ((XmlElement)item).GetAttribute("row").ToString();

                            switch (row)
                            {
                                case "br":
                                    Zg.Write(" "); Zg.Write("\n\r"); break;
                                // This switch has no bt, EvtatixAdvert or WXQRCode case, so those
                                // rows fall to default and print their text.
                                case "QRCode":
                                    string picPath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QrCode.bmp";
                                    if (!File.Exists(picPath)) break;
                                    Bitmap barimg = new Bitmap(picPath);
                                    Zg.WriteBitmap(barimg);
                                    break;
                                case "barcode":
                                    text = ((XmlElement)item).InnerText;
                                    if (string.IsNullOrWhiteSpace(text)) break;
                                    Zg.Write("\n\r");
                                    Image barcodeImg = PosPrint.CreateBarcodeImage(text, false);
                                    if (barcodeImg != null)
                                    {
                                        Bitmap map = new Bitmap(barcodeImg);
                                        Zg.WriteBitmap(map);
                                    }
                                    text = FormatStr(text, "center", charWidth, true);
                                    Zg.Write(text);
                                    break;
                                default:
                                    text = ((XmlElement)item).InnerText;
                                    Zg.Write(text);
                                    Zg.Write("\n\r");
                                    break;
                            }
                        }

                        if (BravoVo.App_Code.BufferList.GetSysSettingById("Print_Cut").Value == "1")
                        {
                            Zg.CutPaper();
                        }
                    }
                    catch (Exception ce)
                    {
                        // Per-printer catch: the failure is logged and, for synchronous prints,
                        // shown with the port name.
                        LogRecorder.AddExceptionRec("QuDongPrint", "ExecPrint", "", "指令打印错误(" + printer.ToString() + ")", ce, "");
                        if (!isasynch)
                        {
                            BravoVo.MessageHelper.ShowInfo("指令打印错误(" + printer.ToString() + ")" + ce.Message);
                        }
                    }
                    finally
                    {
                        Zg.Close();
                    }
                }

            }
            catch (Exception ce)
            {
                LogRecorder.AddExceptionRec("QuDongPrint", "ExecPrint", "", "指令打印错误", ce, "");
                if (!isasynch)
                {
                    BravoVo.MessageHelper.ShowInfo("指令打印错误" + ce.Message);
                }
            }

        }

    }

    //打印机说明书，按规定顺序发下指令即可 
    public  class ZebraGesigner
    {
        /// <summary>
        /// Port handle stored as an int and set to -1 by Close. Write, WriteBytes and CutPaper
        /// throw while it is -1, and WriteBitmap returns false.
        /// </summary>
        private int iHandle;

        [DllImport("kernel32.dll")]
        private static extern int CreateFile(string lpFileName, uint dwDesiredAccess, int dwShareMode, int lpSecurityAttributes, int dwCreationDisposition, int dwFlagsAndAttributes, int hTemplateFile);
        /// <summary>
        /// The count of bytes written comes back through lpNumberOfBytesWriten, which none of the
        /// callers here read.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern bool WriteFile(int hFile, byte[] lpBuffer, int nNumberOfBytesToWriter, out int lpNumberOfBytesWriten, out OVERLAPPED lpOverLapped);
        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(int hObject);

        //斑马打印机才需要
        [DllImport("fnthex32.dll", CharSet = CharSet.Ansi)]
        public static extern int GETFONTHEX(string barcodeText, string fontName, int orient, int height, int width, int isBold, int isItalic, StringBuilder returnBarcodeCMD);

        /// <summary>
        /// Mirrors the Win32 OVERLAPPED fields as ints; callers pass it only as an out argument and
        /// never read it.
        /// </summary>
        private struct OVERLAPPED
        {
            int Internal;
            int InternalHigh;
            int Offset;
            int OffSetHigh;
            int hEvent;
        }
        /// <summary>
        /// 调用动态库打开端口
        /// </summary>
        /// <param name="port"></param>
        /// <returns>true 端口打开成功 false 端口打开失败</returns>
        public bool Open(string port)
        {
            // CreateFile returns -1 when the port cannot be opened, which is what the check below
            // tests.
            iHandle = CreateFile(port, 0x40000000, 0, 0, 3, 0, 0);
            if (iHandle != -1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 写入文本
        /// </summary>
        /// <param name="MyString">要写入的内容</param>
        /// <returns>true 写入成功 false 写入失败</returns>
        public bool Write(string MyString)
        {
            if (iHandle != -1)
            {
                int m_n;
                OVERLAPPED MyStruct;
                // Encoding.Default converts text using the system default code page, so non-ASCII
                // text is sent in that encoding.
                byte[] MyBuf = System.Text.Encoding.Default.GetBytes(MyString);
                return WriteFile(iHandle, MyBuf, MyBuf.Length, out m_n, out MyStruct);
            }
            else
            {
                throw new Exception("端口未打开~！");
            }
        }

        /// <summary>
        /// 传入字节流
        /// </summary>
        /// <param name="sendByte">字节数组</param>
        /// <returns></returns>
        public bool WriteBytes(byte[] sendByte)
        {
            if (iHandle != -1)
            {
                int m_n;
                OVERLAPPED MyStruct;
                // Returns WriteFile's result, so false means the write failed while the port was
                // open.
                return WriteFile(iHandle, sendByte, sendByte.Length, out m_n, out MyStruct);
            }
            else
            {
                throw new Exception("打印机端口未打开");
            }
        }

        // ESC * m nL nH
        //nL nH 先找出图片宽度之后来个判断进行高低位运算
        /// <summary>
        /// 返回图片调用打印机
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public bool WriteBitmap(Bitmap bmp)
        {
            // Prints bmp in horizontal bands 24 dots tall, with each column of a band packed into
            // three bytes. The three-byte command written first and the two-byte command written
            // last enclose the band output. Results of the individual writes are not checked, and
            // false is returned only when the port is not open.
            if (iHandle != -1)
            {
                byte[] sendByte;
                sendByte = new byte[] { 0x1b, 51, 0 };
                WriteBytes(sendByte);
                sendByte[0] = 00;
                sendByte[1] = 0x00;
                sendByte[2] = 0x00;
                Color pixelColor;

                // The header follows ESC * m nL nH from the comment above. A width of 300 gives nL
                // = 300 % 256 = 44 and nH = 300 / 256 = 1.
                byte[] headByte = new byte[] { 27, 42, 0, 0, 0 };
                //模式
                headByte[2] = 33;
                //宽度低位
                headByte[3] = (byte)(bmp.Width % 256);
                //宽度高位
                headByte[4] = (byte)(bmp.Width / 256);
                // The band count is Height / 24 + 1, so a height of 50 gives three bands covering
                // rows 0-23, 24-47 and 48-49.
                for (int ir_H = 0; ir_H < bmp.Height / 24 + 1; ir_H++)
                {
                    //n1,n2宽度
                    WriteBytes(headByte);
                    for (int ir_W = 0; ir_W < bmp.Width; ir_W++)
                    {
                        for (int ir_dt = 0; ir_dt < 24; ir_dt++)
                        {
                            // Dots below the image in the last band stay blank.
                            if (ir_H * 24 + ir_dt < bmp.Height)
                            {
                                pixelColor = bmp.GetPixel(ir_W, ir_H * 24 + ir_dt);
                                // Only a red component of exactly 0 counts as a black dot; every
                                // other color prints as white.
                                if (pixelColor.R == 0)
                                {
                                    // Dot ir_dt goes to byte ir_dt / 8, highest bit first: dot 0
                                    // sets 0x80 in byte 0, and dot 9 sets 0x40 in byte 1. Each bit
                                    // is added at most once per column, so += works as a bit set.
                                    sendByte[ir_dt / 8] += (byte)(0x80 >> (ir_dt % 8));
                                }
                            }
                        }
                        WriteBytes(sendByte);
                        // The column bytes are cleared so the next column starts blank.
                        sendByte[0] = 00;
                        sendByte[1] = 0x00;
                        sendByte[2] = 0x00;
                    }
                    byte[] lineFeed = new byte[] { 10 };
                    // A line feed after each band moves the paper on to the next band.
                    WriteBytes(lineFeed);
                }
                WriteBytes(new byte[] { 0x1b, 50 });
                return true;
            }

            return false;
        }



        /// <summary>
        /// 使用打印机切纸
        /// </summary>
        /// <returns>如果操作成功返回true 反之是false</returns>
        public bool CutPaper()
        {
            // Throws when the port is not open, like Write.
            if (iHandle != -1)
            {
                int m_n;
                OVERLAPPED MyStruct;
                byte[] MyBuf = new byte[] { 0x1d, 0x56, 66, 0x01 };  //可以根据自己的打印机更改命令
                return WriteFile(iHandle, MyBuf, MyBuf.Length, out m_n, out MyStruct);
            }
            else
            {
                throw new Exception("端口未打开~！");
            }
        }

        /// <summary>
        /// 关闭端口
        /// </summary>
        /// <returns>true 关闭成功 false 关闭失败</returns>
        public bool Close()
        {
            bool closed = CloseHandle(iHandle);
            // The handle is reset even when CloseHandle fails, so later writes fail until Open is
            // called again.
            iHandle = -1;
            return closed;
        }
    }
}
