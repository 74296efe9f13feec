/*
 * Static entry point that keeps at most one open scale object in the scales field and routes every
 * caller through it. Scale classes are found by reflection over this assembly as classes whose
 * direct base is CalulateWeight, keyed by class name compared without regard to case. Their public
 * static ScaleNameType, ScaleTip and defaultArguments supply list entries, tips and default
 * settings. GetInstance creates and opens the object on first use, and Close drops it so the next
 * call builds a fresh one. When comParams[5] is 1, weights read from the scale are doubled and
 * tare weights sent to it are halved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Reflection;

namespace ZenveVia
{
    public class weightCalculateFactory
    {
        private static string ErrorMessage { get; set; }
        /// <summary>
        /// The single shared scale object. While it is set, GetInstance returns it whatever type is
        /// requested, and the forwarding methods act on it and ignore their weightScaleType
        /// argument.
        /// </summary>
        private static CalulateWeight scales = null;
        /// <summary>
        /// Set from comParams[5] by GetInstance; when true, weights going out to callers are
        /// doubled and tare sent to the scale is halved.
        /// </summary>
        private static bool Pos_Scale_KGtoG = false;
        private weightCalculateFactory()
        {
        }



        /// <summary>
        /// 获取称重设备类型
        /// </summary>
        /// <returns>称重设备列表</returns>
        public static DataTable GetWeightSacleTypeList()
        {
            // Builds a ScaleType/ScaleName table. For each qualifying class, ScaleNameType is
            // split on the asterisk, with the second part becoming ScaleType and the first
            // ScaleName. Rows are sorted by ScaleName, and a "0" row is put first, which
            // GetWeightFromScale treats as no device.
            DataTable tb = new DataTable();
            tb.Columns.Add("ScaleType", typeof(string));
            tb.Columns.Add("ScaleName", typeof(string));
            try
            {
                //查询相关程序集的类型
                var ts = from t in typeof(weightCalculateFactory).Assembly.GetTypes()
                         where t.IsClass && t.BaseType == typeof(CalulateWeight)
                         select t;
                foreach (Type item in ts)
                {
                    var fs = from a in item.GetFields(BindingFlags.Static | BindingFlags.Public)
                             where a.Name == "ScaleNameType"
                             select a;
                    if (fs != null && fs.Count() > 0)
                    {
                        // A value without an asterisk throws here on _t[1], and like any other
                        // error it is replaced by a general Exception.
                        string[] _t = fs.First().GetValue(null).ToString().Split('*');
                        tb.Rows.Add(_t[1], _t[0]);
                    }
                }
                var query = from t in tb.AsEnumerable() orderby t["ScaleName"] select t;
                // CopyToDataTable throws when no classes were found, and that error is also turned
                // into the general Exception below.
                tb = query.CopyToDataTable();
                DataRow r = tb.NewRow();
                r["ScaleType"] = "0";
                r["ScaleName"] = "无";
                tb.Rows.InsertAt(r, 0);
                return tb;

            }

            catch (Exception)
            {
                throw new Exception(" weightCalculateFactory.GetCommandPrinterTypeTypeList抛出异常");
            }

        }

        public static CalulateWeight GetInstance(string weightScaleType = "", string[] comParams = null)
        {
            try
            {
                // The flag is refreshed from the sixth setting on every call that passes at least
                // six settings, even when an instance already exists; calls with fewer or no
                // settings leave it unchanged.
                if (comParams != null && comParams.Length > 5)  //第六个参数是做判断是否电子秤是转换克
                {
                    Pos_Scale_KGtoG = Quanerel.Core.BaseUtil.VarToStr(comParams[5]).Trim().Equals("1") ? true : false;
                }
                // An object is created only when none exists and a type name is given; otherwise
                // the current instance, which may be null, is returned.
                if (scales == null && !string.IsNullOrEmpty(weightScaleType))
                {
                    weightScaleType = weightScaleType.ToUpper();
                    // Matches on class name without regard to case, and only among classes whose
                    // direct base is CalulateWeight.
                    var ts = from t in typeof(weightCalculateFactory).Assembly.GetTypes() where t.IsClass && t.Name.ToUpper() == weightScaleType && t.BaseType == typeof(CalulateWeight) select t;
                    if (ts != null && ts.Count() > 0)
                    {
                        // The order is needed: ScaleInit sets the port settings that Open uses,
                        // and printer setup follows opening. Any exception is only logged, and
                        // scales is set only when every step succeeds.
                        CalulateWeight created = Activator.CreateInstance(ts.First()) as CalulateWeight;
                        created.ScaleInit(comParams);
                        created.Open();
                        created.OpenPrinterInit();
                        scales = created;
                    }
                }
              
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so callers get null while no instance has been
                // stored.
                Log.WriteLog("GetInstance 获取称对象异常:", ex.Message.ToString());
            }
            return scales;
        }



        public static void GetWeightFromScale(string weightScaleType, string[] comParams, string[] scaleParams, out decimal weightOut, out decimal tareWeight, out string messageOut)
        {
            tareWeight = 0;
            // Early returns for bad input report -1 as the weight and 0 as the tare, together with
            // a message.
            weightOut = -1;
            messageOut = string.Empty;
            if (string.IsNullOrEmpty(weightScaleType) || weightScaleType.Trim() == "0")
            {
                messageOut = "选择的称重设备无效,请检查设置项。";
                return;
            }
            if (comParams == null || comParams.Length == 0)
            {
                messageOut = "异常：接受秤设置信息为空。";
                return;
            }
            // Creates and opens the scale on first use with these settings, and refreshes the
            // doubling flag.
            CalulateWeight s = GetInstance(weightScaleType, comParams);
            if (s == null)
            {
                messageOut = ErrorMessage;
                return;
            }
            s.GetWeightFromScale(comParams, scaleParams, out weightOut, out tareWeight, out messageOut);
            if(Pos_Scale_KGtoG)
            {
                // Doubles the reported weight, so 1.250 becomes 2.500; tareWeight is left
                // unchanged.
                weightOut = weightOut * 2;
            }
        }


        /// <summary>
        /// 获取称重设备控制界面参数
        /// </summary>
        /// <param name="DefaultControlParams">称重设备控制界面参数</param>
        public static void DefaultUIControl(Dictionary<String, String> DefaultControlParams)
        {
            // This baseline hides every panel and button and sets a polling Interval of 1000. A
            // scale's UIControl adds the same keys, so each must fill its own dictionary, because
            // Dictionary.Add throws on duplicates.
            DefaultControlParams.Add("PanelWeightState", "false");    //是否显示称显示重状态栏
            DefaultControlParams.Add("PanelWeightData", "false");     //是否显示称显示重量信息栏
            DefaultControlParams.Add("PanelWeightButton", "false");   //是否显示称控制区
            DefaultControlParams.Add("lblWeightState", "false");
            DefaultControlParams.Add("plStable", "false");              //是否稳重状态
            DefaultControlParams.Add("lblStable", "false");
            DefaultControlParams.Add("plZero", "false");                //置零状态
            DefaultControlParams.Add("lblZero", "false");
            DefaultControlParams.Add("plSuttle", "false");              //过皮状态
            DefaultControlParams.Add("lblSuttle", "false");
            DefaultControlParams.Add("lblScaleWeight", "false");       //称显示重
            DefaultControlParams.Add("lblNumScaleWeight", "false");
            DefaultControlParams.Add("lblTareWeight", "false");        // 标签皮重
            DefaultControlParams.Add("lblNumTareWeight", "false");
            DefaultControlParams.Add("btnRefWeight", "false");      //固定按钮
            DefaultControlParams.Add("SendZero", "false");          //归零按钮
            DefaultControlParams.Add("SendTare", "false");          //去皮按钮
            DefaultControlParams.Add("CleanTare", "false");        //清皮按钮
            DefaultControlParams.Add("Interval", "1000");            //方法循环取重时间
        }



        public static void UIControl(string weightScaleType, Dictionary<String, String> ControlParams)
        {
        
            // Does nothing while no scale is open.
            if (scales!=null)
            {
                scales.UIControl(ControlParams);
            }


        }
        //关闭称
        public static void Close(string weightScaleType)
        {
          
            if (scales != null)
            {
                // Clearing scales lets the next GetInstance create, initialise and open a new
                // object, possibly of another type.
                scales.Close();
                scales = null;
            }
        }
        public static void ScaleInit(string weightScaleType, string[] comParams)
        {
          
            // Called only to create and open the scale; the returned object is discarded.
            CalulateWeight s = GetInstance(weightScaleType, comParams);
        }
        public static void SendFirstCommandToScale(string weightScaleType)
        {
          
            if (scales != null)
            {
                scales.SendFirstCommandToScale();
            };
        }



        public static void SendPriceCommandToScale(string weightScaleType,string priceParams)
        {

            if (scales != null)
            {
                scales.SendPriceCommandToScale(priceParams);
            };
        }
     
        public static void ClosePrinter(string weightScaleType)
        {
           
            if (scales != null)
            {
                scales.ClosePrinter();
            }
        }
        /// <summary>
        /// 钱箱打开
        /// </summary>
        /// <param name="weightScaleType"></param>
        public static void OpenCashDrawer(string weightScaleType)
        {

            if (scales != null)
            {
                scales.OpenCashDrawer();
            }
        }

        public static void ScalePrintInfo(string weightScaleType,string[] comParams,string[] scaleParams, string printInfo, string[] printParams,out string messageOut)
        {
         
            messageOut = string.Empty;
            // Passes no settings, so the doubling flag is left as is, and if no scale is open yet
            // the new one is initialised with null settings.
            CalulateWeight s = GetInstance(weightScaleType,null);
            if (s == null)
            {
                return;
            }
            s.ScalePrintInfo(comParams,scaleParams, printInfo, printParams, out messageOut);
        }
 
        public static void SendZero(string weightScaleType)
        {
          
            if (scales != null)
            {
                scales.SendZero();
            }
        }
 
        public static void SendTare(string weightScaleType,string weight)
        {
          
            if (scales != null)
            {
                if (Pos_Scale_KGtoG)
                {
                    // Halves the tare to match the doubled weight, so "3.000" is sent as "1.500",
                    // formatted to three decimals.
                    string pos_weight = (Quanerel.Core.BaseUtil.VarToFloat(weight) / 2).ToString("f3");
                    scales.SendTare(pos_weight);
                }
                else
                {
                    scales.SendTare(weight);
                }
                
            }
        }

        public static void CleanTare(string weightScaleType, string weight)
        {
           
            if (scales != null)
            {
                scales.CleanTare(weight);
            }

        }

        public static string GetTipContents(string weightScaleType)
        {
          
            string s = string.Empty;
            // weightScaleType must not be null because ToUpper is called on it; an unknown type,
            // or one without a public static ScaleTip, yields an empty string.
            var ts = from t in typeof(weightCalculateFactory).Assembly.GetTypes() where t.IsClass && t.Name.ToUpper() == weightScaleType.ToUpper() && t.BaseType == typeof(CalulateWeight) select t;
            if (ts != null && ts.Count() > 0)
            {
                var fs = from a in ts.First().GetFields(BindingFlags.Static | BindingFlags.Public)
                         where a.Name == "ScaleTip"
                         select a;
                if (fs != null && fs.Count() > 0)
                {
                    s = fs.First().GetValue(null).ToString();
                }
                
            }

            return s;
        }
        public static Dictionary<String, String> GetScaleSetting(string weightScaleType)
        {

            Dictionary<String, String> dic = new Dictionary<string, string>();
            var ts = from t in typeof(weightCalculateFactory).Assembly.GetTypes() where t.IsClass && t.Name.ToUpper() == weightScaleType.ToUpper() && t.BaseType == typeof(CalulateWeight) select t;
            if (ts != null && ts.Count() > 0)
            {
                // Looks up the public static defaultArguments method by its exact name; an unknown
                // type, or a class without that method, returns an empty dictionary.
                MethodInfo mi = ts.First().GetMethod("defaultArguments", BindingFlags.Static | BindingFlags.Public);
                if (mi != null)
                {
                    dic = mi.Invoke(null, null) as Dictionary<String, String>;
                }
            }

            return dic;
        }


        public static void SendPreTare(string weightScaleType, string weight)
        {
            if (scales != null)
            {
                scales.SendPreTare(weight);
            }
        }


        public static void GetScaleReturnParams(string weightScaleType, out Dictionary<String, String> dictParams)
        {
            dictParams = new Dictionary<string, string>();

            // Called without settings, so an instance created here is initialised with null
            // settings and the doubling flag is left as is.
            CalulateWeight s = GetInstance(weightScaleType);
            if (s == null)
            {
                return;
            }
            s.GetScaleReturnParams(out dictParams);
            if (Pos_Scale_KGtoG)
            {
                if (dictParams != null && dictParams.Count > 0)
                {
                    if (dictParams.ContainsKey("Weight"))
                    {
                        // Parses Weight to three decimals, doubles it and writes it back as 0.000
                        // text, so "1.250" becomes "2.500"; TareWeight is not scaled.
                        dictParams["Weight"] = Quanerel.Core.BaseUtil.VarToStr(
                            Quanerel.Core.BaseUtil.VarToFloat(dictParams["Weight"], 3) * 2, "0.000");
                    }
                }
            }
        }

        /// <summary>
        /// 获取钱箱秤名称
        /// </summary>
        /// <returns></returns>
        public static String[] GetCashDrawerScaleType()
        {
            // A fixed list of six type names, independent of the classes found by reflection.
            String[] s = {"DiBalCS1105", "DiGiRM5800", "ToledoISmartEvo", "YouAnEvo", "WintecAnyPos_737", "LongFei_ACS_CS"};
            return s;
        }

        /// <summary>
        /// 判断当前称是否PC打印
        /// </summary>
        /// <param name="weightScaleType"></param>
        /// <returns></returns>
        public static Boolean IsPCPrint(string weightScaleType)
        {
            Boolean bl = false;
            // Reports false while no scale is open.
            if (scales != null)
                bl = scales.IsPCPrint;
            return bl;
        }

        public static void Print(string weightScaleType, Dictionary<String, String> printParams, string Print_Cut)
        {
            if (scales != null)
            {
                // Print_Cut is set on the instance before Print runs.
                scales.Print_Cut = Print_Cut;
                scales.Print(printParams);
            }
        }
    }
}
