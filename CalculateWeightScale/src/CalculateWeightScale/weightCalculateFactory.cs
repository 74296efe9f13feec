/*
 * Keeps one scale driver in a static field and routes the caller's scale, printer and cash-drawer
 * requests to it. Drivers are found by reflection among classes in this assembly whose direct base
 * is CalulateWeight. The list methods read the public static ScaleNameType, IsPosPc and
 * IsFreshPick fields, GetTipContents reads ScaleTip, GetScaleSetting calls defaultArguments, and
 * GetInstance builds a driver by class name. A driver is created through GetInstance, reached via
 * ScaleInit, GetWeightFromScale, ScalePrintInfo or GetScaleReturnParams, while the methods that
 * test the static field do nothing while it is null. Close drops the driver so that a later
 * GetInstance can create another type, and the Pos_Scale_KGtoG flag, taken from comParams[5],
 * doubles weights read and halves tare values sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data;
using Quanerel.Core;

namespace CalculateWeightScale
{
    /// <summary>
    /// 称重设备工厂类
    /// </summary>
    public class weightCalculateFactory
    {
        /// <summary>
        /// The single active driver, shared by all callers because it is static. Every forwarding
        /// method acts on it, and Close resets it to null.
        /// </summary>
        private static CalulateWeight scales;
        private weightCalculateFactory() { }
        private static string ErrorMessage { get; set; }

        /// <summary>
        /// Set by GetInstance from comParams[5] whenever comParams has more than five entries, and
        /// kept otherwise. It is read by GetWeightFromScale, GetScaleReturnParams and SendTare.
        /// </summary>
        private static bool Pos_Scale_KGtoG;//收银台使用时，1公斤相当于2斤，处理换算问题

        /// <summary>
        /// 获取称重设备类型的DataTable
        /// </summary>
        /// <returns></returns>
        public static DataTable GetWeightSacleTypeList()
        {
            DataTable dtPrinterTypeList = new DataTable();
            dtPrinterTypeList.Columns.Add("ScaleType", typeof(string));
            dtPrinterTypeList.Columns.Add("ScaleName", typeof(string));
            // Only classes whose immediate base is CalulateWeight are found, so a class deriving
            // from another driver is not listed.
            try
            {
                //获取所有工作类
                var types = from t in typeof(weightCalculateFactory).Assembly.GetTypes()//从字面意思上确实取工作类所在程序集之中的所有类型
                            where t.IsClass && t.BaseType == typeof(CalulateWeight)//得到工作类的类型
                            select t;

                //是否只显示收银台PC秤
                bool bIsOnlyPosPc = false;
                // When present, the base class's own IsPosPc field decides the mode. If it is
                // true, every driver is listed except those that declare IsPosPc as false.
                var fis = from a in typeof(CalulateWeight).GetFields(BindingFlags.Static | BindingFlags.Public)
                          where a.Name == "IsPosPc"
                          select a;
                // The query result is never null, so Count() > 0 is what tells whether the field
                // exists.
                if (fis != null && fis.Count() > 0)
                    bIsOnlyPosPc = (bool)(fis.First().GetValue(typeof(CalulateWeight)));

                foreach (Type item in types)
                {
                    // GetFields without FlattenHierarchy returns only fields declared on the
                    // driver itself, so the base class's IsPosPc is not seen here.
                    fis = from a in item.GetFields(BindingFlags.Static | BindingFlags.Public)
                              where a.Name == "IsPosPc"
                              select a;

                    // With the base flag false, a driver is listed only if it declares IsPosPc and
                    // that field is true. With the base flag true, drivers that declare no IsPosPc
                    // are listed as well. Vtop_15t declares none, so it appears only in the second
                    // case.
                    if (fis.Count() != 0 || bIsOnlyPosPc)
                    {
                        if (fis.Count() > 0 && !(bool)(fis.First().GetValue(item)))
                            continue;
                        fis = from a in item.GetFields(BindingFlags.Static | BindingFlags.Public)
                              where a.Name == "ScaleNameType"
                              select a;

                        if (fis != null && fis.Count() > 0)
                        {
                            // Splitting "<name>*<class>" puts the class name in ScaleType and the
                            // display name in ScaleName. A value without '*' makes index 1 throw,
                            // and that aborts the whole list.
                            string[] NameType = fis.First().GetValue(null).ToString().Split('*');
                            dtPrinterTypeList.Rows.Add(NameType[1], NameType[0]);
                        }
                    }
                }
                // Rows are sorted by display name. CopyToDataTable throws when there are no rows,
                // so a list with no matching driver ends in the exception below.
                dtPrinterTypeList = (from rw in dtPrinterTypeList.AsEnumerable()
                                     orderby rw["ScaleName"]
                                     select rw).CopyToDataTable();

                // The "0" row is inserted after sorting so it stays first. GetWeightFromScale
                // treats type "0" as no device selected.
                DataRow insertRw = dtPrinterTypeList.NewRow();
                insertRw["ScaleType"] = "0";
                insertRw["ScaleName"] = "无";
                dtPrinterTypeList.Rows.InsertAt(insertRw, 0);

            }
            catch (Exception)
            {
                throw new Exception(" weightCalculateFactory.GetCommandPrinterTypeTypeList抛出异常");
            }
            return dtPrinterTypeList;
        }


        /// <summary>
        /// 获取生鲜称重设备类型的DataTable
        /// </summary>
        /// <returns></returns>
        public static DataTable GetWeightSacleTypeFreshList()
        {
            DataTable dtPrinterTypeList = new DataTable();
            dtPrinterTypeList.Columns.Add("ScaleType", typeof(string));
            dtPrinterTypeList.Columns.Add("ScaleName", typeof(string));
            try
            {
                //获取所有工作类
                var types = from t in typeof(weightCalculateFactory).Assembly.GetTypes()//从字面意思上确实取工作类所在程序集之中的所有类型
                            where t.IsClass && t.BaseType == typeof(CalulateWeight)//得到工作类的类型
                            select t;

                //是否只显示生鲜秤
                bool bIsOnlyPosPc = false;
                // Same rules as GetWeightSacleTypeList, with IsFreshPick in place of IsPosPc. A
                // driver is listed when it declares IsFreshPick as true, or when it declares none
                // and the base class's IsFreshPick is true.
                var fis = from a in typeof(CalulateWeight).GetFields(BindingFlags.Static | BindingFlags.Public)
                          where a.Name == "IsFreshPick"
                          select a;
                if (fis != null && fis.Count() > 0)
                    bIsOnlyPosPc = (bool)(fis.First().GetValue(typeof(CalulateWeight)));

                foreach (Type item in types)
                {
                    fis = from a in item.GetFields(BindingFlags.Static | BindingFlags.Public)
                          where a.Name == "IsFreshPick"
                          select a;

                    if (fis.Count() != 0 || bIsOnlyPosPc)
                    {
                        if (fis.Count() > 0 && !(bool)(fis.First().GetValue(item)))
                            continue;
                        fis = from a in item.GetFields(BindingFlags.Static | BindingFlags.Public)
                              where a.Name == "ScaleNameType"
                              select a;

                        if (fis != null && fis.Count() > 0)
                        {
                            string[] NameType = fis.First().GetValue(null).ToString().Split('*');
                            dtPrinterTypeList.Rows.Add(NameType[1], NameType[0]);
                        }
                    }
                }
                dtPrinterTypeList = (from rw in dtPrinterTypeList.AsEnumerable()
                                     orderby rw["ScaleName"]
                                     select rw).CopyToDataTable();

                DataRow insertRw = dtPrinterTypeList.NewRow();
                insertRw["ScaleType"] = "0";
                insertRw["ScaleName"] = "无";
                dtPrinterTypeList.Rows.InsertAt(insertRw, 0);

            }
            catch (Exception)
            {
                throw new Exception(" weightCalculateFactory.GetCommandPrinterTypeTypeList抛出异常");
            }
            return dtPrinterTypeList;
        }
        /// <summary>
        /// Returns the existing driver whenever one exists, whatever weightScaleType says. Only
        /// when none exists and a type name is given does it search for a class whose name matches
        /// case-insensitively, so "vtop_15t" finds Vtop_15t.
        /// </summary>
        public static CalulateWeight GetInstance(string weightScaleType = "", string[] comParams = null)
        {
            try
            {
                // A comParams[5] equal to "1" after trimming turns on the doubling. This runs
                // before the existing-driver check, so any call with six or more entries can
                // change the flag.
                if (comParams != null && comParams.Length > 5)
                    Pos_Scale_KGtoG = BaseUtil.VarToStr(comParams[5]).Trim().Equals("1");

                if (scales == null && !String.IsNullOrEmpty(weightScaleType))
                {
                    weightScaleType = weightScaleType.ToUpper();
                    var instances = from t in typeof(weightCalculateFactory).Assembly.GetTypes()
                                    where t.IsClass && t.Name.ToUpper() == weightScaleType && t.BaseType == typeof(CalulateWeight)
                                    select t;
                    // When no class matches, scales stays null and null is returned.
                    if (instances != null && instances.Count() > 0)
                    {
                        // Steps run in this order: ScaleInit takes the port settings, Open uses
                        // them, and OpenPrinterInit follows the opened port. scales is assigned
                        // before these calls, so a failure in any of them reaches the catch with a
                        // non-null instance to close.
                        scales = Activator.CreateInstance(instances.First()) as CalulateWeight;
                        scales.ScaleInit(comParams);
                        scales.Open();
                        scales.OpenPrinterInit();
                    }

                }
            }
            catch (Exception ex)
            {
                // Failures are logged and a partly initialised instance is closed and dropped,
                // so the caller gets null and a later call can create it again.
                Log.WriteLog("GetInstance 获取称对象异常:", ex.Message.ToString());
                if (scales != null)
                {
                    try { scales.Close(); }
                    catch (Exception) { }
                    scales = null;
                }
            }
            return scales;
        }

        /// <summary>
        /// 从称重设备获取重量信息
        /// </summary>
        /// <param name="weightScaleType">需要选择的设备类型</param>
        /// <param name="comParams">端口设置参数</param>
        /// <param name="scaleParams">秤设置参数</param>
        /// <param name="weightOut">称重返回重量</param>
        /// <param name="tareWeight">称重返回皮重</param>
        /// <param name="messageOut">返回重要的状态信息</param>
        public static void GetWeightFromScale(string weightScaleType, string[] comParams, string[] scaleParams,
            ref decimal weightOut, ref decimal tareWeight, ref string messageOut)
        {
            // Outputs are reset first, so an early return reports a weight of -1 and a tare of 0.
            tareWeight = 0;
            weightOut = -1;
            messageOut = string.Empty;
            // "0" is the value of the "none" row that the list methods put first.
            if (String.IsNullOrEmpty(weightScaleType) || weightScaleType.Trim() == "0")
            {
                messageOut = "选择的称重设备无效,请检查设置项。";
                return;
            }
            if (comParams == null || comParams.Length == 0)
            {
                messageOut = "异常：接受秤设置信息为空。";
                return;
            }
            // The checked comParams are passed on, so an instance created here gets the port
            // settings and the conversion flag.
            CalulateWeight scl = GetInstance(weightScaleType, comParams);
            if (scl == null)
            {
                messageOut = ErrorMessage;
                return;
            }
            // The driver's weight is then doubled when Pos_Scale_KGtoG is set, so 1.250 becomes
            // 2.500. tareWeight is returned as the driver set it.
            scl.GetWeightFromScale(comParams, scaleParams, out weightOut, out tareWeight, out messageOut);

           

            //收银台1公斤为两斤处理
            if (Pos_Scale_KGtoG)
                weightOut *= 2;
        }


        /// <summary>
        /// Adds default keys with the value "false" and an Interval of "1000". Dictionary.Add
        /// throws if the caller's dictionary already holds any of these keys.
        /// </summary>
        public static void DefaultUIControl(Dictionary<string, string> DefaultControlParams)
        {
            DefaultControlParams.Add("PanelWeightState", "false");
            DefaultControlParams.Add("PanelWeightData", "false");
            DefaultControlParams.Add("PanelWeightButton", "false");

            DefaultControlParams.Add("lblWeightState", "false");

            DefaultControlParams.Add("plStable", "false");
            DefaultControlParams.Add("lblStable", "false");
            DefaultControlParams.Add("plZero", "false");
            DefaultControlParams.Add("lblZero", "false");
            DefaultControlParams.Add("plSuttle", "false");
            DefaultControlParams.Add("lblSuttle", "false");

            DefaultControlParams.Add("lblScaleWeight", "false");
            DefaultControlParams.Add("lblNumScaleWeight", "false");
            DefaultControlParams.Add("lblTareWeight", "false");
            DefaultControlParams.Add("lblNumTareWeight", "false");

            DefaultControlParams.Add("btnRefWeight", "false");

            DefaultControlParams.Add("SendZero", "false");
            DefaultControlParams.Add("SendTare", "false");
            DefaultControlParams.Add("CleanTare", "false");

            DefaultControlParams.Add("Interval", "1000");
        }

        /// <summary>
        /// The driver's UIControl receives the same dictionary. With no driver, the entries stay as
        /// the caller passed them.
        /// </summary>
        public static void UIControl(string weightScaleType, Dictionary<string, string> ControlParams)
        {
            if (scales != null)
                scales.UIControl(ControlParams);
        }

        /// <summary>
        /// 关闭称重设备
        /// </summary>
        /// <param name="weightScaleType"></param>
        public static void Close(string weightScaleType)
        {
            if (scales != null)
            {
                // Setting scales to null lets the next GetInstance build a driver of another type
                // and read the port settings again.
                scales.Close();
                scales = null;
            }
        }

        public static void ScaleInit(string weightScaleType, string[] comParams)
        {
            // Called only for its side effect of creating, opening and storing the driver, so the
            // returned reference is not used.
            CalulateWeight scl=GetInstance(weightScaleType, comParams);
        }
        /// <summary>
        /// 发送首次指令到秤
        /// </summary>
        /// <param name="weightScaleType"></param>
        public static void SendFirstCommandToScale(string weightScaleType)
        {
            if (scales != null)
                scales.SendFirstCommandToScale();
        }
        /// <summary>
        /// 发送价格指令到秤
        /// </summary>
        /// <param name="weightScaleType"></param>
        /// <param name="priceParams"></param>
        public static void SendPriceCommandToScale(string weightScaleType, string priceParams)
        {
            if (scales != null)
                scales.SendPriceCommandToScale(priceParams);
        }
        /// <summary>
        /// 关闭打印机
        /// </summary>
        /// <param name="weightScaleType"></param>
        public static void ClosePrinter(string weightScaleType)
        {
            if (scales != null)
                scales.ClosePrinter();
        }
        /// <summary>
        /// 打开钱箱
        /// </summary>
        /// <param name="weightScaleType"></param>
        public static void OpenCashDrawer(string weightScaleType)
        {
            if (scales != null)
                scales.OpenCashDrawer();
        }

        /// <summary>
        /// 设置钱箱参数
        /// </summary>
        /// <param name="dictParams"></param>
        public static void SetCashDrawer(Dictionary<string, string> dictParams)
        {
            if (scales != null)
                scales.SetCashDrawer(dictParams);
        }

        /// <summary>
        /// 通过秤打印信息
        /// </summary>
        /// <param name="weightScaleType">需要选择的设备类型</param>
        /// <param name="comParams">端口设置参数</param>
        /// <param name="scaleParams">秤设置参数</param>
        /// <param name="printInfo">需要打印的内容</param>
        /// <param name="printParams">打印参数</param>
        /// <param name="messageOut">返回信息</param>
        public static void ScalePrintInfo(string weightScaleType, string[] comParams, string[] scaleParams, string printInfo, string[] printParams, out string messageOut)
        {
            // messageOut starts empty and stays empty when no driver exists.
            messageOut = string.Empty;
            CalulateWeight scl = GetInstance(weightScaleType); ;
            // scl can be null when no scale has been created, and then nothing is printed.
            if (scl == null)
                return;
            scl.ScalePrintInfo(comParams, scaleParams, printInfo, printParams, out messageOut);
        }


        /// <summary>
        /// 置零
        /// </summary>
        /// <param name="weightScaleType">需要选择的设备类型</param>
        public static void SendZero(string weightScaleType)
        {
            if (scales != null)
                scales.SendZero();
        }

        /// <summary>
        /// 置零
        /// </summary>
        /// <param name="weightScaleType">需要选择的设备类型</param>
        public static void FrameChange(string weightScaleType)
        {
            // Sends the same zero command as SendZero.
            if (scales != null)
                scales.SendZero();
        }

        /// <summary>
        /// 去皮
        /// </summary>
        /// <param name="weightScaleType">需要选择的设备类型</param>
        /// <param name="weight">皮重</param>
        public static void SendTare(string weightScaleType, string weight)
        {
            if (scales != null)
            {
                // The caller's tare is halved before it goes to the driver, the inverse of the
                // doubling on read, so "1.000" is sent as "0.500".
                if (Pos_Scale_KGtoG)
                {
                    string sWeight = (BaseUtil.VarToFloat(weight) / 2).ToString("f3");
                    scales.SendTare(sWeight);
                    return;
                }
                scales.SendTare(weight);
            }
        }

        /// <summary>
        /// 清除皮重
        /// </summary>
        /// <param name="weightScaleType">需要选择的设备类型</param>
        /// <param name="weight">皮重</param>
        public static void CleanTare(string weightScaleType, string weight)
        {
            if (scales != null)
                scales.CleanTare(weight);
        }

        /// <summary>
        /// 获取提示信息
        /// </summary>
        /// <param name="weightScaleType"></param>
        /// <returns></returns>
        public static string GetTipContents(string weightScaleType)
        {
            string sTipContents = string.Empty;
            // The class lookup is case-insensitive and works without a created driver. An unknown
            // name, or a driver without ScaleTip, gives an empty string.
            var types = from t in typeof(weightCalculateFactory).Assembly.GetTypes()
                        where t.IsClass && t.Name.ToUpper() == weightScaleType.ToUpper() && t.BaseType == typeof(CalulateWeight)
                        select t;
            if (types != null && types.Count() > 0)
            {
                var fis = from a in types.First().GetFields(BindingFlags.Static | BindingFlags.Public)
                          where a.Name == "ScaleTip"
                          select a;
                if (fis != null && fis.Count() > 0)
                    sTipContents = fis.First().GetValue(null).ToString();
            }
            return sTipContents;
        }

        /// <summary>
        /// 获取设备配置信息
        /// </summary>
        /// <param name="weightScaleType"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetScaleSetting(string weightScaleType)
        {
            Dictionary<string, string> dictArguments = new Dictionary<string, string>();
            var types = from t in typeof(weightCalculateFactory).Assembly.GetTypes()
                        where t.IsClass && t.Name.ToUpper() == weightScaleType.ToUpper() && t.BaseType == typeof(CalulateWeight)
                        select t;
            if (types != null && types.Count() > 0)
            {
                // Calls the driver's public static defaultArguments, such as the one in Vtop_15t.
                // With no matching class or no such method, the empty dictionary is returned.
                MethodInfo defaultArguments = types.First().GetMethod("defaultArguments", BindingFlags.Static | BindingFlags.Public);
                if (defaultArguments != null)
                {
                    dictArguments = defaultArguments.Invoke(null, null) as Dictionary<string, string>;
                }
            }
            return dictArguments;
        }

        /// <summary>
        /// 预置皮重
        /// </summary>
        /// <param name="weightScaleType">需要选择的设备类型</param>
        /// <param name="weight">皮重</param>
        public static void SendPreTare(string weightScaleType, string weight)
        {
            if (scales != null)
                scales.SendPreTare(weight);
        }

        /// <summary>
        /// 获取称重设备返回信息
        /// </summary>
        /// <param name="weightScaleType"></param>
        /// <param name="dictParams"></param>
        public static void GetScaleReturnParams(string weightScaleType, out Dictionary<string, string> dictParams)
        {
            dictParams = new Dictionary<string, string>();
            // Called without comParams, so Pos_Scale_KGtoG keeps the value set by an earlier call.
            CalulateWeight scl = GetInstance(weightScaleType);
            // scl is null if no scale has been created yet, and then an empty dictionary is returned.
            if (scl == null)
                return;
            scl.GetScaleReturnParams(out dictParams);

            // The string weight is parsed, doubled and formatted again, so "1.250" becomes
            // "2.500". TareWeight is left as the driver set it.
            if (Pos_Scale_KGtoG && dictParams != null && dictParams.Count > 0 && dictParams.ContainsKey("Weight"))
                dictParams["Weight"] = BaseUtil.VarToStr(BaseUtil.VarToFloat(dictParams["Weight"], 3) * 2, "0.000");
        }

        public static string[] GetCashDrawerScaleType()
        {
            // A fixed list of class names, not derived from the drivers found by reflection.
            string[] arr = {  "DiBalCS1105",  "DiGiRM5800",  "ToledoISmartEvo",  "WintecAnyPos_737",  "LongFei_ACS_CS",  "YouAnEvo",  "ACS_UAPS_T",  "Elanda_PC100",  "ToledoIFreshWayEvo" };
            return arr;
        }
         


        /// <summary>
        /// 判断称重设备是否可以开钱箱
        /// </summary>
        /// <returns></returns>
        public static bool IsCashDrawerScale()
        {
            // GetMethod returns the most-derived public OpenCashDrawer, so the test is true only
            // when the active driver overrides it. Vtop_15t does not override it, so the test
            // gives false for that driver.
            return scales != null && scales.GetType().GetMethod("OpenCashDrawer").DeclaringType != typeof (CalulateWeight) ;
        }
         


        public static bool IsPCPrint(string weightScaleType)
        {
            bool bolPCPrint = false;
            if (scales != null)
                bolPCPrint = scales.IsPCPrint;
            return bolPCPrint;
        }
        public static void Print(string weightScaleType, Dictionary<string, string> printParams,string Print_Cut)
        {
            if (scales != null)
            {
                // Print_Cut is set on the driver before Print runs, so Print sees the value passed
                // for this call.
                scales.Print_Cut = Print_Cut;
                scales.Print(printParams);
            }
        }
    
    
    }
}
