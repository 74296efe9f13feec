/*
 * Static helpers over System.Data. They turn a reader's current result set into a DataTable, a row
 * or a row array; add columns and rows; copy and clear tables; evaluate arithmetic over row
 * fields; merge rows by key; and dump tables to the debug log or to XML files. The reader
 * converters fill column i from the reader ordinal that AddSchemaColumns returned at position i.
 * ConvertTable, ConvertRow and ConvertRows close the reader in a finally block, while
 * ConvertTableFromReader leaves it open. CalcRow feeds SumTable, and FindRepeatedRowIndex feeds
 * MergeRows.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO;

namespace ZalvoRa.Core
{
    /// <summary>
    /// 用于数据库操作类
    /// </summary>
    public class DbUtil
    {
        /// <summary>
        /// 将datatable转成object[],转换时行和列都以0为起始的。
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public static object[] ConertTableToObject(DataTable table)
        {
            // One element per row, taken from column 0 in its string form. A table with no rows
            // gives an empty array, and a table with no columns throws on the first row.
            object[] result = new object[table.Rows.Count];
            for (int rowCount = 0; rowCount < table.Rows.Count; rowCount++)
            {
                result[rowCount] = table.Rows[rowCount][0].ToString();
            }
            return result;
        }


        /// <summary>
        /// 将IDataReader转为DataTable
        /// </summary>
        /// <param name="reader"></param>
        /// <returns>DataTable对象</returns>
        public static DataTable ConvertTableFromReader(IDataReader reader)
        {
            DataTable table = new DataTable();
            table.Columns.Clear();

            // The schema is null when the reader carries no result set; the else branch then
            // reports the affected-row count instead of data.
            DataTable schemaTable = reader.GetSchemaTable();
            if (schemaTable != null)
            {
                #region 组装列
                // Only the current result set is read, and the reader stays open here;
                // ConvertTable is the wrapper that closes it.
                ArrayList ordinals = Quanerel.Core.DbUtil.AddSchemaColumns(table, schemaTable);
                #endregion
                #region 组装数据
                while (reader.Read())
                {
                    DataRow newRow = table.NewRow();
                    // Values are copied by the ordinal of each kept column.
                    for (int i = 0; i < ordinals.Count; i++)
                        newRow[i] = reader.GetValue((int)ordinals[i]);
                    table.Rows.Add(newRow);
                }
                #endregion
            }
            else 
            {
                // The result is a one-row table with a single RowsAffected column, for example 3
                // after a statement that touched three rows.
                DataColumn dataColumn = new DataColumn("RowsAffected");
                table.Columns.Add(dataColumn);
                DataRow dataRow = table.NewRow();
                dataRow[0] = reader.RecordsAffected;
                table.Rows.Add(dataRow);
            }
            // Every loaded row becomes Unchanged, so GetChanges on the returned table finds
            // nothing until the caller edits it.
            table.AcceptChanges();
            return table;
        }

        /// <summary>
        /// 获取对象对应的行，source为null时返回null
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static DataRow GetRow(object source)
        {
            // Accepts either a bound DataRowView, whose underlying Row is returned, or a DataRow
            // itself, so CalcRow works on grid items and table rows alike.
            if (source == null)
                return null;
            else if (source is DataRowView || source is DataRow)
            {
                DataRow row;
                if (source is DataRowView)
                {
                    row = ((DataRowView)source).Row;
                }
                else
                {
                    row = (DataRow)source;
                }
                return row;
            }
            else
            {
                throw new Exception("Cannot Convert To DataRow");
            }
        }

        /// <summary>
        /// 将IDataReader转为DataTable
        /// </summary>
        /// <param name="reader"></param>
        /// <returns>DataTable对象</returns>
        public static DataTable ConvertTable(IDataReader reader)
        {
            DataTable table = new DataTable();
            try
            {
                table = ConvertTableFromReader(reader);
            }
            finally
            {
                // The reader is closed whether conversion succeeds or throws, so callers must not
                // read from it afterwards.
                reader.Close();
            }
            return table;
        }


        /// <summary>
        /// 将IDataReader转为DataRow
        /// </summary>
        /// <param name="reader">IDataReader接口对象</param>
        /// <returns>DataRow对象</returns>
        internal static DataRow ConvertRow(IDataReader reader)
        {
            DataRow row = null;

            try
            {
                while (reader.Read())
                {
                    // A fresh table and schema are built on each Read, so each record lands in its
                    // own table and row is overwritten. A multi-row reader therefore yields only
                    // its last record, and an empty reader yields null.
                    DataTable table = new DataTable();
                    DataTable schemaTable = reader.GetSchemaTable();
                    ArrayList ordinals = Quanerel.Core.DbUtil.AddSchemaColumns(table, schemaTable);

                    row = table.NewRow();
                    for (int i = 0; i < ordinals.Count; i++)
                    {
                        row[i] = reader.GetValue((int)ordinals[i]);
                    }
                    table.Rows.Add(row);
                }
            }
            finally
            {
                reader.Close();
            }

            // The returned row is still in the Added state, because no AcceptChanges is called.
            return row;
        }

        /// <summary>
        /// 将IDataReader转为DataRows
        /// </summary>
        /// <param name="reader">IDataReader接口对象</param>
        /// <returns>DataRows</returns>
        internal static DataRow[] ConvertRows(IDataReader reader)
        {
            ArrayList rowList = new ArrayList();
            DataRow row = null;
            DataRow[] rows = new DataRow[0];
            DataRow curRow = null;
            DataTable resultTable = new DataTable();

            try
            {
                DataTable schemaTable = reader.GetSchemaTable();
                // The schema is read once before the loop, and all rows share resultTable.
                ArrayList ordinals = Quanerel.Core.DbUtil.AddSchemaColumns(resultTable, schemaTable);

                while (reader.Read())
                {
                    curRow = resultTable.NewRow();
                    for (int i = 0; i < ordinals.Count; i++)
                    {
                        curRow[i] = reader.GetValue((int)ordinals[i]);
                    }
                    resultTable.Rows.Add(curRow);
                    rowList.Add(curRow);
                }
                // Rows become Unchanged before they are handed out, and rowList keeps them in
                // reader order.
                resultTable.AcceptChanges();

                // An empty reader gives a zero-length array, never null.
                rows = new DataRow[rowList.Count];
                for (int i = 0; i < rowList.Count; i++)
                {
                    rows[i] = (DataRow)rowList[i];
                }
            }
            finally
            {
                reader.Close();
            }
            return rows;
        }


        /// <summary>
        /// 增加表的列
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <param name="columnName">列名</param>
        /// <param name="columnType">列类型</param>
        public static void AddColumn(DataTable dt, string columnName, Type columnType)
        {
            DataColumn column = new DataColumn(columnName, columnType);

            dt.Columns.Add(column);
        }

        /// <summary>
        /// 增加计算列（附表达式）
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <param name="columnName">列名</param>
        /// <param name="columnType">列类型</param>
        /// <param name="expr">列表达式</param>
        public static void AddCalcColumn(DataTable dt, string columnName, Type columnType, string expr)
        {
            DataColumn column = new DataColumn(columnName, columnType);
            // The column's value is computed by the DataTable from the expression over each row's
            // other columns, for example "Price * Qty", so it is not written directly.
            column.Expression = expr;
            dt.Columns.Add(column);
        }

        /// <summary>
        /// 增加行
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <returns></returns>
        public static DataRow AddRow(DataTable dt)
        {
            // The row starts with column defaults and is added at once in the Added state. The
            // caller fills it afterwards through the returned reference.
            DataRow row = dt.NewRow();
            dt.Rows.Add(row);
            return row;
        }

        /// <summary>
        /// 复制表格，将制定字段置空
        /// </summary>
        /// <param name="dtSrc">源表</param>
        /// <param name="clearFields">字段列表</param>
        /// <returns>复制结果</returns>
        public static DataTable CopyTable(DataTable dtSrc, string[] clearFields)
        {
            // Clone copies the schema but no rows, and every copied row then goes in as Added.
            DataTable dt = dtSrc.Clone();
            foreach (DataRow dr in dtSrc.Rows)
            {
                DataRow drNew = dt.NewRow();
                foreach (DataColumn col in dtSrc.Columns)
                {
                    // Columns named in clearFields become DBNull in the copy; for example,
                    // clearFields {"Id"} copies each row with an empty Id. All other columns are
                    // copied by name.
                    if (StrUtil.In(col.ColumnName, clearFields))
                    {
                        drNew[col.ColumnName] = DBNull.Value;
                    }
                    else drNew[col.ColumnName] = dr[col.ColumnName];
                }
                dt.Rows.Add(drNew);
            }
            return dt;
        }

        /// <summary>
        /// 计算行，返回结果
        /// 例如calcRow(dr, "{0}+{1}-{2}","Col1","Col2","Col3")
        /// </summary>
        /// <param name="row">要计算的行</param>
        /// <param name="expr">表达式</param>
        /// <param name="fields">合并的列名列表</param>
        /// <returns>计算结果</returns>
        public static object CalcRow(object row, string expr, params string[] fields)
        {
            // A null row yields null, while an object of the wrong type throws inside GetRow.
            DataRow dataRow = GetRow(row);
            if (dataRow == null) return null;
            object[] vals = new object[fields.Length];
            int i = -1;
            foreach (string fld in fields)
            {
                i++;
                // Each value is wrapped in parentheses so that signs survive substitution. With
                // expr "{0}+{1}-{2}" and values 3, -4 and 1, the text becomes "(3)+(-4)-(1)".
                vals[i] = "(" + dataRow[fld].VarToFloat().ToString() + ")";
            }
            // Placeholders in expr may go up to fields.Length - 1; a higher index makes
            // string.Format throw a FormatException.
            string exprResult = string.Format(expr, vals);
            return MathExpr.Eval(exprResult);
        }

        /// <summary>
        /// 统计行
        /// </summary>
        /// <param name="dt">dataTable</param>
        /// <param name="expr">表达式</param>
        /// <param name="fields">设计到的字段名</param>
        /// <returns></returns>
        public static double SumTable(DataTable dt, string expr, params string[] fields)
        {
            double total = 0d;
            foreach (DataRow row in dt.Rows)
            {
                // Deleted rows are skipped because their current values cannot be read. An empty
                // table sums to 0.
                if (row.RowState == DataRowState.Deleted) continue;
                total += CalcRow(row, expr, fields).VarToFloat();
            }
            return total;
        }

        /// <summary>
        /// 按照列名对应关系复制表
        /// </summary>
        /// <param name="source">源</param>
        /// <param name="dest">目标</param>
        /// <param name="h">对应表</param>
        public static void CopyTable(DataTable source, DataTable dest, Hashtable h)
        {
            foreach (DataRow sourceRow in source.Rows)
            {
                DataRow destRow = dest.NewRow();
                // Keys of h are destination column names and values are source column names. For
                // example, h["Total"] = "Amount" copies each source Amount into Total; destination
                // columns not listed keep their defaults.
                foreach (string destCol in h.Keys)
                {
                    destRow[destCol] = sourceRow[h[destCol].VarToStr()];
                }
                dest.Rows.Add(destRow);
            }
        }

        /// <summary>
        /// 向日志中打印输出表格中的所有内容
        /// </summary>
        /// <param name="table">表</param>
        public static void DebugTable(DataTable table)
        {
            Global.Debug(" DebugTable RecordCount:" + table.Rows.Count.ToString(), "");
            DataSet ds = new DataSet();
            // A table can belong to only one DataSet, so a copy is added and table stays where
            // it was.
            ds.Tables.Add(table.Copy());
            // The earlier call logs the row count, and this one logs the copy's contents as
            // DataSet XML.
            Global.Debug(null, ds.GetXml());
        }

        /// <summary>
        /// 删除表的所有行
        /// </summary>
        /// <param name="table"></param>
        public static void DeleteAll(DataTable table)
        {
            // Walking from the end keeps indexes valid, because Delete removes Added rows from the
            // collection at once. Other rows stay, marked Deleted, until AcceptChanges.
            for (int i = table.Rows.Count - 1; i >= 0; i--)
            {
                table.Rows[i].Delete();
            }
        }

        /// <summary>
        /// 向日志中打印输出表格中的所有内容
        /// </summary>
        /// <param name="row">行</param>
        public static void DebugRow(DataRow row)
        {
            if (row != null)
            {
                // Logs the whole table the row belongs to, not only this row.
                DbUtil.DebugTable(row.Table);
            }
            else
            {
                Global.Debug("RowIsNULL", null);
            }
        }



        /// <summary>
        /// 将传入的数据集按照项目名和条目名生成对应文件夹下的xsd及xml文件。
        /// 默认目录为"D:\ReportCenter"
        /// </summary>
        /// <param name="ds">数据集对象</param>
        /// <param name="projName">程序名称</param>
        /// <param name="itemName">条目名称</param>
        public static void SaveSchemaAndXml(DataSet ds, string projName, string itemName)
        {
            // Files go into a per-project folder under a fixed root. That folder is not created
            // here, so it must already exist.
            string direct = @"D:\ReportCenter\" + projName;
            string xsdFileName = Path.Combine(direct, itemName + ".xsd");
            string xmlFileName = Path.Combine(direct, itemName + ".xml");
            // The .xml file holds the data and the .xsd holds the schema; both are named after
            // itemName.
            ds.WriteXml(xmlFileName);
            ds.WriteXmlSchema(xsdFileName);
        }

        /// <summary>
        /// 将传入的数据集按照项目名和条目名生成对应文件夹下的xsd及xml文件。
        /// 默认目录为"D:\ReportCenter"
        /// </summary>
        /// <param name="dt">数据表对象</param>
        /// <param name="projName">程序名称</param>
        /// <param name="itemName">条目名称</param>
        public static void SaveSchemaAndXml(DataTable dt, string projName, string itemName)
        {
            // The caller's table is renamed "detail" and keeps that name afterwards, and both
            // files are written under it.
            dt.TableName = "detail";
            string direct = @"D:\ReportCenter\" + projName;
            string xsdFileName = Path.Combine(direct, itemName + ".xsd");
            string xmlFileName = Path.Combine(direct, itemName + ".xml");
            dt.WriteXml(xmlFileName);
            dt.WriteXmlSchema(xsdFileName);
        }


        /// <summary>
        /// 依据主键合并行，最后在外部统一调用dt.AcceptChanges();来将改变接受为原状态。
        /// </summary>
        /// <param name="dt">传入的数据表</param>
        /// <param name="newRow">新行</param>
        /// <param name="pkColName">主键列名，可以多列，逗号隔开，如有空格要去掉重新传入</param>
        /// <param name="cols">需要合并的列名，多列逗号隔开，如有空格要去掉重新传入</param>
        /// <returns>如果dt中没有相应主键的行，则返回null，否则返回dt中被合并的行。</returns>
        public static DataRow MergeRows(DataTable dt, DataRow newRow, string pkColName, string cols)
        {
            int foundIndex = -1;
            if (StrUtil.IsEmpty(pkColName))
                throw new ArgumentException("主键列名pkColName不允许为空。");

            // pkColName may list several columns separated by commas, and all of them must match
            // for a row to count as a repeat.
            foundIndex = FindRepeatedRowIndex(dt, pkColName, newRow);
            if (foundIndex < 0)
            {
                // When there is no match, newRow itself is appended, so it must have been created
                // from dt's schema; null is returned.
                dt.Rows.Add(newRow);
            }
            else
            {
                // Names are split on commas without trimming, so "Qty, Amt" looks for a column
                // named " Amt" and throws below.
                foreach (string col in cols.Split(','))
                {
                    if (StrUtil.IsEmpty(col)) continue;
                    if (!dt.Columns.Contains(col))
                        throw new ArgumentException("传入dt中未找到合并列" + col);

                    var dtFoundRow = dt.Rows[foundIndex];
                    var curVal = dtFoundRow[col].VarToFloat();
                    var newVal = newRow[col].VarToFloat();
                    // Values are added numerically: a found row with Qty 2 and a new row with Qty
                    // 3 leave Qty 5 in dt.
                    dtFoundRow[col] = curVal + newVal;
                }
                newRow.RejectChanges();
            }

            // On a match, the returned row is the one already in dt, and newRow is not added.
            return foundIndex >= 0 ? dt.Rows[foundIndex] : null;
        }

        /// <summary>
        /// 寻找重复行索引。
        /// 这个需要表中的主键类别定义准确
        /// </summary>
        /// <param name="dt">传入的数据表</param>
        /// <param name="pkColName">主键列名</param>
        /// <param name="activeRow">传入的新行</param>
        /// <returns>如果找到了则返回索引，否则返回-1</returns>
        private static int FindRepeatedRowIndex(DataTable dt, string pkColName, DataRow activeRow)
        {
            bool foundIt = false;
            int index = -1;

            foreach (DataRow row in dt.Rows)
            {
                // index is advanced before the Deleted check, so it always equals the row's
                // position in dt.Rows.
                index++;
                if (row.RowState == DataRowState.Deleted) continue;
                // A row that is already in dt is not matched against itself, so merging a row
                // added earlier can still find another row with the same key.
                if (activeRow == row)
                {
                    continue;
                }
                bool res = true;
                foreach (string pk in pkColName.Split(','))
                {
                    // Key columns are compared in string form. The first mismatch moves on to the
                    // next row, and the first row where every key matches ends the search.
                    if (row[pk].VarToStr() != activeRow[pk].VarToStr().VarToStr())
                    {
                        res = false;
                        break;
                    }
                }
                if (res)
                {
                    foundIt = true;
                    break;
                }
            }
            return foundIt ? index : -1;
        }
    }
}
