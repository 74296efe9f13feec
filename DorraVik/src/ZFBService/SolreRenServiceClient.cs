using System;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace DorraVik.ZFBService
{
    /// <summary>
    /// 支付宝服务
    /// </summary>
    [ServiceContract(ConfigurationName = "ZFBService.IKMPayService")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IKMPayService
    {
        [OperationContract(Action = "http://tempuri.org/IKMPayService/Pay", ReplyAction = "http://tempuri.org/IKMPayService/PayResponse")]
        string Pay(string xml, string sign);

        [OperationContract(Action = "http://tempuri.org/IKMPayService/PreCreate", ReplyAction = "http://tempuri.org/IKMPayService/PreCreateResponse")]
        string PreCreate(string xml, string sign);

        [OperationContract(Action = "http://tempuri.org/IKMPayService/Cancel", ReplyAction = "http://tempuri.org/IKMPayService/CancelResponse")]
        string Cancel(string xml, string sign);

        [OperationContract(Action = "http://tempuri.org/IKMPayService/Query", ReplyAction = "http://tempuri.org/IKMPayService/QueryResponse")]
        string Query(string xml, string sign);

        [OperationContract(Action = "http://tempuri.org/IKMPayService/Refund", ReplyAction = "http://tempuri.org/IKMPayService/RefundResponse")]
        string Refund(string xml, string sign);

        [OperationContract(Action = "http://tempuri.org/IKMPayService/CustActive", ReplyAction = "http://tempuri.org/IKMPayService/CustActiveResponse")]
        string CustActive(string xml, string sign);

        [OperationContract(Action = "http://tempuri.org/IKMPayService/CustStatus", ReplyAction = "http://tempuri.org/IKMPayService/CustStatusResponse")]
        string CustStatus(string xml, string sign);
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SolreRenServiceClient : System.ServiceModel.ClientBase<IKMPayService>, IKMPayService
    {

        public SolreRenServiceClient()
        {
        }

        public SolreRenServiceClient(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
        }

        public SolreRenServiceClient(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public SolreRenServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public SolreRenServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// 支付接口
        /// </summary>
        /// <param name="xml">业务数据</param>
        /// <param name="sign">签名字符串</param>
        /// <returns>应答</returns>
        public string Pay(string xml, string sign)
        {
            return base.Channel.Pay(xml, sign);
        }

        /// <summary>
        /// 二维码预下单
        /// </summary>
        /// <param name="xml">业务数据</param>
        /// <param name="sign">签名字符串</param>
        /// <returns>应答</returns>
        public string PreCreate(string xml, string sign)
        {
            return base.Channel.PreCreate(xml, sign);
        }

        /// <summary>
        /// 撤单接口
        /// </summary>
        /// <param name="xml">业务数据</param>
        /// <param name="sign">签名字符串</param>
        /// <returns>应答</returns>
        public string Cancel(string xml, string sign)
        {
            return base.Channel.Cancel(xml, sign);
        }

        /// <summary>
        /// 查询接口
        /// </summary>
        /// <param name="xml">业务数据</param>
        /// <param name="sign">签名字符串</param>
        /// <returns>应答</returns>
        public string Query(string xml, string sign)
        {
            return base.Channel.Query(xml, sign);
        }

        /// <summary>
        /// 退款接口
        /// </summary>
        /// <param name="xml">业务数据</param>
        /// <param name="sign">签名字符串</param>
        /// <returns>应答</returns>
        public string Refund(string xml, string sign)
        {
            return base.Channel.Refund(xml, sign);
        }

        /// <summary>
        /// 会员绑定
        /// </summary>
        /// <param name="xml">业务数据</param>
        /// <param name="sign">签名字符串</param>
        /// <returns>应答</returns>
        public string CustActive(string xml, string sign)
        {
            return base.Channel.CustActive(xml, sign);
        }

        /// <summary>
        /// 查询会员绑定状态
        /// </summary>
        /// <param name="xml">业务数据</param>
        /// <param name="sign">签名字符串</param>
        /// <returns>应答</returns>
        public string CustStatus(string xml, string sign)
        {
            return base.Channel.CustStatus(xml, sign);
        }
    }
}
