using System.ServiceModel;
using MireLio.Contract.Upgrade.IWebPosUpgradeService;

namespace EllaDex
{
    /// <summary>
    /// 到门店服务器升级服务的WCF通道；地址取自EllaDex.exe.config中名为IWebPosUpgradeWCFService的终结点
    /// （离线POS保存WCF设置时写入该地址）
    /// </summary>
    public static class ChannelService
    {
        private static readonly object _lock = new object();
        private static ChannelFactory<IWebPosUpgradeWCFService> _factory;
        private static IWebPosUpgradeWCFService _channel;

        public static IWebPosUpgradeWCFService UpgradeWcf
        {
            get
            {
                lock (_lock)
                {
                    if (_factory == null || _factory.State == CommunicationState.Faulted)
                    {
                        _factory = new ChannelFactory<IWebPosUpgradeWCFService>("IWebPosUpgradeWCFService");
                        _channel = null;
                    }
                    if (_channel == null || ((IClientChannel)_channel).State == CommunicationState.Faulted)
                    {
                        _channel = _factory.CreateChannel();
                    }
                    return _channel;
                }
            }
        }
    }
}
