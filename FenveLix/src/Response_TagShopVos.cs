
/*
 * Tag entry where shopAdminId is int? and shopId is a string; all of them start null.
 */
namespace FenveLix
{
    public class Response_TagShopVos
    {
		public int ?enableAutoAddStore {get;set;}
		public int ?id {get;set;}
		public int ?shopAdminId {get;set;}
		public string shopId {get;set;}
		public string tagName {get;set;}

    }
}
