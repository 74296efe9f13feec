/*
 * Loads and saves hotkey configurations through SysHotKeyConfigDao. The version-aware LoadAll
 * filters the full list by function id, and BatchUpdate writes a list back.
 */
using MiraRen;
using JalnoVo;
using System.Collections.Generic;
using System.Linq;

namespace DorraVik
{
    public  class SysHotKeyConfigBll
    {

        #region 系统设置

        /// <summary>
        /// 查询所有的热键配置
        /// </summary>
        /// <returns></returns>
        public List<SysHotKeyConfig> LoadAll()
        {
            return new SysHotKeyConfigDao().LoadAll();
        }

        /// <summary>
        /// 查询本版本可用功能的热键配置：与功能选择（FunsSelect）相同，非 C 版无定金收取（10027），
        /// A、C 版无称重功能（去皮 10025、归零 10028、开启称重 10045）
        /// </summary>
        public List<SysHotKeyConfig> LoadAll(string versionType)
        {
            // Version "C" hides only the weighing ids 10025, 10028 and 10045. "A" hides those plus
            // 10027. Any other value, including null, hides only 10027.
            List<int> hidden = new List<int>();
            if (versionType != "C") hidden.Add(10027);
            if (versionType == "A" || versionType == "C") hidden.AddRange(new int[] { 10025, 10028, 10045 });
            // Filtering happens in memory after loading every configuration. Configurations not in
            // the hidden list keep their loaded order.
            return LoadAll().Where(a => !hidden.Contains(a.FuncId)).ToList();
        }

        /// <summary>
        /// 批量更新热键配置
        /// </summary>
        /// <returns></returns>
        public void BatchUpdate(List<SysHotKeyConfig> hotKeyConfigs)
        {
             new SysHotKeyConfigDao().BatchUpdate(hotKeyConfigs);
        }

        #endregion
    }
}
