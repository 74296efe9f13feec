/*
 * Reads rows of the Branch table from the database reached through SQLiteHelper's _Base methods.
 * Load maps the row with a given Id onto a Branch object column by column, converting each value
 * with BaseUtil. GetList returns whole rows as a DataTable, filtered by a clause the caller
 * supplies. The constructor calls CreateConnectionString_Base, so on a fresh BranchDao both
 * queries run after that call.
 */
using JalnoVo;
using Quanerel.Core;
using System.Data;

namespace MiraRen
{
    public class BranchDao : SQLiteHelper
    {
        /// <summary>
        /// Sets up the _Base connection string before any _Base query on this instance can run.
        /// </summary>
        public BranchDao()
        {
            SQLiteHelper.CreateConnectionString_Base();
        }

        /// <summary>
        /// Returns a Branch even when no row matches: the object is created before the read loop,
        /// so a missing Id yields a Branch whose properties keep their defaults, never null.
        /// </summary>
        public Branch Load(string Id)
        {
            // Each column listed here must match a name read through the reader's indexer in the
            // loop below, since values are looked up by name.
            string sLocalSql = @" select Id,
                                                    Name,
                                                    ParentId,
                                                    POSFlag,
                                                    SystemId,
                                                    UseFlag,
                                                    DefaultPOSStorage,
                                                    Property,
                                                    ReceiptPrintFlag,
                                                    SavingCardFlag,
                                                    DeliveryBranchId,
                                                    Other2,
                                                    LeagueCreditLine ,
                                                    managescope,DutyTimeFlag,DutyTime,UnionPayFlag,
                                                    EInvoiceUrl,
                                                    RequestBeginTime,
                                                    RequestEndTime,
                                                    DeliveryFlag
                                               from Branch where Id=@Id ";
            // Id is bound as a parameter rather than spliced into the SQL text.
            var sqliteParameters = new System.Data.SQLite.SQLiteParameter[] { new System.Data.SQLite.SQLiteParameter("@Id", Id) };
            Branch Branch = new Branch();
            using (IDataReader dataReader = SQLiteHelper.ExecuteReader_Base(sLocalSql, sqliteParameters))
            {
                // Each row read overwrites the same Branch, so if several rows share the Id, the
                // values of the last row read remain.
                while (dataReader.Read())
                {
                    Branch.Id = BaseUtil.VarToStr(dataReader["Id"]);
                    Branch.Name = BaseUtil.VarToStr(dataReader["Name"]);
                    Branch.ParentId = BaseUtil.VarToStr(dataReader["ParentId"]);
                    Branch.POSFlag = BaseUtil.VarToStr(dataReader["POSFlag"]);
                    Branch.SystemId = BaseUtil.VarToStr(dataReader["SystemId"]);
                    Branch.UseFlag = BaseUtil.VarToStr(dataReader["UseFlag"]);
                    Branch.DefaultPOSStorage = BaseUtil.VarToStr(dataReader["DefaultPOSStorage"]);
                    Branch.Property = BaseUtil.VarToStr(dataReader["Property"]);
                    Branch.ReceiptPrintFlag = BaseUtil.VarToStr(dataReader["ReceiptPrintFlag"]);
                    Branch.SavingCardFlag = BaseUtil.VarToStr(dataReader["SavingCardFlag"]);
                    Branch.DeliveryBranchId = BaseUtil.VarToStr(dataReader["DeliveryBranchId"]);
                    Branch.Other2 = BaseUtil.VarToStr(dataReader["Other2"]);
                    // LeagueCreditLine is the only column converted with VarToFloat; every other
                    // column becomes a string via VarToStr.
                    Branch.LeagueCreditLine = BaseUtil.VarToFloat(dataReader["LeagueCreditLine"]);
                    Branch.Managescope = BaseUtil.VarToStr(dataReader["managescope"]);
                    Branch.DutyTimeFlag = BaseUtil.VarToStr(dataReader["DutyTimeFlag"]);
                    Branch.DutyTime = BaseUtil.VarToStr(dataReader["DutyTime"]);
                    Branch.UnionPayFlag =BaseUtil.VarToStr(dataReader["UnionPayFlag"]);
                    Branch.EInvoiceUrl = BaseUtil.VarToStr(dataReader["EInvoiceUrl"]);
                    Branch.RequestBeginTime = BaseUtil.VarToStr(dataReader["RequestBeginTime"]);
                    Branch.RequestEndTime = BaseUtil.VarToStr(dataReader["RequestEndTime"]);
                    Branch.DeliveryFlag = BaseUtil.VarToStr(dataReader["DeliveryFlag"]);

                }
            }
            return Branch;
        }

        /// <summary>
        /// The where argument is appended after "where 1=1", so it has to begin with a connective
        /// such as "and ..."; an empty string returns every Branch row.
        /// </summary>
        public DataTable GetList(string where)
        {
            return SQLiteHelper.ExecuteDataTable_Base(" select * from Branch where 1=1 "+where);
        }
    }
}
