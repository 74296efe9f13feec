using MiraRen;
using JalnoVo;
using System.Collections.Generic;

namespace DorraVik
{
    /// <summary>
    /// Reads and bulk-saves hot-key settings via SysHotKeyConfigDao.
    /// </summary>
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
        /// 批量更新热键配置
        /// </summary>
        /// <returns></returns>
        public void BatchUpdate(List<SysHotKeyConfig> hotKeyConfigs)
        {
             // Nothing is returned, so the caller gets no result for the update.
             new SysHotKeyConfigDao().BatchUpdate(hotKeyConfigs);
        }

        #endregion
    }
}
