using System.Linq;
using Quanerel.Core;

namespace BravoVo.App_Code
{
    /// <summary>
    /// 快捷键到收银功能的对应：按键码（Keys 的数值）在快捷键设置（SysHotKeyConfig.KeyCode）中有对应时
    /// 返回该功能编号（RetailFun），否则返回按键码本身。
    /// </summary>
    public static class HotKeyEnum
    {
        public static int GetEnumCode(string keyCode)
        {
            var config = BufferList.getSysHotKeyConfigs().FirstOrDefault(a => BaseUtil.VarToStr(a.KeyCode).Trim() == keyCode);
            if (config != null)
            {
                return config.FuncId;
            }
            return BaseUtil.VarToInt(keyCode);
        }
    }
}
