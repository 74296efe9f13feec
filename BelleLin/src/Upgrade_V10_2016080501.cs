/*
 * Adds the Pos_Scale_SuccessionWeight setting to SysSetting and a PresentBalance column to Vip in
 * the base database, each only when it is absent.
 */
using System;
using System.Linq;
using MiraRen;
using System.Data;
namespace BelleLin
{
    public class Upgrade_V10_2016080501 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var strSql = "select count(1) from SysSetting where id='Pos_Scale_SuccessionWeight'";
            var cnt = int.Parse(SQLiteHelper.ExecuteScalar_Base(strSql).ToString());
            // strSql is replaced with the insert only when no Pos_Scale_SuccessionWeight row
            // exists. The stored value starts at 0.
            if (!string.IsNullOrEmpty(cnt.ToString()) && cnt == 0)
            {
                strSql = "insert into SysSetting values ('Pos_Scale_SuccessionWeight','启用连续称重','0','1','0不启用1启用，默认0')";
            }
            SQLiteHelper.ExecuteNonQuery_Base(strSql);

            #region Vip：PresentBalance

            var dataSet = SQLiteHelper.ExecuteDataSet_Base(@"pragma table_info('Vip');");
            // The PresentBalance check is case-sensitive. Adding the column also sets the
            // VipEntity transfer row's maxflowid to -1, the same value that new transfer rows are
            // given in other upgrades here.
            if (dataSet.Tables[0].Rows.Count > 0)
            {
                //判断PresentBalance是否存在
                if (dataSet.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "PresentBalance") <= 0)
                {
                    //修改Vip表结构
                    SQLiteHelper.ExecuteNonQuery_Base("alter table Vip add column PresentBalance numeric(12,4)");

                    //下传之前需要删除Vip
                    SQLiteHelper.ExecuteNonQuery_Base("update ts_t_transtype_info set maxflowid=-1 where funname='VipEntity'");
                }
            }
            #endregion
        }
    }
}
