
/*
 * Short grade entry with an id, name, discount and flags; all of them start null.
 */
namespace FenveLix
{
    public class Response_MemberGradeVos
    {
		public int ?discount {get;set;}
		public int ?id {get;set;}
		public int ?isGiveScore {get;set;}
		public string name {get;set;}
		public int ?preferentialType {get;set;}

    }
}
