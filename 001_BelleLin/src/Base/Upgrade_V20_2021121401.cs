using MiraRen;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2021121401 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            // The counting query stays in sql when the count is 1 or less, so the later call just
            // runs the select again and changes nothing.
            string sql = "select count(1) from ts_t_transtype_info where name='有数订单'";
            // Only when more than one row has this name are all of them renamed to the same
            // funname.
            if(int.Parse(SQLiteHelper.ExecuteScalar_Base(sql).ToString())>1)
            {
                sql = "update ts_t_transtype_info set funname='YSUploadOrderRequst' where name='有数订单';";
            }
            // ExecuteDataSet_Base runs both the update and the plain select.
            SQLiteHelper.ExecuteDataSet_Base(sql);

            sql = "select count(1) from ts_t_transtype_info where name='有数退款订单'";
            if (int.Parse(SQLiteHelper.ExecuteScalar_Base(sql).ToString()) > 1)
            {
                sql = "update ts_t_transtype_info set funname='YSUploadRefundOrderRequst' where name='有数退款订单';";
            }
            SQLiteHelper.ExecuteDataSet_Base(sql);
            base.UpgradePos(version);

        }
    }
}
