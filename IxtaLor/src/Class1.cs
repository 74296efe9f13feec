/*
 * Finds display drivers by reflection: every class in this assembly that implements IIxtaLor
 * counts as a supported display. GetCustomerDisplayTypeList creates one instance of each to read
 * its type and name into a DataTable sorted by type. GetInstance finds the class whose upper-cased
 * name equals the requested type and keeps one instance per type in a static cache.
 * CustomerDisplayInfo is the settings object each driver returns; the drivers read its port,
 * serial and feature fields from it.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Data;

namespace IxtaLor
{
    /// <summary>
    /// 客显工厂类
    /// 提供客显实例和信息
    /// ver:1.0.1
    /// </summary>
    public class CustomerDisplayFactory
    {
        /// <summary>
        /// Keyed by the upper-cased type name. Once an entry exists, every GetInstance call for
        /// that name returns the same object.
        /// </summary>
        private static Dictionary<string, IIxtaLor> cacheInstance;
        /// <summary>
        /// Set only after a successful build. After a failure it stays null, this method returns
        /// null, and the next call tries again.
        /// </summary>
        private static DataTable cacheTable;

        /// <summary>
        /// 私有构造
        /// </summary>
        private CustomerDisplayFactory() { }



        /// <summary>
        /// 得到默认支持的客显类型
        /// </summary>
        /// <returns>DataTable[CustomerDisplayType/CustomerDisplayName]</returns>
        public static DataTable GetCustomerDisplayTypeList()
        {
            if (cacheTable == null)
            {
                try
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add("CustomerDisplayType");
                    dt.Columns.Add("CustomerDisplayName");

                    // Matches every class in this assembly that implements IIxtaLor, so
                    // a new model appears in the list just by adding a class with a public
                    // parameterless constructor.
                    var types =
                        from t in typeof(CustomerDisplayFactory).Assembly.GetTypes()
                        where t.IsClass && t.GetInterface("IIxtaLor") == typeof(IIxtaLor)
                        select t;

                    foreach (Type t in types)
                    {
                        // Each class is created once just to read its info. A class without a
                        // public parameterless constructor throws here, which makes the whole list
                        // fail.
                        IIxtaLor c = Activator.CreateInstance(t) as IIxtaLor;
                        if (t != null)
                        {
                            dt.Rows.Add(c.CustomerDisplayInfo.CustomerDisplayType, c.CustomerDisplayInfo.CustomerDisplayName);
                        }
                    }
                    // Rows are copied into an empty clone in the order Select returns them, sorted
                    // by CustomerDisplayType ascending. The filter "1=1" matches every row.
                    DataTable newdt = dt.Clone();
                    DataRow[] rows = dt.Select(" 1=1 ", " CustomerDisplayType ASC ");
                    for (int i = 0; i < rows.Length; i++)
                    {
                        newdt.Rows.Add(rows[i]["CustomerDisplayType"].ToString(), rows[i]["CustomerDisplayName"].ToString());
                    }
                    cacheTable = newdt;
                }
                catch(Exception e) 
                { 
                    Share.WriteLog("CustomerDisplayFactory","GetCustomerDisplayTypeList()", e);
                }
            }
            return cacheTable;
        }

        /// <summary>
        /// 得到客显实例
        /// </summary>
        /// <param name="customerDisplayType">对象类型名称</param>
        /// <returns>IIxtaLor的实例</returns>
        public static IIxtaLor GetInstance(string customerDisplayType)
        {
            // Upper-casing happens before the try, so a null name throws to the caller instead of
            // returning null. For example, "diy_pos_led8" becomes "DIY_POS_LED8".
            customerDisplayType = customerDisplayType.ToUpper();
            try
            {
                if (cacheInstance == null)
                {
                    cacheInstance = new Dictionary<string, IIxtaLor>();
                }
                if (!cacheInstance.ContainsKey(customerDisplayType))
                {
                    // Matching is by class name compared in upper case, restricted to classes
                    // implementing IIxtaLor.
                    var types =
                        from t in typeof(CustomerDisplayFactory).Assembly.GetTypes()
                        where t.IsClass && t.Name.ToUpper() == customerDisplayType
                        && t.GetInterface("IIxtaLor") == typeof(IIxtaLor)
                        select t;

                    foreach (Type t in types)
                    {
                        IIxtaLor c = Activator.CreateInstance(t) as IIxtaLor;
                        // The created instance must also report a CustomerDisplayType equal to the
                        // upper-cased name. For example, CD7110CustomDisplay reports
                        // "CD7110CUSTOMDISPLAY", so a request for "CD7110CustomDisplay" matches
                        // it.
                        if (t != null && c.CustomerDisplayInfo.CustomerDisplayType == customerDisplayType 
                            && !cacheInstance.ContainsKey(customerDisplayType))
                        {
                            cacheInstance.Add(customerDisplayType, Activator.CreateInstance(t) as IIxtaLor);
                            break;
                        }
                    }
                }

                // Covers both an unknown name and a class whose reported type differs from its
                // name. The KeyNotFoundException is caught just below, so the caller gets null
                // after two log entries.
                if (!cacheInstance.ContainsKey(customerDisplayType))
                {
                    string exceptionstr = "没有找到类型为" + customerDisplayType + "的客显实例。";
                    Share.WriteLog("CustomerDisplayFactory:" + exceptionstr, " public static IIxtaLor GetInstance(string customerDisplayType)", null);
                    throw new KeyNotFoundException(exceptionstr);
                }

                return cacheInstance[customerDisplayType];
            }
            catch(Exception e) 
            { 
                Share.WriteLog("CustomerDisplayFactory", String.Format("GetInstance({0})", customerDisplayType),e);
                return null;
            }
        }
    }

    #region 客显功能通用
    /// <summary>
    /// CustomerDisplayInfo 客显参数
    /// ver:1.0.0
    /// </summary>
    public class CustomerDisplayInfo
    {
        /// <summary>
        /// 构造
        /// </summary>
        public CustomerDisplayInfo()
        { }

        /// <summary>
        /// Default:CustomerDisplayName 
        /// 客显类型
        /// </summary>
        public string CustomerDisplayType { get; set; }

        /// <summary>
        /// 客显名称
        /// </summary>
        public string CustomerDisplayName { get; set; }

        /// <summary>
        /// COM口名称
        /// </summary>
        public string PortName { get; set; }

        /// <summary>
        /// 波特率
        /// </summary>
        public int BaudRate { get; set; }

        /// <summary>
        /// 停止位
        /// </summary>
        public StopBits StopBits { get; set; }

        /// <summary>
        /// 数据字位
        /// </summary>
        public int DataBits { get; set; }

        /// <summary>
        /// 是否可以双行显示
        /// </summary>
        public bool IsCanDoubleRowDisplay { get; set; }

        /// <summary>
        /// 是否开启语音
        /// </summary>
        public bool IsUseSpeak { get; set; }

        /// <summary>
        /// 是否可以设置语音
        /// </summary>
        public bool IsCanUseSpeak { get; set; }

        /// <summary>
        /// 是否开启动态牌价
        /// </summary>
        public bool IsDynamicPrice { get; set; }

        /// <summary>
        /// 是否可以动态牌价
        /// </summary>
        public bool IsCanDynamicPrice { get; set; }

        /// <summary>
        /// 是否开钱箱
        /// </summary>
        public bool IsOpenCurrencyBox { get; set; }

        /// <summary>
        /// 是否可以开钱箱
        /// </summary>
        public bool IsCanOpenCurrencyBox { get; set; }

        /// <summary>
        /// 客显默认可以显示的最大字数
        /// 默认为8 以最大的为准
        /// </summary>
        public int DefaultDisplayCnt { get; set; }

        /// <summary>
        /// key:commandType
        /// value:command
        /// </summary>
        public Dictionary<string, string> DisplayCommand { get; set; }

        


    }

    #endregion 客显功能通用
}
