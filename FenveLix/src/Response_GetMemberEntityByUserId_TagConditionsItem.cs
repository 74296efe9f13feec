/*
 * One condition inside a tag's tagConditions list, holding a type, value bounds and a values list
 * of ValuesItem entries. The constructor sets every property to 0, an empty string or an empty
 * list.
 */
using System;
using System.Collections.Generic;

namespace FenveLix
{
    public class Response_GetMemberEntityByUserId_TagConditionsItem
    {
		/// <summary>
		/// creatorId and isSystem are strings here, whereas TagShopListItem types the same names as
		/// long? and int?.
		/// </summary>
		public string creatorId {get;set;}
		public int ?enableAutoAddStore {get;set;}
		public int ?id {get;set;}
		public string isSystem {get;set;}
		/// <summary>
		/// maxValue and minValue are kept as strings and start empty.
		/// </summary>
		public string maxValue {get;set;}
		public string minValue {get;set;}
		public long ?shopAdminId {get;set;}
		public long ?shopId {get;set;}
		public string sqlName {get;set;}
		public int ?tagId {get;set;}
		public string type {get;set;}
		public string typeName {get;set;}
		public long ?updateId {get;set;}
		public string value {get;set;}
		public List<Response_GetMemberEntityByUserId_ValuesItem> values {get;set;}

        public Response_GetMemberEntityByUserId_TagConditionsItem()
        {
			this.creatorId = String.Empty;
			this.enableAutoAddStore = 0;
			this.id = 0;
			this.isSystem = String.Empty;
			this.maxValue = String.Empty;
			this.minValue = String.Empty;
			this.shopAdminId = 0;
			this.shopId = 0;
			this.sqlName = String.Empty;
			this.tagId = 0;
			this.type = String.Empty;
			this.typeName = String.Empty;
			this.updateId = 0;
			this.value = String.Empty;
			this.values = new List<Response_GetMemberEntityByUserId_ValuesItem>();

		}
	}
}
