using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PriroVex;

namespace BravoVo
{
    /// <summary>
    /// 程序的日志入口和图片查找。日志写到 Log 目录（PriroVex.LogRecorder）。
    /// </summary>
    public class Share
    {
        /// <summary>
        /// 系统设置 Close_Pos_Log 为 1 时关闭一般日志，只写 isWrite 为 true 的记录。
        /// </summary>
        public static bool CloseLog = false;

        public static void Log(string msg, bool isWrite = true)
        {
            if (CloseLog && !isWrite)
            {
                return;
            }
            try
            {
                LogRecorder.AddEventRec(msg);
            }
            catch
            {
            }
        }

        /// <summary>带操作名称的日志：写作“名称：内容”。</summary>
        public static void Log(string name, string msg, bool isWrite)
        {
            Log(name + "：" + msg, isWrite);
        }

        /// <summary>调试日志，只在 appSetting DebugLog 打开时写入 DebugLog 目录。</summary>
        public static void DebugLog(string msg, bool isWrite = true)
        {
            if (CloseLog && !isWrite)
            {
                return;
            }
            try
            {
                LogRecorder.AddDebugEventRec(msg);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 取按钮图片：先找程序目录下 Images\{fatherName}\{name}[_selected].png，
        /// 再找同名的程序资源，都没有时返回 null。
        /// </summary>
        public static Image GetImageByName(string name, string fatherName, bool selected)
        {
            string fileName = name + (selected ? "_selected" : "") + ".png";
            string path = Path.Combine(Path.Combine(Path.Combine(Application.StartupPath, "Images"), fatherName ?? ""), fileName);
            if (File.Exists(path))
            {
                using (Image img = Image.FromFile(path))
                {
                    return new Bitmap(img);
                }
            }
            return Properties.Resources.GetImage(name + (selected ? "_selected" : ""));
        }
    }
}
