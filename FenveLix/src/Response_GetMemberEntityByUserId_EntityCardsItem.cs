/*
 * One card in a member's entityCards list. It carries category, type, grade, money values and card
 * numbers, plus a tagShopList of tag entries that in turn hold conditions and values. The
 * constructor fills every field except createTime and expire with 0, an empty string or an empty
 * list.
 */
using System;
using System.Collections.Generic;

namespace FenveLix
{
    public class Response_GetMemberEntityByUserId_EntityCardsItem
    {
		public int ?cardCategoryId {get;set;}
		public string cardCategoryName {get;set;}
		public int ?cardChangeDefaultMoney {get;set;}
		public int ?cardChangeTag {get;set;}
		public string cardErpCode {get;set;}
		public int ?cardGradeId {get;set;}
		public string cardGradeName {get;set;}
		public string cardRights {get;set;}
		public int ?cardTypeId {get;set;}
		public string cardTypeName {get;set;}
		public DateTime? createTime {get;set;}
		/// <summary>
		/// creatorId, shopAdminId, shopId and userId are long? here, while updateId stays int?.
		/// </summary>
		public long ?creatorId {get;set;}
		public int ?defaultMoney {get;set;}
		public int ?depositMoney {get;set;}
		public string description {get;set;}
		public string entityCardNo {get;set;}
		public string entityCardSecCode {get;set;}
		public int ?entityCardTimeId {get;set;}
		/// <summary>
		/// expire and createTime are DateTime? and are left null by the constructor.
		/// </summary>
		public DateTime? expire {get;set;}
		public int ?id {get;set;}
		public string oldEntityCardNumber {get;set;}
		public long ?shopAdminId {get;set;}
		public long ?shopId {get;set;}
		public int ?status {get;set;}
		public string storeName {get;set;}
		public List<Response_GetMemberEntityByUserId_TagShopListItem> tagShopList {get;set;}
		public int ?updateId {get;set;}
		/// <summary>
		/// updateTime is a string, not a DateTime, and starts as an empty string.
		/// </summary>
		public string updateTime {get;set;}
		public long ?userId {get;set;}

        public Response_GetMemberEntityByUserId_EntityCardsItem()
        {
			this.cardCategoryId = 0;
			this.cardCategoryName = String.Empty;
			this.cardChangeDefaultMoney = 0;
			this.cardChangeTag = 0;
			this.cardErpCode = String.Empty;
			this.cardGradeId = 0;
			this.cardGradeName = String.Empty;
			this.cardRights = String.Empty;
			this.cardTypeId = 0;
			this.cardTypeName = String.Empty;
			this.creatorId = 0;
			this.defaultMoney = 0;
			this.depositMoney = 0;
			this.description = String.Empty;
			this.entityCardNo = String.Empty;
			this.entityCardSecCode = String.Empty;
			this.entityCardTimeId = 0;
			this.id = 0;
			this.oldEntityCardNumber = String.Empty;
			this.shopAdminId = 0;
			this.shopId = 0;
			this.status = 0;
			this.storeName = String.Empty;
			// tagShopList starts as an empty list, so loops over it on a new card run zero times
			// instead of throwing.
			this.tagShopList = new List<Response_GetMemberEntityByUserId_TagShopListItem>();
			this.updateId = 0;
			this.updateTime = String.Empty;
			this.userId = 0;

		}
	}
}
