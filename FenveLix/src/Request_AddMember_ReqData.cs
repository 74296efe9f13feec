using System.Collections.Generic;
using FenveLix.CommParam;

namespace FenveLix
{
    /// <summary>
    /// New-member payload; constructor fills defaults so most fields are never null.
    /// </summary>
    public class Request_AddMember_ReqData
    {
        /// <summary>
        /// 生日
        /// </summary>
        public string birth { get; set; }
        /// <summary>
        /// 喜欢的品牌
        /// </summary>
        public string brand { get; set; }
        /// <summary>
        /// Not set by the constructor, so it stays null unless assigned.
        /// </summary>
        public string bsalesmanId { get; set; }
        public string city { get; set; }
        public int? educateId { get; set; }
        public string educateName { get; set; }
        /// <summary>
        /// 扩展属性
        /// </summary>
        public string extField { get; set; }
        /// <summary>
        /// 扩展属性集合
        /// </summary>
        public List<KeyValueModel> extFields { get; set; }
        /// <summary>
        /// 会员卡等级
        /// </summary>
        public int gradeId { get; set; }
        /// <summary>
        /// 身高
        /// </summary>
        public int? height { get; set; }
        /// <summary>
        /// 爱好
        /// </summary>
        public string hobby { get; set; }
        /// <summary>
        /// 身份证号
        /// </summary>
        public string idCard { get; set; }
        /// <summary>
        /// 是否已婚
        /// </summary>
        public int? isMarry { get; set; }
        /// <summary>
        /// 喜欢的品牌
        /// </summary>
        public string likeBrand { get; set; }
        /// <summary>
        /// 会员姓名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 支付密码
        /// </summary>
        public string password { get; set; }
        /// <summary>
        /// 省
        /// </summary>
        public string province { get; set; }
        /// <summary>
        /// 0 女  1男
        /// </summary>
        public int sex { get; set; }
        /// <summary>
        /// 会员卡关联的标签，多个时以分号;分隔
        /// </summary>
        public string tagId { get; set; }
        /// <summary>
        /// 手机号码
        /// </summary>
        public string tel { get; set; }
        /// <summary>
        /// 体重
        /// </summary>
        public int? weight { get; set; }

        /// <summary>
        /// Not initialised; null unless a caller sets it.
        /// </summary>
        public bool? IsNewEntity { get; set; }

        /// <summary>
        /// extField is left null while extFields starts as an empty list; gradeId and sex default
        /// to 0, which per its comment means female.
        /// </summary>
        public Request_AddMember_ReqData()
        {
            birth = string.Empty;
            brand = string.Empty;
            city = string.Empty;
            educateId = 0;
            educateName = string.Empty;
            extFields = new List<KeyValueModel>();
            gradeId = 0;
            height = 0;
            hobby = string.Empty;
            idCard = string.Empty;
            isMarry = 0;
            likeBrand = string.Empty;
            name = string.Empty;
            password = string.Empty;
            province = string.Empty;
            sex = 0;
            tagId = string.Empty;
            tel = string.Empty;
            weight = 0;
        }
    }
}
