/*
 * Converts between Image or Bitmap objects and byte arrays, and makes resized or cropped JPEG
 * thumbnails. Every method reads from or writes to a MemoryStream.
 */
using System;
using System.Linq;
using System.Drawing.Imaging;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
namespace ZalvoRa.Core
{
    /// <summary>
    /// 图像处理
    /// </summary>
    public class ImageUtil
    {
        /// <summary>
        /// Convert Image to byte[]
        /// </summary>
        /// <param name="image"></param>
        /// <param name="imageFormat"></param>
        /// <returns></returns>
        public static byte[] ImageToBytes(Image Image, ImageFormat imageFormat)
        {
            // A null image gives null, not an empty array.
            if (Image == null) { return null; }

            byte[] data = null;
            using (MemoryStream oMemoryStream = new MemoryStream())
            {
                // The image is copied into a new Bitmap and the copy is saved; the stream is then
                // rewound so Read copies all its bytes.
                using (Bitmap oBitmap = new Bitmap(Image))
                {
                    //建立副本
                    oBitmap.Save(oMemoryStream, imageFormat);

                    //设置资料流位置
                    oMemoryStream.Position = 0;

                    //建立byte陣列
                    data = new byte[oMemoryStream.Length];

                    //将资料写入陣列
                    oMemoryStream.Read(data, 0, Convert.ToInt32(oMemoryStream.Length));

                    oMemoryStream.Flush();
                }
            }

            return data;
        }


        /// <summary>
        /// byteArrayToImage
        /// </summary>
        /// <param name="byteArrayIn">二进制数组</param>
        /// <returns>image</returns>
        public static Image byteArrayToImage(byte[] byteArrayIn)
        {
            // The MemoryStream is not disposed here because an Image loaded with FromStream needs
            // its stream for as long as the image is used.
            if (byteArrayIn == null) return null;
            MemoryStream oMemoryStream = new MemoryStream(byteArrayIn);
            {
                System.Drawing.Image image = System.Drawing.Image.FromStream(oMemoryStream);
                oMemoryStream.Flush();

                return image;
            }
        }
        /// <summary>
        /// 二进制数据转图片
        /// </summary>
        /// <param name="Bytes"></param>
        /// <returns></returns>
        public static Bitmap BytesToBitmap(byte[] Bytes)
        {
            MemoryStream stream = null;
            try
            {
                stream = new MemoryStream(Bytes);
                // Wrapping in a second Bitmap copies the pixels, so the stream can be closed in
                // finally. Null input raises ArgumentNullException and bad data ArgumentException.
                return new Bitmap(new Bitmap(stream));
            }
            catch (ArgumentNullException ex)
            {
                throw ex;
            }
            catch (ArgumentException ex)
            {
                throw ex;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }
        /// <summary>
        /// 图片转byte[]
        /// </summary>
        /// <param name="Bitmap"></param>
        /// <returns></returns>
        public static byte[] BitmapToBytes(Bitmap Bitmap)
        {
            MemoryStream stream = null;
            try
            {
                stream = new MemoryStream();
                // Always saved as BMP, whatever format the bitmap came from.
                Bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
                byte[] data = new byte[stream.Length];
                data = stream.ToArray();
                return data;
            }
            catch (ArgumentNullException ex)
            {
                throw ex;
            }
            finally
            {
                stream.Close();
            }
        }


        #region 生成缩略图

        /// <summary>
        /// 功能描述:生成缩略图
        /// </summary>
        /// <param name="srcImgContent">图片内容</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <param name="model">处理模式</param>
        /// <returns>图片的二进制字符串</returns>
        public static byte[] MakeThumNail(byte[] srcImgContent, int width, int height, ImageTrimMode model)
        {
            // Null content gives an empty array.
            if (srcImgContent == null) return new byte[0];

            MemoryStream oSourceMemoryStream = new MemoryStream(srcImgContent);
            System.Drawing.Image sourceImg = System.Drawing.Image.FromStream(oSourceMemoryStream);

            int dstWidth = width;  //新图片宽度
            int dstHeight = height;

            int x = 0;  //定点
            int y = 0;
            int srcTrimWidth = sourceImg.Width; //要修剪的原图片宽度
            int srcTrimHeight = sourceImg.Height;   //要修剪的原图片高度

            switch (model)                            //根据不同模式选择不同的截取和缩放方式
            {
                case ImageTrimMode.HeightStandard:  //指定高，宽按比例
                    {
                        // Example: 800x600 source with height 300 gives width 800*300/600 = 400;
                        // integer division truncates.
                        dstWidth = sourceImg.Width * height / sourceImg.Height;
                        break;
                    }
                case ImageTrimMode.WidthStandard: //指定宽，高按比例
                    {
                        // Example: 800x600 source with width 200 gives height 600*200/800 = 150.
                        dstHeight = sourceImg.Height * width / sourceImg.Width;
                        break;
                    }
                case ImageTrimMode.CutMode: //指定高宽裁减（不变形）           
                    {
                        // A source wider than the target ratio is cut at the sides, otherwise at
                        // top and bottom. For 800x600 into 200x200, a 600x600 square is taken from
                        // x=100.
                        if ((double)sourceImg.Width / (double)sourceImg.Height > (double)dstWidth / (double)dstHeight)
                        {
                            srcTrimHeight = sourceImg.Height;
                            srcTrimWidth = sourceImg.Height * dstWidth / dstHeight;
                            y = 0;
                            x = (sourceImg.Width - srcTrimWidth) / 2;

                        }
                        else
                        {
                            srcTrimWidth = sourceImg.Width;
                            // For a 600x800 source into 200x200, the width 600 is kept and the
                            // height becomes 600*200/200 = 600, taken from y=100.
                            srcTrimHeight = srcTrimWidth * height / dstWidth;
                            x = 0;
                            y = (sourceImg.Height - srcTrimHeight) / 2;
                        }
                        break;
                    }
            }

            //新建一个bmp图片
            System.Drawing.Image newImg = new System.Drawing.Bitmap(dstWidth, dstHeight);

            //新建一个画板
            System.Drawing.Graphics newGraphics = System.Drawing.Graphics.FromImage(newImg);

            //设置高质量插值法
            newGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;

            //设置高质量,低速度呈现平滑程度
            newGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            //清空画布并以透明背景色填充
            newGraphics.Clear(Color.Transparent);

            //在指定位置并且按指定大小绘制原图片的指定部分
            newGraphics.DrawImage(sourceImg, new Rectangle(0, 0, dstWidth, dstHeight),
            new Rectangle(x, y, srcTrimWidth, srcTrimHeight), GraphicsUnit.Pixel);

            try
            {
                //保存缩略图
                MemoryStream oNewMemoryStream = new MemoryStream();
                // The output is always JPEG.
                newImg.Save(oNewMemoryStream, System.Drawing.Imaging.ImageFormat.Jpeg); //以指定格式存储缩略图.
                return oNewMemoryStream.ToArray();
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                //释放资源
                sourceImg.Dispose();
                newImg.Dispose();
                newGraphics.Dispose();
            }
        }


        #endregion
    }
}
