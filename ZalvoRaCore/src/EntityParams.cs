/*
 * Parameter holder for entity queries: selected fields, a display field name and value, user and
 * SQL filters, an operation mode, paging, ordering and a statistics field. Both constructors set
 * OprMode to DoubleLike. The second also stores the pager and the optional field name and value,
 * which default to null.
 */
namespace ZalvoRa.Core
{
    public class EntityParams
    {
        public EntityParams() {
            this.OprMode = ZalvoRa.Core.OprMode.DoubleLike;
        }

        /// <summary>
        /// Neither constructor sets SelectedFields, UserFilter, SqlFilter, OrderBy or
        /// StatisticsField, so they start as null.
        /// </summary>
        public EntityParams(IPagerInfo pagerInfo, string fieldName = null, string fieldValue = null) {
            this.OprMode = ZalvoRa.Core.OprMode.DoubleLike;
            this.PagerInfo = pagerInfo;
            this.FieldName = fieldName;
            this.FieldValue = fieldValue;
        }

        /// <summary>
        /// 要获取的字段
        /// </summary>
        public string SelectedFields { get; set; }
        /// <summary>
        /// 要获取的显示值字段
        /// </summary>
        public string FieldName { get; set; }
        public string FieldValue { get; set; }
        /// <summary>
        /// 用户过滤条件
        /// </summary>
        public string UserFilter { get; set; }
        /// <summary>
        /// 操作模式枚举
        /// </summary>
        public OprMode OprMode { get; set; }
        /// <summary>
        /// 传入的分页信息，如果传入null的话必须注意不能使用SQL Server 2000及以下版本
        /// </summary>
        public IPagerInfo PagerInfo { get; set; }

        /// <summary>
        /// 供程序构造筛选SQL使用，如果定义这个属性，则以此最优先
        /// </summary>
        public string SqlFilter { get; set; }

        /// <summary>
        /// 排序方式
        /// </summary>
        public string OrderBy { get; set; }

        /// <summary>
        /// 统计字段名
        /// </summary>
        public string StatisticsField { get; set; }
    }
}
