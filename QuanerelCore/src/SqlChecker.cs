using System;
using System.Collections;

namespace Quanerel.Core
{
    /// <summary>
    /// 检查存储过程参数中是否有攻击性关键字
    /// </summary>
    public class SqlChecker
    {
        /// <summary>
        /// 参数值中有攻击性关键字时返回true
        /// </summary>
        public bool CheckStoedProc(Hashtable ps)
        {
            if (ps == null) return false;
            foreach (DictionaryEntry entry in ps)
            {
                string value = entry.Value as string;
                if (value != null && SqlUtil.FindRestrictedSQL(value))
                    return true;
            }
            return false;
        }
    }
}
