/*
 * Turns IDataReader results into DataTables and DataRows, builds and copies DataTable rows and
 * columns, and resolves connection strings by key. The reader converters build columns through
 * Quanerel.Core.DbUtil.AddSchemaColumns, and all of them except ConvertTableFromReader close the
 * reader when done, even on error. Connection strings come from a static dictionary cache. A miss
 * reads appSettings, swaps the password value for its decrypted form and stores the result, and
 * SetConnString can place entries in the cache beforehand.
 */
using System;
using System.Configuration;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Quanerel.Core;


namespace TellaVan.DataS
{
    public class DbUtil
    {
        public const string DefaultConnKey = "AuthConnectionString";
        /// <summary>
        /// Cache shared by the whole process, created lazily by SetConnString or GetConnString.
        /// </summary>
        private static Dictionary<string, string> _dictConnString;

        internal static DataTable ConvertTable(IDataReader reader)
        {
            DataTable targetTable = new DataTable();
            try
            {
                targetTable = DbUtil.ConvertTableFromReader(reader);
            }
            finally
            {
                reader.Close();
            }
            return targetTable;
        }

        internal static DataTable ConvertTableFromReader(IDataReader reader)
        {
            DataTable targetTable = new DataTable();
            targetTable.Columns.Clear();
            // A null schema table is taken as a command without a result set, such as a plain
            // UPDATE, and gives a one-row table holding RecordsAffected.
            DataTable schemaTable = reader.GetSchemaTable();
            if (schemaTable != null)
            {
                Quanerel.Core.DbUtil.AddSchemaColumns(targetTable, schemaTable);

                while (reader.Read())
                {
                    DataRow dataRow = targetTable.NewRow();
                    // Values are copied by column name, so each column AddSchemaColumns adds must
                    // be a name the reader can look up.
                    for (int j = 0; j < targetTable.Columns.Count; j++)
                        dataRow[targetTable.Columns[j].ColumnName] = reader[targetTable.Columns[j].ColumnName];
                    targetTable.Rows.Add(dataRow);
                }
            }
            else
            {
                DataColumn column = new DataColumn("RowsAffected");
                targetTable.Columns.Add(column);
                DataRow dataRow = targetTable.NewRow();
                dataRow[0] = reader.RecordsAffected;
                targetTable.Rows.Add(dataRow);
            }
            // AcceptChanges marks the rows Unchanged, so they do not show up as pending inserts in
            // GetChanges.
            targetTable.AcceptChanges();
            return targetTable;
        }

        public static DataRow GetRow(object source)
        {
            if (source == null)
            {
                return null;
            }
            // A DataRowView, as from a bound DataView, is unwrapped to its Row; non-null values of
            // other types throw.
            if (source is DataRowView || source is DataRow)
            {
                DataRow dr;
                if (source is DataRowView)
                    dr = ((DataRowView)source).Row;
                else
                    dr = (DataRow)source;
                return dr;
            }
            else
                throw new Exception("Cannot Convert To DataRow");
        }

        #region ConvertRow方法（根据已经初始化的IDataReader来得到DataRow）

        //根据已经初始化的IDataReader来得到DataRow
        internal static DataRow ConvertRow(IDataReader reader)
        {
            DataRow dataRow = null;
            try
            {
                // Each record read builds a new table and row, so the row returned is from the
                // last record, in its own one-row table; an empty reader gives null.
                while (reader.Read())
                {
                    DataTable targetTable = new DataTable();
                    // The ordinals returned map each added column i to the reader field read into
                    // it.
                    ArrayList ordinals = Quanerel.Core.DbUtil.AddSchemaColumns(targetTable, reader.GetSchemaTable());
                    dataRow = targetTable.NewRow();
                    for (int i = 0; i < ordinals.Count; i++)
                        dataRow[i] = reader.GetValue((int)ordinals[i]);
                    targetTable.Rows.Add(dataRow);
                }
            }
            finally
            {
                reader.Close();
            }
            return dataRow;
        }
        #endregion

        #region ConvertRows方法（将已经初始化的IDataReader转化成DataRow数组）
        //将已经初始化的IDataReader转化成DataRow数组
        internal static DataRow[] ConvertRows(IDataReader reader)
        {
            ArrayList list = new ArrayList();
            DataRow dataRow = null;
            DataRow[] dataRows = new DataRow[0];
            DataRow dataRowDemo = null;
            DataTable targetTable = new DataTable();
            try
            {
                // Unlike ConvertRow, all rows share one table built once from the schema.
                ArrayList ordinals = Quanerel.Core.DbUtil.AddSchemaColumns(targetTable, reader.GetSchemaTable());
                while (reader.Read())
                {
                    dataRowDemo = targetTable.NewRow();
                    for (int i = 0; i < ordinals.Count; i++)
                        dataRowDemo[i] = reader.GetValue((int)ordinals[i]);
                    targetTable.Rows.Add(dataRowDemo);
                    list.Add(dataRowDemo);
                }
                targetTable.AcceptChanges();
                // An empty reader gives a zero-length array, not null.
                dataRows = new DataRow[list.Count];
                for (int i = 0; i < list.Count; i++)
                {
                    dataRows[i] = (DataRow)list[i];
                }
            }
            finally
            {
                reader.Close();
            }
            return dataRows;
        }
        #endregion

