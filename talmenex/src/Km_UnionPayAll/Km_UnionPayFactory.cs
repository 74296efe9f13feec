/*
 * Finds the concrete card-payment classes in this assembly by reflection and hands out one shared
 * instance for the pump side and one for the cashier side. Both list methods look only at classes
 * whose direct base is Km_UnionPayClass. Each such class must have its own public static string
 * field (UnionType or DCType) shaped like "tag:name*class"; the list keeps the part before '*',
 * after a leading "0:无" entry. The two GetInstance methods build a class name from a prefix plus
 * the selected type, create that class once and cache it in a static field. Returns and Messages
 * are static status values shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 银联接口工厂类
    /// </summary>
    public class Km_UnionPayFactory
    {

        #region 公用的属性

        /// <summary>
        /// 公用单例类
        /// </summary>
        public static Km_UnionPayClass unionpay;//加油机使用的单例

        /// <summary>
        /// 收银机使用的银联接口
        /// </summary>
        public static Km_UnionPayClass dcpay;

        /// <summary>
        /// 提示信息
        /// </summary>
        public static string Messages { get; set; }

        /// <summary>
        /// 返回状态 1和-1
        /// </summary>
        public static int Returns { get; set; }

        #endregion

        #region 加油机相关的接口,收银机用另外的接口DCTypeList

        /// <summary>
        /// 获取加油机使用的银联类型列表
        /// </summary>
        /// <returns></returns>
        public static List<string> GetUnionTypeList()
        {
            #region


            string errstr = "";
            List<string> UnionTypes = new List<string>();
            try
            {
                #region 处理方式1 此方式使用反射来获取银联接口

                // The "0:无" entry always comes first, so index 0 means no card interface; real
                // types follow in class-name order.
                UnionTypes.Add("0:无");
                // Only classes whose BaseType is exactly Km_UnionPayClass count; a class that
                // derives from one of those subclasses is skipped.
                foreach (Type t in (from t in typeof(Km_UnionPayClass).Assembly.GetTypes()
                                    where
                                        // 类必须直接继承银联接口基类   
                                       t.IsClass && (t.BaseType == typeof(Km_UnionPayClass))
                                    orderby t.Name
                                    select t))
                {
                    // 找到包含 UnionType属性成员的类型   
                    var rs = from a in t.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
                             where a.Name == "UnionType"
                             select a;
                    // Without FlattenHierarchy, GetFields does not return a UnionType field
                    // declared on a base class, so a class that does not declare its own field is
                    // left out of the list.
                    if (rs != null && rs.Count() > 0)
                    {
                        // Keeps the text before the first '*': for "F:晋城农行*Km_UnionPayf" the entry
                        // is "F:晋城农行".
                        string[] b = rs.First().GetValue(null).ToString().Split('*');
                        UnionTypes.Add(b[0]);
                        errstr += "\r\n" + b[0];
                    }
                }

                #endregion
            }
            catch (Exception)
            {
                // Any reflection failure is logged and swallowed, so the caller gets whatever
                // entries were collected before it.
                Km_Log.WriteLog("Km_Finance_Factory.GetCommandPrinterTypeTypeList抛出异常", "");
            }
            return UnionTypes;

            #endregion
        }

        /// <summary>
        /// 获取加油机使用的银联接口对象
        /// </summary>
        /// <param name="UnionType"></param>
        /// <param name="comParams"></param>
        /// <returns></returns>
        public static Km_UnionPayClass GetInstance(string UnionType = "", string[] comParams = null)
        {
            #region 无注释的代码

            try
            {
                // The instance is created only once; after that the cached object is returned and
                // UnionType is ignored. An empty UnionType with nothing cached returns null.
                if (unionpay == null && !string.IsNullOrEmpty(UnionType))
                {
                    UnionType = "Km_UnionPay" + UnionType;
                    // Matching is case-insensitive: the selection "f" becomes "km_unionpayf",
                    // which matches class Km_UnionPayf.
                    UnionType = UnionType.ToLower();

                    var getfiles = from t in typeof(Km_UnionPayFactory).Assembly.GetTypes()
                                   where
                                       // 类必须直接继承银联接口基类   
                                       t.IsClass && t.Name.ToLower() == UnionType && (t.BaseType == typeof(Km_UnionPayClass))
                                   select t;
                    if ((getfiles != null) && (getfiles.Count() > 0))
                    {
                        // If no class matches, unionpay stays null, and null is returned with
                        // Returns set to -1.
                        unionpay = Activator.CreateInstance(getfiles.First()) as Km_UnionPayClass;
                    }
                }
            }
            catch (Exception err)
            {
                Returns = -1;
                Messages = "GetInstance 获取银联接口对象异常";
                Km_Log.WriteLog("GetInstance 获取银联接口对象异常:", err.Message.ToString());
            }

            // Returns is recomputed here, so the -1 set in the catch survives only when no
            // instance exists; Messages is not cleared on success.
            Returns = unionpay == null ? -1 : 1;
            return unionpay;
            #endregion
        }

        #endregion

        #region 收银机相关的接口

        /// <summary>
        /// 获取收银机使用的银联类型列表
        /// </summary>
        /// <returns></returns>
        public static List<string> GetDCTypeList()
        {
            #region

            List<string> DCTypes = new List<string>();
            try
            {
                #region 处理方式1 此方式使用反射来获取银联接口

                DCTypes.Add("0:无");
                foreach (Type t in (from t in typeof(Km_UnionPayClass).Assembly.GetTypes()
                                    where
                                        // 类必须直接继承银联接口基类   
                                       t.IsClass && (t.BaseType == typeof(Km_UnionPayClass))
                                    orderby t.Name
                                    select t))
                {
                    // 找到包含 DCType属性成员的类型   
                    var rs = from a in t.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
                             where a.Name == "DCType"//收银机使用的银联接口的属性
                             select a;
                    // Only classes that declare their own public static DCType field appear here,
                    // so a class with just a UnionType field is not offered to the cashier side.
                    if (rs != null && rs.Count() > 0)
                    {
                        string[] b = rs.First().GetValue(null).ToString().Split('*');
                        DCTypes.Add(b[0]);
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Unlike GetUnionTypeList, a failure here is logged and then rethrown wrapped in a
                // new Exception, so the caller gets no partial list.
                Km_Log.WriteLog("Km_Finance_Factory.GetCommandPrinterTypeTypeList抛出异常", "");
                throw new Exception(" Km_Finance_Factory.GetCommandPrinterTypeTypeList抛出异常" + ex.ToString());
            }
            return DCTypes;

            #endregion
        }

        /// <summary>
        /// 获取收银机使用的银联接口对象
        /// </summary>
        /// <param name="DcType"></param>
        /// <returns></returns>
        public static Km_UnionPayClass GetDCInstance(string DcType = "")
        {
            try
            {
                // Same caching rule as GetInstance, but the instance goes in the separate dcpay
                // field, so the pump and cashier sides can hold different implementations.
                if (dcpay == null && !string.IsNullOrEmpty(DcType))
                {
                    // Cashier classes are looked up under the "Km_DCPay" prefix, so a selection
                    // "x" matches a class named Km_DCPayX in any letter case.
                    DcType = "Km_DCPay" + DcType;
                    DcType = DcType.ToLower();
                    var getfiles = from t in typeof(Km_UnionPayFactory).Assembly.GetTypes()
                                   where
                                       // 类必须直接继承银联接口基类   
                                       t.IsClass && t.Name.ToLower() == DcType && (t.BaseType == typeof(Km_UnionPayClass))
                                   select t;
                    if ((getfiles != null) && (getfiles.Count() > 0))
                    {
                        dcpay = Activator.CreateInstance(getfiles.First()) as Km_UnionPayClass;
                    }
                }
            }
            catch (Exception err)
            {
                Returns = -1;
                Messages = "GetDCInstance 获取银联接口对象异常";
                Km_Log.WriteLog("GetDCInstance 获取银联接口对象异常:", err.Message.ToString());
            }

            Returns = dcpay == null ? -1 : 1;
            return dcpay;
        }

        #endregion


        /// <summary>
        /// 按UnionType规则读取接口类型名称
        /// </summary>
        /// <param name="_unionpay"></param>
        /// <returns></returns>
        public static string GetUnionTypeName(Km_UnionPayClass _unionpay)
        {
            try
            {
                Type type = _unionpay.GetType();
                System.Reflection.BindingFlags bindingFlags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public;
                // Reads the public static UnionType field of the instance's runtime type. If
                // _unionpay is null or the type has no such field, the exception lands in the
                // catch and "" is returned.
                string dcType = type.GetField("UnionType", bindingFlags).GetValue(_unionpay) == null ? "" : type.GetField("UnionType", bindingFlags).GetValue(_unionpay).ToString();
                if (string.IsNullOrEmpty(dcType))
                {
                    dcType = "";
                }
                // Takes the text between the first ':' and the first '*': "F:晋城农行*Km_UnionPayf"
                // gives "晋城农行". If neither mark is present, including the "" set above, the length
                // works out to -1, Substring throws and the catch returns "".
                dcType = dcType.Substring(dcType.IndexOf(":") + 1, dcType.IndexOf("*") - dcType.IndexOf(":") - 1);
                if (string.IsNullOrEmpty(dcType))
                {
                    dcType = "";
                }
                return dcType;
            }
            catch (Exception err)
            {
                Km_Log.WriteLog("读取接口类型名称错误:" + err.Message, "");
                return "";
            }
        }
    }
}
