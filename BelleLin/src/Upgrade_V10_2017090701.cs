using System;
using MiraRen;
using System.Data.SQLite;
using System.Windows.Forms;

namespace BelleLin
{
    /// <summary>
    /// Creates EvtatixItem with only an Id and a Func column. The table has no primary key, so
    /// duplicate Ids are not rejected.
    /// </summary>
    public class Upgrade_V10_2017090701 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            //创建进销存商品表
            string sql = "Select count(1) From sqlite_master where tbl_name='EvtatixItem' and type ='table'";
            bool has = int.Parse(SQLiteHelper.ExecuteScalar_Base(sql, null).ToString()) > 0;
            if (!has)
            {
                SQLiteHelper.ExecuteNonQuery_Base(@" Create  TABLE MAIN.[EvtatixItem](
                             [Id] varchar(20)        not null
                            ,[Func] varchar(1)        
                            ); ", null);
            }
        }
    }
}
