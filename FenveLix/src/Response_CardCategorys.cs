
/*
 * Plain holder of three string properties, key, type and value, all null until assigned.
 */
namespace FenveLix
{
    public class Response_CardCategorys
    {
		public string key {get;set;}
		public string type {get;set;}
		public string value {get;set;}

    }
}
