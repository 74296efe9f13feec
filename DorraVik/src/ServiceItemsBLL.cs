using System.Collections.Generic;
using JalnoVo;
using MiraRen;
namespace DorraVik
{
    /// <summary>
    /// 服务代办端类
    /// </summary>
    public class ServiceItemsBLL
    {
        /// <summary>
        /// 获取服务商品
        /// </summary>
        /// <param name="level"></param>
        /// <param name="bigId"></param>
        /// <returns></returns>
        public List<ServiceItems> GetServiceItems(int level=0, string bigId="")
        {
            // The defaults level 0 and an empty bigId are forwarded to the DAO.
            return new ServiceItemsDao().GetServiceItems(level, bigId);
        }

        /// <summary>
        /// 保存服务金额
        /// </summary>
        /// <param name="retail"></param>
        public bool SaveConvenienceServices(ConvenienceServices retail)
        {
            // Persists one service amount record; returns the DAO result.
            return new ServiceItemsDao().InsertConvenienceServices(retail);
        }
    }
}
