/*
 * Mutable holder letting a method pass a DataTable back to its caller.
 */
using System.Data;

namespace Quanerel.Core
{
    /// <summary>
    /// 数据表的引用类型，用于抛出数据表
    /// </summary>
    public class DataTableRef
    {
        public DataTable Table { get; set; }
    }
}
