/*
 * Builds WCF client channels and keeps them in static caches keyed by a configuration name, with
 * extra handling for the ITellaVan contract. The parameterless BuilderService takes the contract's
 * type name as the key, runs under a static lock and calls the keyed overload. For ITellaVan it
 * then makes a test call and switches to the "_Bak1" entry if that call throws. The keyed overload
 * reuses a cached factory and channel unless none exists or it is Faulted. It sends ITellaVan
 * requests to BuilderITellaVan, which probes the entries of UrlAddrList and uses a shared
 * blacklist to skip addresses that failed recently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using TellaVan;
using TellaVan.Model;

namespace BelneFen
{
    public static class ChannelService
    {
        /// <summary>
        /// Factories keyed by configuration name; the FactoryCache getter creates the dictionary on
        /// first use.
        /// </summary>
        private static IDictionary<string, ChannelFactory> _FactoryCache;

        /// <summary>
        /// 通道工厂 缓存
        /// </summary>
        private static IDictionary<string, ChannelFactory> FactoryCache
        {
            get
            {
                if (_FactoryCache == null) { _FactoryCache = new Dictionary<string, ChannelFactory>(); }
                return _FactoryCache;
            }
        }

        private static IDictionary<string, IClientChannel> _ChannelCache;

        /// <summary>
        /// 通道实例 缓存
        /// </summary>
        private static IDictionary<string, IClientChannel> ChannelCache
        {
            get
            {
                if (_ChannelCache == null) { _ChannelCache = new Dictionary<string, IClientChannel>(); }
                return _ChannelCache;
            }
        }

        /// <summary>
        /// Candidate ITellaVan addresses for BuilderITellaVan; when the list is empty, only the
        /// configured endpoint is used.
        /// </summary>
        private static List<UrlAddr> urlAddrList;
        public static List<UrlAddr> UrlAddrList
        {
            get
            {
                if(urlAddrList==null)urlAddrList=new List<UrlAddr>();
                return urlAddrList;
            }
            set { urlAddrList = value; }
        }
        /// <summary>
        /// Addresses whose test call threw. The single timestamp below is shared by all of them, so
        /// any add or remove restarts the one-minute skip window for every entry.
        /// </summary>
        private static List<string> blackUrlAddrList;
        private static List<string> BlackUrlAddrList
        {
            get
            {
                if (blackUrlAddrList == null) blackUrlAddrList = new List<string>();
                return blackUrlAddrList;
            }
        }
        // 最后一次更新

        private static DateTime? lastUpdateBlackUrlAddrDate = null;

        /// <summary>
        /// 创建一个 Wcf 服务对象(不包含重试机制)
        /// （配置文件中每一项服务[BasicWCF中]，必须匹配接口名，否则会报异常：“没有定义接口”）
        /// </summary>
        /// <typeparam name="TService">wcf服务约定契约</typeparam>
        /// <returns></returns>
        public static TService BuilderService<TService>()
            where TService : class
        {
            lock (_LockChannelService)
            {
                string key = typeof(TService).Name;

                TService result;
                try
                {
                    result = BuilderService<TService>(key);
                    if (typeof(TService) == typeof(ITellaVan))
                    {
                        // The same test token is reused for the backup probe.
                        AccessToken token = AccessToken.GenToken("test", "", "", "", "", "", "", "test");

                        //用异常机制探测默认服务器是否不可用，如果默认授权服务器不可用出现异常，替换为备份服务
                        try
                        {
                            ITellaVan authService = result as ITellaVan;
                            authService.Test(token);
                        }
                        catch (Exception ex)
                        {
                            try
                            {
                                // Passing false reads the "_Bak1" configuration entry directly
                                // instead of the address list. If building the backup throws,
                                // result keeps the first channel. If only the backup's test
                                // throws, the backup channel is still returned.
                                result = BuilderService<TService>(key + "_Bak1", false);

                                ITellaVan authService = result as ITellaVan;
                                authService.Test(token);
                            }
                            catch (Exception) { }
                        }
                    }
                    return result;
                }
                catch (Exception ex)
                {
                }
                // Any exception while building yields null instead of propagating to the caller.
                return default(TService);
            }
        }

        /// <summary>
        /// 创建一个 Wcf 服务对象(不包含重试机制)
        /// （配置文件中每一项服务[BasicWCF中]，必须匹配接口名，否则会报异常：“没有定义接口”）
        /// </summary>
        /// <typeparam name="TService">wcf服务约定契约</typeparam>
        /// <returns></returns>
        public static TService BuilderService<TService>(string key, bool useAddrList = true)
            where TService : class
        {
            if (typeof(TService) == typeof(ITellaVan) && useAddrList)
            {
                return BuilderITellaVan() as TService;
            }
            else
            {
                // The ContainsKey check goes through the FactoryCache getter first, which creates
                // the dictionary before the direct write to _FactoryCache below.
                if (!FactoryCache.ContainsKey(key) || FactoryCache[key].State == CommunicationState.Faulted)
                {
                    _FactoryCache[key] = new WCFChannelFactory<TService>(key);
                }

                // A new channel is made only when none is cached or the cached one is Faulted;
                // otherwise every caller gets the same channel object.
                if (!ChannelCache.ContainsKey(key) || ChannelCache[key].State == CommunicationState.Faulted)
                {
                    ChannelCache[key] = (FactoryCache[key] as ChannelFactory<TService>).CreateChannel() as IClientChannel;
                }
                return ChannelCache[key] as TService;
            }
        }

        private static ITellaVan BuilderITellaVan()
        {
            // With no address list, the endpoint comes only from the "ITellaVan"
            // configuration entry, passing false so this method is not re-entered.
            if (UrlAddrList.Count == 0) return BuilderService<ITellaVan>("ITellaVan", false);

            ITellaVan result = null;
            // Disabled entries are never tried. For example, priorities 3, 1, 2 are tried in the
            // order 1, 2, 3.
            foreach (UrlAddr item in UrlAddrList.Where(t => t.IsEnable).OrderBy(t => t.Priority))//按优先级【低到高】
            {
                // For example, an address blacklisted 30 seconds after the last blacklist change
                // is skipped. Once a minute has passed since that change, it is tried again.
                if (BlackUrlAddrList.Contains(item.Addr) && lastUpdateBlackUrlAddrDate != null && (DateTime.Now - lastUpdateBlackUrlAddrDate.Value).TotalMinutes < 1) continue;

                // Each attempt builds a fresh factory from the "ITellaVan" entry with the address
                // overridden; it is not stored in FactoryCache.
                WCFChannelFactory<ITellaVan> channelFactory = new WCFChannelFactory<ITellaVan>("ITellaVan", item.Addr);
                IClientChannel channel = channelFactory.CreateChannel() as IClientChannel;

                result = channel as ITellaVan;
                try
                {
                    result.Test(AccessToken.GenTestToken());

                    if (BlackUrlAddrList.Contains(item.Addr))
                    {
                        BlackUrlAddrList.Remove(item.Addr);
                        lastUpdateBlackUrlAddrDate = DateTime.Now;
                    }

                    // The first address whose test succeeds is returned, and later addresses are
                    // not tried.
                    break;
                }
                catch (Exception ex)
                {
                    if (!BlackUrlAddrList.Contains(item.Addr))
                    {
                        BlackUrlAddrList.Add(item.Addr);
                        lastUpdateBlackUrlAddrDate = DateTime.Now;
                    }

                    LogRecorder.AddExceptionRec("ChannelService", "BuilderITellaVan", "", "创建授权Service出现异常", ex);
                    // Clearing result means that if every address fails or is skipped, the
                    // configured-entry fallback below runs.
                    result = null;
                }
            }
            if (result == null)
            {
                try
                {
                    result = BuilderService<ITellaVan>("ITellaVan", false);
                }
                catch (Exception ex)
                {
                    LogRecorder.AddExceptionRec("ChannelService", "BuilderITellaVan", "", "创建授权Service出现异常", ex);
                    result = null;
                }
            }
            return result;
        }

        /// <summary>
        /// WCF 通道服务的锁
        /// </summary>
        private static object _LockChannelService = new object();
    }

    /// <summary>
    /// Channel factory whose constructors take the endpoint from a named configuration entry,
    /// optionally replacing its address.
    /// </summary>
    public class WCFChannelFactory<TChannel> : ChannelFactory<TChannel>
        where TChannel : class
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="key">服务名称</param>
        public WCFChannelFactory(string key,string addr)
            : base(key, new EndpointAddress(addr)) { }

        /// <summary>
        /// 构造
        /// </summary>
        public WCFChannelFactory()
        {
            // A configuration error is swallowed, leaving the factory as the base constructor
            // built it.
            try
            {
                // 生成默认 终结点
                this.ApplyConfiguration("*");
            }
            catch (System.Exception ex) { }
        }
        public WCFChannelFactory(string key) : base(key)
        {
            try
            {
                this.ApplyConfiguration(key);
            }
            catch (System.Exception ex) { }
        }
    }
}
