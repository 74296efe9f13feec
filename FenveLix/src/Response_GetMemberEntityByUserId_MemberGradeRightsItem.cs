/*
 * One right entry in a grade's memberGradeRights list. The constructor sets each property to 0 or
 * an empty string, so none is null on a new instance.
 */
using System;

namespace FenveLix
{
    public class Response_GetMemberEntityByUserId_MemberGradeRightsItem
    {
		public int ?gradeId {get;set;}
		public string img {get;set;}
		public int ?orders {get;set;}
		public string rightCode {get;set;}
		public string rightName {get;set;}
		public string tips {get;set;}
		public string url {get;set;}

        public Response_GetMemberEntityByUserId_MemberGradeRightsItem()
        {
			this.gradeId = 0;
			this.img = String.Empty;
			this.orders = 0;
			this.rightCode = String.Empty;
			this.rightName = String.Empty;
			this.tips = String.Empty;
			this.url = String.Empty;

		}
	}
}
