/*
 * Handles member recharge records. It reads rows by transfer flag or by id, marks a row as
 * transferred, writes a recharge together with its deposit record and member update, and reads a
 * member's recharges or only the latest one. Each method forwards to a new VipRechargeDAO. The
 * try/catch blocks rethrow, so DAO exceptions reach the caller with their type unchanged.
 */
using MiraRen;
using JalnoVo;
using System;
using System.Collections.Generic;
using System.Data;

namespace DorraVik
{
    public class VipRechargeBLL
    {
        /// <summary>
        /// 根据标识获取充值记录
        /// </summary>
        /// <returns></returns>
        public DataTable GetRechargeByFlag(string transflag = "0")
        {
            // This empty table is always replaced by the DAO's result before returning, since any
            // exception leaves through the rethrow instead.
            DataTable dt = new DataTable();
            try
            {
                dt = new VipRechargeDAO().GetRechargeByFlag(transflag);
            }
            catch (System.Exception e)
            {
                throw e;
            }

            return dt;
        }

        /// <summary>
        /// 根据ID查找充值记录
        /// </summary>
        /// <returns></returns>
        public DataTable SearchRechargeEntryById(string Id)
        {
            DataTable dt = new DataTable();
            try
            {
                dt = new VipRechargeDAO().SearchRechargeEntryById(Id);
            }
            catch (System.Exception e)
            {
                throw e;
            }

            return dt;
        }

        /// <summary>
        /// 更改上传标志
        /// </summary>
        /// <returns></returns>
        public int UpdateTranFlag(string Id)
        {
            int count = 0;
            try
            {
                // The count starts at 0 and takes whatever the DAO returns. It is not checked
                // here, so a caller that needs to detect a missing Id must test it.
                count = new VipRechargeDAO().UpdateTranFlag(Id);
            }
            catch (System.Exception e)
            {
                throw e;
            }

            return count;
        }


        /// <summary>
        /// 增加充值记录,增加预存款记录,更改会员信息
        /// </summary>
        /// <param name="vipRecharge"></param>
        /// <param name="vipDeposit"></param>
        /// <param name="rechargeSchemeList"></param>
        /// <returns></returns>
        public bool VipCardDepositAndCreateData(VipRecharge vipRecharge, VipDepositInfo vipDeposit, List<RechargeSchemeManage> rechargeSchemeList, bool isYs = false)
        {
            bool IsSuccessful = false;
            try
            {
                // isYs defaults to false and is passed through. VipBLL has a method of the same
                // name that calls VipDao and takes no such flag.
                IsSuccessful = new VipRechargeDAO().VipCardDepositAndCreateData(vipRecharge, vipDeposit, rechargeSchemeList, isYs);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return IsSuccessful;
        }

        /// <summary>
        /// 根据会员Id查看充值记录
        /// </summary>
        /// <param name="vipId"></param>
        /// <returns></returns>
        public DataTable SearchRechargeById(string vipId)
        {
            return new VipRechargeDAO().SearchRechargeById(vipId);
        }

        /// <summary>
        /// 根据会员Id查看最后的充值记录
        /// </summary>
        /// <param name="vipId"></param>
        /// <returns></returns>
        public DataTable GetLastRecharg(string vipId)
        {
            return new VipRechargeDAO().GetLastRecharg(vipId);
        }
    }
}
