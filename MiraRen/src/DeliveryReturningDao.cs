/*
 * Reads the list of return reasons for returned vouchers from the dictionary table. It is a single
 * query with no parameters, returned as a DataTable.
 */
using System.Data;
using System.Data.SQLite;
using JalnoVo;

namespace MiraRen
{
    /// <summary>
    /// 退礼券数据库操作类
    /// </summary>
    public class DeliveryReturningDao : SQLiteHelper
    {
        public DeliveryReturningDao()
        {
            SQLiteHelper.CreateConnectionString_Base();
        }

        /// <summary>
        /// BTV端取退卷原因
        /// </summary>
        /// <returns></returns>
        public DataTable GetReason()
        {
            // The rows are the DictTable entries whose DictType is 'DeliveryReturn', returned as
            // OptionId and OptionName pairs.
            string str = @" select OptionId,OptionName 
                              from DictTable 
                             where DictType='DeliveryReturn' ";
            return ExecuteDataTable_Base(str, null);
        }
    }
}
