/*
 * Forwards deletion, bulk insertion and listing of APP cash register model rows to
 * CashAppModelDAO, with a fresh DAO per call and no state of its own.
 */
using System.Collections.Generic;
using MiraRen;
using JalnoVo;


namespace DorraVik
{
    public class CashAppModelBLL
    {
        /// <summary>
        /// 删除APP收款机型表数据
        /// </summary>
        /// <returns></returns>
        public bool DeleteCashAppModel()
        {
            return new CashAppModelDAO().DeleteCashAppModel();
        }
        /// <summary>
        /// 机型数据插入
        /// </summary>
        public bool InsertCashAppModel(List<CashAppModel> CashAppModels)
        {
            // The whole list goes to the DAO in one call; the boolean it returns is the only
            // success signal.
            return new CashAppModelDAO().InsertCashAppModel(CashAppModels);
        }
        /// <summary>
        /// 获取机型的相关信息
        /// </summary>
        /// <returns></returns>
        public List<CashAppModel> GetCashAppModelList()
        {
            return new CashAppModelDAO().GetCashAppModelList();
        }

    }
}
