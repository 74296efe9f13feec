/*
 * Produces image files and bitmaps for printing. CreateImageFromBytes decodes a base64 image,
 * stretches it to a width and height multiplied by a factor, and saves it beside the application.
 * CreateImageByBarcode draws a Code 128 barcode with BarcodeLib and saves it, named after the
 * code, in a "barcode" folder under the application base. CreateQRCodeImage returns an in-memory
 * QR bitmap from ZXing. The two file-writing methods catch every exception and return an empty
 * string instead of a path, so callers must check for that.
 */
using System;

namespace CalculateWeightScale
{
    public class ScaleTool
    {
        /// <summary>
        /// The defaults are 200 by 40 pixels, BMP files and 24-bit RGB. Multiple stays 0, and
        /// CreateImageFromBytes uses its own multiple argument instead of this property.
        /// </summary>
        public ScaleTool()
        {
            PicHeight = 40;
            PicWidth = 200;
            PicFormat = System.Drawing.Imaging.ImageFormat.Bmp;
            PicPixelFormat = System.Drawing.Imaging.PixelFormat.Format24bppRgb;
        }

        /// <summary>
        /// 高密度采用图片高度
        /// </summary>
        public int PicHeight { get; set; }
        /// <summary>
        /// 高密打印图片宽度
        /// </summary>
        public int PicWidth { get; set; }
        /// <summary>
        /// 倍数，高密图片会因为密度提升而缩小，可以用这个参数来调节大小
        /// </summary>
        public int Multiple { get; set; }
        /// <summary>
        /// 高密打印图片格式
        /// </summary>
        public System.Drawing.Imaging.ImageFormat PicFormat { get; set; }

        public System.Drawing.Imaging.PixelFormat PicPixelFormat { get; set; }

        protected string ApplicationBase
        {
            get 
            {
                // All output file paths are built from this directory.
                return AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            }
        }

        /// <summary>
        /// Formats that are not listed here, such as Tiff, fall back to the ".jpeg" extension.
        /// </summary>
        protected string GetPicFormat()
        {
            if (PicFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
            {
                return ".jpeg";
            }
            else if (PicFormat.Equals(System.Drawing.Imaging.ImageFormat.Png))
            {
                return ".png";
            }
            else if (PicFormat.Equals(System.Drawing.Imaging.ImageFormat.Bmp))
            {
                return ".bmp";
            }
            else if (PicFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif))
            {
                return ".gif";
            }
            else if (PicFormat.Equals(System.Drawing.Imaging.ImageFormat.Icon))
            {
                return ".icon";
            }
            return ".jpeg";
        }

        public string GetBarcodePath()
        {
            // The trailing separator lets a file name be appended directly. The folder is not
            // created here, so if it is missing the save fails and the caller returns "".
            return System.IO.Path.Combine(ApplicationBase, "barcode") + System.IO.Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// 创建高密图片
        /// </summary>
        /// <param name="fileName">生成目标图片名称</param>
        /// <param name="data">base64格式</param>
        /// <param name="width">采用图片宽度</param>
        /// <param name="height">采用图片高度</param>
        /// <param name="multiple">图片放大倍数</param>
        /// <returns>生成图片的完整路径</returns>
        public string CreateImageFromBytes(string fileName,string data,string width,string height,int multiple=1)
        {
            try
            {
                int w = PicWidth;
                int h = PicHeight;
                // A failed parse sets w to 0, so the default is restored. A width of "abc" gives
                // 200, and "300" with multiple 2 gives 600.
                if (!int.TryParse(width, out w))
                {
                    w = PicWidth;
                }
                if (!int.TryParse(height, out h))
                {
                    h = PicHeight;
                }
                w = w * multiple;
                h = h * multiple;
                byte[] bitmapData = Convert.FromBase64String(data);
                string picfile = System.IO.Path.Combine(ApplicationBase, fileName + GetPicFormat());
                // The source stream must stay open as long as the image created from it is in use,
                // which the nested using blocks ensure.
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream()) 
                {
                    stream.Write(bitmapData, 0, bitmapData.Length);
                    using (System.Drawing.Image img = System.Drawing.Image.FromStream(stream)) // 根据提供的数据流生成一个Image对象
                    {
                        // A width or height of 0 or less makes this constructor throw, and the
                        // method then returns "".
                        using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(w, h, this.PicPixelFormat))
                        {
                            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
                            {
                                // The source is stretched to fill w by h without keeping its
                                // aspect ratio.
                                g.DrawImage(img, new System.Drawing.Rectangle(0, 0, w, h));
                                // The data is written in BMP encoding whatever PicFormat is;
                                // PicFormat only chooses the file extension for this method.
                                bitmap.Save(picfile, System.Drawing.Imaging.ImageFormat.Bmp);
                            }
                        }
                    }
                }
                return picfile;

            }
            catch (Exception)
            {
                return "";

            }

        }

        public string CreateImageByBarcode(string code, int width, int height, bool showText = true)
        {
            try
            {
                // The code text becomes the file name, so characters that are not allowed in a
                // path make the save fail and the method returns "".
                string picfile = GetBarcodePath() + code + GetPicFormat(); // 用作生成条形码的文件名称
                using (System.Drawing.Image img = CreateBarcodeImage(code, width, height, showText))
                {
                    img.Save(picfile, this.PicFormat); // 保存图片文件
                }
                return picfile;
            }
            catch (Exception)
            {
                return "";

            }

        }

        /// <summary>
        /// The barcode is drawn black on white with the label centred underneath when showText is
        /// true. The caller owns the returned image and must dispose it.
        /// </summary>
        public System.Drawing.Image CreateBarcodeImage(string code, int width, int height, bool showText = true)
        {
            BarcodeLib.Barcode barcodeUnit = new BarcodeLib.Barcode();
            barcodeUnit.IncludeLabel = showText;
            barcodeUnit.RotateFlipType = System.Drawing.RotateFlipType.RotateNoneFlipNone; // 旋转类型
            barcodeUnit.LabelPosition = BarcodeLib.LabelPositions.BOTTOMCENTER; // 文字位置

            return barcodeUnit.Encode(BarcodeLib.TYPE.CODE128, code, System.Drawing.Color.Black, System.Drawing.Color.White, width, height);
        }

        /// <summary>
        /// 创建二维码
        /// </summary>
        /// <param name="code"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public System.Drawing.Bitmap CreateQRCodeImage(string code, int width, int height)
        {
            // ECI is disabled and the text is encoded as UTF-8. The caller must dispose the
            // returned bitmap.
            ZXing.QrCode.QrCodeEncodingOptions options = new ZXing.QrCode.QrCodeEncodingOptions
            {
                DisableECI = true,
                CharacterSet = "UTF-8",
                Width = width,
                Height = height
            };
            ZXing.BarcodeWriter writer = new ZXing.BarcodeWriter();
            writer.Format = ZXing.BarcodeFormat.QR_CODE;
            writer.Options = options;
            var map = writer.Write(code);


            return map;
        }



    }


}
