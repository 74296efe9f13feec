/*
 * Finds customer display classes by reflection over this assembly and hands out one cached
 * instance for each type name. GetCustomerDisplayTypeList creates a temporary instance of every
 * class implementing IIxtaLor to read its display type and name, then sorts and caches those in a
 * two-column table. GetInstance upper-cases the requested type, looks for a class whose
 * upper-cased name matches, and caches an instance under that name. Both caches are static and
 * shared across the whole process.
 */
namespace IxtaLor
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    /// <summary>
    /// 客显实例工厂db
    /// </summary>
    public class CustomerDisplayFactory
    {
        /// <summary>
        /// 缓存客显实例
        /// </summary>
        private static Dictionary<string, IIxtaLor> cacheInstance;

        /// <summary>
        /// 缓存客显类型查询结果
        /// </summary>
        private static DataTable cacheTable;

        /// <summary>
        /// Prevents a default instance of the CustomerDisplayFactory class from being created.
        /// </summary>
        private CustomerDisplayFactory()
        {
        }

        /// <summary>
        /// 获取客显类型列表
        /// </summary>
        /// <returns>获取客显类型列表</returns>
        public static DataTable GetCustomerDisplayTypeList()
        {
            // The table is built once. If building fails, the exception is logged, the cache stays
            // null and null is returned, so the next call tries again.
            if (cacheTable == null)
            {
                try
                {
                    var dtResult = new DataTable();
                    dtResult.Columns.Add("CustomerDisplayType", typeof(string));
                    dtResult.Columns.Add("CustomerDisplayName", typeof(string));

                    // Any class in this assembly that implements IIxtaLor is listed.
                    // Each one needs a public parameterless constructor.
                    var iIxtaLorTypes =
                        from t in typeof(CustomerDisplayFactory).Assembly.GetTypes()
                        where t.IsClass && t.GetInterface("IIxtaLor") == typeof(IIxtaLor)
                        select t;

                    foreach (Type itemType in iIxtaLorTypes)
                    {
                        // Each class is instantiated only to read its CustomerDisplayInfo. For
                        // classes that keep their settings in a static field, this also creates
                        // those shared settings.
                        IIxtaLor itemInstance = Activator.CreateInstance(itemType) as IIxtaLor;

                        if (itemType != null)
                        {
                            dtResult.Rows.Add(new object[] { itemInstance.CustomerDisplayInfo.CustomerDisplayType, itemInstance.CustomerDisplayInfo.CustomerDisplayName });
                        }
                    }

                    var dtSorted = dtResult.Clone();

                    // The filter " 1=1 " keeps every row and the sort expression orders the rows
                    // by type. The rows are then copied into a clone, so the cached table holds
                    // them in that order.
                    var rowsResult = dtResult.Select(" 1=1 ", " CustomerDisplayType ASC ");

                    for (int i = 0; i < rowsResult.Length; i++)
                    {
                        dtSorted.Rows.Add(new object[] { rowsResult[i]["CustomerDisplayType"].ToString(), rowsResult[i]["CustomerDisplayName"].ToString() });
                    }

                    cacheTable = dtSorted;
                }
                catch (Exception ex)
                {
                    Share.WriteLog("CustomerDisplayFactory", "GetCustomerDisplayTypeList()", ex);
                }
            }

            return cacheTable;
        }

        /// <summary>
        /// 获取客显实例
        /// </summary>
        /// <param name="customerDisplayType">客显类型</param>
        /// <returns>客显实例</returns>
        public static IIxtaLor GetInstance(string customerDisplayType)
        {
            // This runs outside the try, so a null type throws NullReferenceException to the
            // caller instead of returning null.
            customerDisplayType = customerDisplayType.ToUpper();

            try
            {
                if (cacheInstance == null)
                {
                    cacheInstance = new Dictionary<string, IIxtaLor>();
                }

                if (!cacheInstance.ContainsKey(customerDisplayType))
                {
                    var iIxtaLorTypes =
                        from t in typeof(CustomerDisplayFactory).Assembly.GetTypes()
                        where t.IsClass && t.Name.ToUpper() == customerDisplayType && t.GetInterface("IIxtaLor") == typeof(IIxtaLor) select t;

                    foreach (Type itemType in iIxtaLorTypes)
                    {
                        IIxtaLor itemInstance = Activator.CreateInstance(itemType) as IIxtaLor;

                        // A class is kept only if its reported CustomerDisplayType equals the
                        // upper-cased request. For example, ANYPOS_500_CD320 reports
                        // "ANYPOS_500_CD320" and matches; a class reporting a mixed-case type
                        // never would.
                        if (itemType != null && itemInstance.CustomerDisplayInfo.CustomerDisplayType == customerDisplayType && !cacheInstance.ContainsKey(customerDisplayType))
                        {
                            // A second new instance is stored, not the one used for the check
                            // above.
                            cacheInstance.Add(customerDisplayType, Activator.CreateInstance(itemType) as IIxtaLor);
                            break;
                        }
                    }
                }

                // An unmatched type is logged here. The KeyNotFoundException thrown is caught
                // below, logged again, and turned into a null return.
                if (!cacheInstance.ContainsKey(customerDisplayType))
                {
                    string tsValue = "没有找到类型为" + customerDisplayType + "的客显实例。";
                    Share.WriteLog("CustomerDisplayFactory:" + tsValue, " public static IIxtaLor GetInstance(string customerDisplayType)", null);
                    throw new KeyNotFoundException(tsValue);
                }

                return cacheInstance[customerDisplayType];
            }
            catch (Exception ex)
            {
                Share.WriteLog("CustomerDisplayFactory", string.Format("GetInstance({0})", customerDisplayType), ex);
            }

            return null;
        }
    }
}
