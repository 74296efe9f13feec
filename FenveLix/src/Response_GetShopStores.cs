/*
 * One store entry with an id and a name, set to 0 and empty by default.
 */
using System;

namespace FenveLix
{
    public class Response_GetShopStores
    {
		public int ?id {get;set;}
		public string name {get;set;}

        public Response_GetShopStores()
        {
			this.id = 0;
			this.name = String.Empty;

		}
	}
}
