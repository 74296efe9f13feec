/*
 * Creates ItemBarcodeUnit and ItemBarcodeUnitBranch in the base database, each only when
 * sqlite_master lists no table of that name. Each creation runs as one SQL batch that also inserts
 * the table's registration row into ts_t_transtype_info. The second batch also adds Barcode to
 * PromotionEntry and sets the PromotionEntity row's maxflowid to '-1'. These follow-up statements
 * therefore run only in the run that creates their table, and an existing table skips them all.
 */
using MiraRen;
using System.Data.SQLite;

namespace BelleLin
{
    public class Upgrade_V10_2017082401 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            //商品table中，藏有条码包装数量信息
            //创建一个新的条码包装表，解决1品一码的问题
            string sql = "Select count(1) From sqlite_master where tbl_name='ItemBarcodeUnit' and type ='table'";
            // type='table' limits the count to tables, so an index that shares the name does not
            // count.
            bool has = int.Parse(SQLiteHelper.ExecuteScalar_Base(sql, null).ToString()) > 0;
            if (!has)
            {
                // Declaring FlowId as integer PRIMARY KEY makes it an alias for SQLite's rowid, so
                // an insert that omits FlowId gets the next id. Every price column defaults to 0
                // and rejects NULL. The registration insert that follows runs only in the call
                // that creates the table, so a rerun does not add a second row.
                SQLiteHelper.ExecuteNonQuery_Base(@" Create  TABLE MAIN.[ItemBarcodeUnit](
                             [FlowId] integer PRIMARY KEY NOT NULL
                            ,[ItemId] varchar(20)         not null
                            ,[Barcode] varchar(16)        not null   
                            ,[BarcodeName] nvarchar(50)   not null                         
                            ,[UnitId]  nvarchar(4)        not null                    
                            ,[UnitFactor] numeric(9,3)    not null 
                            ,PurchasePrice          numeric(12, 4)  default(0)          not null,
							SalesPrice              numeric(12, 4)  default(0)          not null,
							RetailPrice             numeric(12, 4)  default(0)          not null, 
							MinRetailPrice          numeric(12, 4)  default(0)          not null, 
							DeliveryPrice           numeric(12, 4)  default(0)          not null,
							VipPrice                numeric(12, 4)  default(0)          not null,
							VipPrice2               numeric(12, 4)  default(0)          not null,
							VipPrice3               numeric(12, 4)  default(0)          not null,
							VipPrice4               numeric(12, 4)  default(0)          not null,
							VipPrice5	            numeric(12, 4)  default(0)          not null);
                            insert into ts_t_transtype_info(name,funname,laststatus,lastcount,
                            lastdate,lasttime,maxFlowId) values('一品多包装','ItemBarcodeUnitEntity',0,0,'','','-1');", null);
            }

            //一品多包装，具有独立的分店价格表
            sql = "Select count(1) From sqlite_master where tbl_name='ItemBarcodeUnitBranch' and type ='table'";
            // This check for the per-branch price table is independent of the first, so either
            // table can be created without the other.
            has = int.Parse(SQLiteHelper.ExecuteScalar_Base(sql, null).ToString()) > 0;
            if (!has)
            {
                // The statements run in order within one call. Barcode is added as NOT NULL, so it
                // needs its non-null default of an empty string, and existing promotion entries
                // read an empty string for it.
                SQLiteHelper.ExecuteNonQuery_Base(@" Create  TABLE MAIN.[ItemBarcodeUnitBranch](
                             [FlowId] integer PRIMARY KEY NOT NULL
                            ,[BranchId] varchar(20)         not null
                            ,[ItemId] varchar(20)         not null
                            ,[Barcode] varchar(16)        not null 
                            ,PurchasePrice           numeric(12, 4)  default(0)          not null
							,SalesPrice              numeric(12, 4)  default(0)          not null
							,RetailPrice             numeric(12, 4)  default(0)          not null 
							,DeliveryPrice           numeric(12, 4)  default(0)          not null
							,VipPrice                numeric(12, 4)  default(0)          not null
                            ,VipPrice2               numeric(12, 4)  default(0)          not null
							,VipPrice3               numeric(12, 4)  default(0)          not null
							,VipPrice4               numeric(12, 4)  default(0)          not null
							,VipPrice5	             numeric(12, 4)  default(0)          not null);
                            insert into ts_t_transtype_info(name,funname,laststatus,lastcount,
                            lastdate,lasttime,maxFlowId) values('一品多包装价格','ItemBarcodeUnitBranchEntity',0,0,'','','-1');
                            alter table PromotionEntry Add Barcode varchar(16) default('') not null;
                            update ts_t_transtype_info set maxflowid='-1' where funname ='PromotionEntity';
                            ", null);
            }
        }
    }
}
