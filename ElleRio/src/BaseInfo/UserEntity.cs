/*
 * Holds a user account for transport: login fields, customer and product links, validity dates and
 * flag, OS type, and the function grants in UserFuncs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public partial class UserEntity
    {
        #region Model
        [DataMember]
        public string Id { set; get; }

        [DataMember]
        public string Password { set; get; }

        [DataMember]
        public string Name { set; get; }

        [DataMember]
        public string CustomerId { set; get; }

        [DataMember]
        public string Title { set; get; }

        [DataMember]
        public string TitleName { set; get; }

        [DataMember]
        public string SerialId { set; get; }

        [DataMember]
        public string Tel { set; get; }

        /// <summary>
        /// The DateTime members are value types. When absent from the payload they stay
        /// DateTime.MinValue, so an unset date cannot be told apart from a real date by checking
        /// for null.
        /// </summary>
        [DataMember]
        public DateTime FirstDate { set; get; }

        [DataMember]
        public DateTime LastDate { set; get; }

        [DataMember]
        public string ValidFlag { set; get; }

        [DataMember]
        public string Memo { set; get; }

        [DataMember]
        public string ProductId { set; get; }

        [DataMember]
        public DateTime ValidDate { set; get; }

        [DataMember]
        public string OSType { set; get; }

        /// <summary>
        /// Null when the element is absent. Each entry repeats UserId, ProductId and CustomerId,
        /// and nothing here checks that they match this user.
        /// </summary>
        [DataMember]
        public List<UserFuncEntity> UserFuncs { set; get; }

        #endregion Model

    }
}
