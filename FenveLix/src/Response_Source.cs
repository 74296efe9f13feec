
/*
 * Key, type and value string entry with no constructor; all three start null.
 */
namespace FenveLix
{
    public class Response_Source
    {
		public string key {get;set;}
		public string type {get;set;}
		public string value {get;set;}

    }
}
