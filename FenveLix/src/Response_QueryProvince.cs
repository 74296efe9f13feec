/*
 * Describes one province entry, shaped like the city entry but with a nullable enableAutoAddStore
 * and long ids.
 */
namespace FenveLix
{
    public class Response_QueryProvince
    {
        public int? enableAutoAddStore { get; set; }
        public int? id { get; set; }
        public string level { get; set; }
        public string name { get; set; }
		public int? parentId { get; set; }
		/// <summary>
		/// shopAdminId and shopId are long? here but strings in the city class, so values need
		/// conversion when moved between the two.
		/// </summary>
		public long? shopAdminId { get; set; }
		public long? shopId { get; set; }

        public Response_QueryProvince()
        {
            enableAutoAddStore = 0;
            id = 0;
            level = string.Empty;
            name = string.Empty;
            parentId = 0;
            shopAdminId = 0;
			shopId = 0;
        }
    }
}
