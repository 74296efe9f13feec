using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 服务端版本
    /// </summary>
   public class ServerInfo
    {
        /// <summary>
      /// 升级类型
      /// </summary>
       public int UpgradeType { get; set; }
       /// <summary>
       ///  服务端版本
       /// </summary>
       public string ServerVersion { get; set; }

       /// <summary>
       /// 升级文件夹
       /// </summary>
       public string UpgradeFoder { get; set; }

       /// <summary>
       /// 要升级的文件
       /// </summary>
       public List<string> Files { get; set; }
    }
}
