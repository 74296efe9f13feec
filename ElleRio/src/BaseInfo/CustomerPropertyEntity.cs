using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    /// <summary>
    /// A member attribute defined by head office (one row of CustomProperty with TableName
    /// 'VipProInfo'). Id is also the column of the member's value in VipProInfo.
    /// </summary>
    [DataContract]
    public partial class CustomerPropertyEntity
    {
        [DataMember]
        public string Id { set; get; }

        [DataMember]
        public string Name { set; get; }

        /// <summary>
        /// 日期, 文本, 数字, 单选框, 多选框 or 下拉框: decides the input control.
        /// </summary>
        [DataMember]
        public string DataType { set; get; }

        /// <summary>
        /// For 单选框, 多选框 and 下拉框: the choices, separated by ';'.
        /// </summary>
        [DataMember]
        public string DefaultValue { set; get; }
    }
}
