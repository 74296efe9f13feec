/*
 * Turns DataTable rows into entity lists by reflection, matching each column name to a public
 * property of the same name and converting values through TranslateValue by the property's type.
 * ToEntityList drives ToEntity for each row. ToDataSet and ToText write plain-text dumps with one
 * block per row and one name=value line per column or property. TranslateValue maps nulls and
 * DBNull to type defaults or empty nullables, and reads Y, N, 1 and 0 as booleans.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Quanerel.Core;
using System.Reflection;

namespace TellaVan.Data
{
    public static class XmlSendResult
    {
        #region         对数据集以及实体的转换

        /// <summary>
        /// 从DataTable向LIST<E>的转换
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="dtMaster"></param>
        /// <returns></returns>
        public static List<TEntity> ToEntityList<TEntity>(DataTable dtMaster) where TEntity : class
        {
            List<TEntity> result = new List<TEntity>();
            // Null or rowless input gives an empty list, never null.
            if (dtMaster == null || dtMaster.Rows == null || dtMaster.Rows.Count <= 0)
            {
                return result;
            }
            foreach (DataRow row in dtMaster.Rows)
            {
                result.Add(ToEntity<TEntity>(row));
            }
            return result;
        }

        /// <summary>
        /// 将DataSet转换为文本表示
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public static string ToDataSet(DataSet ds)
        {
            StringBuilder sb = new StringBuilder();

            #region[ 赋值 ]
            // A null ds yields an empty string; each table gets a header with its name, and each
            // row is framed by lines of asterisks.
            if (ds != null)
            {
                foreach (DataTable dt in ds.Tables)
                {
                    sb.Append(String.Format("----------------# {0} #----------------\r\n", dt.TableName));
                    foreach (DataRow dr in dt.Rows)
                    {
                        sb.Append("**********************************************\r\n");
                        foreach (DataColumn dc in dt.Columns)
                        {
                            sb.Append(String.Format("{0}={1}\r\n", dc.ColumnName, BaseUtil.VarToStr(dr[dc.ColumnName])));
                        }
                        sb.Append("**********************************************\r\n");
                    }
                }
            } 
            #endregion
            return sb.ToString();
        }

        /// <summary>
        /// 从DataRow向泛型实体的转换
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="row"></param>
        /// <returns></returns>
        private static TEntity ToEntity<TEntity>(DataRow row) where TEntity : class
        {
            Type typeEntity = typeof(TEntity);
            // CreateInstance needs a public parameterless constructor on TEntity.
            TEntity entity = Activator.CreateInstance<TEntity>();

            PropertyInfo property;
            object value;
            foreach (DataColumn column in row.Table.Columns)
            {
                // GetProperty matches the column name exactly as written, case included; columns
                // without a matching public property are skipped.
                property = typeEntity.GetProperty(column.ColumnName);
                if (property == null)
                    continue;

                // byte[] columns bypass the typed conversion, and DBNull there becomes null.
                if (column.DataType != typeof(Byte[]))
                {
                    value = TranslateValue(property.PropertyType, row[column.ColumnName]);
                    // An isdel column, in any letter case, is inverted: for an int property a
                    // stored 1 becomes 0 and any other value becomes 1.
                    if (BaseUtil.VarToStr(column.ColumnName).ToLower() == "isdel")
                    {
                        if (BaseUtil.VarToStr(value) == "1")
                        {
                            value = TranslateValue(property.PropertyType, 0);
                        }
                        else
                        {
                            value = TranslateValue(property.PropertyType, 1);
                        }
                    }
                    // Property types outside TranslateValue's list receive the raw value, which
                    // SetValue rejects if it is not assignable, for example DBNull.
                    property.SetValue(entity, value, null);
                }
                else
                {
                    Byte[] valueBlob = null;
                    if (!(row[column.ColumnName] is DBNull))
                        valueBlob = TranslateValue(row[column.ColumnName]);

                    property.SetValue(entity, valueBlob, null);
                }

            }
            return entity;
        }

        #region[ 本打印方法只用于测试 ]

        /// <summary>
        /// 将实体数组转换为文本表示
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="items"></param>
        /// <returns></returns>
        public static string ToText<TEntity>(params TEntity[] items) where TEntity : class
        {
            // A null items yields an empty string, and an empty array yields only the header line
            // with the type's full name.
            Type typeEntity = typeof(TEntity);
            StringBuilder sb = new StringBuilder();
            if (items != null)
            {
                sb.Append(String.Format("----------------# {0} #----------------\r\n", typeEntity.FullName));
                foreach (TEntity item in items)
                {
                    sb.Append("**********************************************\r\n");
                    foreach (PropertyInfo property in typeEntity.GetProperties())
                    {
                        // Values go through TranslateValue, so a null string property prints as
                        // empty and a null int? prints nothing after the equals sign.
                        object value = TranslateValue(property.PropertyType, property.GetValue(item, null));
                        sb.Append(String.Format("{0}={1}\r\n", property.Name, value));
                    }
                    sb.Append("**********************************************\r\n");
                }
            }
            return sb.ToString();
        }
        #endregion

        #region 私有转换方法T/DB
        /// <summary>
        /// 获取相应实体类的值
        /// </summary>
        /// <param name="valueType"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static object TranslateValue(Type valueType, object value)
        {
            // Non-nullable types map null and DBNull to their default, with string becoming empty
            // and DateTime becoming MinValue; nullable types map them to an empty nullable. In the
            // double branch the conditional's type is double, so the 0 is boxed as 0.0. Bool and
            // bool? test the text first: Y or 1 give true, N or 0 give false, and anything else
            // goes to Convert.ToBoolean, so true works and yes throws.
            if (valueType == typeof(string))
                return value == DBNull.Value || value == null ? String.Empty : Convert.ToString(value);
            else if (valueType == typeof(double))
                return value == DBNull.Value || value == null ? 0 : Convert.ToDouble(value);
            else if (valueType == typeof(decimal))
                return value == DBNull.Value || value == null ? new decimal(0) : Convert.ToDecimal(value);
            else if (valueType == typeof(int))
                return value == DBNull.Value || value == null ? 0 : Convert.ToInt32(value);
            else if (valueType == typeof(bool))
                return value == DBNull.Value || value == null ? false : (BaseUtil.VarToStr(value) == "N") ? false :
                        (BaseUtil.VarToStr(value) == "Y") ? true : (BaseUtil.VarToStr(value) == "0") ? false :
                        (BaseUtil.VarToStr(value) == "1") ? true : Convert.ToBoolean(value);
            else if (valueType == typeof(DateTime))
                return value == DBNull.Value || value == null ? DateTime.MinValue : Convert.ToDateTime(value);
            else if (valueType == typeof(byte))
                return value == DBNull.Value || value == null ? (byte)0 : Convert.ToByte(value);
            else if (valueType == typeof(double?))
                return value == DBNull.Value || value == null ? new double?() : new double?(Convert.ToDouble(value));
            else if (valueType == typeof(decimal?))
                return value == DBNull.Value || value == null ? new decimal?() : new decimal?(Convert.ToDecimal(value));
            else if (valueType == typeof(int?))
                return value == DBNull.Value || value == null ? new int?() : new int?(Convert.ToInt32(value));
            else if (valueType == typeof(bool?))
                return value == DBNull.Value || value == null ? new bool?() : (BaseUtil.VarToStr(value) == "N") ? false :
                    (BaseUtil.VarToStr(value) == "Y") ? true : (BaseUtil.VarToStr(value) == "0") ? false :
                    (BaseUtil.VarToStr(value) == "1") ? true : Convert.ToBoolean(value);
            else if (valueType == typeof(DateTime?))
                return value == DBNull.Value || value == null ? new DateTime?() : new DateTime?(Convert.ToDateTime(value));
            else if (valueType == typeof(byte?))
                return value == DBNull.Value || value == null ? new byte?() : new byte?(Convert.ToByte(value));
            else
                return value;
        }


        /// <summary>
        /// 获取相应的Blob类的值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static byte[] TranslateValue(object value)
        {
            // Any value that is not a byte[] makes this cast throw; ToEntity calls it only for
            // byte[] columns with a non-DBNull value.
            return (byte[])value;
        }

        #endregion

        #endregion
    }
}
