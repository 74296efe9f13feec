/*
 * Single shared wrapper around an OpenCvCamera that captures still frames for AI item recognition.
 * Instance() creates the one object, since the constructor is private. OpenCamera starts device 0
 * at 1024×768 and 10 fps when no camera is open. The frame readers return null or do nothing while
 * the camera is closed. PhotoGraph crops the frame to a rectangle from the Cut settings, scaled by
 * 3, and saves it as AIImg.jpeg in the base directory. CloseConnect disposes the camera and clears
 * it, so a later OpenCamera builds a fresh one.
 */
using Quanerel.Core;
using DorraVik;
using BravoVo.App_Code;
using OpenCvCameraModule;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace BravoVo.CameraAI
{
    public class AForgeCameraPhoto
    { 
        private OpenCvCamera camera;
        /// <summary>
        /// Static, so the path last written by PhotoGraph is shared by everything in the process.
        /// </summary>
        private static string AIImageFileName = "";

        #region 截图参数，防止污染桌面
        /// <summary>
        /// Each Cut property reads its setting on every access; a missing or empty value keeps the
        /// default, here 55.
        /// </summary>
        private int CutX
        {
            get
            {
                int _CutX = 55;
                if (BufferList.GetSysSettingById("CutX") != null)
                {
                    string _x = BufferList.GetSysSettingById("CutX").Value;
                    if (!string.IsNullOrEmpty(_x))
                    {
                        _CutX = BaseUtil.VarToInt(_x);
                    }
                } 
                return _CutX;
            }
        }

        private int CutY
        {
            get
            {
                int _CutY = 10 ;
                if (BufferList.GetSysSettingById("CutY") != null)
                {
                    string _Y = BufferList.GetSysSettingById("CutY").Value;
                    if (!string.IsNullOrEmpty(_Y))
                    {
                        _CutY = BaseUtil.VarToInt(_Y);
                    }
                } 
                return _CutY;
            }
        }

        private int CutWidth
        {
            get
            {
                int _CutWidth = 240;
                if (BufferList.GetSysSettingById("CutWidth") != null)
                {
                    string _Width = BufferList.GetSysSettingById("CutWidth").Value;
                    if (!string.IsNullOrEmpty(_Width))
                    {
                        _CutWidth = BaseUtil.VarToInt(_Width);
                    }
                } 
                return _CutWidth;
            }
        }

        private int CutHeight
        {
            get
            {
                int _CutHeight = 205;
                if (BufferList.GetSysSettingById("CutHeight") != null)
                {
                    string _Height = BufferList.GetSysSettingById("CutHeight").Value;
                    if (!string.IsNullOrEmpty(_Height))
                    {
                        _CutHeight = BaseUtil.VarToInt(_Height);
                    }
                } 
                return _CutHeight;
            }
        }
        #endregion

        private AForgeCameraPhoto()
        {

        }

        /// <summary>
        /// 判断链接是否存在
        /// </summary>
        public bool IsOpen()
        {
            if (camera == null)
            {
                return false;
            }
            return camera.IsOpenCamera();
        }

        /// <summary>
        /// 开启摄像头
        /// </summary>
        public bool OpenCamera()
        {
            // Always returns true, including when a camera was already open and nothing was
            // started.
            if (!IsOpen())
            {
                camera = new OpenCvCamera();
                camera.SetFrameSize(1024, 768);
                camera.SetFrameRate(10);
                camera.Start(0);
            }
            return true;
        }

        /// <summary>
        /// 是否含有摄像头
        /// </summary>
        /// <returns></returns>
        public bool IsVideoDevices()
        {
            // A temporary instance is created only to count cameras and is disposed on both paths.
            OpenCvCameraModule.OpenCvCamera ocam=new OpenCvCameraModule.OpenCvCamera();
            int j = ocam.GetCameraList().Count;
            if (j > 0)
            {
                ocam.Dispose();
                return true;
            }
            ocam.Dispose();
            return false;
        }

        /// <summary>
        /// 断开摄像头
        /// </summary>
        public void CloseConnect()
        {
            if (camera == null)
            {
                return;
            }

            // Close runs only while the camera is open, but the camera is always disposed and
            // cleared.
            if (IsOpen())
            {
                camera.Close();
            }
            camera.Dispose();
            camera = null;
        }

        public void PhotoGraph()
        {
            //将视频画面保存为图片
            string imgname = "AIImg.jpeg";
            AIImageFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, imgname);
            Bitmap bitmap = GetPhotoBitMap();
            if (bitmap != null)
            {
                // The default rectangle scales to x 165, y 30, width 720, height 615, which fits a
                // 1024×768 frame (165+720=885, 30+615=645). Larger settings that push it past the
                // frame make Clone throw.
                Bitmap newBitmap = bitmap.Clone(new Rectangle(CutX * 3, CutY * 3, CutWidth * 3, CutHeight * 3), PixelFormat.Undefined);
                newBitmap.Save(AIImageFileName, ImageFormat.Jpeg);
                newBitmap.Dispose();
                bitmap.Dispose();
            }
        }

        /// <summary>
        /// 获取摄像头画面
        /// </summary>
        /// <returns></returns>
        public byte[] GetPhoto()
        {
            if (IsOpen())
            {
                return camera.GetFrameData();
            }
            return null;
        }

        /// <summary>
        /// 获取摄像头画面
        /// </summary>
        /// <returns></returns>
        public Bitmap GetPhotoBitMap()
        {
            Bitmap ret;
            if (IsOpen())
            {
                // Image.FromStream needs its stream kept open, so the decoded frame is copied into
                // a new Bitmap before the stream and image are disposed.
                using (MemoryStream ms = new MemoryStream(camera.GetFrameData()))
                {
                    using (Image img = Image.FromStream(ms))
                    {
                        ret = new Bitmap(img);
                    }
                }
            }
            else
            {
                return null;
            }
            return ret;
        }

        /// <summary>
        /// 获取并保存摄像头图片
        /// </summary>
        /// <param name="filePath"></param>
        public void GetPhotoBitMapFile(string filePath)
        {
            if (IsOpen())
            {
                camera.GetFrameFile(filePath);
            }
        }

        #region 私用
        private static AForgeCameraPhoto fCamera = null;

        /// <summary>
        /// Created lazily on first call with no locking; every later call returns the same object.
        /// </summary>
        public static AForgeCameraPhoto Instance()
        {
            if (fCamera == null)
            {
                fCamera = new AForgeCameraPhoto();
            }
            return fCamera;
        }
        #endregion

    }
}
