/*
 * Request wrapper with one Sql property holding an SQL statement.
 */
namespace CybeLix
{
    public class GetFirstTranToXmlRequest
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
