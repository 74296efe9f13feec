// Stand-ins for the AI scale's vendor pieces: the OpenCV camera module (OpenCvCameraModule) and the
// item-recognition engine of the AI-scale SDK (ZenveVia.AIScale20). No camera or engine can be had
// here: the camera list is empty (so the POS finds no camera and never starts recognition), and the
// engine keeps the items and scale readings it is given without recognising anything.
using System;
using System.Collections.Generic;

namespace OpenCvCameraModule
{
    public class OpenCvCamera : IDisposable
    {
        private bool open;

        public List<string> GetCameraList()
        {
            return new List<string>();
        }

        public void SetFrameSize(int width, int height)
        {
        }

        public void SetFrameRate(int rate)
        {
        }

        /// <summary>No camera here: the device is not opened.</summary>
        public void Start(int index)
        {
            this.open = false;
        }

        public bool IsOpenCamera()
        {
            return this.open;
        }

        public byte[] GetFrameData()
        {
            return new byte[0];
        }

        public void GetFrameFile(string filePath)
        {
        }

        public void Close()
        {
            this.open = false;
        }

        public void Dispose()
        {
            this.open = false;
        }
    }
}

namespace ZenveVia.AIScale20
{
    public enum ScaleOF
    {
        set_close = 0,
        set_open = 1
    }

    public class LocalItemInfo
    {
        public string ItemName { get; set; }
        public string ItemSubno { get; set; }
        public string ItemNo { get; set; }
        public string ItemSubName { get; set; }
        public int ItemType { get; set; }
        public double SalePrice { get; set; }
        public string UnitName { get; set; }
    }

    public class JalreRenParm
    {
        public string Stable { get; set; }
        public string Zero { get; set; }
        public string NetWeight { get; set; }
        public string OverLoad { get; set; }
        public string UnderLoad { get; set; }
        public string Weight { get; set; }
        public string Tare { get; set; }
    }

    public class JalreRenFun
    {
        public JalreRenParm ScaleParm { get; set; }
    }

    public static class JalreRenCommon
    {
        public static JalreRenFun jalrerenfun;
    }

    public class JalreRenAI20
    {
        private readonly string posId;
        private List<LocalItemInfo> items = new List<LocalItemInfo>();

        public JalreRenAI20(string posId)
        {
            this.posId = posId;
        }

        public void PutItemInfo(List<LocalItemInfo> list)
        {
            this.items = list ?? new List<LocalItemInfo>();
        }

        /// <summary>Installs the offline recognition package: nothing to install here (0).</summary>
        public int SetAI(string mode)
        {
            return 0;
        }

        public void SetAIStatus(ScaleOF status, int handle)
        {
        }

        public void SetMatchFeedBack_Hand(string itemId)
        {
        }

        public void UnInit()
        {
        }
    }
}
