using MiraRen;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace BelleLin.Base
{
    internal class Upgrade_V10_15_1_20200630 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string sql = "pragma table_info('Operator');";
            DataSet Field = SQLiteHelper.ExecuteDataSet_Base(sql);
            if (Field.Tables[0].Rows.Count > 0)
            {
                // Both sides are lowercased, so a column already stored in any letter case counts
                // as present.
                bool isPurchasePriceFlag = Field.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "PurchasePriceFlag".ToLower()) > 0;
                if (!isPurchasePriceFlag)
                {
                  // SQLite only accepts NOT NULL on an added column when it has a non-null
                  // default, so existing rows get '0'.
                  sql = " alter table Operator add column PurchasePriceFlag char(1) NOT NULL DEFAULT '0'; ";
                    SQLiteHelper.ExecuteNonQuery_Base(sql);
                }

                bool isPurchasePriceRaiseRateFlag = Field.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "PurchasePriceRaiseRateFlag".ToLower()) > 0;
                if (!isPurchasePriceRaiseRateFlag)
                {
                    sql = " alter table Operator add column PurchasePriceRaiseRateFlag char(1) NOT NULL DEFAULT '0'; ";
                    SQLiteHelper.ExecuteNonQuery_Base(sql);
                }

                bool isPurchasePriceRaiseRate = Field.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "PurchasePriceRaiseRate".ToLower()) > 0;
                if (!isPurchasePriceRaiseRate)
                {
                    sql = " alter table Operator add column PurchasePriceRaiseRate numeric(16, 4) NOT NULL DEFAULT 0; ";
                    SQLiteHelper.ExecuteNonQuery_Base(sql);
                }

                // Runs whenever Operator exists, even if no column was added. The row is matched
                // on trimmed name and funname.
                string postType = @"  update ts_t_transtype_info set maxflowid=-1 where trim(name)='收银员信息' and trim(funname) =='OperatorEntity' ;  ";
                SQLiteHelper.ExecuteNonQuery_Base(postType);
            }

            sql = "pragma table_info('Branch');";
            Field = SQLiteHelper.ExecuteDataSet_Base(sql);
            if (Field.Tables[0].Rows.Count > 0)
            {
                bool Isbase_7 = Field.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "BranchDutyTime".ToLower()) > 0;
                if (!Isbase_7)
                {
                    sql = "alter table Branch add BranchDutyTime varchar(10) default('') not null";
                    SQLiteHelper.ExecuteNonQuery_Base(sql);
                }

                // Any gives the same result as the Count(...) > 0 form used above.
                if (!Field.Tables[0].Rows.Cast<DataRow>().Any(t => t["name"].ToString().ToLower() == "DutyTimeFlag".ToLower()))
                {
                    sql = "alter table Branch add DutyTimeFlag varchar(1) default 0 not null";
                    SQLiteHelper.ExecuteNonQuery_Base(sql);
                }
            }
            // Called whether or not either table existed.
            base.UpgradePos(version);
        }
    }
}
