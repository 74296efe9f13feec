using MiraRen;
using System;
using System.Data.SQLite;
namespace BelleLin
{
    public class Upgrade_V10_2017120501 : UpgradeHelperBase
    {
        /// <param name="version">版本号</param>
        public override void UpgradePos(string version)
        {
            // The table is created only when sqlite_master has no table named EvtatixItem, so running
            // the step again leaves the existing table as it is.
            if (!(int.Parse(SQLiteHelper.ExecuteScalar_Base(@"Select count(1) From sqlite_master where tbl_name='EvtatixItem' and type ='table'").ToString()) > 0))
            {
                string sqlDDL = @" Create  TABLE MAIN.[EvtatixItem](
                             [Id] varchar(20)        not null
                            ,[Func] varchar(1)        
                            ); ";

                SQLiteHelper.ExecuteNonQuery_Base(sqlDDL);

            }
        }
    }
}
