using System.Data;

namespace MiraRen
{
    /// <summary>
    /// 库存调整持久化类
    /// </summary>
    public class StockAdjustDAO : SQLiteHelper
    {
        public StockAdjustDAO()
        {
            SQLiteHelper.CreateConnectionString_Base();
        }

        /// <summary>
        /// 库存调整原因
        /// </summary>
        public DataTable GetStockReason()
        {
            return ExecuteDataTable_Base(@" select OptionId,OptionName 
                              from DictTable 
                             where DictType='IOReason' ");
        }
    }
}
