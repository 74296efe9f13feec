/*
 * Request body carrying a single SQL statement string in Sql.
 */
namespace CybeLix
{
    public class GetFirstTranToJsonRequest
    {
        /// <summary>
        /// SQL语句
        /// </summary>
        public string Sql
        {
            get;
            set;
        }
    }
}
