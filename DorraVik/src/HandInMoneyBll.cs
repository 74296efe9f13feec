/*
 * Forwards the saving of hand-in payment flows and the per-operator payment method lookup to
 * HandInMoneyDao.
 */
using System.Collections.Generic;
using JalnoVo;
using MiraRen;
using System.Data;

namespace DorraVik
{
    public class HandInMoneyBll
    {
        /// <summary>
        /// Shared by every AddPayAndCheckAccountFlow call on this instance, whereas payWay builds
        /// its own DAO each time.
        /// </summary>
        HandInMoneyDao hmd = new HandInMoneyDao();

        public bool AddPayAndCheckAccountFlow(List<JalnoVo.PayAndCheckAccountFlow> payFlowList, string BranchId, string OperId, string Date,string transFlag,out string message)
        { 
            return hmd.AddPayAndCheckAccountFlow(payFlowList, BranchId, OperId, Date, transFlag, out message);
        }

        public DataTable payWay(string BranchId, string OperId, string Date)
        {
           return new HandInMoneyDao().payWay(BranchId, OperId, Date);
        }

    }
}
