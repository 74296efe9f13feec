/*
 * Mutable holder through which a DataTable can be handed out and replaced.
 */
using System.Data;

namespace ZalvoRa.Core
{
    /// <summary>
    /// 数据表引用
    /// </summary>
    public class DataTableRef
    {
        public DataTableRef() {
        }

        public DataTable Table { get; set; }
    }
}
