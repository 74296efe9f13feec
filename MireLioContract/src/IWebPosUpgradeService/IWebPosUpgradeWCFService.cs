using System;
using System.ServiceModel;
using ElleRio.Upgrade.BaseInfo;

namespace MireLio.Contract.Upgrade.IWebPosUpgradeService
{
    /// <summary>
    /// 门店POS预系统升级提供的服务
    /// </summary>
    [ServiceContract]
    public interface IWebPosUpgradeWCFService
    {
        /// <summary>
        /// 检查文件更新
        /// </summary>
        [OperationContract]
        ServerInfo CheckVersion(ClientInfo client);

        /// <summary>
        /// 检查升级程序的文件更新
        /// </summary>
        [OperationContract]
        ServerInfo CheckUpgradeVersion(ClientInfo client);

        /// <summary>
        /// 下载文件(分段)
        /// </summary>
        [OperationContract]
        KMFile DownLoadFile(KMFile file);

        /// <summary>
        /// 删除文件
        /// </summary>
        [OperationContract]
        void DelFile(string filePath);

        /// <summary>
        /// 根据指定的产品Id获取产品的版本号
        /// </summary>
        [OperationContract]
        string GetProductVersion(string productId);

        /// <summary>
        /// 获取当前的Iis服务器的时间
        /// </summary>
        [OperationContract]
        DateTime GetIISServerCurrentTime();

        [OperationContract]
        KMFile DownLoadPictureFile(KMFile file, bool isBigPicture, ref string errmsg);
    }
}
