/*
 * Creates the ItemBarcodeUnitBranch table in the base database when sqlite_master has no table by
 * that name. The same batch registers 一品多包装价格 with funname ItemBarcodeUnitBranchEntity in
 * ts_t_transtype_info and adds a Barcode column to PromotionEntry.
 */
using MiraRen;
using System.Data.SQLite;

namespace BelleLin
{
    public class Upgrade_V10_2017080401 : UpgradeHelperBase
    {
        /// <summary>
        /// 增加一品多包装条码量价关系表
        /// </summary>
        /// <param name="version">版本号</param>
        public override void UpgradePos(string version)
        {
            // This single check gates all three statements. A database that already has
            // ItemBarcodeUnitBranch gets neither the insert nor the PromotionEntry change, even if
            // those are absent.
            if (!(int.Parse(SQLiteHelper.ExecuteScalar_Base(@"Select count(1) From sqlite_master where tbl_name='ItemBarcodeUnitBranch' and type ='table'").ToString()) > 0))
            {
                // The PromotionEntry alter needs default('') because SQLite cannot add a NOT NULL
                // column without a non-null default. Existing promotion rows read an empty
                // Barcode.
                string sqlDDL = @" Create  TABLE MAIN.[ItemBarcodeUnitBranch](
                             [FlowId] integer PRIMARY KEY NOT NULL
                            ,[BranchId] varchar(20)         not null
                            ,[ItemId] varchar(20)         not null
                            ,[Barcode] varchar(16)        not null 
                            ,PurchasePrice           numeric(12, 4)  default(0)          not null
							,SalesPrice              numeric(12, 4)  default(0)          not null
							,RetailPrice             numeric(12, 4)  default(0)          not null 
							,DeliveryPrice           numeric(12, 4)  default(0)          not null
							,VipPrice                numeric(12, 4)  default(0)          not null 
                            ,VipPrice2                numeric(12, 4)  default(0)          not null 
                            ,VipPrice3               numeric(12, 4)  default(0)          not null 
                            ,VipPrice4                numeric(12, 4)  default(0)          not null 
                            ,VipPrice5                numeric(12, 4)  default(0)          not null                                                                 
                            );
                            insert into ts_t_transtype_info(name,funname,laststatus,lastcount,
                            lastdate,lasttime,maxFlowId) values('一品多包装价格','ItemBarcodeUnitBranchEntity',0,0,'','','-1');
                            alter table PromotionEntry Add Barcode varchar(16) default('') not null;";

                SQLiteHelper.ExecuteNonQuery_Base(sqlDDL);

            }

        }
    }
}
