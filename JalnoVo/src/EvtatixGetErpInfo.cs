using System;

namespace JalnoVo
{
    /// <summary>
    /// ERP identity sent to the registration service.
    /// </summary>
    [Serializable]
    public class EvtatixGetErpInfo
    {
        /// <summary>
        /// ERP客户ID——获取自ERP大服务,门店ID
        /// </summary>
        public string custId { get; set; }
        /// <summary>
        /// ERP客户类型ID
        /// </summary>
        public int custTypeId { get; set; }
        /// <summary>
        /// ERP版本号
        /// </summary>
        public string erpVersion { get; set; }
        /// <summary>
        /// 产品类型，取值固定为KM
        /// </summary>
        public string erpProductType { get; set; }
        /// <summary>
        /// 商户ID
        /// </summary>
        public string merchantID { get; set; }
        /// <summary>
        /// 商户描述
        /// </summary>
        public string erpMerchantDesc { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string erpShopId { get; set; }
        /// <summary>
        /// 门店描述
        /// </summary>
        public string erpShopDesc { get; set; }
        /// <summary>
        /// POS机号
        /// </summary>
        public string posId { get; set; }
        /// <summary>
        /// 门店类型
        /// </summary>
        public string erpShopType { get; set; }
        /// <summary>
        /// 终端类型
        /// </summary>
        public string terminalType { get; set; }
        /// <summary>
        /// ERP客户端类型
        /// </summary>
        public string erpClientType
        {
            // Always serializes as "1". There is no setter, so incoming values cannot change it.
            get { return "1"; }
        }
    }

    /// <summary>
    /// Extended form that also carries database connection settings; erpClientType is settable
    /// here, where 2 means landscape and 3 means portrait.
    /// </summary>
    [Serializable]
    public class EvtatixGetErpInfoEX
    {
        /// <summary>
        /// ERP客户ID——获取自ERP大服务,门店ID
        /// </summary>
        public string custId { get; set; }
        /// <summary>
        /// ERP客户类型ID
        /// </summary>
        public int custTypeId { get; set; }
        /// <summary>
        /// ERP版本号
        /// </summary>
        public string erpVersion { get; set; }
        /// <summary>
        /// 产品类型，取值固定为KM
        /// </summary>
        public string erpProductType { get; set; }
        /// <summary>
        /// 商户ID
        /// </summary>
        public string merchantID { get; set; }
        /// <summary>
        /// 商户描述
        /// </summary>
        public string erpMerchantDesc { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string erpShopId { get; set; }
        /// <summary>
        /// 门店描述
        /// </summary>
        public string erpShopDesc { get; set; }
        /// <summary>
        /// POS机号
        /// </summary>
        public string posId { get; set; }
        /// <summary>
        /// ERP客户端类型 2 = 横屏/3 = 竖屏
        /// </summary>
        public string erpClientType { get; set; }
        /// <summary>
        /// 数据库IP
        /// </summary>
        public string dbAddr { get; set; }
        /// <summary>
        /// 数据库端口
        /// </summary>
        public string dbPort { get; set; }
        /// <summary>
        /// 数据库用户名
        /// </summary>
        public string dbUserId { get; set; }
        /// <summary>
        /// 数据库密码
        /// </summary>
        public string dbPassword { get; set; }
        /// <summary>
        /// 数据库名称
        /// </summary>
        public string dbInitialCatalog { get; set; }
        /// <summary>
        /// 数据库实例名
        /// </summary>
        public string dbInstanceName { get; set; }
    }
}
