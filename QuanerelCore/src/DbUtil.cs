/*
 * Turns IDataReader results into DataTables, single DataRows or row arrays, and offers helpers
 * that copy, sum, merge and delete DataTable rows, build a table from JSON, and dump tables for
 * debugging or XML export. The reader conversions all go through AddSchemaColumns, which builds
 * columns from the reader's schema table and returns the source ordinals, so a column whose name
 * repeats is dropped after the first. ConvertTable, ConvertRow and ConvertRows close the reader in
 * finally blocks, while ConvertTableFromReader leaves it open. Row arithmetic runs from CalcRow,
 * which formats field values into an expression for MathExpr.Eval, up to SumTable, which totals it
 * over a table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web.Script.Serialization;

namespace Quanerel.Core
{
    public class DbUtil
    {

        public static object[] ConertTableToObject(DataTable table)
        {
            object[] objArr = new object[table.Rows.Count];
            for (int i = 0; i < table.Rows.Count; i++)
            {
                // Only the first column of each row is taken, as a string; DBNull becomes ""
                // through ToString.
                objArr[i] = table.Rows[i][0].ToString();
            }
            return objArr;
        }
        /// <summary>
        /// 从reader转换得的table中包含全部reader的结构和数据
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static DataTable ConvertTableFromReader(IDataReader reader)
        {
            DataTable ret = new DataTable();
            
            ret.Columns.Clear();
            //根据返回类型得数据
            //将reader中得数据全部放入Table中
            DataTable schemaTable = reader.GetSchemaTable();
            // A reader with no result set, such as one from an update, has no schema table; the
            // result is then a single row holding the RecordsAffected count.
            if (schemaTable != null)
            {
                ArrayList ordinals = AddSchemaColumns(ret, schemaTable);
                // Values are copied by the ordinal of each kept column; a repeated name keeps its
                // first column.
                while (reader.Read())
                {
                    DataRow dr = ret.NewRow();
                    for (int i = 0; i < ordinals.Count; i++)
                    {
                        dr[i] = reader.GetValue((int)ordinals[i]);
                    }
                    ret.Rows.Add(dr);
                }
            }
            else
            {
                DataColumn dataColumn = new DataColumn("RowsAffected");
                ret.Columns.Add(dataColumn);
                DataRow dr = ret.NewRow();
                dr[0] = reader.RecordsAffected;
                ret.Rows.Add(dr);
            }
            // AcceptChanges marks the loaded rows Unchanged, so later edits show up as
            // modifications against these values.
            ret.AcceptChanges();
            return ret;
        }

        /// <summary>
        /// Adds a column for each schema row whose name the table does not hold yet, and returns
        /// the reader ordinals of the columns added, so a repeated name keeps its first column.
        /// </summary>
        public static ArrayList AddSchemaColumns(DataTable table, DataTable schemaTable)
        {
            ArrayList ordinals = new ArrayList();
            for (int i = 0; i < schemaTable.Rows.Count; i++)
            {
                DataRow schemaRow = schemaTable.Rows[i];
                string columnName = (string)schemaRow["ColumnName"];
                bool isExist = false;
                foreach (DataColumn col in table.Columns)
                {
                    if (col.ColumnName == columnName)
                    {
                        isExist = true;
                        break;
                    }
                }
                // Ordinal i is recorded only for columns that are kept, so ordinals[k] maps table
                // column k back to its position in the reader.
                if (isExist)
                {
                    continue;
                }
                DataColumn column = new DataColumn(columnName, (Type)schemaRow["DataType"]);
                table.Columns.Add(column);
                ordinals.Add(i);
            }
            return ordinals;
        }

        public static DataRow GetRow(object source)
        {
            if(source==null) return null;
            // A DataRowView resolves to its underlying Row; any other non-null type throws.
            if (source is DataRowView || source is DataRow)
            {
                DataRow ret;
                if (source is DataRowView)
                {
                    ret = ((DataRowView)source).Row;
                }
                else
                {
                    ret = (DataRow)source;
                }
                return ret;
            }
            else
            {
                throw new Exception("Cannot Convert To DataRow");
                
            }
        }

        public static DataTable ConvertTable(IDataReader reader)
        {
            DataTable ret = new DataTable();
            try
            {
                ret = ConvertTableFromReader(reader);
            }
            finally
            {
                // The reader is closed even when the conversion throws.
                reader.Close();
            }
            return ret;
        }

        internal static DataRow ConvertRow(IDataReader reader)
        {
            DataRow ret = null;
            try
            {
                // Each row read builds a fresh table from the schema and replaces ret, so the last
                // row read is returned, still in state Added; an empty reader gives null.
                while (reader.Read())
                {
                    DataTable schemaTable = new DataTable();
                    DataTable dtSrc = reader.GetSchemaTable();
                    ArrayList ordinals = AddSchemaColumns(schemaTable, dtSrc);
                    //将reader中得数据全部放入Table中
                    ret = schemaTable.NewRow();
                    for (int i = 0; i < ordinals.Count; i++)
                    {
                        ret[i] = reader.GetValue((int)ordinals[i]);
                    }
                    schemaTable.Rows.Add(ret);
                }
            }
            finally
            {
                reader.Close();
            }
            return ret;
        }

        internal static DataRow[] ConvertRows(IDataReader reader)
        {
            ArrayList rows=new ArrayList();
            DataRow row = null;
            DataRow[] ret = new DataRow[]{};
            DataRow localRow = null;
            DataTable table = new DataTable();
            try
            {
                //根据返回类型得数据
                DataTable schemaTable = reader.GetSchemaTable();
                // All rows share one table, so callers can reach the columns through row.Table.
                ArrayList ordinals = AddSchemaColumns(table, schemaTable);
                //将reader中得数据全部放入Table中
                while (reader.Read())
                {
                    localRow=table.NewRow();
                    for (int i = 0; i < ordinals.Count; i++)
                    {
                        localRow[i] = reader.GetValue((int)ordinals[i]);
                    }
                    table.Rows.Add(localRow);
                    rows.Add(localRow);
                }
                // After AcceptChanges the rows are Unchanged; an empty reader returns an empty
                // array.
                table.AcceptChanges();
                
                ret = new DataRow[rows.Count];
                for (int i = 0; i < rows.Count; i++)
                {
                    ret[i] = (DataRow)rows[i];
                }
            }
            finally
            {
                reader.Close();
            }
            return ret;
        }
        /// <summary>
        /// 为给定的表添加一列。
        /// </summary>
        /// <param name="dt">待添加列的Table</param>
        /// <param name="columnName">列名</param>
        /// <param name="columnType">列类型</param>
        public static void AddColumn(DataTable dt,string columnName,Type columnType)
        {
            DataColumn dc=new DataColumn(columnName,columnType);
            dt.Columns.Add(dc);
        }

        public static void AddCalcColumn(DataTable dt, string columnName, Type columnType,string expr)
        {
            DataColumn dc = new DataColumn(columnName, columnType);
            // The column is computed by the DataTable from expr, using DataColumn expression
            // syntax, and is read-only.
            dc.Expression = expr;
            dt.Columns.Add(dc);
        }

        /// <summary>
        /// 在集合中新增一行
        /// </summary>
        /// <param name="dt">给定的表</param>
        public static DataRow AddRow(DataTable dt)
        {
            
            // The row is attached at once with column defaults, so it is already in state Added
            // when the caller fills it.
            DataRow dRow=dt.NewRow();
            dt.Rows.Add(dRow);
            return dRow;
        }

        public static DataTable CopyTable(DataTable dtSrc, string[] clearFields)
        {
            // Clone copies only the schema; each source row is then copied column by column, with
            // columns for which StrUtil.In(name, clearFields) holds set to DBNull. The copies are
            // in state Added.
            DataTable dtDest = dtSrc.Clone();
            foreach (DataRow row in dtSrc.Rows)
            {
                DataRow drNew = dtDest.NewRow();
                foreach (DataColumn column in dtSrc.Columns)
                {
                    if (StrUtil.In(column.ColumnName,clearFields))
                    {
                        drNew[column.ColumnName] = DBNull.Value;
                    }
                    else
                    {
                        drNew[column.ColumnName] = row[column.ColumnName];
                    }
                }

                dtDest.Rows.Add(drNew);

            }
            return dtDest;
        }
        /// <summary>
        /// 计算行内fields技术
        /// </summary>
        /// <param name="row"></param>
        /// <param name="expr">类似 {0}+{1} 的计算表达式</param>
        /// <param name="fields">计算的字段</param>
        /// <returns></returns>
        public static object CalcRow(object row,string expr, params string[] fields)
        {
            DataRow activeRow = GetRow(row);
            // A null row returns null before any field is read.
            if (activeRow == null) return null;
            object[] args=new object[fields.Length];
            int i=-1;
            foreach (string s in fields)
            {
                i++;
                // Each field goes through VarToFloat, so empty or non-numeric values count as 0,
                // and is wrapped in parentheses so a negative value stays one operand: with expr
                // "{0}*{1}" and fields holding 2.5 and -4, MathExpr.Eval receives "(2.5)*(-4)".
                args[i] = "(" + BaseUtil.VarToFloat(activeRow[s]) + ")";
            }

            return MathExpr.Eval(string.Format(expr,args));
           
        }
        /// <summary>
        /// 计算行内fields技术
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="expr">类似 {0}+{1} 的计算表达式</param>
        /// <param name="fields">计算的字段</param>
        /// <returns></returns>
        public static double SumTable(DataTable dt,string expr,params string[] fields)
        {
            double ret = 0;
            foreach (DataRow row in dt.Rows)
            {
                // Deleted rows are skipped because reading their current values throws; each
                // remaining row adds its CalcRow result, read through VarToFloat.
                if (row.RowState != DataRowState.Deleted)
                {
                    ret += BaseUtil.VarToFloat(CalcRow(row, expr, fields));
                }
            }
            return ret;
        }

        /// <summary>
        /// 给定表结构hashtable表name字符串属性表列名,值对应目标表列名
        /// </summary>
        /// <param name="source"></param>
        /// <param name="dest"></param>
        /// <param name="h"></param>
        public static void CopyTable(DataTable source, DataTable dest, Hashtable h)
        {
            foreach (DataRow row in source.Rows)
            {
                System.Data.DataRow newRow = dest.NewRow();
                // Keys of h name destination columns and each value names the source column read
                // into it, so h["Total"] = "Amount" copies source Amount into dest Total; columns
                // not listed keep their defaults.
                foreach (string key in h.Keys)
                {
                    newRow[key]=row[BaseUtil.VarToStr(h[key])];
                }
                dest.Rows.Add(newRow);
            }
        }
        /// <summary>
        /// 便于调试，将表内容输出给Debug客户端
        /// </summary>
        /// <param name="table"></param>
        public static void DebugTable(DataTable table)
        {

            Global.Debug(" DebugTable RecordCount:" + table.Rows.Count.ToString(),"");
            DataSet ds = new DataSet();
            // A DataTable can belong to only one DataSet, so a copy is added rather than the
            // table itself.
            ds.Tables.Add(table.Copy());
            Global.Debug(null, ds.GetXml());
        }

        public static void DeleteAll(DataTable table)
        {
            // Deleting an Added row removes it from the collection at once, so walking from the
            // end keeps the remaining indexes valid; other rows stay in place, marked Deleted
            // until AcceptChanges.
            for (int i = table.Rows.Count - 1; i >= 0; i--)
            {
                table.Rows[i].Delete();
            }
        }
        /// <summary>
        /// 便于调试，将行输出给Debug客户端
        /// </summary>
        /// <param name="row"></param>
        public static void DebugRow(DataRow row)
        {
            if (row != null)
            {
                // The whole table the row belongs to is dumped, not only the row.
                DebugTable(row.Table);
            }
            else
            {

                Global.Debug("RowIsNULL", null);
            }
        }

        public static void SaveSchemaAndXml(DataSet ds,string projName, string itemName)
        {
            string rptSavePath = @"D:\ReportCenter\" + projName;
            string schemaFile = System.IO.Path.Combine(rptSavePath, itemName + ".xsd");
            string xmlFile = System.IO.Path.Combine(rptSavePath, itemName + ".xml");
            // The files go into a folder under a fixed drive path named after projName; WriteXml
            // throws if that folder does not exist.
            ds.WriteXml(xmlFile);
            ds.WriteXmlSchema(schemaFile);
        }
        public static void SaveSchemaAndXml(DataTable dt, string projName, string itemName)
        {
            // The caller's table is renamed "detail" before writing and keeps that name
            // afterwards.
            dt.TableName = "detail";
            string rptSavePath = @"D:\ReportCenter\" + projName;
            string schemaFile = System.IO.Path.Combine(rptSavePath, itemName + ".xsd");
            string xmlFile = System.IO.Path.Combine(rptSavePath, itemName + ".xml");
            dt.WriteXml(xmlFile);
            dt.WriteXmlSchema(schemaFile);
        }
        
        public static DataRow MergeRows(DataTable dt, DataRow newRow, string pkColName, string mergeColName)
        {
            if (StrUtil.IsEmpty(pkColName))
            {
                throw new ArgumentException("主键列名pkColName不允许为空。");
            }
            if (StrUtil.IsEmpty(mergeColName))
            {
                throw new ArgumentException("合并列名mergeColName不允许为空。");
            }
            if (!dt.Columns.Contains(pkColName))
            {
                throw new ArgumentException("传入dt中未找到主键列" + pkColName);
            }
            if (!dt.Columns.Contains(mergeColName))
            {
                throw new ArgumentException("传入dt中未找到合并列" + mergeColName);
            }
            double? sum=null;
           
            // FindRepeatedRowIndex matches keys as trimmed strings, so 1 and "1" count as the same
            // key.
            int index = FindRepeatedRowIndex(dt, pkColName, newRow);
            if (index < 0)
            {
                // With no match, newRow is added to dt and the method returns null.
                dt.Rows.Add(newRow);
            }
            else
            {
                DataRow origRow = dt.Rows[index];
                double sumTmp = BaseUtil.VarToFloat(origRow[mergeColName]);
                double newTmp = BaseUtil.VarToFloat(newRow[mergeColName]);
                // On a match, the merge column of the existing row becomes the sum read through
                // VarToFloat: an existing 3 plus a new 2 gives 5. newRow is not added, and the
                // existing row is returned.
                origRow[mergeColName] =sum=  sumTmp + newTmp;
                newRow.RejectChanges();
            }

            if (index >= 0)
            {
                return dt.Rows[index];
                
            }
            return null;



        }
        static int FindRepeatedRowIndex(DataTable dt, string pkColName, DataRow activeRow)
        {
            bool bFind = false;
            int ret = -1;
            foreach (DataRow row in dt.Rows)
            {
                // The counter includes Deleted rows so that it stays equal to the row's position
                // in dt.Rows; Deleted rows are never matched, and activeRow itself is excluded by
                // reference.
                ret++;
                if (row.RowState != DataRowState.Deleted
                    && BaseUtil.VarToStr(row[pkColName]) == BaseUtil.VarToStr(BaseUtil.VarToStr(activeRow[pkColName]))
                    && (object)activeRow != (object)row)
                {
                    bFind = true;
                    break;
                }

            }
            if (!bFind) return -1;
            return ret;
        }
        public static DataTable JsonToDataTable(string json)
        {
            DataTable dataTable = new DataTable();  //实例化 
            try
            {
                // Expects a JSON array of objects; MaxJsonLength is raised so large payloads
                // deserialize.
                ArrayList arrayList = new JavaScriptSerializer() { MaxJsonLength = Int32.MaxValue }.Deserialize<ArrayList>(json);
                if (arrayList.Count > 0)
                {
                    foreach (Dictionary<string, object> dictionary in arrayList)
                    {
                        // An object with no keys ends the conversion and returns the rows built so
                        // far.
                        if (dictionary.Keys.Count == 0)
                        {
                            return dataTable;
                        }
                        // Columns come from the first object's keys and are string-typed; a later
                        // object with a key outside that set throws, and the catch then returns
                        // the rows built so far.
                        if (dataTable.Columns.Count == 0)   //增加列 
                        {
                            foreach (string key in dictionary.Keys)  //增加列 
                            {
                                dataTable.Columns.Add(key);
                            }

                        }
                        DataRow dataRow = dataTable.NewRow();
                        foreach (string key in dictionary.Keys)
                        {
                            dataRow[key] = dictionary[key];
                        }

                        dataTable.Rows.Add(dataRow); //添加数据    
                    }
                }
            }
            catch { }

            // Any exception, including malformed JSON or an element that is not an object, has
            // been swallowed, so an empty or partly filled table comes back instead.
            return dataTable;
        }
    }
}
