
/*
 * Key, type and value string entry with no constructor, so each property starts null.
 */
namespace FenveLix
{
    public class Response_Educations
    {
		public string key {get;set;}
		public string type {get;set;}
		public string value {get;set;}

    }
}
