using System;
using System.Collections.Generic;
using System.IO;
using talmenex;

namespace CalculateWeightScale
{
    /// <summary>
    /// 称重接口公共对象: the one Km_ScaleFun the kmunionpayc host keeps.
    /// </summary>
    public static class Km_ScaleCommon
    {
        public static Km_ScaleFun km_scalefun;
    }

    /// <summary>
    /// 称重接口参数: the scale settings taken from the till and the result handed back to it.
    /// </summary>
    public class Km_ScaleParm
    {
        /// <summary>CS: settings and result through kmjxc.ini.</summary>
        public string SystemType { get; set; }
        public string RunPath { get; set; }
        public string ScaleType { get; set; }
        /// <summary>波特率,数据位,端口,停止位,校验位,公斤转斤 (the order weightCalculateFactory.ScaleInit takes)</summary>
        public string[] ComParams { get; set; }
        /// <summary>1: weight read; -1: failure, see Message.</summary>
        public int Retruns { get; set; }
        public string Message { get; set; }
        public string Weight { get; set; }
        public string Tare { get; set; }
        public string Stable { get; set; }
        public string Zero { get; set; }
    }

    /// <summary>
    /// 称重接口: the kmunionpayc host weighs for the till. On message 1028 it calls OpenIni, which
    /// takes the scale settings ([SCALE] in kmjxc.ini for CS) and opens the scale through
    /// weightCalculateFactory; its timer then calls GetWeight and SetScaleParm_Ini until GetWeight
    /// fails, and message 1027 closes the port.
    /// </summary>
    public class Km_ScaleFun
    {
        public const string Section = "SCALE";

        public Km_ScaleParm ScaleParm;

        /// <summary>端口已打开</summary>
        public bool OpenPort;

        /// <summary>取重定时器应运行</summary>
        public bool TimeStar;

        public static string IniFileStr;

        public Km_ScaleFun()
        {
            ScaleParm = new Km_ScaleParm();
        }

        /// <summary>
        /// 读取称重参数([SCALE] in kmjxc.ini)并打开秤
        /// </summary>
        public Km_ScaleParm OpenIni(string SystemType, params string[] args)
        {
            ScaleParm.RunPath = Environment.CurrentDirectory;
            GetScaleParm_Ini();

            ScaleParm.Retruns = 0;
            ScaleParm.Message = "";
            if (string.IsNullOrEmpty(ScaleParm.ScaleType) || ScaleParm.ScaleType == "0")
            {
                ScaleParm.Retruns = -1;
                ScaleParm.Message = "没有设置称重接口，scale_type=" + ScaleParm.ScaleType;
                TimeStar = false;
                SetScaleParm_Ini();
                return ScaleParm;
            }

            if (OpenPort)
            {
                ClosePort();
            }
            weightCalculateFactory.ScaleInit(ScaleParm.ScaleType, ScaleParm.ComParams);
            CalulateWeight scale = weightCalculateFactory.GetInstance();
            OpenPort = scale != null && scale.IsOpened;
            TimeStar = OpenPort;
            if (!OpenPort)
            {
                ScaleParm.Retruns = -1;
                ScaleParm.Message = "打开电子秤失败：" + ScaleParm.ScaleType + " " + ScaleParm.ComParams[2];
                ClosePort();
                SetScaleParm_Ini();
            }
            Log.WriteLog("Km_ScaleFun", "OpenIni " + ScaleParm.SystemType + " " + ScaleParm.ScaleType + " 端口状态：" + OpenPort);
            return ScaleParm;
        }

        public virtual void GetScaleParm_Ini()
        {
            IniFileStr = Path.Combine(ScaleParm.RunPath, "kmjxc.ini");
            ScaleParm.SystemType = "CS";
            ScaleParm.ScaleType = ReadIni("scale_type", "");
            ScaleParm.ComParams = new string[]
            {
                ReadIni("scale_baudrate", "9600"),
                ReadIni("scale_datalength", "8"),
                ReadIni("scale_port", "COM1"),
                ReadIni("scale_stoplength", "1"),
                ReadIni("scale_oddeven", "0"),
                ReadIni("scale_kgtog", "0")
            };
        }

        /// <summary>
        /// 取重
        /// </summary>
        /// <returns>1 when a reading was taken, -1 otherwise</returns>
        public int GetWeight()
        {
            if (!OpenPort)
            {
                ScaleParm.Retruns = -1;
                ScaleParm.Message = "电子秤端口未打开";
                return ScaleParm.Retruns;
            }
            try
            {
                Dictionary<string, string> dictParams;
                weightCalculateFactory.GetScaleReturnParams(ScaleParm.ScaleType, out dictParams);
                ScaleParm.Weight = dictParams["Weight"];
                ScaleParm.Tare = dictParams["TareWeight"];
                ScaleParm.Stable = dictParams["IsStable"];
                ScaleParm.Zero = dictParams["IsZero"];
                ScaleParm.Message = dictParams["ErrorMessage"] ?? "";
                ScaleParm.Retruns = 1;
            }
            catch (Exception ex)
            {
                ScaleParm.Retruns = -1;
                ScaleParm.Message = "取重异常：" + ex.Message;
                Log.WriteLog("Km_ScaleFun", "GetWeight", ex);
            }
            return ScaleParm.Retruns;
        }

        /// <summary>
        /// 称重结果写回 kmjxc.ini (CS); scale_rtn is written last, after the values it stands for.
        /// </summary>
        public virtual void SetScaleParm_Ini()
        {
            if (string.IsNullOrEmpty(IniFileStr))
            {
                IniFileStr = Path.Combine(Environment.CurrentDirectory, "kmjxc.ini");
            }
            WriteIni("scale_weight", ScaleParm.Weight);
            WriteIni("scale_tare", ScaleParm.Tare);
            WriteIni("scale_stable", ScaleParm.Stable);
            WriteIni("scale_zero", ScaleParm.Zero);
            WriteIni("scale_msg", ScaleParm.Message);
            WriteIni("scale_rtn", ScaleParm.Retruns.ToString());
        }

        public void ClosePort()
        {
            weightCalculateFactory.Close(ScaleParm.ScaleType);
            OpenPort = false;
            TimeStar = false;
        }

        private static string ReadIni(string key, string def)
        {
            return new Km_IniFile(IniFileStr).ReadString(Section, key, def);
        }

        private static void WriteIni(string key, string value)
        {
            new Km_IniFile(IniFileStr).WriteString(Section, key, value);
        }
    }
}
