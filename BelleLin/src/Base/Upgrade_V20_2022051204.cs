/*
 * Adds OpenBoxState to Item, creates the ItemBox and BranchItemBox tables, and registers
 * ItemBoxEntity and BranchItemBoxEntity in ts_t_transtype_info. Each step is guarded, so a rerun
 * changes nothing, and the base upgrade runs last.
 */
using System;
using System.Linq;
using MiraRen;

namespace BelleLin.Base
{
    class Upgrade_V20_2022051204 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            {
                System.Data.DataSet dsItem = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Item');");
                if (dsItem.Tables[0].Rows.Count > 0)
                {
                    if (dsItem.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "OpenBoxState".ToLower()) == 0)
                    {
                        // The NOT NULL column needs its default to be added, so every existing
                        // item gets '0'.
                        SQLiteHelper.ExecuteNonQuery_Base("alter table Item add column OpenBoxState char(1) NOT NULL DEFAULT('0') ;");
                    }
                }

				if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base($"Select count(1) From sqlite_master where tbl_name='ItemBox' and type ='table'")) == 0)
				{
					// Declaring FlowId as integer Primary Key makes it the rowid alias, so an
					// insert that leaves FlowId out or null gets the next rowid, usually one more
					// than the largest.
					SQLiteHelper.ExecuteNonQuery_Base($@"
                    CREATE TABLE ItemBox(
                    BoxName varchar(100) NULL,
                    Size varchar(40) NULL,
                    Weight integer NULL,
                    Factory varchar(100) NULL,
                    BranchScope varchar(1),
                    State varchar(1),
                    FlowId integer Primary Key
                    ) ;");
				}
				if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base($"Select count(1) From sqlite_master where tbl_name='BranchItemBox' and type ='table'")) == 0)
				{
					// BoxFlowId is a plain integer with no foreign key constraint.
					SQLiteHelper.ExecuteNonQuery_Base($@"
                    CREATE TABLE BranchItemBox(
                    BranchId varchar(20) NULL,
                    BoxFlowId integer NULL,
                    FlowId integer Primary Key
                    ) ;");
				}
				// Inserts only when no row has this funname, with zero status and count and a
				// maxFlowId of -1.
				SQLiteHelper.ExecuteNonQuery_Base($@"INSERT INTO ts_t_transtype_info(name, funname, laststatus, lastcount, lastdate, lasttime, maxFlowId) 
				            select '包装盒', 'ItemBoxEntity', 0, 0, NULL, NULL, -1
                            where not exists(select * from ts_t_transtype_info where funname='ItemBoxEntity');");
				SQLiteHelper.ExecuteNonQuery_Base($@"INSERT INTO ts_t_transtype_info(name, funname, laststatus, lastcount, lastdate, lasttime, maxFlowId) 
				            select '包装盒关联机构', 'BranchItemBoxEntity', 0, 0, NULL, NULL, -1
                            where not exists(select * from ts_t_transtype_info where funname='BranchItemBoxEntity');");
			}

			// Runs after the column, both tables and both registrations are in place.
			base.UpgradePos(version);
        }
    }
}
