using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using CybeLix;

using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Net;
using BravoVo.App_Code;

namespace BravoVo.WCF.Common
{
    public static class ChannelService
    {
        #region 私有字段

        private static object _LockChannelService = new object();

        /// <summary>
        /// 通道工厂缓存
        /// </summary>
        private static IDictionary<string, ChannelFactory> _FactoryCache;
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
        /// Channel对象缓存
        /// </summary>
        private static IDictionary<string, IClientChannel> _ChannelCache;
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
        #endregion

        #region 公共方法
        /// <summary>
        /// 建立WCF通道
        /// </summary>
        public static TService BuilderService<TService>() where TService : class
        {
            lock (_LockChannelService)
            {
                string key = typeof(TService).Name;
                try
                {
                    TService Service = BuilderService<TService>(key);
                    return Service;
                }
                catch (System.Exception)
                {
                }
            }
            return default(TService);
        }

        /// <summary>
        /// 建立WCF通道；newChannel 为 true 时丢弃缓存的通道对象，另建新通道
        /// </summary>
        public static TService BuilderService<TService>(bool newChannel) where TService : class
        {
            if (newChannel)
            {
                RemoveCasheService<TService>();
            }
            return BuilderService<TService>();
        }

        public static TService BuilderService<TService>(string key) where TService : class

        {
            //1、通道工厂的创建缓存
            if (FactoryCache.ContainsKey(key)
                && FactoryCache[key].State != CommunicationState.Faulted)
            {

            }
            else
            {
                _FactoryCache[key] = new WCFChannelFactory<TService>(key);

                if (key == "IShopWCFService") {
                    _FactoryCache[key].Endpoint.Binding.SendTimeout = new TimeSpan(0, 0, 120);
                }
            }

            //2、通道对象缓存
            if (ChannelCache.ContainsKey(key)
                && ChannelCache[key].State != CommunicationState.Faulted)
            {
                //通道对象缓存存在 且 通道状态是良好可用就从通道对象缓存中返回
            }
            else
            {
                if (key == "IShopWCFService")
                {
                    FactoryCache[key].Endpoint.Binding.SendTimeout = new TimeSpan(0, 0, 120);
                }

                ChannelCache[key] = (FactoryCache[key] as ChannelFactory<TService>).CreateChannel() as IClientChannel;
            }

            return ChannelCache[key] as TService;
        }

        /// <summary>
        ///  更新services地址
        /// </summary>
        /// <param name="address"></param>
        public static void UpdateCacheServiceAddress<TService>(string address) where TService : class
        {
            lock (_LockChannelService)
            {
                string key = typeof(TService).Name;
                if (FactoryCache.ContainsKey(key)
                    && _FactoryCache[key].State != CommunicationState.Faulted)
                {
                    _FactoryCache[key].Endpoint.Address = new EndpointAddress(address);

                    ChannelCache.Remove(key);
                }
            }
        }

        /// <summary>
        /// 更新WCF通道时间
        /// </summary>
        /// <typeparam name="TService"></typeparam>
        /// <param name="time"></param>
        public static void UpdateCasheServiceTimeOut<TService>(int time)
        {
            lock (_LockChannelService)
            {
                string key = typeof(TService).Name;
                //1、通道工厂缓存
                if (FactoryCache.ContainsKey(key)
                    && _FactoryCache[key].State != CommunicationState.Faulted)
                {
                    _FactoryCache[key].Endpoint.Binding.SendTimeout = new TimeSpan(0, 0, time);

                    ChannelCache.Remove(key);
                }
            }
        }

