/*
 * Holds the parts of a query as strings: columns, source tables, filter and ordering.
 */
namespace CybeLix
{
    public class SheetParamRequest
    {
        public string Columns { get; set; }
        public string FromTables { get; set; }
        public string Filter { get; set; }
        public string OrderBy { get; set; }
    }
}
