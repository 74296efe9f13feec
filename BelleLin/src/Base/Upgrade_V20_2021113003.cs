/*
 * Adds PresentBarcode, MostUseSheets and ShresholdAmt columns to GiftTicketCls when the table
 * exists and each column is absent, then runs the base upgrade.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2021113003 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            // Holds the GiftTicketCls column list, read once. Reusing it is enough because each
            // add only brings in the column that its own check looked for.
            System.Data.DataSet dsPickBranchItem = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('GiftTicketCls');");

            if (dsPickBranchItem.Tables[0].Rows.Count > 0)
            {
                // The OrdinalIgnoreCase comparison treats any casing of the name as present, so no
                // second column differing only in case is attempted.
                if (!dsPickBranchItem.Tables[0]
                    .Rows
                    .Cast<System.Data.DataRow>()
                    .Any(t => "PresentBarcode".Equals(t["name"].ToString(), StringComparison.OrdinalIgnoreCase)))
                {
                    SQLiteHelper.ExecuteNonQuery_Base("ALTER TABLE GiftTicketCls ADD COLUMN PresentBarcode varchar(20); ");
                }

                if (!dsPickBranchItem.Tables[0]
                    .Rows
                    .Cast<System.Data.DataRow>()
                    .Any(t => "MostUseSheets".Equals(t["name"].ToString(), StringComparison.OrdinalIgnoreCase)))
                {
                    // Both numeric(16, 4) columns are nullable, so existing gift ticket classes
                    // read NULL for them.
                    SQLiteHelper.ExecuteNonQuery_Base("ALTER TABLE GiftTicketCls ADD COLUMN MostUseSheets numeric(16, 4); ");
                }

                if (!dsPickBranchItem.Tables[0]
                    .Rows
                    .Cast<System.Data.DataRow>()
                    .Any(t => "ShresholdAmt".Equals(t["name"].ToString(), StringComparison.OrdinalIgnoreCase)))
                {
                    SQLiteHelper.ExecuteNonQuery_Base("ALTER TABLE GiftTicketCls ADD COLUMN ShresholdAmt numeric(16, 4); ");
                }
            }

            base.UpgradePos(version);
        }
    }
}