        /// <summary>
        /// 删除WCF通道
        /// </summary>
        /// <typeparam name="TService"></typeparam>
        public static void RemoveCasheService<TService>()
        {
            lock (_LockChannelService)
            {
                string key = typeof(TService).Name;
                //1、通道对象缓存
                if (ChannelCache.ContainsKey(key)
                    && ChannelCache[key].State != CommunicationState.Faulted)
                {

                    ChannelCache.Remove(key);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// WCF通道工厂
    /// </summary>
    public class WCFChannelFactory<TChannel> : ChannelFactory<TChannel> where TChannel : class
    {
        /// <summary>
        /// 建立通道工厂
        /// </summary>
        public WCFChannelFactory()
        {

            try
            {
                this.ApplyConfiguration("*");
            }
            catch (System.Exception)
            {

            }
        }

        /// <summary>
        /// 指定“Endpoint”节点建立一个通道工厂
        /// </summary>
        /// <param name="key">配置节点的key</param>
        public WCFChannelFactory(string key) : base(key)
        {
            try
            {
                this.ApplyConfiguration(key);

                if (key == "IShopWCFService")
                {
                    //添加cookie
                    this.Endpoint.Behaviors.Add(new CookieBehavior());
                }

            }
            catch (System.Exception)
            {

            }
        }


    }

    public class CookieBehavior :  IEndpointBehavior
    {
        public static string cookieString;

        public static DateTime createSessionDate = DateTime.Now.AddDays(-1);

        public void ApplyClientBehavior(System.ServiceModel.Description.ServiceEndpoint serviceEndpoint, ClientRuntime behavior)
        {
            behavior.MessageInspectors.Add(new CookieMessageInspector());
        }

        public void AddBindingParameters(System.ServiceModel.Description.ServiceEndpoint endpoint,
            BindingParameterCollection bindingParameters)
        {

        }

        public void ApplyDispatchBehavior(System.ServiceModel.Description.ServiceEndpoint endpoint,
            EndpointDispatcher endpointDispatcher)
        {

        }

        public void Validate(System.ServiceModel.Description.ServiceEndpoint endpoint)
        {

        }
    }
    public class CookieMessageInspector : IClientMessageInspector
    {
        public object BeforeSendRequest(ref Message request, System.ServiceModel.IClientChannel channel)
        {
            object property;



            double diffmin = (DateTime.Now - CookieBehavior.createSessionDate).TotalMinutes;




            if (string.IsNullOrEmpty(CookieBehavior.cookieString) || diffmin > 120)
            {
                //每次发送的请求报文必须带上登录标志
                //登录标志不参与加密，因为只有服务器验证它的时候
                //才知道是不是要登录。要不然登录之后验证就永远失败了。（鸡生蛋蛋生鸡问题）

                Random rn = new Random();
                string rnc = rn.Next(0, 10000).ToString();
                DateTime iISTime = new UpgradeClient().GetIISServerCurrentTime();

                string serverpassword = StreamUtil.Encrypt(string.Format("{0}|{1}", rnc, iISTime.AddDays(1).ToString()), "YOUR_KEY");
                MessageHeader header = MessageHeader.CreateHeader("APIKey", "http://tempuri.org", serverpassword, false);
                MessageHeader header2 = MessageHeader.CreateHeader("IsLogin", "http://tempuri.org", "0", false);

                request.Headers.Add(header);
                request.Headers.Add(header2);
            }
            else
            {
                //不是第一次登录，带上保存的Cookie
                MessageHeader header = MessageHeader.CreateHeader("IsLogin", "http://tempuri.org", "1", false);
                request.Headers.Add(header);
                if (request.Properties.TryGetValue(HttpRequestMessageProperty.Name, out property))
                {
                    //判断请求报文是否设置Cookie了   
                    HttpRequestMessageProperty httpRequest = property as HttpRequestMessageProperty;
                    httpRequest.Headers["Cookie"] = CookieBehavior.cookieString;
                }
                else
                {
                    //设置Cookie  
                    HttpRequestMessageProperty httpRequest = new HttpRequestMessageProperty();
                    httpRequest.Headers.Add("Cookie", CookieBehavior.cookieString);
                    request.Properties.Add(HttpRequestMessageProperty.Name, httpRequest);
                }

            }

            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
            if (reply.Properties.ContainsKey("httpResponse"))
            {
                //获取响应报文信息   
                HttpResponseMessageProperty httpResponse = reply.Properties["httpResponse"] as HttpResponseMessageProperty;
                if (httpResponse != null)
                {
                    int isloginIndex = reply.Headers.FindHeader("loginFlag", "http://tempuri.org");
                    if (isloginIndex >= 0)
                    {
                        //服务器带有登录标识的返回信息。
                        string isLogin = reply.Headers.GetHeader<string>(isloginIndex).ToString();

                        string cacheControl = httpResponse.Headers.Get("Set-Cookie");

                        if (isLogin == "1")
                        {
                            //服务器回话标志1 保存Session
                            if (!string.IsNullOrEmpty(cacheControl))
                            {
                                //保存Cookie   
                                CookieBehavior.cookieString = cacheControl;
                                CookieBehavior.createSessionDate = DateTime.Now;
                            }
                        }
                        else
                        {
                            //退出登录标志
                            CookieBehavior.cookieString = "";
                        }
                    }
                    else
                    {
                        //服务器没有生成登录标识
                        CookieBehavior.cookieString = "auth=false";
                        CookieBehavior.createSessionDate = DateTime.Now.AddDays(1);
                    }
                }
            }
        }

        private string GetHeaderValue(string key)
        {
            int headerIndex = OperationContext.Current.IncomingMessageHeaders.FindHeader(key, "http://tempuri.org");
            if (headerIndex >= 0)
            {
                return OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(headerIndex).ToString();
            }
            return null;
        }
    }
}
