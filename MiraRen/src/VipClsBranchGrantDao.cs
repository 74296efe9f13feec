/*
 * Checks branch permissions in the base database by counting matching rows in two grant tables.
 * One table is keyed by member class and branch, the other by member and branch. Either check is
 * true as soon as at least one row matches, so duplicate grant rows make no difference.
 */
using System;
using System.Linq;
using System.Data.SQLite;
using Quanerel.Core;
using VelleVel;
using JalnoVo;

namespace MiraRen
{
    public class VipClsBranchGrantDao:SQLiteHelper
    {
         /// <summary>
        /// 初始化链接字符串
        /// </summary>
        public VipClsBranchGrantDao()
        {
            SQLiteHelper.CreateConnectionString_Base();
        }

        /// <summary>
        /// 会员等级-门店授权表：判断会员卡等级门店授权表中是否拥有当前门店的权限
        /// </summary>
        public bool IsExistsVipClsBranchGrant(string vipClsId, string branchId)
        {
            bool grant = false;

            string strSql = "select count(1) from VipClsBranchGrant where vipclsId=@VipClsId and BranchId=@BranchId";
            SQLiteParameter[] parms = new SQLiteParameter[] { new SQLiteParameter("@VipClsId", vipClsId), new SQLiteParameter("@BranchId", branchId) };
            // The count comes back as a scalar and is turned into text, then into an int. A count
            // of 0 leaves grant false.
            int cnt = Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base(strSql, parms).ToString());
            if (cnt > 0)
            {
                grant = true;
            }

            return grant;
        }

        /// <summary>
        /// 会员积分-门店授权表：判断会员卡积分等级门门店授权表中是否拥有当前门店的权限
        /// </summary>
        public bool IsExistsVipCreditBranchGrant(string vipId, string branchId)
        {
            bool grant = false;

            string strSql = "select count(1) from VipCreditBranchGrant where vipId=@VipId and BranchId=@BranchId";
            SQLiteParameter[] parms = new SQLiteParameter[] { new SQLiteParameter("@VipId", vipId), new SQLiteParameter("@BranchId", branchId) };
            // As with the class grant, any positive count means the member has credit permission
            // at this branch. Zero rows gives false.
            int cnt = Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base(strSql, parms).ToString());
            if (cnt > 0)
            {
                grant = true;
            }

            return grant;
        }
    }
}
