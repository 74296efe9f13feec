using System.Collections.Generic;

namespace FenveLix {
    /// <summary>
    /// Batch card operation, by cardNos or by filter in requestParams.
    /// </summary>
    public class Request_BatchOpeateEntityCard_ReqData {

        /// <summary>
        /// 卡类型Id
        /// </summary>
        public int? cardCategoryId {
            get;
            set;
        }

        /// <summary>
        /// 卡等级
        /// </summary>
        public int? cardGradeId {
            get;
            set;
        }

        /// <summary>
        /// 卡号List
        /// </summary>
        public List<string> cardNos {
            get;
            set;
        }

        /// <summary>
        /// 会员卡类型Id
        /// </summary>
        public int? cardTypeId {
            get;
            set;
        }

        /// <summary>
        /// 会员卡等级
        /// </summary>
        public int? memberGradeId {
            get;
            set;
        }

        /// <summary>
        /// Card filter used when selecting cards without listing numbers; null unless set.
        /// </summary>
        public Request_BatchOpeateEntityCard_RequestParams requestParams {
            get;
            set;
        }

        /// <summary>
        /// 是否全选
        /// </summary>
        public int? selectAll {
            get;
            set;
        }

        /// <summary>
        /// 发卡类型
        /// </summary>
        public int? sendCardType {
            get;
            set;
        }

        /// <summary>
        /// 卡状态（0或空全部，1启用-禁用，-1作废）
        /// </summary>
        public int? status {
            // 0 or null means all, 1 enable/disable, -1 void.
            get;
            set;
        }

        /// <summary>
        /// 门店Id
        /// </summary>
        public string storeId {
            get;
            set;
        }

        /// <summary>
        /// Target stores for the operation; null unless set.
        /// </summary>
        public List<Request_BatchOpeateEntityCard_StoreListItem> storeList {
            get;
            set;
        }

        /// <summary>
        /// 门店名
        /// </summary>
        public string storeName {
            get;
            set;
        }

        /// <summary>
        /// 门店类型
        /// </summary>
        public int? storeType {
            get;
            set;
        }

        /// <summary>
        /// 员工id
        /// </summary>
        public string userId {
            get;
            set;
        }
    }

    /// <summary>
    /// Card filter matching the batch top-up filter fields.
    /// </summary>
    public class Request_BatchOpeateEntityCard_RequestParams {

        /// <summary>
        /// 是否正序{"1":"倒序", "0":"正序"}
        /// </summary>
        public bool asc {
            // bool despite a 1/0 mapping in its comment; false by default.
            get;
            set;
        }

        /// <summary>
        /// 会员卡类型Id
        /// </summary>
        public int? cardCategoryId {
            get;
            set;
        }

        /// <summary>
        /// 实体卡发行状态
        /// </summary>
        public int? cardChangeTag {
            get;
            set;
        }

        /// <summary>
        /// 卡类型Id
        /// </summary>
        public int? cardTypeId {
            get;
            set;
        }

        /// <summary>
        /// 结束卡号
        /// </summary>
        public string endCardNo {
            get;
            set;
        }

        /// <summary>
        /// 微生活卡号
        /// </summary>
        public string entityNo {
            get;
            set;
        }

        /// <summary>
        /// 扩展字段
        /// </summary>
        public string entityNoExt {
            get;
            set;
        }

        /// <summary>
        /// 卡前缀
        /// </summary>
        public string prefix {
            get;
            set;
        }

        /// <summary>
        /// 开始卡号
        /// </summary>
        public string startCardNo {
            get;
            set;
        }

        /// <summary>
        /// 状态{"1":"启用", "0":"禁用", "-1":"作废"}
        /// </summary>
        public int? status {
            get;
            set;
        }

        /// <summary>
        /// 门店Id(发卡门店Id)
        /// </summary>
        public string storeId {
            get;
            set;
        }

        /// <summary>
        /// 卡后缀
        /// </summary>
        public string suffix {
            get;
            set;
        }

        /// <summary>
        /// 手机号
        /// </summary>
        public string tel {
            get;
            set;
        }
    }

    /// <summary>
    /// One store entry pairing id and name.
    /// </summary>
    public class Request_BatchOpeateEntityCard_StoreListItem {

        /// <summary>
        /// 门店id
        /// </summary>
        public string storeId {
            get;
            set;
        }

        /// <summary>
        /// 门店名
        /// </summary>
        public string storeName {
            get;
            set;
        }
    }
}
