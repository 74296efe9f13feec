/*
 * Describes one city entry with its id, name, level and parent id.
 */
namespace FenveLix
{
    public class Response_QueryCity
    {
        /// <summary>
        /// enableAutoAddStore is a plain int while the ids are nullable; shopAdminId and shopId are
        /// strings the constructor leaves null.
        /// </summary>
        public int enableAutoAddStore { get; set; }
        public int? id { get; set; }
        public string level { get; set; }
        public string name { get; set; }
		public int? parentId { get; set; }
		public string shopAdminId { get; set; }
		public string shopId { get; set; }

        public Response_QueryCity()
        {
            enableAutoAddStore = 0;
            id = 0;
            level = string.Empty;
            name = string.Empty;
            parentId = 0;
        }
    }
}
