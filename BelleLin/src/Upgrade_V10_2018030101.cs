/*
 * Adds VipPrice2 through VipPrice5 to the base database's ItemBarcodeUnitBranch table, one alter
 * per column, each numeric(12,4) with default 0 and not null. Each check reads the table's stored
 * CREATE SQL from sqlite_master. It alters only when that text does not contain the column name.
 */
using MiraRen;
using System.Linq;
using System.Data.SQLite;
using System.Data;
namespace BelleLin
{
    public class Upgrade_V10_2018030101 : UpgradeHelperBase
    {
        /// <summary>
        /// 一品多包装商品价格增加会员价5个
        /// </summary>
        /// <param name="version">版本号</param>
        public override void UpgradePos(string version)
        {
            DataTable vDataTable = new DataTable();

            // The like test is a substring match over the table's SQL, and SQLite appends added
            // columns to that text. So after an alter, a rerun finds the name and skips that
            // column.
            vDataTable = SQLiteHelper.ExecuteDataSet_Base("select * from sqlite_master where name='ItemBarcodeUnitBranch' and sql like '%VipPrice2%';").Tables[0];
            if (vDataTable.Rows.Count == 0)
            {
                // default(0) is what lets a not null column be added to a table that already has
                // rows; those rows read 0.
                SQLiteHelper.ExecuteNonQuery_Base("alter table ItemBarcodeUnitBranch add VipPrice2 numeric(12, 4) default(0) not null");
            }
            vDataTable = SQLiteHelper.ExecuteDataSet_Base("select * from sqlite_master where name='ItemBarcodeUnitBranch' and sql like '%VipPrice3%';").Tables[0];
            if (vDataTable.Rows.Count == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("alter table ItemBarcodeUnitBranch add VipPrice3 numeric(12, 4) default(0) not null");
            }
            vDataTable = SQLiteHelper.ExecuteDataSet_Base("select * from sqlite_master where name='ItemBarcodeUnitBranch' and sql like '%VipPrice4%';").Tables[0];
            if (vDataTable.Rows.Count == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("alter table ItemBarcodeUnitBranch add VipPrice4 numeric(12, 4) default(0) not null");
            }
            vDataTable = SQLiteHelper.ExecuteDataSet_Base("select * from sqlite_master where name='ItemBarcodeUnitBranch' and sql like '%VipPrice5%';").Tables[0];
            if (vDataTable.Rows.Count == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("alter table ItemBarcodeUnitBranch add VipPrice5 numeric(12, 4) default(0) not null");
            }

        }
    }
}
