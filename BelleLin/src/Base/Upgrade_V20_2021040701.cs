/*
 * Creates the DeliveryWay and DeliveryWayEntry tables in the _Base database and registers a
 * matching row in ts_t_transtype_info, then runs the base upgrade. Each step checks before it
 * writes, so repeating the upgrade adds nothing twice.
 */
namespace BelleLin.Base
{
    using MiraRen;

    /// <summary>
    /// 2021年4月前台版本数据库升级1
    /// </summary>
    public class Upgrade_V20_2021040701 : UpgradeHelperBase
    {
        /// <summary>
        /// Pos前台数据库升级操作
        /// </summary>
        public override void UpgradePos(string version)
        {
            // The if not exists clause makes this a no-op when the table is already present. Id is
            // the primary key, so each Id may appear only once.
            SQLiteHelper.ExecuteNonQuery_Base(" CREATE TABLE if not exists DeliveryWay" +
                                                        @"(
		                                            [Id] VARCHAR(32) PRIMARY KEY  NOT NULL,
		                                            [Name] varchar(60) NOT NULL
                                                    )");
            // Unlike DeliveryWay, this table declares no key, so SQLite accepts rows that repeat
            // FlowId, Id and Sequence.
            SQLiteHelper.ExecuteNonQuery_Base(" CREATE TABLE if not exists DeliveryWayEntry" +
                                                        @"(
		                                            [FlowId] numeric(16, 0)  NOT NULL,
	                                                [Id] varchar(16) NOT NULL,
	                                                [Sequence] int NOT NULL,
	                                                [BranchId] varchar(20) NOT NULL
                                                 )");
            // The row is matched on both name and funname. A row with the same name but another
            // funname does not count, and a new row is added alongside it.
            int count = int.Parse(SQLiteHelper.ExecuteScalar_Base("select count(1) from ts_t_transtype_info where name='配送路线' and funname='DeliveryWay'").ToString());
            if (!string.IsNullOrEmpty(count.ToString()) && count == 0)
            {
                // The new row starts with zero status and count, empty date and time, and
                // maxFlowId '-1'.
                SQLiteHelper.ExecuteNonQuery_Base("insert into ts_t_transtype_info(name,funname,laststatus,lastcount,lastdate,lasttime,maxFlowId) values('配送路线','DeliveryWay',0,0,'','','-1')");
            }
            // The base upgrade runs after both tables and the registration row are in place.
            base.UpgradePos(version);
        }
    }
}
