/*
 * Creates the KitchenPrintItem table in the base database and registers 厨打商品信息 with funname
 * KitchenPrintItem in ts_t_transtype_info. Both are in one batch that runs only when sqlite_master
 * has no table of that name.
 */
using MiraRen;
using System.Data.SQLite;
namespace BelleLin
{
    public class Upgrade_V10_2017122701 : UpgradeHelperBase
    {
        /// <param name="version">版本号</param>
        public override void UpgradePos(string version)
        {
            if (!(int.Parse(SQLiteHelper.ExecuteScalar_Base(@"Select count(1) From sqlite_master where tbl_name='KitchenPrintItem' and type ='table'").ToString()) > 0))
            {
                // FlowId is declared BIGINT rather than INTEGER, so SQLite does not make it a
                // rowid alias, and inserts must supply it.
                string sqlDDL = @"
                    CREATE TABLE  MAIN.[KitchenPrintItem](
	                [FlowId] BIGINT PRIMARY KEY NOT NULL,
	                [ItemId] [nvarchar](20) NOT NULL,
	                [ItemBarcode] [nvarchar](20) NOT NULL,
	                [ItemName] [nvarchar](100) NOT NULL,
	                [ItemUnitName] [nvarchar](20) NOT NULL,
	                [Memo] [nvarchar](200) NULL
                    );
                    insert into ts_t_transtype_info(name,funname,laststatus,lastcount,
                            lastdate,lasttime,maxFlowId) values('厨打商品信息','KitchenPrintItem',0,0,'','','-1')
                    ";

                SQLiteHelper.ExecuteNonQuery_Base(sqlDDL);

            }
        }
    }
}
