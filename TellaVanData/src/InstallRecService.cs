using TellaVan.DataS;
using TellaVan.Model;
using TellaVan.ModelS;

namespace TellaVan.Data
{
    /// <summary>
    /// 安装记录的数据操作类（TellaVan.Model实体，转调InstallRecServiceS）
    /// </summary>
    public class InstallRecService : InstallRecServiceS
    {
        public void Insert(InstallRec installRec)
        {
            Insert(EntityConveter.Convert<InstallRec, InstallRecS>(installRec));
        }
    }
}
