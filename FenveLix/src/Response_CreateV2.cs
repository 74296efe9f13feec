/*
 * Holds one card record as a flat set of properties. The constructor gives every numeric property
 * 0 and every string property an empty string, except userId, so a new instance has no nulls
 * outside that one field.
 */
using System;

namespace FenveLix
{
    public class Response_CreateV2
    {
		public int ?cardCategoryId {get;set;}
		public string cardCategoryName {get;set;}
		public int ?cardChangeDefaultMoney {get;set;}
		public int ?cardChangeTag {get;set;}
		public int ?cardTypeId {get;set;}
		public string cardTypeName {get;set;}
		public int ?defaultMoney {get;set;}
		public int ?depositMoney {get;set;}
		public string entityCardCode {get;set;}
		public string entityCardNo {get;set;}
		public string entityCardSecCode {get;set;}
		public int ?id {get;set;}
		public int ?isPwd {get;set;}
		public string name {get;set;}
		public string password {get;set;}
		public int ?status {get;set;}
		public string storeName {get;set;}
		public string tel {get;set;}
		public string userId {get;set;}

        /// <summary>
        /// The nullable ints are set to 0 here, so HasValue is true on a fresh instance, and a null
        /// only appears if a caller later assigns one. userId is skipped and stays null.
        /// </summary>
        public Response_CreateV2()
        {
			this.cardCategoryId = 0;
			this.cardCategoryName = String.Empty;
			this.cardChangeDefaultMoney = 0;
			this.cardChangeTag = 0;
			this.cardTypeId = 0;
			this.cardTypeName = String.Empty;
			this.defaultMoney = 0;
			this.depositMoney = 0;
			this.entityCardCode = String.Empty;
			this.entityCardNo = String.Empty;
			this.entityCardSecCode = String.Empty;
			this.id = 0;
			this.isPwd = 0;
			this.name = String.Empty;
			this.password = String.Empty;
			this.status = 0;
			this.storeName = String.Empty;
			this.tel = String.Empty;

		}
	}
}
