/*
 * Rewrites the funname of the two ts_t_transtype_info rows named in the queries below in the _Base
 * database. Each rewrite happens only when such a row exists. Afterwards the base upgrade runs.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2022091611 : UpgradeHelperBase
    {
        /// <summary>
        /// Pos前台数据库升级操作
        /// </summary>
        public override void UpgradePos(string version)
        {
            string strSql = @"select count(1) from ts_t_transtype_info where name='有数订单'";

            if (Int32.Parse(SQLiteHelper.ExecuteScalar_Base(strSql).ToString()) > 0)
            {
                // Every row with that name gets the new funname, not just one.
                strSql = @"update ts_t_transtype_info set funname='YSUploadOrderRequst' where name='有数订单';";
            }
            // With no matching row, strSql is still the count query, so this call only reads.
            SQLiteHelper.ExecuteDataSet_Base(strSql);

            // The second row follows the same check, update and execute order with its own
            // funname.
            strSql = @"select count(1) from ts_t_transtype_info where name='有数退款订单'";

            if (Int32.Parse(SQLiteHelper.ExecuteScalar_Base(strSql).ToString()) > 0)
            {
                strSql = @"update ts_t_transtype_info set funname='YSUploadRefundOrderRequst' where name='有数退款订单';";
            }
            SQLiteHelper.ExecuteDataSet_Base(strSql);

            base.UpgradePos(version);
        }
    }
}
