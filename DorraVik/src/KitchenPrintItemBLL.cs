using System.Collections.Generic;
using System.Data;
using MiraRen;
using JalnoVo;

namespace DorraVik
{
    /// <summary>
    /// 菜品打印信息逻辑。
    /// </summary>
    public class KitchenPrintItemBLL
    {
        /// <summary>
        /// 获取单个打印菜品实体信息。
        /// </summary>
        /// <param name="itemId">菜品Id。</param>
        /// <returns>单个打印明细实体。</returns>
        public List<KitchenPrintItem> GetAllPrintItem(string itemId = "")
        {
            return new KitchenPrintItemDao().GetAllPrintItem(itemId);
        }

        /// <summary>
        /// 保存菜品打印目标修改。
        /// </summary>
        /// <param name="dt">菜品id、厨房id、切换时的厨房打印机id。</param>
        /// <param name="cookPrinter">选厨房的打印机id。</param>
        /// <returns>成功失败。</returns>
        public bool SaveItem(DataTable dt, string cookPrinter)
        {
            return new KitchenPrintItemDao().SaveItem(dt, cookPrinter);
        }

        /// <summary>
        /// 查询菜品厨打设置。
        /// </summary>
        /// <param name="itemId">菜品Id。</param>
        /// <returns>单个实体集合。</returns>
        public DataTable GetKitchenPrint(string itemId)
        {
            return new KitchenPrintItemDao().GetKitchenPrint(itemId);
        }

        /// <summary>
        /// 选择厨打机器。
        /// </summary>
        /// <returns>list。</returns>
        public List<TempKitchenSetting> GetKitchenPrintItem(string cookPrinter)
        {
            return new KitchenPrintItemDao().GetKitchenPrintItem(cookPrinter);
        }


    }
}
