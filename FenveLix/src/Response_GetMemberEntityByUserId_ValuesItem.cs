/*
 * One entry in a tag condition's values list: a string val plus id and shop numbers, each set to 0
 * or empty by the constructor.
 */
using System;

namespace FenveLix
{
    public class Response_GetMemberEntityByUserId_ValuesItem
    {
		public int ?enableAutoAddStore {get;set;}
		public int ?id {get;set;}
		public long ?shopAdminId {get;set;}
		public long ?shopId {get;set;}
		public string val {get;set;}

        public Response_GetMemberEntityByUserId_ValuesItem()
        {
			this.enableAutoAddStore = 0;
			this.id = 0;
			this.shopAdminId = 0;
			this.shopId = 0;
			this.val = String.Empty;

		}
	}
}
