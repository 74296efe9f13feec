/*
 * Groups several lookup lists with one integral rule object: category, type, education, marriage,
 * right, source, grade and tag entries. There is no constructor, so every list, integralRuleVo and
 * both nullable numbers stay null until assigned, and readers must check for null before
 * iterating.
 */
using System.Collections.Generic;

namespace FenveLix
{
    public class Response_GetCardProperties
    {
		public List<Response_CardCategorys> cardCategorys {get;set;}
		public List<Response_CardTypes> cardTypes {get;set;}
		public List<Response_Educations> educations {get;set;}
		public Response_IntegralRuleVo integralRuleVo {get;set;}
		public int ?isOpenMemberCard {get;set;}
		public List<Response_Marrys> marrys {get;set;}
		public string memberBirthDate {get;set;}
		public int ?memberBirthType {get;set;}
		public List<Response_MemberGradeVos> memberGradeVos {get;set;}
		public List<Response_Rights> rights {get;set;}
		public List<Response_Source> source {get;set;}
		public List<Response_TagShopVos> tagShopVos {get;set;}

    }
}
