/*
 * Process-wide static state for the AI recognition feature, plus a helper for rounded window
 * shapes. The server host is read from the AIIP app setting and combined with either the
 * activation port or the service port to form every request URL. The MD5 list gathers images from
 * matching calls until a selection sends and clears it. The item sync and picture download flags
 * are switched off once those tasks have run.
 */
using System;
using System.Configuration;
using System.Collections.Generic;

using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace BravoVo.App_Code
{
    public static class YouYouSetting
    {
        public static string IP = ConfigurationManager.AppSettings["AIIP"];
        public static string otherPort = ":8081";
        public static string activePort = ":8900";
        public static List<string> imgmd5s = new List<string>();
        public static bool isOpenAI = false;
        public static bool ShowItemIsOpen = false;//客显是否显示菜品

        public static string Imgmd5Str = "";
        public static string key = "YOUR_AI_KEY";
        
        public static bool IsAiStuding = false;//AI学习进度条状态 

        public static double Weight = 0;//称重

        public static bool IsPhotoGraph = true;//能否拍照(检测AI摄像头)

        public static bool IsStable = false;//重量是否上稳定

        public static  string AIImgPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AIImg");

        public static  string matchingMsg = "";//AI识图失败提示内容

        public static bool IsSyncItem = true;//是否同步菜品

        public static bool IsDownPic = true;//是否下载菜品
    }
     
    /// <summary>
    /// 设置窗体、面板控件圆角
    /// </summary>
    class SetRound
    {
        //窗体设置圆角  窗体宽度-1 高度
        public static System.Drawing.Drawing2D.GraphicsPath GetRound(int Width, int Height, int r)
        {
            // Starting one pixel outside the top-left corner and widening by one hides the window
            // border: for Width 100, Height 50 and r 20, the right edge lands at 100, the bottom
            // at 49, and the bottom-right arc box starts at (80, 29).
            Rectangle rectangle = new Rectangle(-1, -1, Width + 1, Height);//四周都不显示边框
            Rectangle arcRectangle = new Rectangle(rectangle.Location, new Size(r, r));

            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddArc(arcRectangle, 180, 90);//左上角的Arc

            arcRectangle.X = rectangle.Right - r;
            path.AddArc(arcRectangle, 270, 90);//右上角的Arc

            arcRectangle.Y = rectangle.Bottom - r;
            path.AddArc(arcRectangle, 0, 90);//右下角的Arc

            arcRectangle.X = rectangle.Left;
            path.AddArc(arcRectangle, 90, 90);//左下角的Arc

            //用四条线闭合路径
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// 设置圆角 上两个角圆角下两个角直角。
        /// </summary>
        /// <param name="Width"></param>
        /// <param name="Height"></param>
        /// <param name="r"></param>
        /// <returns></returns>
        public static System.Drawing.Drawing2D.GraphicsPath GetUpRound(int Width, int Height, int r)
        {
            Rectangle rectangle = new Rectangle(0, 0, Width, Height);
            Rectangle arcRectangle = new Rectangle(rectangle.Location, new Size(r, r));

            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddArc(arcRectangle, 180, 90);//左上角的Arc

            arcRectangle.X = rectangle.Right - r;
            path.AddArc(arcRectangle, 270, 90);//右上角的Arc

            // Placing the lower arcs below the bottom edge leaves the bottom corners square within
            // the control's bounds.
            arcRectangle.Y = rectangle.Bottom;
            path.AddArc(arcRectangle, 0, 90);//右下角的Arc

            arcRectangle.X = rectangle.Left;
            path.AddArc(arcRectangle, 90, 90);//左下角的Arc

            //用四条线闭合路径
            path.CloseFigure();
            return path;
        }

    }
}
