/*
 * A channel factory that loads its endpoint from configuration, by the "*" wildcard or by a given
 * configuration name. A configuration error is logged and swallowed, so the factory is still built
 * and the failure shows only when it is used.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using MireLio.Common;

namespace MireLio.Realize
{
    public class WCFChannelFactory<TChannel> : ChannelFactory<TChannel>
        where TChannel :class
    {
        public WCFChannelFactory()
        {
            try
            {
                // The wildcard makes WCF use the first endpoint configured for this contract.
                ApplyConfiguration("*");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(WCFChannelFactory<TChannel>), "WCFChannelFactory", string.Empty, ex.Message, ex.StackTrace);
            }
        }

        public WCFChannelFactory(string key)
        {
            try
            {
                ApplyConfiguration(key);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(WCFChannelFactory<TChannel>), "WCFChannelFactory", string.Format("{0}={1}", "key", key), ex.Message, ex.StackTrace);
            }
        }

    }
}
