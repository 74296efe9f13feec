/*
 * One key and value pair from a member's extFields list; both start as empty strings.
 */
using System;

namespace FenveLix
{
    public class Response_GetMemberEntityByUserId_ExtFieldsItem
    {
		public string key {get;set;}
		public string value {get;set;}

        public Response_GetMemberEntityByUserId_ExtFieldsItem()
        {
			this.key = String.Empty;
			this.value = String.Empty;

		}
	}
}
