/*
 * Converts between GDI+ images and byte arrays and builds JPEG thumbnails. The byte-to-image paths
 * differ in stream lifetime: byteArrayToImage leaves its MemoryStream open for the returned image,
 * while BytesToBitmap copies into a second Bitmap so its stream can be closed. MakeThumNail
 * decodes the source bytes, picks a target size and source rectangle by ImageTrimMode, draws onto
 * a new bitmap with high-quality settings, and encodes the result as JPEG. GetZoomImageScale
 * compares aspect ratios.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Quanerel.Core {
    public class ImageUtil {
        /// <summary>
        /// 将图片对象按指定的类型转为字节流
        /// </summary>
        /// <param name="Image">图片对象</param>
        /// <param name="imageFormat">类型</param>
        /// <returns></returns>
        public static byte[] ImageToBytes(Image Image, ImageFormat imageFormat) {
            // A null image gives null rather than an empty array.
            if (Image == null) { return null; }
            byte[] data = null;
            using (MemoryStream oMemoryStream = new MemoryStream()) {
                using (Bitmap bitmap = new Bitmap(Image)) {
                    //　建立副本
                    bitmap.Save(oMemoryStream, imageFormat);
                    //　改进的 Image.Save() 详情请见：http://support.microsoft.com/default.aspx?scid=kb%3Ben-us%3B814675)
                    oMemoryStream.Position = 0;
                    data = new byte[oMemoryStream.Length];
                    oMemoryStream.Read(data, 0, Convert.ToInt32(oMemoryStream.Length));
                    oMemoryStream.Flush();
                }
            }
            return data;
        }

        /// <summary>
        /// 将字节流转为图片对象
        /// </summary>
        /// <param name="byteArrayIn"></param>
        /// <returns></returns>
        public static System.Drawing.Image byteArrayToImage(byte[] byteArrayIn) {
            if (byteArrayIn == null) { return null; }
            System.IO.MemoryStream ms = new System.IO.MemoryStream(byteArrayIn);
            // GDI+ needs the stream to stay open for the image's lifetime, so this stream is
            // left open.
            Image returnImage = System.Drawing.Image.FromStream(ms);
            ms.Flush();
            return returnImage;
        }

        /// <summary>
        /// Byte[]转换成位图：
        /// </summary>
        /// <param name="Bytes"></param>
        /// <returns></returns>
        public static Bitmap BytesToBitmap(byte[] Bytes) {
            MemoryStream memoryStream = null;
            try {
                memoryStream = new MemoryStream(Bytes);
                // The inner Bitmap depends on the stream, so it is copied into a second Bitmap,
                // which holds its own pixel data and stays valid after the stream is closed in
                // finally.
                return new Bitmap(new Bitmap(memoryStream));
            }
            catch (ArgumentNullException ex) {
                throw ex;
            }
            catch (ArgumentException ex) {
                throw ex;
            }
            finally {
                if (memoryStream != null) {
                    memoryStream.Close();
                }
            }
        }

        /// <summary>
        /// 位图转换成byte[]：
        /// </summary>
        /// <param name="Bitmap"></param>
        /// <returns></returns>
        public static byte[] BitmapToBytes(Bitmap Bitmap) {
            MemoryStream stream = null;
            try {
                stream = new MemoryStream();
                // The output is always BMP, whatever format the bitmap was loaded from.
                Bitmap.Save(stream, ImageFormat.Bmp);
                byte[] Bytes = new byte[stream.Length];
                Bytes = stream.ToArray();
                return Bytes;
            }
            catch (ArgumentNullException ex) {
                throw ex;
            }
            finally {
                if (stream != null) {
                    stream.Close();
                }
            }
        }

        /// <summary> 
        /// 生成缩略图 
        /// </summary> 
        /// <param name="srcImgContent">原始图片</param>
        /// <param name="width">缩略图的宽度</param>
        /// <param name="height">缩略图的高度</param>
        /// <param name="model">缩放模式</param>  
        /// <returns>生成缩略图数据流</returns> 
        public static byte[] MakeThumNail(byte[] srcImgContent, int width, int height, ImageTrimMode model) {
            // A null source gives an empty array, not null.
            if (srcImgContent == null) { return new byte[0]; }

            System.Drawing.Image originalImage = System.Drawing.Image.FromStream(new System.IO.MemoryStream(srcImgContent));

            int towidth = width;
            int toheight = height;
            int xoffset = 0;
            int yoffset = 0;
            int srcTrimWidth = originalImage.Width;
            int srcTrimHeight = originalImage.Height;
            switch (model) {
                // HeightStandard keeps the height and scales the width to the source aspect, with
                // integer division truncating: 800x600 at height 300 gives width 400.
                case ImageTrimMode.HeightStandard:
                    towidth = originalImage.Width * height / originalImage.Height;
                    break;
                // WidthStandard keeps the width and scales the height the same way.
                case ImageTrimMode.WidthStandard:
                    toheight = originalImage.Height * width / originalImage.Width;
                    break;
                case ImageTrimMode.CutMode:
                    // CutMode crops the source around its center to the target aspect before
                    // scaling: 800x600 into 200x200 is wider (1.33 > 1), so a 600x600 region
                    // starting at x = 100 is drawn.
                    if ((double)originalImage.Width / (double)originalImage.Height > (double)towidth / (double)toheight) {
                        srcTrimHeight = originalImage.Height;
                        srcTrimWidth = originalImage.Height * towidth / toheight;
                        yoffset = 0;
                        xoffset = (originalImage.Width - srcTrimWidth) / 2;
                    }
                    else {
                        // A taller source keeps its full width and loses rows evenly from top and
                        // bottom.
                        srcTrimWidth = originalImage.Width;
                        srcTrimHeight = srcTrimWidth * height / towidth;
                        xoffset = 0;
                        yoffset = (originalImage.Height - srcTrimHeight) / 2;
                    }
                    break;
                // Any other mode stretches the whole source to width x height, ignoring its
                // aspect.
                default:
                    break;
            }

            //新建一个bmp图片 

            System.Drawing.Image bitmap = new System.Drawing.Bitmap(towidth, toheight);

            //新建一个画板 

            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);

            //设置高质量插值法 

            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;

            //设置高质量,低速度呈现平滑程度 

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            //clear，设置透明背景色 

            g.Clear(Color.Transparent);

            //指定位置并按指定大小绘制原图片的指定部分 

            g.DrawImage(originalImage, new Rectangle(0, 0, towidth, toheight),
                new Rectangle(xoffset, yoffset, srcTrimWidth, srcTrimHeight),
                GraphicsUnit.Pixel);
            try {
                MemoryStream ms = new MemoryStream();
                // The result is encoded as JPEG; the finally block disposes the source image, the
                // bitmap and the Graphics whether or not saving succeeds.
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                return ms.ToArray();
            }
            catch (System.Exception e) {
                throw e;
            }
            finally {
                originalImage.Dispose();
                bitmap.Dispose();
                g.Dispose();
            }
        }

        /// <summary>
        /// 计算缩放比例
        /// </summary>
        /// <param name="originalImage"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static double GetZoomImageScale(System.Drawing.Image originalImage, int width, int height) {
            //保持比例计算,取较大的比例
            double oldScale = (double)originalImage.Width / (double)originalImage.Height;
            double newScale = (double)width / (double)height;

            double scale;

            // Returns the larger of the source and target width-to-height ratios: an 800x600 image
            // (1.33) with a 100x50 box (2) gives 2.
            scale = oldScale;

            if (oldScale < newScale) {
                scale = newScale;
            }
            return scale;
        }
    }
}
