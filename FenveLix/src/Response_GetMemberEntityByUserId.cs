/*
 * Top of a nested member record. The member's own fields sit here, memberEx and memberGrade hang
 * off it as single objects, and entityCards, extFields, area and tagIds are lists. Data nests
 * further: each entity card has a tagShopList, each tag has tagConditions, and each condition has
 * values, while memberGrade carries couponManageVOs and memberGradeRights. The constructor fills
 * most fields, so a fresh instance can be walked down into memberEx or memberGrade without null
 * checks.
 */
using System;
using System.Collections.Generic;

namespace FenveLix
{
    public class Response_GetMemberEntityByUserId
    {
		public List<string> area {get;set;}
		/// <summary>
		/// birth, createTime and regTime are not set by the constructor and stay null until
		/// assigned.
		/// </summary>
		public DateTime? birth {get;set;}
		public string brand {get;set;}
		/// <summary>
		/// bsalesmanId is left null by the constructor, unlike bsalesmanName, which starts empty.
		/// </summary>
		public string bsalesmanId {get;set;}
		public string bsalesmanName {get;set;}
		public string cardCategoryName {get;set;}
		public int ?cardId {get;set;}
		public string cardName {get;set;}
		public string cardNumber {get;set;}
		public string cardRights {get;set;}
		public int ?cardType {get;set;}
		public string cardTypeName {get;set;}
		public string city {get;set;}
		public DateTime? createTime {get;set;}
		public string creatorId {get;set;}
		public int ?defaultMoney {get;set;}
		public int ?depositMoney {get;set;}
		public int ?educateId {get;set;}
		public string educateName {get;set;}
		public string email {get;set;}
		public int ?enableAutoAddStore {get;set;}
		public string entityCardNo {get;set;}
		public List<Response_GetMemberEntityByUserId_EntityCardsItem> entityCards {get;set;}
		public string entityPassword {get;set;}
		public int ?entityStatus {get;set;}
		public string erpCode {get;set;}
		/// <summary>
		/// expireTime is a string rather than a DateTime, and the constructor leaves it null.
		/// </summary>
		public string expireTime {get;set;}
		public string extField {get;set;}
		public List<Response_GetMemberEntityByUserId_ExtFieldsItem> extFields {get;set;}
		public string gradeName {get;set;}
		public int ?height {get;set;}
		public string hobby {get;set;}
		public string idCard {get;set;}
		public int ?isMarry {get;set;}
		public string isMarryName {get;set;}
		public int ?isPwd {get;set;}
		public string likeBrand {get;set;}
		public Response_GetMemberEntityByUserId_MemberEx memberEx {get;set;}
		public Response_GetMemberEntityByUserId_MemberGrade memberGrade {get;set;}
		public int ?memberGradeId {get;set;}
		public string name {get;set;}
		public string nickname {get;set;}
		public string password {get;set;}
		public string payPwd {get;set;}
		public string photo {get;set;}
		public string province {get;set;}
		public int ?rechargeBalance {get;set;}
		public string recognizedNumber {get;set;}
		public DateTime? regTime {get;set;}
		/// <summary>
		/// sex is a plain int, not nullable, so it is 0 by default and can never hold null.
		/// </summary>
		public int sex {get;set;}
		public string sexName {get;set;}
		public string shopAdminId {get;set;}
		/// <summary>
		/// shopId is a long? here, while cardId is int? and shopAdminId, storeId and userId are
		/// strings.
		/// </summary>
		public long ?shopId {get;set;}
		public int ?source {get;set;}
		public string sourceName {get;set;}
		public int ?sourcePlat {get;set;}
		public int ?status {get;set;}
		public string storeId {get;set;}
		public string storeName {get;set;}
		public List<string> tagIds {get;set;}
		public string tel {get;set;}
		public string updateId {get;set;}
		public string userId {get;set;}
		public string userSerNumber {get;set;}
		public int ?weight {get;set;}

        /// <summary>
        /// IsNewEntity and plusMemberFlag are not touched by the constructor and stay null until
        /// assigned.
        /// </summary>
        public bool? IsNewEntity { get; set; }

        public int? plusMemberFlag { get; set; }
        /// <summary>
        /// The constructor leaves birth, bsalesmanId, createTime, creatorId, expireTime, regTime,
        /// shopAdminId, storeId, updateId, userId, IsNewEntity and plusMemberFlag null. Every other
        /// property gets 0, an empty string, an empty list or a new child object.
        /// </summary>
        public Response_GetMemberEntityByUserId()
		{
			this.area = new List<string>();
			this.brand = String.Empty;
			this.bsalesmanName = String.Empty;
			this.cardCategoryName = String.Empty;
			this.cardId = 0;
			this.cardName = String.Empty;
			this.cardNumber = String.Empty;
			this.cardRights = String.Empty;
			this.cardType = 0;
			this.cardTypeName = String.Empty;
			this.city = String.Empty;
			this.defaultMoney = 0;
			this.depositMoney = 0;
			this.educateId = 0;
			this.educateName = String.Empty;
			this.email = String.Empty;
			this.enableAutoAddStore = 0;
			this.entityCardNo = String.Empty;
			this.entityCards = new List<Response_GetMemberEntityByUserId_EntityCardsItem>();
			this.entityPassword = String.Empty;
			this.entityStatus = 0;
			this.erpCode = String.Empty;
			this.extField = String.Empty;
			this.extFields = new List<Response_GetMemberEntityByUserId_ExtFieldsItem>();
			this.gradeName = String.Empty;
			this.height = 0;
			this.hobby = String.Empty;
			this.idCard = String.Empty;
			this.isMarry = 0;
			this.isMarryName = String.Empty;
			this.isPwd = 0;
			this.likeBrand = String.Empty;
			// The new child objects run their own constructors, so memberEx and memberGrade start
			// with their own zero and empty defaults, and memberGrade's lists are empty too.
			this.memberEx = new Response_GetMemberEntityByUserId_MemberEx();
			this.memberGrade = new Response_GetMemberEntityByUserId_MemberGrade();
			this.memberGradeId = 0;
			this.name = String.Empty;
			this.nickname = String.Empty;
			this.password = String.Empty;
			this.payPwd = String.Empty;
			this.photo = String.Empty;
			this.province = String.Empty;
			this.rechargeBalance = 0;
			this.recognizedNumber = String.Empty;
			this.sex = 0;
			this.sexName = String.Empty;
			this.shopId = 0;
			this.source = 0;
			this.sourceName = String.Empty;
			this.sourcePlat = 0;
			this.status = 0;
			this.storeName = String.Empty;
			this.tagIds = new List<string>();
			this.tel = String.Empty;
			this.userSerNumber = String.Empty;
			this.weight = 0;

		}
	}
}
