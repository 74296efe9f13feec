using System;
using System.Runtime.Serialization;

namespace TellaVan.Model
{
    /// <summary>
    /// 描述客户信息验证配置表，由 BelneFenSrv 更新
    /// </summary>
    [Serializable]
    [DataContract]
    public class CustValidationInfo: Entity
    {
        /// <summary>
        /// 客户ID
        /// </summary>
        [DataMember]
        public string CustId { get; set; }
        /// <summary>
        /// 产品ID
        /// </summary>
        [DataMember]
        public string ProductId { get; set; }
        /// <summary>
        /// 客户名称
        /// </summary>
        [DataMember]
        public string CustName { get; set; }
        /// <summary>
        /// 客户业务类型
        /// </summary>
        [DataMember]
        public string BusinessType { get; set; }
        /// <summary>
        /// 客户公司地址省份
        /// </summary>
        [DataMember]
        public string CompanyProvince { get; set; }
        /// <summary>
        /// 客户公司地址城市
        /// </summary>
        [DataMember]
        public string CompanyCity { get; set; }
        /// <summary>
        /// 客户联系人
        /// </summary>
        [DataMember]
        public string Contacter { get; set; }
        /// <summary>
        /// 客户联系人手机
        /// </summary>
        [DataMember]
        public string ContacterMobileNum { get; set; }

        /// <summary>
        /// 代理商ID
        /// </summary>
        [DataMember]
        public string ResellerId { get; set; }
        /// <summary>
        /// 客户安装系统日期
        /// </summary>
        [DataMember]
        public DateTime InstallDate { get; set; }
        /// <summary>
        /// 客户第一次登录系统的时间
        /// </summary>
        [DataMember]
        public DateTime FirstLoginDate { get; set; }
        /// <summary>
        /// 第一次授权使用系统的时间
        /// </summary>
        [DataMember]
        public DateTime FirstGrantAuthDate { get; set; }
        /// <summary>
        /// 最后一次服务器验证时间
        /// </summary>
        [DataMember]
        public DateTime LastOnlineValidateDate { get; set; }
        /// <summary>
        /// 授权使用总次数
        /// </summary>
        [DataMember]
        public int AuthCount { get; set; }

        /// <summary>
        /// 到期日期
        /// </summary>
        [DataMember]
        public DateTime ExpireDate { get; set; }
        /// <summary>
        /// 授权类型
        /// </summary>
        [DataMember]
        public string AuthType { get; set; }
        /// <summary>
        /// 服务器名称
        /// </summary>
        [DataMember]
        public string DBSrvName { get; set; }
        /// <summary>
        /// 实例名称
        /// </summary>
        [DataMember]
        public string DBInstanceName { get; set; }
        /// <summary>
        /// 数据库名称
        /// </summary>
        [DataMember]
        public string DBName { get; set; }
        /// <summary>
        /// 服务器硬盘ID
        /// </summary>
        [DataMember]
        public string HardDiskCode { get; set; }
        /// <summary>
        /// 服务器MAC地址
        /// </summary>
        [DataMember]
        public string MACAddr { get; set; }
        /// <summary>
        /// 客户状态
        /// </summary>
        [DataMember]
        public string Status { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [DataMember]
        public string Remark { get; set; }
        /// <summary>
        /// 格式化登录方式
        /// </summary>
        [DataMember]
        public string MaskLoginPref { get; set; }
        /// <summary>
        /// 客户机器登录网址
        /// </summary>
        [DataMember]
        public string LoginPageUrl { get; set; }
        /// <summary>
        /// 记录本记录操作日Date
        /// </summary>
        [DataMember]
        public DateTime OperDate { get; set; }
        /// <summary>
        /// 数据库版本
        /// </summary>
        [DataMember]
        public string DBVersion { get; set; }
        /// <summary>
        /// 延期过期天数
        /// </summary>
        [DataMember]
        public int DelayExpireDateTimes { get; set; }
    }
}
