/*
 * Adds the OpenUnionPayFlag row to SysSetting with value '0' when it is missing, then runs the
 * base upgrade step; the count check means repeated runs insert nothing new.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V10_2019040901 : UpgradeHelperBase
    {
        /// <summary>
        /// 升级POS银联开启参数
        /// </summary>
        /// <param name="version">版本：如果为空，则不需要做升级检测</param>
        public override void UpgradePos(string version)
        {
            // Convert.ToInt32 turns the scalar count into an int, and a count of 0 means the
            // setting row does not exist yet.
            var flag = Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base("select count(1) from syssetting where Id='OpenUnionPayFlag' "));
            if (flag == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base( @"insert into SysSetting(Id, name, [Value], ModifiableFlag, [Description] ) 
                                       values ('OpenUnionPayFlag', '开启银联', '0', '', '0:不开启 1:开启')");
            }
            base.UpgradePos(version);
        }
    }
}