        public static void AddColumn(DataTable dt, string columnName, Type columnType)
        {
            DataColumn column = new DataColumn(columnName, columnType);
            dt.Columns.Add(column);
        }
        public static void AddCalcColumn(DataTable dt, string columnName, Type columnType, string expr)
        {
            DataColumn column = new DataColumn(columnName, columnType);
            // The DataTable computes this column's value from expr, e.g. "Price * Qty", so it
            // cannot be set directly.
            column.Expression = expr;
            dt.Columns.Add(column);
        }

        public static DataRow AddRow(DataTable dt)
        {
            DataRow newRow = dt.NewRow();
            dt.Rows.Add(newRow);
            return newRow;
        }

        public static DataTable CopyTable(DataTable dt, string[] clearFields)
        {
            // Clone copies the schema only; rows are then copied one by one and added as new rows.
            DataTable newDT = dt.Clone();
            foreach (DataRow dr in dt.Rows)
            {
                DataRow newRow = newDT.NewRow();
                foreach (DataColumn dc in dt.Columns)
                {
                    //要去掉的列    
                    if (StrUtil.In(dc.ColumnName, clearFields))
                    {
                        // Columns named in clearFields, as matched by StrUtil.In, are set to
                        // DBNull in the copy.
                        newRow[dc.ColumnName] = DBNull.Value;
                    }
                    else
                    {
                        newRow[dc.ColumnName] = dr[dc.ColumnName];
                    }
                }
                newDT.Rows.Add(newRow);
            }
            return newDT;
        }
        /// <summary>
        /// 拷贝数据源table的数据到目的table中,按h中的列名映射（目的列名 -> 源列名）拷贝
        /// </summary>
        /// <param name="source"></param>
        /// <param name="dest"></param>
        /// <param name="h"></param>
        public static void CopyTable(DataTable source, DataTable dest, Hashtable h)
        {
            foreach (DataRow dr in source.Rows)
            {
                DataRow row = dest.NewRow();
                // Keys of h are destination column names and values are source column names, e.g.
                // h["Name"] = "CustName" copies CustName into Name; destination columns not in h
                // stay at their defaults.
                foreach (string key in h.Keys)
                {
                    row[key] = dr[BaseUtil.VarToStr(h[key])];
                }
                dest.Rows.Add(row);
            }
        }



        #region GetConnString方法（通过key来得到数据库的连接字符串）
        //通过key来得到数据库的连接字符串
        public static void SetConnString(string key, string connStr)
        {
            if (_dictConnString == null)
            {
                _dictConnString = new System.Collections.Generic.Dictionary<string, string>();
            }
            // Overrides the configured value for key, since GetConnString checks the cache before
            // the configuration.
            _dictConnString[key] = connStr;
        }
        public static string GetConnString()
        {
            return GetConnString("");
        }

        public static string GetConnString(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = DefaultConnKey;
            }
            if (_dictConnString == null)
            {
                _dictConnString = new System.Collections.Generic.Dictionary<string, string>();
            }
            if (_dictConnString.ContainsKey(key))
            {
                return _dictConnString[key];
            }
            else
            {
                // A missing setting gives null, which is cached and returned as is.
                string str = ConfigurationSettings.AppSettings[key];

                string passwordVal = "";
                if (BaseUtil.VarToStr(str) != "")
                {
                    // Example: "Server=s;Password=abc;Database=d" finds "Password=abc;..."
                    // case-insensitively, cuts at the first ';' to "Password=abc", and keeps the
                    // part after '=' as "abc". That text is then replaced with
                    // StreamUtil.Decrypt's result.
                    int passwordAt = BaseUtil.VarToStr(str).ToLower().IndexOf("password=");
                    if (passwordAt >= 0)
                    {
                        passwordVal = str.Substring(passwordAt);
                        if (passwordVal.IndexOf(";") > 0)
                        {
                            passwordVal = passwordVal.Substring(0, passwordVal.IndexOf(";"));
                        }
                        passwordVal = passwordVal.Substring(passwordVal.IndexOf("=") + 1, passwordVal.Length - passwordVal.IndexOf("=") - 1);
                        if (passwordVal != "")
                            str = str.Replace(passwordVal, BaseUtil.VarToStr(StreamUtil.Decrypt(passwordVal, "YOUR_DECRYPT_KEY")));
                    }
                }

                // The decrypted string is cached, so later calls for this key skip the
                // configuration and the decryption.
                _dictConnString[key] = str;

                return str;
            }
        }
        #endregion
    }



}
