using System;
using System.ServiceModel;
using ElleRio.Upgrade.BaseInfo;

namespace MireLio.Contract.Upgrade.IUpgradeService
{
    /// <summary>
    /// 门店配置及预系统升级提供的服务
    /// </summary>
    [ServiceContract]
    public interface IUpgradeWCFService
    {
        /// <summary>
        /// 检查文件更新
        /// </summary>
        [OperationContract]
        ServerInfo CheckVersion(ClientInfo client);

        /// <summary>
        /// 下载文件(分段)
        /// </summary>
        [OperationContract]
        KMFile DownLoadFile(KMFile file);

        [OperationContract]
        string GetProductVersion(string productId);

        [OperationContract]
        DateTime GetIISServerCurrentTime();
    }
}
