using MiraRen;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2021121401 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            // The counting query stays in sql when the count is 0, so the later call just
            // runs the select again and changes nothing.
            string sql = "select count(1) from ts_t_transtype_info where name='有数订单'";
            // When at least one row has this name, all of them are renamed to the same
            // funname.
            if(int.Parse(SQLiteHelper.ExecuteScalar_Base(sql).ToString())>0)
            {
                sql = "update ts_t_transtype_info set funname='YSUploadOrderRequst' where name='有数订单';";
            }
            // ExecuteDataSet_Base runs both the update and the plain select.
            SQLiteHelper.ExecuteDataSet_Base(sql);

            sql = "select count(1) from ts_t_transtype_info where name='有数退款订单'";
            if (int.Parse(SQLiteHelper.ExecuteScalar_Base(sql).ToString()) > 0)
            {
                sql = "update ts_t_transtype_info set funname='YSUploadRefundOrderRequst' where name='有数退款订单';";
            }
            SQLiteHelper.ExecuteDataSet_Base(sql);
            base.UpgradePos(version);

        }
    }
}
