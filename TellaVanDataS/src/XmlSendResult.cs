/*
 * Converts ADO.NET data into typed objects and into readable text. ToEntityList passes each
 * DataRow to ToEntity, which creates a TEntity and copies every column whose name matches a public
 * property or field. TranslateValue first converts each value to that member's type. ToDataSet and
 * ToText render a DataSet or entity objects as name=value lines between separator rows. The class
 * is static and holds no state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Reflection;


namespace TellaVan.DataS
{
    /// <summary>
    /// 基于Entity的数据转换类.
    /// 支持将DataTable转化为实体列表，以及将DataSet和实体类对象转化为描述字符串
    /// </summary>
    public static class XmlSendResult
    {
        #region Entity类的操作
        /// <summary>
        /// Dataset为Table转化为Entity[]
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="dtMaster"></param>
        /// <returns></returns>
        public static List<TEntity> ToEntityList<TEntity>(DataTable dtMaster)
               where TEntity : class
        {
            List<TEntity> lstEntity = new List<TEntity>();
            // A null table, null rows or zero rows all give an empty list, never null.
            if ((dtMaster == null) || (dtMaster.Rows == null) || (dtMaster.Rows.Count <= 0)) return lstEntity;

            foreach (DataRow row in dtMaster.Rows)
            {
                // One entity per row, kept in the table's row order.
                lstEntity.Add(ToEntity<TEntity>(row));
            }
            return lstEntity;
        }

        /// <summary>
        /// 将DataSet里面的所有表格转化为字符串
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public static string ToDataSet(DataSet ds)
        {
            StringBuilder res = new StringBuilder();
            if (ds != null)
            {
                foreach (DataTable dt in ds.Tables)
                {
                    // Each table gets a header line with its name, and each row is enclosed in
                    // lines of asterisks.
                    res.Append(string.Format("----------------# {0} #----------------\r\n", dt.TableName));
                    foreach (DataRow row in dt.Rows)
                    {
                        res.Append("**********************************************\r\n");
                        foreach (DataColumn col in dt.Columns)
                        {
                            // Each column becomes one line such as Name=value, with the value
                            // passed through BaseUtil.VarToStr.
                            res.Append(string.Format("{0}={1}\r\n",
                                col.ColumnName, BaseUtil.VarToStr(row[col.ColumnName])));
                        }
                        res.Append("**********************************************\r\n");
                    }
                }
            }

            return res.ToString();
        }

        private static TEntity ToEntity<TEntity>(DataRow row)
              where TEntity : class
        {
            Type typeOfEntity = typeof(TEntity);
            // CreateInstance needs a public parameterless constructor and throws without one.
            TEntity entity = Activator.CreateInstance<TEntity>();
            foreach (DataColumn col in row.Table.Columns)
            {
                // GetProperty and GetField with only a name find public members, matching
                // case-sensitively; columns with no matching member are skipped.
                PropertyInfo pInfo = typeOfEntity.GetProperty(col.ColumnName);
                FieldInfo fInfo = typeOfEntity.GetField(col.ColumnName);
                if (null == pInfo && null == fInfo)
                    continue;

                if (col.DataType != typeof(byte[]))
                {
                    // When both exist, the property's type is used and the property receives the
                    // value.
                    Type colType = null == pInfo ? fInfo.FieldType : pInfo.PropertyType;
                    object value = TranslateValue(colType, row[col.ColumnName]);
                    // A column named isdel, in any letter case, is inverted: if the converted
                    // value's BaseUtil.VarToStr text is "1", the member gets 0, otherwise 1, each
                    // converted to the member's type.
                    if (BaseUtil.VarToStr(col.ColumnName).ToLower() == "isdel")
                    {
                        if (BaseUtil.VarToStr(value) == "1")
                        { value = TranslateValue(colType, 0); }
                        else
                        { value = TranslateValue(colType, 1); }
                    }
                    if (null != pInfo) pInfo.SetValue(entity, value, null);
                    else fInfo.SetValue(entity, value);
                }
                else
                {
                    // byte[] columns skip the type switch: a DBNull cell leaves null, and any
                    // other value is cast straight to byte[].
                    byte[] value = null;
                    if (!(row[col.ColumnName] is DBNull)) value = TranslateValue(row[col.ColumnName]);
                    if (null != pInfo) pInfo.SetValue(entity, value, null);
                    else fInfo.SetValue(entity, value);
                }
            }
            return entity;
        }

        /// <summary>
        /// 抛弃模式的转化方法
        /// </summary>
        /// <typeparam name="TEntity">实体的类型</typeparam>
        /// <param name="items">实体类对象</param>
        /// <returns>实体对象的拆分属性后的值的描述</returns>
        public static string ToText<TEntity>(params TEntity[] items)
            where TEntity : class
        {
            Type typeOfEntity = typeof(TEntity);
            StringBuilder res = new StringBuilder();
            if (items != null)
            {
                // The header uses the type's full name; a null array yields "", but an empty array
                // still yields the header.
                res.Append(string.Format("----------------# {0} #----------------\r\n", typeOfEntity.FullName));
                foreach (TEntity item in items)
                {
                    res.Append("**********************************************\r\n");

                    // Only public properties are listed; fields are not printed.
                    foreach (PropertyInfo info in typeOfEntity.GetProperties())
                    {
                        // Values pass through TranslateValue, so a null string property prints as
                        // empty and a null int? prints as nothing.
                        object vv = TranslateValue(info.PropertyType, info.GetValue(item, null));
                        res.Append(string.Format("{0}={1}\r\n",
                            info.Name, vv));
                    }
                    res.Append("**********************************************\r\n");
                }
            }
            return res.ToString();
        }
        #endregion

        #region 数据转换
        /// <summary>
        /// 将值转化为需要的类型
        /// </summary>
        /// <param name="valueType"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static object TranslateValue(Type valueType, object value)
        {
            // Types are matched exactly. Null or DBNull gives null for nullable types and the zero
            // value for the others, with DateTime.MinValue for dates. Unlisted types such as long,
            // Guid or enums are returned unchanged.
            if (valueType == typeof(string))//string
                return ((value == DBNull.Value) || (value == null)) ? string.Empty : Convert.ToString(value);

            if (valueType == typeof(double))
                return ((value == DBNull.Value) || (value == null)) ? 0.0 : Convert.ToDouble(value);

            if (valueType == typeof(decimal))
                return ((value == DBNull.Value) || (value == null)) ? 0.0m : Convert.ToDecimal(value);

            if (valueType == typeof(int))
                return ((value == DBNull.Value) || (value == null)) ? 0 : Convert.ToInt32(value);

            // Judged by the BaseUtil.VarToStr text: "N" and "0" give false, "Y" and "1" give true,
            // and null gives false. Any other value falls to Convert.ToBoolean, which accepts
            // True/False text and numbers but throws on other strings.
            if (valueType == typeof(bool))
                return (value != DBNull.Value) && (value != null) && ((BaseUtil.VarToStr(value) != "N") && (BaseUtil.VarToStr(value) == "Y" || BaseUtil.VarToStr(value) != "0" && (BaseUtil.VarToStr(value) == "1" || Convert.ToBoolean(value))));

            if (valueType == typeof(DateTime))
                return ((value == DBNull.Value) || (value == null)) ? DateTime.MinValue : Convert.ToDateTime(value);

            if (valueType == typeof(byte))
                return ((value == DBNull.Value) || (value == null)) ? (byte)0x00 : Convert.ToByte(value);

            if (valueType == typeof(double?))
                return ((value == DBNull.Value) || (value == null)) ? null : (double?)Convert.ToDouble(value);

            if (valueType == typeof(decimal?))
                return ((value == DBNull.Value) || (value == null)) ? null : (decimal?)Convert.ToDecimal(value);

            if (valueType == typeof(int?))
                return ((value == DBNull.Value) || (value == null)) ? null : (int?)Convert.ToInt32(value);

            // Same rules as bool, except that null or DBNull gives null instead of false.
            if (valueType == typeof(bool?))
                return ((value == DBNull.Value) || (value == null)) ? null : (bool?)((BaseUtil.VarToStr(value) != "N") && (BaseUtil.VarToStr(value) == "Y" || BaseUtil.VarToStr(value) != "0" && (BaseUtil.VarToStr(value) == "1" || Convert.ToBoolean(value))));

            if (valueType == typeof(DateTime?))
                return ((value == DBNull.Value) || (value == null)) ? null : (DateTime?)Convert.ToDateTime(value);

            if (valueType == typeof(byte?))
                return ((value == DBNull.Value) || (value == null)) ? null : (byte?)Convert.ToByte(value);

            return value;
        }
        /// <summary>
        /// 将字段从DataRow中转化为数据。
        /// </summary>
        /// <param name="value">要转化为数据的值</param>
        private static Byte[] TranslateValue(object value)
        {
            // The cast throws InvalidCastException if the cell holds anything but a byte array.
            return (Byte[])value;
        }
        #endregion
    }
}
