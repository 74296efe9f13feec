/*
 * Creates the RetailItemSortSetting table when sqlite_master has no table of that name, then runs
 * the base upgrade step.
 */
using MiraRen;
using System;

namespace BelleLin.Base
{
    /// <summary>
    /// 零售商品自定义排序
    /// </summary>
    public class Upgrade_V20_2020080501 : UpgradeHelperBase
    {
        /// <summary>
        /// 升级POS商品自定义排序
        /// </summary>
        /// <param name="version">版本：如果为空，则不需要做升级检测</param>
        public override void UpgradePos(string version)
        {
            var count = int.Parse(SQLiteHelper.ExecuteScalar_Base("Select count(1) From sqlite_master where tbl_name='RetailItemSortSetting' and type ='table'").ToString());
            if (count <= 0)
            {
                // Index is bracketed because it is an SQL keyword; the table has no key, so
                // repeated BranchId, ItemClsId and ItemId rows are accepted.
                SQLiteHelper.ExecuteNonQuery_Base(@"
                create table RetailItemSortSetting(
                    BranchId varchar(30) not null,
                    ItemClsId varchar(30) not null,
                    ItemId varchar(20) not null,
                    [Index] varchar(30) 
                );");
            }

            base.UpgradePos(version);
        }
    }
}
