/*
 * One tag in a card's tagShopList, with counts, type and source codes and a tagConditions list of
 * TagConditionsItem entries. The constructor sets every field except createTime to 0, an empty
 * string or an empty list.
 */
using System;
using System.Collections.Generic;

namespace FenveLix
{
    public class Response_GetMemberEntityByUserId_TagShopListItem
    {
		public int ?cardId {get;set;}
		/// <summary>
		/// createTime is DateTime? and is the only property the constructor leaves null.
		/// </summary>
		public DateTime? createTime {get;set;}
		public long ?creatorId {get;set;}
		public int ?enableAutoAddStore {get;set;}
		public int ?id {get;set;}
		public int ?isSystem {get;set;}
		public int ?miniMemberNumber {get;set;}
		public int ?number {get;set;}
		public long ?shopAdminId {get;set;}
		public long ?shopId {get;set;}
		public int ?status {get;set;}
		public List<Response_GetMemberEntityByUserId_TagConditionsItem> tagConditions {get;set;}
		public string tagName {get;set;}
		public int ?tagSource {get;set;}
		public int ?tagType {get;set;}
		public long ?updateId {get;set;}

        public Response_GetMemberEntityByUserId_TagShopListItem()
        {
			this.cardId = 0;
			this.creatorId = 0;
			this.enableAutoAddStore = 0;
			this.id = 0;
			this.isSystem = 0;
			this.miniMemberNumber = 0;
			this.number = 0;
			this.shopAdminId = 0;
			this.shopId = 0;
			this.status = 0;
			// tagConditions starts empty, so walking from a tag to its conditions to their values
			// works on a new instance without null checks.
			this.tagConditions = new List<Response_GetMemberEntityByUserId_TagConditionsItem>();
			this.tagName = String.Empty;
			this.tagSource = 0;
			this.tagType = 0;
			this.updateId = 0;

		}
	}
}
