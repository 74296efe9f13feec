/*
 * Hands out WCF client proxies, keeping one channel factory and one channel per key in static
 * dictionaries. The parameterless BuilderService uses the service type name as the key and
 * serializes callers with a lock. The keyed overload rebuilds the factory when it has faulted and
 * the channel when it has faulted, closed or is closing, and otherwise returns the cached proxy.
 * The key also names the endpoint configuration that WCFChannelFactory applies.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using MireLio.Common;

namespace MireLio.Realize
{
    public static class ChannelService
    {
        /// <summary>
        /// Guards both dictionaries; the keyed overload takes no lock itself.
        /// </summary>
        static object _LockChannelService = new object();
        private static IDictionary<string, ChannelFactory> _FactoryCache;
        private static IDictionary<string, IClientChannel> _ChannelCache;
        /// <summary>
        /// 通道工厂的缓存字典
        /// </summary>
        private static IDictionary<string, ChannelFactory> FactoryCache
        {
            get
            {
                if (_FactoryCache == null)
                {
                    _FactoryCache = new Dictionary<string, ChannelFactory>();
                }
                return _FactoryCache;
            }
        }
        /// <summary>
        /// 通道的缓存字典
        /// </summary>
        private static IDictionary<string, IClientChannel> ChannelCache
        {
            get
            {
                if (_ChannelCache == null)
                {
                    _ChannelCache = new Dictionary<string, IClientChannel>();
                }
                return _ChannelCache;
            }
        }

        /// <summary>
        /// 创建指定的服务类型实例
        /// </summary>
        /// <typeparam name="TService"></typeparam>
        /// <returns></returns>
        public static TService BuilderService<TService>() where TService : class
        {
            lock (_LockChannelService)
            {
                // For example, a contract interface named IFoo is cached under the key "IFoo".
                string serviceName = typeof(TService).Name;
                try
                {
                    return BuilderService<TService>(serviceName);
                }
                catch (Exception ex)
                {
                    // Failures are logged and swallowed, so callers receive null.
                    LogProvider.WriterLog(typeof(ChannelService), "BuilderService", string.Format("{0}={1}", "serviceName", serviceName), ex.Message, ex.StackTrace);
                }
                return default(TService);
            }
        }
        /// <summary>
        /// 根据给定的key创建指定的服务实例
        /// </summary>
        /// <typeparam name="TService"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public static TService BuilderService<TService>(string key) where TService : class
        {
            //通道工厂的缓存未存在，或已被释放
            if (!FactoryCache.ContainsKey(key) || FactoryCache[key].State == CommunicationState.Faulted)
            {
                // Writing through the backing field works because the FactoryCache getter in the
                // condition above has already created the dictionary.
                _FactoryCache[key] = new WCFChannelFactory<TService>(key);
            }
            //通道的缓存未存在，或已被释放
            if (!ChannelCache.ContainsKey(key) || ChannelCache[key].State == CommunicationState.Faulted || ChannelCache[key].State == CommunicationState.Closed || ChannelCache[key].State == CommunicationState.Closing)
            {
                // A key must always be used with the same TService: a factory cached under that
                // key for another contract makes the cast yield null and this line throw.
                ChannelCache[key] = (FactoryCache[key] as ChannelFactory<TService>).CreateChannel() as IClientChannel;
            }
            return ChannelCache[key] as TService;

        }
    }
}
