
/*
 * Same key, type and value shape as the other lookup entries; all three strings start null.
 */
namespace FenveLix
{
    public class Response_CardTypes
    {
		public string key {get;set;}
		public string type {get;set;}
		public string value {get;set;}

    }
}
