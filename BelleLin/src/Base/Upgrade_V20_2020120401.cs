/*
 * Creates the ItemOrClsDisplay table and its index on Id and OrginType, then moves the class list
 * held in the SysSetting value System_Retail_rejectCls into that table as rows with OrginType '0'.
 * When System_ShowClsflag is '1', it stores every ItemCls id not matched by a listed entry;
 * otherwise it stores the listed ids that exist in ItemCls. The setting row is then deleted, so a
 * rerun finds no list and inserts nothing more.
 */
using System;
using MiraRen;
using System.Linq;
namespace BelleLin.Base
{
    public class Upgrade_V20_2020120401 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            // This count has no type filter, so any sqlite_master entry tied to ItemOrClsDisplay,
            // including its index, counts as the table existing.
            var curCount = int.Parse(SQLiteHelper.ExecuteScalar_Base(@"select count(1) from sqlite_master where tbl_name='ItemOrClsDisplay'").ToString());
            if (curCount <= 0)
            {
                // Declaring FlowId as integer primary key makes it the rowid alias, so the inserts
                // below get FlowId values assigned automatically.
                SQLiteHelper.ExecuteNonQuery_Base(@"
                create table ItemOrClsDisplay(
                    FlowId integer primary key not null,
                    Id varchar(20),
                    OrginType varchar(1),
                    Barcode varchar(16)
                );");
            }

            var dsIndex = SQLiteHelper.ExecuteDataSet_Base("select * from sqlite_master WHERE name ='idx_orgintype_id' and tbl_name ='ItemOrClsDisplay' and type ='index' ");
            if (dsIndex.Tables[0].Rows.Count == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("  create index idx_orgintype_id on ItemOrClsDisplay(Id,OrginType); ");

            }


            // ifnull turns a null value into '', and when the result is null or empty, the
            // class-list migration is skipped and the setting row is left in place.
            string cf = SQLiteHelper.GetString(SQLiteHelper.ExecuteScalar_Base(@"Select ifnull(value,'') from SysSetting where id='System_Retail_rejectCls'"));
            if (!string.IsNullOrEmpty(cf))
            {
                // For example, a value of 01,02 gives the two entries 01 and 02; only the whole
                // string is trimmed, so spaces inside the list stay in the entries.
                string[] arr = cf.Trim().Split(',');
                if (arr.Any())
                {
                    // Only the exact value '1' selects the exclusion path, and any other value, or
                    // no such row, takes the path that inserts the listed ids.
                    int SysflagCount = int.Parse(SQLiteHelper.ExecuteScalar_Base(@"Select count(1) from SysSetting where id='System_ShowClsflag' and value='1'").ToString());
                    if (SysflagCount <= 0)
                    {
                        SQLiteHelper.ExecuteNonQuery_Base($@"insert into ItemOrClsDisplay(Id,OrginType)
                                select Id,'{"0"}' from ItemCls where id in ({string.Join(",", arr.Select(s => ("'" + s.Replace("'", "''") + "'")))})");
                    }
                    else
                    {
                        System.Data.DataSet ds = SQLiteHelper.ExecuteDataSet_Base(@"SELECT Id from ItemCls");

                        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        {
                            System.Data.DataTable dt = ds.Tables[0];                         
                            // Walking from the last row down lets RemoveAt drop a row without
                            // shifting the rows not yet visited.
                            for (int i = dt.Rows.Count - 1; i > -1; i--)
                            {
                                var clsId = Convert.ToString(ds.Tables[0].Rows[i]["Id"]).Trim();
                                // Matching runs both ways: with the entry 01, class 0102 is
                                // dropped because it starts with 01, and class 0 is dropped
                                // because 01 starts with 0.
                                if (arr.Any(s => clsId.StartsWith(s) || s.StartsWith(clsId)))
                                {
                                    dt.Rows.RemoveAt(i);
                                }
                            }
                            // AcceptChanges commits the removals in the in-memory table only, and
                            // the ItemCls table in the database is left unchanged.
                            dt.AcceptChanges();
                          
                            if (dt.Rows.Count > 0)
                            {
                                // Each id is wrapped in single quotes with any embedded quote
                                // doubled, so the in clause holds valid SQL string literals; the
                                // insert at the other branch builds its list the same way.
                                SQLiteHelper.ExecuteNonQuery_Base($@"insert into ItemOrClsDisplay(Id,OrginType)
                                select Id,'{"0"}' from ItemCls where id in ({string.Join(",", dt.Rows.Cast<System.Data.DataRow>().Select(s => ("'" + Convert.ToString(s["Id"]).Replace("'", "''") + "'")))})");
                            }
                        }
                    }

                    // trim(id) also matches a setting id stored with spaces around it.
                    SQLiteHelper.ExecuteNonQuery_Base("delete from SysSetting where trim(id)='System_Retail_rejectCls'");
                }
            }
            base.UpgradePos(version);
        }
    }
}
