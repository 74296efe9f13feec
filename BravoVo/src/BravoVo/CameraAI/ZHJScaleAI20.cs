/*
 * Single shared adapter for the JalreRenAI20 recognition engine that works with a weighing scale.
 * InitAI creates the engine once for a register id. Every engine-facing method then does nothing
 * while fAi is null; IsAIFile and IsVideoDevices work regardless. InitItemList pushes the
 * catalogue to the engine. UpdateScale copies the scale state into the shared
 * JalreRenCommon.jalrerenfun.ScaleParm as strings. Start and Stop switch recognition through
 * SetAIStatus. Dispose stops and uninitializes the engine, then clears it so that InitAI can
 * create a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.IO;
using BravoVo.App_Code;
using ZenveVia;
using DorraVik;
using PriroVex;
using Quanerel.Core;
using ZenveVia.AIScale20;
using JalnoVo;
using Newtonsoft.Json;
using OpenCvCameraModule;

namespace BravoVo.CameraAI
{
    public class ZHJScaleAI20
    {
        private JalreRenAI20 fAi;
        public void InitAI(string posId)
        {
            if (fAi == null)
            {
                // A later call with a different posId is ignored once the engine exists.
                fAi = new JalreRenAI20(posId);
            }
        }

        /// <summary>
        /// 把商品信息传入到AI识别算法中
        /// </summary>
        public void InitItemList(List<Item> list)
        {
            // A null or empty list is skipped, so the engine keeps whatever list it was given
            // before.
            if (fAi != null && list != null && list.Count() > 0)
            {
                // BarCode maps to ItemSubno and Id maps to ItemNo, and ItemType is always 0.
                List<LocalItemInfo> localItemInfo = list.Select(s => new LocalItemInfo()
                {
                    ItemName = s.ItemName,
                    ItemSubno = s.BarCode,
                    ItemNo = s.Id,
                    ItemSubName = s.SubName,
                    ItemType = 0,
                    SalePrice = s.RetailPrice,
                    UnitName = s.UnitName
                }).ToList();

                fAi.PutItemInfo(localItemInfo);
                // The whole mapped list is serialized into the debug log on every push.
                Share.DebugLog(JsonConvert.SerializeObject(localItemInfo), true);
                Share.Log("更新AI秤商品数据", true);
            }
        }

        /// <summary>
        /// 安装AI插件离线包
        /// 这个方法在系统登陆之前吊用
        /// </summary>
        public void SettingAi()
        {
            if (fAi != null)
            {
                int setCount = fAi.SetAI(new string(new char[] { 'B', 'S' }));
                // A return value of 1 from SetAI restarts the application through
                // ConfigUtil.ReStartApp; any other value continues without a restart.
                if (setCount == 1)
                {
                    BravoVo.Setting.ConfigUtil.ReStartApp();
                }
            }
        }

        /// <summary>
        /// 是否已经安装过
        /// </summary>
        /// <returns></returns>
        public bool IsAIFile()
        {
            // "Installed" means only that a ScaleAIFile folder exists beside the executable.
            return Directory.Exists(Path.Combine(Application.StartupPath, "ScaleAIFile"));
        }

        /// <summary>
        /// 是否含有摄像头
        /// </summary>
        /// <returns></returns>
        public bool IsVideoDevices()
        {
            OpenCvCameraModule.OpenCvCamera ocam = new OpenCvCameraModule.OpenCvCamera();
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
        /// 更新电子秤参数
        /// </summary>
        /// <param name="data"></param>
        public void UpdateScale(WeightScaleData data)
        {
            if (fAi != null)
            {
                //更新电子秤的数据
                if (JalreRenCommon.jalrerenfun == null)
                {
                    // The parameter holder is static and shared, so it is created lazily here and
                    // then updated in place on each call.
                    JalreRenCommon.jalrerenfun = new JalreRenFun();
                    JalreRenCommon.jalrerenfun.ScaleParm = new JalreRenParm();
                }
                // Flags are stored as the strings "True" or "False", not as booleans.
                JalreRenCommon.jalrerenfun.ScaleParm.Stable = data.IsStable ? "True" : "False";
                JalreRenCommon.jalrerenfun.ScaleParm.Zero = data.IsZero ? "True" : "False";
                JalreRenCommon.jalrerenfun.ScaleParm.NetWeight = data.IsSuttle ? "True" : "False";
                JalreRenCommon.jalrerenfun.ScaleParm.OverLoad = data.IsOverLoad ? "True" : "False";

                JalreRenCommon.jalrerenfun.ScaleParm.UnderLoad = data.IsBelowLoad ? "True" : "False";
                // Weights use two decimals, so 1.5 becomes "1.50".
                JalreRenCommon.jalrerenfun.ScaleParm.Weight = data.Weight.ToString("f2");
                JalreRenCommon.jalrerenfun.ScaleParm.Tare = data.TareWeight.ToString("f2");
            }
        }

        /// <summary>
        /// 开始匹配
        /// </summary>
        public void Start(IntPtr handle)
        {
            if (fAi != null)
            {
                Share.Log("AI秤开始识别", true);
                // The window handle is passed to the engine cast to int; Stop passes 0 instead.
                fAi.SetAIStatus(ScaleOF.set_open, (int)handle);
            }
        }

        public void SetMatchFeedBack(string Itemid)
        {
            if (fAi != null) {
                Share.Log("AI秤训练商品：" + Itemid, true);
                fAi.SetMatchFeedBack_Hand(Itemid);
            }
            
        }

        /// <summary>
        /// 停止识别
        /// </summary>
        public void Stop()
        {
            if (fAi != null)
            {
                Share.Log("AI秤停止识别", true);
                fAi.SetAIStatus(ScaleOF.set_close, 0);
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            if (fAi != null)
            {
                // Recognition is stopped before UnInit. fAi is then cleared even when it was
                // already null.
                Stop();
                fAi.UnInit();
            }
            fAi = null;
        }

        private static ZHJScaleAI20 fCamera;
        /// <summary>
        /// Created lazily with no locking; every caller shares one instance, and so one engine.
        /// </summary>
        public static ZHJScaleAI20 Instance()
        {
            if (fCamera == null)
            {
                fCamera = new ZHJScaleAI20();
            }
            return fCamera;
        }
    }
}
