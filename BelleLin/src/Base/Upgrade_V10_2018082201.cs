/*
 * Inserts the Vip_CreditsControl SysSetting row when its Id is absent, then calls the base class's
 * UpgradePos.
 */
using System;
using System.Linq;
using MiraRen;

namespace BelleLin.Base
{
    public class Upgrade_V10_2018082201 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            //增加会员信用额度控制参数
            string sql = "select count(*) from syssetting where Id='Vip_CreditsControl' ";
            
            int count = Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base(sql));
            // A count above 0 leaves the stored row untouched.
            if (count == 0)
            {
                // Unlike the item settings, this row starts at Value '1' with ModifiableFlag '0'.
                string strSyssettingId1 = @"insert into SysSetting(Id, name, [Value], ModifiableFlag, [Description] ) 
                                       values ('Vip_CreditsControl', '会员信用额度控制', '1', '0', '0：否，1：是')";
                SQLiteHelper.ExecuteNonQuery_Base(strSyssettingId1);
            }
            
            base.UpgradePos(version);
        }
    }
}
