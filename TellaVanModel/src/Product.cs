/*
 * Describes one product: its code, name, sale status, authorization type, product type, latest
 * version, default authorization count and operation time. Each is a DataMember get/set property
 * over a private field. In this type the product is identified by the Code string, not by a
 * numeric ID.
 */
using System;

using System.Runtime.Serialization;


namespace TellaVan.Model
{
    /// <summary>
    /// 产品表-实体
    /// </summary>
    [Serializable, DataContract]
    public class Product : Entity
    {
        /// <summary>
        /// IsOnSale and LatestVersion are strings, so sale status and version ordering are not
        /// interpreted here. eu backs DefaultAuthCount; it reads 0 until set and accepts negative
        /// values.
        /// </summary>
        private string en;
        private string eo;
        private string ep;
        private string eq;
        private string er;
        private string es;
        private System.DateTime et;
        private int eu;
        /// <summary>
        /// 产品编码
        /// </summary>
        [DataMember]
        public string Code { get => en; set => en = value; }
        /// <summary>
        /// 产品名称
        /// </summary>
        [DataMember]
        public string Name { get => eo; set => eo = value; }
        /// <summary>
        /// 是否在售
        /// </summary>
        [DataMember]
        public string IsOnSale { get => ep; set => ep = value; }
        /// <summary>
        /// 授权类型
        /// </summary>
        [DataMember]
        public string AuthType { get => eq; set => eq = value; }
        /// <summary>
        /// 产品类型
        /// </summary>
        [DataMember]
        public string ProductType { get => er; set => er = value; }
        /// <summary>
        /// 产品最新版本号
        /// </summary>
        [DataMember]
        public string LatestVersion { get => es; set => es = value; }
        /// <summary>
        /// 操作时间
        /// </summary>
        [DataMember]
        public System.DateTime OperDate { get => et; set => et = value; }
        /// <summary>
        /// 默认授权数
        /// </summary>
        [DataMember]
        public int DefaultAuthCount { get => eu; set => eu = value; }  
    }

}
