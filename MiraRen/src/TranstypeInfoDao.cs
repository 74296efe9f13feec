/*
 * Manages a database reached through SQLiteHelper's _Back methods: BackRecord tracks each table's
 * MaxFlowId, TableStruct holds each table's field list, and tables built from that list get
 * all-varchar columns. Upload inserts every row of a DataTable, while UploadAfterFirst reads each
 * row's Func column and, by a key chosen from the table name, upserts on 'A' or deletes on 'D'.
 * CreateSql turns a SqlEntity plus the TableStruct list into SQL, binding field values as @f0, @f1
 * and so on in list order. Upload, UploadAfterFirst and ClearTable with a field list wrap their
 * statements in GetTransaction_Back and CommitTransaction_Back, rolling back and rethrowing on any
 * exception.
 */
using JalnoVo;
using Quanerel.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace MiraRen
{
    public class TranstypeInfoDao : SQLiteHelper
    {
        /// <summary>
        /// The parameterless constructor sets up the _Base connection string that SelectAll and
        /// LoadAll query through.
        /// </summary>
        public TranstypeInfoDao()
        {
            SQLiteHelper.CreateConnectionString_Base();
        }

        /// <summary>
        /// Passes dataSource to CreateConnectionString_Back; the BackRecord, TableStruct and upload
        /// methods all go through the _Back methods.
        /// </summary>
        public TranstypeInfoDao(string dataSource)
        {
            SQLiteHelper.CreateConnectionString_Back(dataSource);
        }

        /// <summary>
        /// Returns every row of ts_t_transtype_info from the _Base database.
        /// </summary>
        public DataTable SelectAll()
        {
            return SQLiteHelper.ExecuteDataTable_Base(" select * from ts_t_transtype_info ");
        }     
        /// <summary>
        /// Returns each Operator row whose salesmanflag and Status are both '1', mapped to
        /// Assistant objects via GetString; no matching rows gives an empty list.
        /// </summary>
        public List<Assistant> LoadAll(string BranchId)
        {
            string sLocalSql = @"select Id,
                                    Name,
                                    Status 
                               from Operator 
                              where salesmanflag='1'
                                    and  Status ='1' ";
           
            List<Assistant> lstAssistant = new List<Assistant>();
            using (IDataReader dataReader = SQLiteHelper.ExecuteReader_Base(sLocalSql))
            {
                while (dataReader.Read())
                {
                    Assistant Assistant = new Assistant();
                    Assistant.Id = SQLiteHelper.GetString(dataReader["Id"]);
                    Assistant.Name = SQLiteHelper.GetString(dataReader["Name"]);
                    Assistant.Status = SQLiteHelper.GetString(dataReader["Status"]);
                    lstAssistant.Add(Assistant);
                }
            }
            return lstAssistant;
        }

        /// <summary>
        /// SQLiteConnection.CreateFile writes a new empty database file at the given path; tables
        /// can then be added by CreateBackRecord and UploadTableStruct.
        /// </summary>
        public void Init(string databaseName)
        {
            System.Data.SQLite.SQLiteConnection.CreateFile(databaseName);
        }

        /// <summary>
        /// Creates BackRecord and TableStruct only when sqlite_master has no table of that name, so
        /// calling it again on an existing database leaves both tables and their rows as they are.
        /// </summary>
        public void CreateBackRecord()
        {
            string sqlstring = string.Empty;
            if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Back("Select count(1) From sqlite_master where tbl_name='BackRecord' and type ='table'")) == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Back(@"
                create table BackRecord
                (
                    TableName varchar(100),
                    MaxFlowId int,
                    UploadAll bollean,
                    OperDate datetime
                );");
            }

            if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Back("Select count(1) From sqlite_master where tbl_name='TableStruct' and type ='table'")) == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Back(@"
                create table TableStruct
                (
                    TableName varchar(100),
                    Field varchar(50),
                    DbType varchar(50),
                    Length int,
                    Scale int,
                    PK boolean,
                    IsCanNull bollean,
                    DefaultValue varchar(50)
                );");
            }
        }

        /// <summary>
        /// Returns the BackRecord rows for one table; an empty DataTable means no flow id has been
        /// recorded for it yet.
        /// </summary>
        public DataTable SelectRecord(string table)
        {
            string sqlstring = "select * from BackRecord where TableName=@tableName";
            var sqliteParameters = new System.Data.SQLite.SQLiteParameter[] { new System.Data.SQLite.SQLiteParameter("@tableName", table) };
            return SQLiteHelper.ExecuteDataTable_Back(sqlstring, sqliteParameters);
        }

        /// <summary>
        /// Inserts a BackRecord row for the table when none exists, otherwise updates the existing
        /// rows; either way MaxFlowId becomes flowId, OperDate the current local time, and
        /// UploadAll is set to 0.
        /// </summary>
        public void AddOrUpdateFlowId(string table, int flowId)
        {
            string sqlstring = "select count(*) from BackRecord where TableName=@tableName";
            var sqliteParameters = new System.Data.SQLite.SQLiteParameter[] { new System.Data.SQLite.SQLiteParameter("@tableName", table) };
            if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Back(sqlstring, sqliteParameters)) == 0)
            {
                sqlstring = @"insert into BackRecord(TableName,MaxFlowId,OperDate,UploadAll)values(@TableName,@MaxFlowId,@OperDate,@UploadAll)";
                var sqliteParameters2 = new System.Data.SQLite.SQLiteParameter[] { 
                    new System.Data.SQLite.SQLiteParameter("@TableName", table) ,    
                    new System.Data.SQLite.SQLiteParameter("@MaxFlowId", flowId) ,
                    new System.Data.SQLite.SQLiteParameter("@OperDate", DateTime.Now),
                    new System.Data.SQLite.SQLiteParameter("@UploadAll", (object)0)
                };
                SQLiteHelper.ExecuteNonQuery_Back(sqlstring, sqliteParameters2);
            }
            else
            {
                sqlstring = @"update BackRecord set MaxFlowId=@MaxFlowId,UploadAll=@UploadAll,OperDate=@OperDate where TableName=@TableName";
                var sqliteParameters3 = new System.Data.SQLite.SQLiteParameter[] { 
                    new System.Data.SQLite.SQLiteParameter("@MaxFlowId", flowId) ,    
                    new System.Data.SQLite.SQLiteParameter("@OperDate",DateTime.Now),
                    new System.Data.SQLite.SQLiteParameter("@TableName", table),
                    new System.Data.SQLite.SQLiteParameter("@UploadAll", (object)0)
                };
                SQLiteHelper.ExecuteNonQuery_Back(sqlstring, sqliteParameters3);
            }
        }

        /// <summary>
        /// Inserts every row of dt as a plain insert, without checking for rows already present.
        /// All statements are built before the first one runs, and a missing column or a failing
        /// insert rolls the whole batch back and rethrows.
        /// </summary>
        public void Upload(DataTable dt, List<TableStruct> tableStructs)
        {
            // The local transaction is passed to each statement, while the rollback and commit
            // calls below take no argument and go through the helper.
            var transaction = SQLiteHelper.GetTransaction_Back();
            try
            {
                foreach (var item2 in CreateInsertSql(dt, tableStructs))
                {
                    SQLiteHelper.ExecuteNonQuery_Back(item2.Item1, transaction, item2.Item2);
                }
            }
            catch (Exception)
            {
                SQLiteHelper.RollbackTransaction_Back();
                throw;
            }
            SQLiteHelper.CommitTransaction_Back();
        }

        /// <summary>
        /// Applies later changes: the table name picks the key, rows of tables keyed by Id or
        /// FlowId go through ExecSql one by one, and ItemBranch and ItemBarcodeUnitBranch rows use
        /// a composite key of trimmed column values. A table name not listed here runs no
        /// statement, and the empty transaction is still committed.
        /// </summary>
        public void UploadAfterFirst(DataTable dt, List<TableStruct> tableStructs)
        {
            var transaction = SQLiteHelper.GetTransaction_Back();
            try
            {
                string table = dt.TableName;
                switch (table)
                {
                    case "Item":
                    case "Vip":
                    case "Unit":
                    case "ItemCls":
                    case "ItemBrand":
                    case "Branch":
                    case "Operator":
                    case "Customer":
                    case "CustomerRegion":
                    case "Supplier":
                    case "VipCls":

                    case "POSTemplate":
                    case "BranchRegion":
                    case "BranchCls":
                    case "SupplierRegion":
                    case "Payment":
                    case "SysSetting":
                        // Id is both the key column matched in the target table and the column the
                        // key value is read from in dt.
                        UploadAfterFirst(dt, tableStructs, transaction, "Id", "Id");
                        break;

                    case "ItemBranchSupplierPrice":
                    case "ItemBarcode":
                    case "ItemBarcodeUnit":
                        // FlowId keys are matched with cast(FlowId as int) in CreateSql rather
                        // than with trim.
                        UploadAfterFirst(dt, tableStructs, transaction, "FlowId", "FlowId");
                        break;
                    
                    case "ItemBranch":
                        foreach (DataRow row in dt.Rows)
                        {
                            // Key values are trimmed before binding because the generated where
                            // clause compares trim() of the stored column; e.g. a BranchId of '
                            // 001 ' binds as '001'.
                            var itemId =row["ItemId"].ToString();
                            var branchId=row["BranchId"].ToString();
                            string[] exculdeFields = new string[] { "ItemId", "BranchId" };
                            var parameter = new System.Data.SQLite.SQLiteParameter[] { 
                                new System.Data.SQLite.SQLiteParameter("@ItemId", itemId.Trim()),
                                new System.Data.SQLite.SQLiteParameter("@BranchId", branchId.Trim())};
                            UploadAfterFirst(row, dt, tableStructs, exculdeFields, transaction, parameter);
                        }
                        break;
                    
                    case "ItemBarcodeUnitBranch":
                        foreach (DataRow row in dt.Rows)
                        {
                            var itemId = row["ItemId"].ToString();
                            var branchId = row["BranchId"].ToString();
                            var barcode = row["Barcode"].ToString();
                            string[] exculdeFields = new string[] { "ItemId", "BranchId", "Barcode" };
                            var parameter = new System.Data.SQLite.SQLiteParameter[] { 
                            new System.Data.SQLite.SQLiteParameter("@ItemId", itemId.Trim()),
                            new System.Data.SQLite.SQLiteParameter("@BranchId", branchId.Trim()),
                            new System.Data.SQLite.SQLiteParameter("@Barcode", barcode.Trim())                        
                        };
                            UploadAfterFirst(row, dt, tableStructs, exculdeFields, transaction, parameter);
                        }
                        break;
                }
            }
            catch (Exception)
            {
                SQLiteHelper.RollbackTransaction_Back();
                throw;
            }
            SQLiteHelper.CommitTransaction_Back();
        }

        /// <summary>
        /// Carries one row through CreateSql: the source table and row, an operation code ('A'
        /// insert, 'U' update, 'D' delete, 'R' select) and, for all but 'A', the key column and its
        /// value.
        /// </summary>
        class SqlEntity
        {
            public DataRow Row { get; set; }
            public string Func { get; set; }
            public DataTable Table { get; set; }
            public string PkField { get; set; }
            public object PkValue { get; set; }
        }

        /// <summary>
        /// pkFieldAlias names the dt column the key value is read from, and pkField the target
        /// column matched in the where clause; both callers pass the same name. Func is read per
        /// row, so one DataTable can mix additions and deletions.
        /// </summary>
        private void UploadAfterFirst(DataTable dt, List<TableStruct> tableStructs, System.Data.SQLite.SQLiteTransaction transaction, string pkField, string pkFieldAlias)
        {
            foreach (DataRow row in dt.Rows)
            {
                SqlEntity sqlEntity = new SqlEntity();
                sqlEntity.PkField = pkField;
                sqlEntity.PkValue = row[pkFieldAlias];
                sqlEntity.Table = dt;
                sqlEntity.Row = row;
                var func = row["Func"].ToString();
                ExecSql(sqlEntity, transaction, func, tableStructs);
            }
        }

        private void UploadAfterFirst(DataRow row, DataTable dt, List<TableStruct> tableStructs, string[] exculdeFields, System.Data.SQLite.SQLiteTransaction transaction, System.Data.SQLite.SQLiteParameter[] parameters)
        {
            var whereList = new List<string>();
            foreach (var f in exculdeFields)
            {
                string where = string.Format("trim({0})=@{1}", QuoteIdentifier(f), f);
                whereList.Add(where);
            }
            var where2 = string.Join(" and ", whereList);

            string sqlstring = string.Empty;
            // Only 'A' and 'D' act; any other Func value leaves the row untouched.
            var func = row["Func"].ToString();
            if (func == "A")
            {
                //先看卡机是否有数据了
                if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Back("select count(*) from " + QuoteIdentifier(dt.TableName) + " where " + where2, parameters)) > 0)
                {
                    //如果有则更新
                    var sqliteParameters = new List<System.Data.SQLite.SQLiteParameter>();
                    // The update sets every TableStruct field, key columns included, as @f0, @f1
                    // and so on, then adds fresh parameters named after the key columns for the
                    // where clause.
                    var fieldSql = new System.Text.StringBuilder();                   
                    for (int j = 0; j < tableStructs.Count; j++)
                    {
                        string field = tableStructs[j].Field;
                        var fieldAlias = "@f" + j;
                        fieldSql.Append(QuoteIdentifier(field));
                        fieldSql.Append("=");
                        fieldSql.Append(fieldAlias);
                        fieldSql.Append(",");

                        sqliteParameters.Add(new System.Data.SQLite.SQLiteParameter(fieldAlias, row[field]));
                    }
                    foreach (var f in exculdeFields)
                    {
                        sqliteParameters.Add(new System.Data.SQLite.SQLiteParameter("@" + f, row[f].ToString().Trim()));
                    }
                    sqlstring = string.Format("update {0} set {1} where {2}", QuoteIdentifier(dt.TableName), fieldSql.ToString().TrimEnd(','), where2);
                    SQLiteHelper.ExecuteNonQuery_Back(sqlstring, transaction, sqliteParameters.ToArray());
                }
                else
                {
                    //如果没有则新增
                    var sqlEntity = new SqlEntity();
                    sqlEntity.Table = dt;
                    sqlEntity.Row = row;
                    sqlEntity.Func = "A";
                    var sqliteParameters = new List<System.Data.SQLite.SQLiteParameter>();
                    // The insert SQL comes from CreateSql with Func 'A', the same path Upload
                    // uses.
                    sqlstring = CreateSql(sqlEntity, sqliteParameters, tableStructs);
                    SQLiteHelper.ExecuteNonQuery_Back(sqlstring, transaction, sqliteParameters.ToArray());
                }
            }
            else if (func == "D")
            {
                //删除数据
                sqlstring = "delete from " + QuoteIdentifier(dt.TableName) + " where " + where2;
                SQLiteHelper.ExecuteNonQuery_Back(sqlstring, transaction, parameters);
            }
        }

        /// <summary>
        /// Returns how many fields are stored for the table in TableStruct; zero means none are
        /// recorded.
        /// </summary>
        public int SelectTableStructCount(string table)
        {
            string sqlstring = "select count(*) from TableStruct where TableName=@Table";
            var sqliteParameters = new System.Data.SQLite.SQLiteParameter[] { new System.Data.SQLite.SQLiteParameter("@Table", table) };
            return Convert.ToInt32(SQLiteHelper.ExecuteScalar_Back(sqlstring, sqliteParameters));
        }

        /// <summary>
        /// Returns the stored field names for the table in the order the query yields them, taken
        /// from the first column of each row.
        /// </summary>
        public List<string> SelectField(string table)
        {
            string sqlstring = "select Field from TableStruct where TableName=@Table";
            var sqliteParameters = new System.Data.SQLite.SQLiteParameter[] { new System.Data.SQLite.SQLiteParameter("@Table", table) };
            return SQLiteHelper.ExecuteDataTable_Back(sqlstring, sqliteParameters).AsEnumerable().Select(s => s[0].ToString()).ToList();
        }

        /// <summary>
        /// Rebuilds a table's metadata in one transaction: drops the table if it exists, deletes
        /// its TableStruct rows, resets its BackRecord to MaxFlowId 0 and UploadAll 1, and inserts
        /// the new field list. The table itself is not recreated here; UploadTableStruct can create
        /// it again, because it acts only when the table is absent.
        /// </summary>
        public void ClearTable(string table, List<TableStruct> tableStructs)
        {
            var transaction = SQLiteHelper.GetTransaction_Back();
            try
            {
                string sqlstring = "Select count(1) From sqlite_master where tbl_name=@TableName and type ='table'";
                var masterParameters = new System.Data.SQLite.SQLiteParameter[] { new System.Data.SQLite.SQLiteParameter("@TableName", table) };
                if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Back(sqlstring, masterParameters)) > 0)
                {
                    sqlstring = "drop table " + QuoteIdentifier(table);
                    SQLiteHelper.ExecuteNonQuery_Back(sqlstring, transaction);
                }


                sqlstring = "delete  from TableStruct where TableName=@TableName";
                var sqliteParameters = new System.Data.SQLite.SQLiteParameter[] { new System.Data.SQLite.SQLiteParameter("@TableName", table) };
                SQLiteHelper.ExecuteNonQuery_Back(sqlstring, transaction, sqliteParameters);

                // Reuses the @TableName parameter from the delete; if no BackRecord row exists for
                // the table, nothing is updated.
                sqlstring = "update BackRecord set MaxFlowId=0,UploadAll=1 where TableName=@TableName";
                SQLiteHelper.ExecuteNonQuery_Back(sqlstring, transaction, sqliteParameters);

                foreach (TableStruct item in tableStructs)
                {
                    // Each stored row takes its TableName from the TableStruct item, not from the
                    // table argument, and PK and IsCanNull are stored as 1 or 0.
                    sqlstring = "insert into TableStruct(TableName,Field,DbType,Length,Scale,PK,IsCanNull,DefaultValue) values(@TableName,@Field,@DbType,@Length,@Scale,@PK,@IsCanNull,@DefaultValue)";
                    var sqliteParameters2 = new System.Data.SQLite.SQLiteParameter[] {                      
                            new System.Data.SQLite.SQLiteParameter("@TableName", item.TableName),
                            new System.Data.SQLite.SQLiteParameter("@Field", item.Field),
                            new System.Data.SQLite.SQLiteParameter("@DbType", item.DbType),
                            new System.Data.SQLite.SQLiteParameter("@Length", item.Length),
                            new System.Data.SQLite.SQLiteParameter("@Scale", item.Scale),
                            new System.Data.SQLite.SQLiteParameter("@PK",item.PK?1:0),
                            new System.Data.SQLite.SQLiteParameter("@IsCanNull",item.IsCanNull?1:0),
                            new System.Data.SQLite.SQLiteParameter("@DefaultValue", item.DefaultValue)
                        };
                    SQLiteHelper.ExecuteNonQuery_Back(sqlstring, transaction, sqliteParameters2);
                }
            }
            catch (Exception)
            {
                SQLiteHelper.RollbackTransaction_Back();
                throw;
            }
            SQLiteHelper.CommitTransaction_Back();
        }

        /// <summary>
        /// Empties the table's rows but keeps the table, its TableStruct rows and its BackRecord
        /// entry; a table missing from sqlite_master is ignored, and the delete runs outside any
        /// transaction.
        /// </summary>
        public void ClearTable(string table)
        {
            string sqlstring = "Select count(1) From sqlite_master where tbl_name=@TableName and type ='table'";
            var masterParameters = new System.Data.SQLite.SQLiteParameter[] { new System.Data.SQLite.SQLiteParameter("@TableName", table) };
            if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Back(sqlstring, masterParameters)) > 0)
            {
                sqlstring = "delete from " + QuoteIdentifier(table);
                SQLiteHelper.ExecuteNonQuery_Back(sqlstring);
            }
        }

        /// <summary>
        /// Creates the table only when sqlite_master has none by that name, so an existing table
        /// keeps its columns even if list differs. Every column is declared varchar(1000) null
        /// whatever DbType, Length or Scale say, e.g. fields Id and Name give create table "T"("Id"
        /// varchar (1000) null, "Name" varchar (1000) null).
        /// </summary>
        public void UploadTableStruct(string table, List<TableStruct> list)
        {
            string sqlstring = "Select count(1) From sqlite_master where tbl_name=@TableName and type ='table'";
            var masterParameters = new System.Data.SQLite.SQLiteParameter[] { new System.Data.SQLite.SQLiteParameter("@TableName", table) };
            if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Back(sqlstring, masterParameters)) > 0)
            {
                return;
            }
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append("create table " + QuoteIdentifier(table));
            stringBuilder.Append("(");

            var fieldList = new List<string>();
            foreach (TableStruct item in list)
            {
                string fieldDefine = string.Format("{0} varchar (1000) null", QuoteIdentifier(item.Field));
                fieldList.Add(fieldDefine);
            }
            stringBuilder.Append(string.Join(",\r\n", fieldList));
            stringBuilder.Append(")");
            SQLiteHelper.ExecuteNonQuery_Back(stringBuilder.ToString());
        }

        /// <summary>
        /// Wraps a name in double quotes and doubles any quote inside it, so a"b becomes "a""b" and
        /// a table or field name cannot end the identifier early.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// For 'A', first runs CreateSql with Func 'R' to select by key, then switches to 'U' if
        /// any row came back and to 'A' otherwise; 'D' stays a delete, and any other func leaves
        /// sqlEntity.Func as it was. The lookup runs without the transaction, while the final
        /// statement runs within it.
        /// </summary>
        private void ExecSql(SqlEntity sqlEntity, System.Data.SQLite.SQLiteTransaction transaction, string func, List<TableStruct> tableStructs)
        {
            var parameters = new List<System.Data.SQLite.SQLiteParameter>();
            string sqlstring = string.Empty;
            switch (func)
            {
                case "A":
                    parameters = new List<System.Data.SQLite.SQLiteParameter>();
                    sqlEntity.Func = "R";
                    DataTable rDt = SQLiteHelper.ExecuteDataTable_Back(CreateSql(sqlEntity, parameters, tableStructs), parameters.ToArray());
                    if (rDt != null && rDt.Rows.Count > 0)
                    {
                        sqlEntity.Func = "U";
                    }
                    else
                    {
                        sqlEntity.Func = "A";
                    }
                    break;
                case "D":
                    sqlEntity.Func = "D";
                    break;
                default:
                    break;
            }

            // A new list is needed because the 'R' lookup already filled the previous one with its
            // key parameter.
            parameters = new List<System.Data.SQLite.SQLiteParameter>();           
            SQLiteHelper.ExecuteNonQuery_Back(CreateSql(sqlEntity, parameters, tableStructs), transaction, parameters.ToArray());
        }

        /// <summary>
        /// Builds one insert statement, each with its own parameter array, per row in row order; an
        /// empty DataTable gives an empty list.
        /// </summary>
        private List<Tuple<string, System.Data.SQLite.SQLiteParameter[]>> CreateInsertSql(DataTable source, List<TableStruct> tableStructs)
        {
            var list = new List<Tuple<string, System.Data.SQLite.SQLiteParameter[]>>();
            foreach (DataRow row in source.Rows)
            {
                SqlEntity sqlEntity = new SqlEntity();
                sqlEntity.Table = source;
                sqlEntity.Row = row;
                sqlEntity.Func = "A";
                var parameters = new List<System.Data.SQLite.SQLiteParameter>();
                string sqlstring = CreateSql(sqlEntity, parameters, tableStructs);
                list.Add(new Tuple<string, System.Data.SQLite.SQLiteParameter[]>(sqlstring, parameters.ToArray()));
            }
            return list;
        }

        /// <summary>
        /// Appends the bound values to parameters while building the SQL, so the caller passes an
        /// empty list and then uses it with the returned string. A Func other than A, D, U or R
        /// returns an empty string and adds no parameters.
        /// </summary>
        private string CreateSql(SqlEntity sqlEntity, List<System.Data.SQLite.SQLiteParameter> parameters, List<TableStruct> tableStructs)
        {
            string sqlstring = string.Empty;
            string tableName = QuoteIdentifier(sqlEntity.Table.TableName);
            var row = sqlEntity.Row;
            string pkField =sqlEntity.PkField;
            object pkValue = sqlEntity.PkValue;
            switch (sqlEntity.Func)
            {
                case "A":
                    var fieldSql = new System.Text.StringBuilder();
                    var valueSql = new System.Text.StringBuilder();
                    // Field order follows tableStructs, e.g. fields Id and Name give insert into
                    // "T"("Id","Name") values(@f0,@f1); row[field] throws if the DataTable has no
                    // such column.
                    for (int j = 0; j < tableStructs.Count; j++)
                    {
                        string field = tableStructs[j].Field;
                        var fieldAlias="@f"+j;
                        fieldSql.Append(QuoteIdentifier(field));
                        fieldSql.Append(",");
                        valueSql.Append(fieldAlias);
                        valueSql.Append(",");

                        parameters.Add(new System.Data.SQLite.SQLiteParameter(fieldAlias, row[field]));
                    }
                    sqlstring = string.Format("insert into {0}({1}) values({2})", tableName, fieldSql.ToString().TrimEnd(','), valueSql.ToString().TrimEnd(','));
                    break;
                case "D":
                    // FlowId is matched through an integer cast of the stored value, any other key
                    // by its trimmed text; in both cases the bound value is the key's trimmed
                    // string.
                    if (pkField == "FlowId")
                    {
                        sqlstring = string.Format("delete from {0} where cast(FlowId as int)=@{1}", tableName, pkField);
                    }
                    else
                    {
                        sqlstring = string.Format("delete from {0} where trim({1})=@{2}", tableName, QuoteIdentifier(pkField), pkField);
                    }                   
                    parameters.Add(new System.Data.SQLite.SQLiteParameter(string.Format("@{0}", pkField), pkValue.ToString().Trim()));
                    break;
                case "U":
                    var fieldSql2 = new System.Text.StringBuilder();
                    for (int j = 0; j < tableStructs.Count; j++)
                    {
                        string field = tableStructs[j].Field;
                        var fieldAlias = "@f" + j;
                        fieldSql2.Append(QuoteIdentifier(field));
                        fieldSql2.Append("=");
                        fieldSql2.Append(fieldAlias);
                        fieldSql2.Append(",");

                        parameters.Add(new System.Data.SQLite.SQLiteParameter(fieldAlias, row[field]));
                    }
                    // The where clause follows the same FlowId-or-trim rule as 'D', and its key
                    // parameter comes after the @f parameters of the set list.
                    if (pkField == "FlowId")
                    {
                        sqlstring = string.Format("update {0} set {1} where cast(FlowId as int)=@{2}", tableName, fieldSql2.ToString().TrimEnd(','),pkField);
                    }
                    else
                    {
                        sqlstring = string.Format("update {0} set {1} where trim({2})=@{3}", tableName, fieldSql2.ToString().TrimEnd(','), QuoteIdentifier(pkField), pkField);
                    }                    
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@" + pkField, pkValue.ToString().Trim()));
                    break;

                // ExecSql uses this to test whether a row with this key already exists.
                case "R":
                    if (pkField == "FlowId")
                    {
                        sqlstring = string.Format("select * from {0} where cast(FlowId as int)=@{1}", tableName, pkField);
                    }
                    else
                    {
                        sqlstring = string.Format("select * from {0} where trim({1})=@{2}", tableName, QuoteIdentifier(pkField), pkField);
                    }
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@" + pkField, pkValue.ToString().Trim()));
                    break;
                default:
                    break;
            }



            return sqlstring;
        }
    }
}
