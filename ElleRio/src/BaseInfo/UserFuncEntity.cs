/*
 * Records whether one function, by id and name, is enabled for a user under a product and
 * customer. UseFlag is the only bool and is false when absent.
 */
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public partial class UserFuncEntity
    {
        #region Model
        [DataMember]
        public string UserId { set; get; }

        [DataMember]
        public string FuncId { set; get; }

        [DataMember]
        public string FuncName { set; get; }

        [DataMember]
        public bool UseFlag { set; get; }

        [DataMember]
        public string ProductId { set; get; }

        [DataMember]
        public string CustomerId { set; get; }

        #endregion Model

    }
}
