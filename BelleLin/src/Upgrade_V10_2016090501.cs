using System;
using System.Linq;
using MiraRen;
using System.Data;
namespace BelleLin
{
    public class Upgrade_V10_2016090501 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var sqlText = @"pragma table_info('RechargeSchemeManage');";
            var dataSet = SQLiteHelper.ExecuteDataSet_Base(sqlText);
            if (dataSet.Tables[0].Rows.Count > 0)
            {
                // sqlText is cleared and reused as the batch, and each appended statement ends
                // with its own semicolon. For example, if only PresentType and MessageTemplate are
                // missing, the batch holds exactly those two ALTER statements. The name checks are
                // case-sensitive.
                sqlText = "";
                //判断是否存在(VipClsCardFlag)
                if (dataSet.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "VipClsCardFlag") <= 0)
                {
                    sqlText += "alter table RechargeSchemeManage add column VipClsCardFlag char(1);";
                }
                //判断是否存在(PresentType)
                if (dataSet.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "PresentType") <= 0)
                {
                    sqlText += "alter table RechargeSchemeManage add column PresentType char(1);";
                }
                //判断是否存在(PresentIntegral)
                if (dataSet.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "PresentIntegral") <= 0)
                {
                    sqlText += "alter table RechargeSchemeManage add column PresentIntegral numeric(14,2);";
                }
                //判断是否存在(GiftTicketClsId)
                if (dataSet.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "GiftTicketClsId") <= 0)
                {
                    // The gift columns match the ones added to promotion in another upgrade. Here,
                    // though, GiftValidPeriodFlag is char(1) and GiftValidDays is numeric(16,0)
                    // rather than varchar.
                    sqlText += "alter table RechargeSchemeManage add column GiftTicketClsId varchar(6);";
                }
                //判断是否存在(GiftValidPeriodFlag)
                if (dataSet.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "GiftValidPeriodFlag") <= 0)
                {
                    sqlText += "alter table RechargeSchemeManage add column GiftValidPeriodFlag char(1);";
                }
                //判断是否存在(GiftBeginDate)
                if (dataSet.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "GiftBeginDate") <= 0)
                {
                    sqlText += "alter table RechargeSchemeManage add column GiftBeginDate varchar(30);";
                }
                //判断是否存在(GiftEndDate)
                if (dataSet.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "GiftEndDate") <= 0)
                {
                    sqlText += "alter table RechargeSchemeManage add column GiftEndDate varchar(30);";
                }
                //判断是否存在(GiftValidDays)
                if (dataSet.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "GiftValidDays") <= 0)
                {
                    sqlText += "alter table RechargeSchemeManage add column GiftValidDays numeric(16,0);";
                }
                //判断是否存在(MessageTemplate短信模板)
                if (dataSet.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "MessageTemplate") <= 0)
                {
                    sqlText += "alter table RechargeSchemeManage add column MessageTemplate varchar(500);";
                }

                // An empty batch means every column already exists, so no call is made.
                if (sqlText != "")
                {
                    SQLiteHelper.ExecuteNonQuery_Base(sqlText);
                }
            }
        }
    }
}
