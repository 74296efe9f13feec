/*
 * Creates the OverAlllimit table when sqlite_master lists no table of that name. It then adds a
 * ts_t_transtype_info row with funname OverAlllimitEntity, unless a row with the same name and
 * funname is already present. The two steps are checked separately, so a database that holds only
 * one of them gains the other. The method ends by calling the base upgrade with the same version.
 */
using MiraRen;
using System.Linq;
using System.Data.SQLite;

namespace BelleLin.Base
{
    internal class Upgrade_V10_2018101501 : UpgradeHelperBase
    {
        /// <summary>
        /// V10_2018101501
        /// </summary>
        /// <param name="version"></param>
        public override void UpgradePos(string version)
        {
            //创建表
            int existTable = int.Parse((SQLiteHelper.ExecuteScalar_Base("Select count(1) From sqlite_master where tbl_name='OverAlllimit' and type ='table'")).ToString());
            // Every column is NOT NULL except Barcode, and FlowId is the primary key, so each row
            // needs a distinct FlowId.
            if (existTable <= 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base(@" Create  TABLE MAIN.[OverAlllimit](
                                        [FlowId] numeric(16,0) PRIMARY KEY NOT NULL
                                        ,[BranchId] varchar(20) NOT NULL
                                        ,[SheetId] varchar(20) NOT NULL
                                        ,[ItemId] char(20) NOT NULL
                                        ,[Barcode] char(16) NULL
                                        ,[OverAlllimitQty] numeric(12,3) NOT NULL
                                        ,[ActualQty] numeric(12,3) NOT NULL
                                        );");
            }
            int count = int.Parse((SQLiteHelper.ExecuteScalar_Base("select count(1) from ts_t_transtype_info where name='全场限购' and funname='OverAlllimitEntity'")).ToString());
            if (!string.IsNullOrEmpty(count.ToString()) && count == 0)
            {
                // The new row starts with laststatus and lastcount set to 0, empty lastdate and
                // lasttime, and maxFlowId set to '-1'.
                SQLiteHelper.ExecuteNonQuery_Base("insert into ts_t_transtype_info(name,funname,laststatus,lastcount,lastdate,lasttime,maxFlowId) values('全场限购','OverAlllimitEntity',0,0,'','','-1')");
            } 
            base.UpgradePos(version);
        }
    }
}
