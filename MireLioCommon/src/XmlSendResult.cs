/*
 * Converts between ADO.NET rows and entities, and renders rows or entities into the reply XML. The
 * templated paths ask TempleteProvider for a ResultProperties by SerializableType. They fill each
 * #key# placeholder of its Tmeplete with an escaped value, concatenate one fragment per row or
 * item, and wrap the result in the DATA/REP_RESULT envelope. The entity paths create TEntity by
 * reflection and set each property through TranslateValue, which turns null and DBNull into
 * per-type defaults; an isdel field is also inverted. ToDataSet and ToText produce name=value text
 * dumps rather than XML.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using MireLio.Common.Enums;
using System.Reflection;

namespace MireLio.Common
{
    public static class XmlSendResult
    {
        /// <summary>
        /// Built once as the XML declaration followed by
        /// &lt;DATA&gt;&lt;REP_RESULT&gt;#Content#&lt;/REP_RESULT&gt;&lt;/DATA&gt;; ToXmlString
        /// replaces the placeholder.
        /// </summary>
        private static string _XmlStringTemplete = string.Format("{0}<{1}><{2}>{3}</{2}></{1}>", XmlKeys.Head, XmlKeys.Root, XmlKeys.Send_Data, XmlKeys.Send_Replace);
        private static string ToXmlString(string content)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(_XmlStringTemplete);
            // Content is inserted as raw text; this method does not XML-escape it, so any
            // escaping of values must happen before it is passed in.
            sb.Replace(XmlKeys.Send_Replace, content);
            return sb.ToString();
        }

        /// <summary>
        /// Rows are rendered in table order and concatenated inside a single REP_RESULT; a table
        /// with no rows gives an empty REP_RESULT element.
        /// </summary>
        public static string ToXmlString(SerializableType type, DataTable data)
        {
            ResultProperties templete = MireLio.Common.Providers.TempleteProvider.GetTmpleteByType(type);
            StringBuilder sb = new StringBuilder();

            foreach (DataRow row in data.Rows)
            {
                sb.Append(SerializableToXML(templete, row));
            }
            return ToXmlString(sb.ToString());
        }

        /// <summary>
        /// 取第一个Table数据
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="dsData"></param>
        /// <returns></returns>
        public static List<TEntity> ToEntityList<TEntity>(SerializableType type, DataSet dsData) where TEntity : class
        {
            List<TEntity> items = new List<TEntity>();
            // A null DataSet, or one without tables, yields an empty list rather than an
            // exception.
            if (dsData == null || dsData.Tables == null || dsData.Tables.Count <= 0)
            {
                return items;
            }

            // Only Tables[0] is read; template keys name TEntity properties and template values
            // name row columns, as ToEntity uses them.
            DataTable data = dsData.Tables[0];
            ResultProperties templete = MireLio.Common.Providers.TempleteProvider.GetTmpleteByType(type);
            foreach (DataRow row in data.Rows)
            {

                items.Add(ToEntity<TEntity>(templete, row));
            }
            return items;
        }
        public static List<TEntity> ToEntityList<TEntity>(SerializableType type, DataTable dtData) where TEntity : class
        {
            List<TEntity> items = new List<TEntity>();
            // A table with no rows gives an empty list.
            if (dtData.Rows == null || dtData.Rows == null || dtData.Rows.Count <= 0)
            {
                return items;
            }
            DataTable data = dtData;
            ResultProperties templete = MireLio.Common.Providers.TempleteProvider.GetTmpleteByType(type);
            foreach (DataRow row in data.Rows)
            {
                items.Add(ToEntity<TEntity>(templete, row));
            }
            return items;
        }
        /// <summary>
        /// DataTable到实体的转换
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="dtMaster"></param>
        /// <returns></returns>
        public static List<TEntity> ToEntityList<TEntity>(this DataTable dtMaster) where TEntity : class
        {
            List<TEntity> items = new List<TEntity>();

            // Needs no template: columns are matched to TEntity properties by name, and a null
            // table or one with no rows returns an empty list.
            if (dtMaster == null || dtMaster.Rows == null || dtMaster.Rows.Count <= 0)
            {
                return items;
            }

            DataTable data = dtMaster;
            foreach (DataRow row in data.Rows)
            {
                items.Add(ToEntity<TEntity>(row));
            }
            return items;
        }


        public static string ToXmlString<TEntity>(SerializableType type, List<TEntity> list) where TEntity : class
        {
            ResultProperties templete = MireLio.Common.Providers.TempleteProvider.GetTmpleteByType(type);
            StringBuilder sb = new StringBuilder();

            // Each item is rendered through the type's template; a null list throws when
            // enumerated.
            foreach (TEntity item in list)
            {
                sb.Append(SerializableToXML<TEntity>(templete, item));
            }
            return ToXmlString(sb.ToString());
        }

        private static string SerializableToXML(ResultProperties property, DataRow row)
        {
            StringBuilder sb = new StringBuilder(property.Tmeplete);

            foreach (string key in property.Properties.Keys)
            {
                // A DBNull cell is not null, but its ToString() is empty, so both null and DBNull
                // become an empty string.
                string val = row[property.Properties[key]] == null ? string.Empty : row[property.Properties[key]].ToString();
                // Escape turns markup characters into entities, so A&B becomes A&amp;B, and
                // Replace fills every occurrence of the placeholder.
                sb.Replace(string.Format("#{0}#", key), System.Security.SecurityElement.Escape(val));
            }

            return sb.ToString();
        }

        public static string ToDataSet(DataSet ds)
        {
            // Despite the name, this builds a text dump: each table gets a dashed header with its
            // name, and each row a star-bordered block of column=value lines. A null DataSet gives
            // an empty string.
            StringBuilder sb = new StringBuilder();
            if (ds != null)
            {
                foreach (DataTable dtTable in ds.Tables)
                {
                    sb.Append(string.Format("----------------# {0} #----------------\r\n", dtTable.TableName));
                    foreach (DataRow rowSub in dtTable.Rows)
                    {
                        sb.Append("**********************************************\r\n");
                        foreach (DataColumn colSub in dtTable.Columns)                        
                        {
                            sb.Append(string.Format("{0}={1}\r\n", colSub.ColumnName, Quanerel.Core.BaseUtil.VarToStr(rowSub[colSub.ColumnName])));
                        }
                        sb.Append("**********************************************\r\n");
                    }
                }
            }
            return sb.ToString();
        }

        private static string SerializableToXML<TEntity>(ResultProperties property, TEntity item) where TEntity : class
        {
            Type type = typeof(TEntity);
            StringBuilder sb = new StringBuilder(property.Tmeplete);

            foreach (string key in property.Properties.Keys)
            {
                // The property named by the map value must exist as a public property of TEntity,
                // because GetProperty returns null otherwise and GetValue then throws.
                PropertyInfo col = type.GetProperty(property.Properties[key]);
                object val = col.GetValue(item, null);
                // Null values become empty text; all other values are escaped the same way as row
                // values.
                sb.Replace(string.Format("#{0}#", key), val == null ? string.Empty : System.Security.SecurityElement.Escape(val.ToString()));
            }

            return sb.ToString();
        }


        private static TEntity ToEntity<TEntity>(ResultProperties property, DataRow row)where TEntity:class
        {
            Type type=typeof(TEntity);

            // TEntity needs a public parameterless constructor, or CreateInstance throws.
            TEntity item=Activator.CreateInstance<TEntity>();

            foreach (string key in property.Properties.Keys)
            {
                // Here the map key names the property and the map value names the column, the
                // reverse of the entity-to-XML path.
                PropertyInfo col = type.GetProperty(key);
                
                object value=TranslateValue(col.PropertyType,row[property.Properties[key]]);

                // The isdel field is inverted, with the key matched case-insensitively. A
                // translated value whose text is 1 becomes 0, and anything else becomes 1. So an
                // int column holding 1 sets 0, and one holding 0 or DBNull sets 1.
                if (Quanerel.Core.BaseUtil.VarToStr(key).ToLower() == "isdel")
                {
                    if (Quanerel.Core.BaseUtil.VarToStr(value) == "1")
                    {
                        value = TranslateValue(col.PropertyType, 0);
                    }
                    else
                    {
                        value = TranslateValue(col.PropertyType, 1);
                    }
                }

                col.SetValue(item, value, null);
            }

            return item;
        }
       

        private static TEntity ToEntity<TEntity>(DataRow row) where TEntity : class
        {
            Type type = typeof(TEntity);

            TEntity item = Activator.CreateInstance<TEntity>();

            foreach (DataColumn dc in row.Table.Columns)
            {
                // GetProperty matches case-sensitively, so a column called name does not fill a
                // property Name; unmatched columns are skipped.
                PropertyInfo col = type.GetProperty(dc.ColumnName);

                if (col == null)
                {
                    continue;
                }

                // Binary columns bypass TranslateValue's type switch and are cast directly.
                if (dc.DataType != typeof(byte[]))
                {
                    object value = TranslateValue(col.PropertyType, row[dc.ColumnName]);
                    // Applies the same isdel inversion as the templated path, keyed here on the
                    // column name.
                    if (Quanerel.Core.BaseUtil.VarToStr(dc.ColumnName).ToLower() == "isdel")
                    {
                        if (Quanerel.Core.BaseUtil.VarToStr(value) == "1")
                        {
                            value = TranslateValue(col.PropertyType, 0);
                        }
                        else
                        {
                            value = TranslateValue(col.PropertyType, 1);
                        }
                    }
                    col.SetValue(item, value, null);
                }
                else
                {
                    byte[] value=null;
                    // A DBNull cell leaves the property null.
                    if (!(row[dc.ColumnName] is System.DBNull))
                         value = TranslateValue(row[dc.ColumnName]);
                    col.SetValue(item, value, null);
                }
            }

            return item;
        }

        /// <summary>
        /// Dumps entity properties as name=value text.
        /// </summary>
        public static string ToText<TEntity>(this TEntity[] items) where TEntity : class
        {
            Type type = typeof(TEntity);
            StringBuilder sb = new StringBuilder();
            // A null array returns an empty string. Otherwise a header with the type's full name
            // is written, then a star-bordered block per element with one name=value line for each
            // public property.
            if (items != null)
            {
                sb.Append(string.Format("----------------# {0} #----------------\r\n", type.FullName));
                foreach (TEntity item in items)
                {
                    sb.Append("**********************************************\r\n");
                    foreach (PropertyInfo info in type.GetProperties())
                    {
                        // TranslateValue turns null strings into empty text; nullable types stay
                        // null, which formats as nothing.
                        object ret = TranslateValue(info.PropertyType, info.GetValue(item, null)) ;
                        sb.Append(string.Format("{0}={1}\r\n", info.Name, ret ));
                    }
                    sb.Append("**********************************************\r\n");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Maps a raw value onto the target property type. Null or DBNull gives 0, false, an empty
        /// string or a fixed DateTime for the plain types, and null for the nullable ones. Other
        /// values go through Convert, which rounds to the nearest even integer (2.5 to Int32 gives
        /// 2) and throws on out-of-range or unparsable input.
        /// </summary>
        private static object TranslateValue(Type valueType, object value)
        {
            if (valueType == typeof(string))
                return (value == null || value == DBNull.Value) ? string.Empty : Convert.ToString(value);

            if (valueType == typeof(double))
                return (value == null || value == DBNull.Value) ? (double)0 : Convert.ToDouble(value);

            if (valueType == typeof(decimal))
                return (value == null || value == DBNull.Value) ? decimal.Zero : Convert.ToDecimal(value);

            if (valueType == typeof(int))
                return (value == null || value == DBNull.Value) ? 0 : Convert.ToInt32(value);

            if (valueType == typeof(bool))
            {
                // The flag texts Y/N and 1/0 are checked first, so "Y" gives true; any other text
                // goes to Convert.ToBoolean, which accepts True or False and throws
                // FormatException otherwise.
                if (value == null || value == DBNull.Value) return false;
                string text = Quanerel.Core.BaseUtil.VarToStr(value);
                if (text == "N" || text == "0") return false;
                if (text == "Y" || text == "1") return true;
                return Convert.ToBoolean(value);
            }

            if (valueType == typeof(DateTime))
                return (value == null || value == DBNull.Value) ? new DateTime(1900, 1, 1, 0, 0, 0) : Convert.ToDateTime(value);

            if (valueType == typeof(byte))
                return (value == null || value == DBNull.Value) ? (byte)0 : Convert.ToByte(value);

            if (valueType == typeof(double?))
                return (value == null || value == DBNull.Value) ? (double?)null : Convert.ToDouble(value);

            if (valueType == typeof(decimal?))
                return (value == null || value == DBNull.Value) ? (decimal?)null : Convert.ToDecimal(value);

            if (valueType == typeof(int?))
                return (value == null || value == DBNull.Value) ? (int?)null : Convert.ToInt32(value);

            if (valueType == typeof(bool?))
            {
                if (value == null || value == DBNull.Value) return (bool?)null;
                string text = Quanerel.Core.BaseUtil.VarToStr(value);
                if (text == "N" || text == "0") return (bool?)false;
                if (text == "Y" || text == "1") return (bool?)true;
                return (bool?)Convert.ToBoolean(value);
            }

            if (valueType == typeof(DateTime?))
                return (value == null || value == DBNull.Value) ? (DateTime?)null : Convert.ToDateTime(value);

            if (valueType == typeof(byte?))
                return (value == null || value == DBNull.Value) ? (byte?)null : Convert.ToByte(value);

            // Any other type, such as long, Guid or an enum, is returned unchanged, so the value
            // must already match the property type or SetValue throws.
            return value;
        }
       
        private static byte[] TranslateValue(object value)
        {
            // Throws InvalidCastException if the cell does not hold a byte array.
            return (byte[])value;
        }
    }
}
