namespace FenveLix
{
    using System;

    /// <summary>
    /// 会员权益统一核销(余额积分电子金)
    /// </summary>
    public class Request_MemberNewPayment_ReqData
    {

        /// <summary>
        /// 会员二级平台订单ID
        /// </summary>
        public string erpOrderId
        {
            get;
            set;
        }

        /// <summary>
        /// 第三方订单ID（二平台订单ID）
        /// </summary>
        public string newErpOrderId
        {
            get;
            set;
        }

        /// <summary>
        /// 使用新接口的统一核销 0true、1false
        /// </summary>
        public int newVersion
        {
            // Non-nullable and inverted: 0 means new interface, so an unset value selects it.
            get;
            set;
        }

        /// <summary>
        /// (付款分摊)是否参与先付款后折扣模式 0不参与、1参与
        /// </summary>
        public Nullable<int> paySplit
        {
            get;
            set;
        }
    }
}
