/*
 * Returns the currency list exactly as CurrencyDao.getCurrencyList produces it, using a new DAO on
 * each call.
 */
using System.Collections.Generic;
using MiraRen;
using JalnoVo;

namespace DorraVik
{
    public class CurrencyBLL
    {
        /// <summary>
        /// 获取人民币金额实体
        /// </summary>
        /// <returns></returns>
        public List<Currency> getCurrencyList()
        {
            return new CurrencyDao().getCurrencyList();
        }
    }
}
