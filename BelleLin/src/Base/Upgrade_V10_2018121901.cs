using MiraRen;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace BelleLin.Base
{
    public class Upgrade_V10_2018121901 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var sql = string.Empty;
            //门店收银员增加微信模块相关信息，微信ID,及微信头像
            sql = "pragma table_info('Operator');";
            DataSet Field = SQLiteHelper.ExecuteDataSet_Base(sql);
            // Both checks read the column list fetched once before either ALTER; this works
            // because the two columns differ.
            if (Field.Tables[0].Rows.Count > 0)
            {
                var isWeixinId = Field.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "WeixinId".ToLower()) > 0;
                if (!isWeixinId)
                {
                    sql = " alter table Operator add column WeixinId varchar(100) ; ";
                    SQLiteHelper.ExecuteNonQuery_Base(sql);
                }

                var isWeixinPhoto = Field.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "WeixinPhoto".ToLower()) > 0;
                if (!isWeixinPhoto)
                {
                    // sql is reused; each ALTER runs at once, so reassigning it loses nothing.
                    sql = " alter table Operator add column WeixinPhoto varchar(500) ; ";
                    SQLiteHelper.ExecuteNonQuery_Base(sql);
                }
            }
            base.UpgradePos(version);
        }
    }
}
