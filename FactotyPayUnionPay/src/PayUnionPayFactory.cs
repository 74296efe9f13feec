using System;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Factoty_PayUnionPay
{
    /// <summary>
    /// 银联支付工厂: every PayUnionPayClass subclass with a public static UnionPayType
    /// "显示名*ClassName" is a provider, chosen by its class name (SysSetting Pay_UnionPay_Type).
    /// </summary>
    public static class PayUnionPayFactory
    {
        /// <summary>
        /// 银联类型列表: column UnionPayType (class name)
        /// </summary>
        public static DataTable GetUnionPayTypeList()
        {
            DataTable table = new DataTable("UnionPayType");
            table.Columns.Add("UnionPayType", typeof(string));
            foreach (Type t in Providers())
            {
                table.Rows.Add(t.Name);
            }
            return table;
        }

        /// <summary>
        /// 按银联类型 (class name, without case) 创建支付对象; null when no provider has that name
        /// </summary>
        public static PayUnionPayClass GetInstance(string unionPayType)
        {
            if (string.IsNullOrEmpty(unionPayType) || unionPayType == "0")
            {
                return null;
            }
            Type type = Providers().FirstOrDefault(t => string.Equals(t.Name, unionPayType, StringComparison.OrdinalIgnoreCase));
            if (type == null)
            {
                Log.WriteLog("未找到银联类型:" + unionPayType);
                return null;
            }
            PayUnionPayClass ppc = (PayUnionPayClass)Activator.CreateInstance(type);
            ppc.UnionPay_Type = type.Name;
            return ppc;
        }

        private static Type[] Providers()
        {
            return typeof(PayUnionPayClass).Assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && t.IsSubclassOf(typeof(PayUnionPayClass)) && Registration(t) != null)
                .OrderBy(t => t.Name)
                .ToArray();
        }

        private static string Registration(Type t)
        {
            FieldInfo field = t.GetField("UnionPayType", BindingFlags.Public | BindingFlags.Static);
            return field == null ? null : field.GetValue(null) as string;
        }
    }
}
