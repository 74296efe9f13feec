/*
 * Creates the ItemBarcodeUnit table in the base database and, in the same statement batch, adds a
 * row for it to ts_t_transtype_info; both happen only when no table of that name exists yet. Each
 * row holds an item id, a barcode, a barcode name, a unit, a unit factor and ten price columns.
 */
using MiraRen;

namespace BelleLin
{
    public class Upgrade_V10_2017071501 : UpgradeHelperBase
    {

        public override void UpgradePos(string version)
        {
            // The type='table' filter keeps an index or trigger on ItemBarcodeUnit from counting,
            // so only a real table suppresses the create.
            int count = int.Parse(SQLiteHelper.ExecuteScalar_Base("Select count(1) From sqlite_master where tbl_name='ItemBarcodeUnit' and type ='table'").ToString());
            if (!(count > 0))
            {
                    // The insert sits inside the guarded batch, so the registry row is added only
                    // together with a fresh table, and a later run that finds the table skips
                    // both. All ten price columns are NOT NULL with a default of 0, so inserts may
                    // omit them.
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
                            lastdate,lasttime,maxFlowId) values('一品多包装','ItemBarcodeUnitEntity',0,0,'','','-1');
                           ");
            }
           
        }
    }
}
