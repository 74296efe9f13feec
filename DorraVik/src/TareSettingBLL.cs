/*
 * Reads tare weight settings through TareSettingDao in two forms, one per retail mode, each from a
 * new DAO. Both lists come back exactly as the DAO builds them.
 */
using System.Collections.Generic;
using MiraRen;
using JalnoVo;

namespace DorraVik
{
    /// <summary>
    /// 皮重验证
    /// </summary>
    public class TareSettingBLL
    {
        /// <summary>
        /// 大零售从表结构皮重设置获取皮重值
        /// </summary>
        /// <returns></returns>
        public List<TareSetting> GetDataList()
        {
            return new TareSettingDao().GetDataList();
        }

        //领零售
        public List<JalnoVo.TareSetting> GetSettingDataList()
        {
            return new TareSettingDao().GetSettingDataList();
        }

    }
}
