/*
 * Pass-through layer for fresh-goods receiving: each method builds a new FreshNeedReceiveItemDao
 * and returns its result unchanged. The methods cover loading entries by date, saving an entry,
 * and filling selection lists for categories, operators and items. Nothing is cached, so every
 * call reaches the DAO again.
 */
using System.Collections.Generic;
using System.Data.OleDb;
using JalnoVo;

namespace DorraVik
{
    public class FreshNeedReceiveItemBLL
    {


        /// <summary>
        /// 按申请单获取数据
        /// </summary>
        /// <param name="operDate">申请单日期</param>
        /// <returns></returns>
        public List<FreshNeedReceiveItem> GetReceiveDataList(string operDate)
        {
            return new MiraRen.FreshNeedReceiveItemDao().GetReceiveDataList(operDate);
        }

        /// <summary>
        /// 保存单据
        /// </summary>
        /// <param name="entry"></param>
        /// <param name="isNewEntity"></param>
        /// <returns></returns>
        public bool SaveReceiveEntry(FreshNeedReceiveItem entry, bool isNewEntity)
        {
            // The entry and isNewEntity are handed to the DAO unchanged, and the returned flag is
            // the DAO's own.
            return new MiraRen.FreshNeedReceiveItemDao().SaveReceiveEntry(entry, isNewEntity);
        }
        /// <summary>
        /// 获取分类
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public List<SelectModel> GetItemClsListByLevel(string level)
        {
            return new MiraRen.FreshNeedReceiveItemDao().GetItemClsListByLevel(level);
        }

        /// <summary>
        /// 获取操作员列表
        /// </summary>
        /// <returns></returns>
        public List<SelectModel> GetOperatorList()
        {
            return new MiraRen.FreshNeedReceiveItemDao().GetOperatorList();
        }

        /// <summary>
        /// 获取商品列表
        /// </summary>
        /// <param name="clsId"></param>
        /// <param name="itemCode"></param>
        /// <returns></returns>
        public List<SelectModel> GetFreshItemList(string clsId, string itemCode)
        {
            // Both filters go to the DAO as given; how an empty clsId or itemCode is treated is
            // left to it.
            return new MiraRen.FreshNeedReceiveItemDao().GetFreshItemList(clsId, itemCode);
        }
    }
}
