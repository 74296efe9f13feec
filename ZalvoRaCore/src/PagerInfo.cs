/*
 * Tracks paging for BaseUtil.GetPagedList through the IPagerInfo methods. The record count is
 * clamped to zero or more, the page size starts at 1 and the zero-based active index starts at 0.
 * Reset clears count and index but keeps the page size.
 */
namespace ZalvoRa.Core
{
    /// <summary>
    /// 记录分页情况
    /// </summary>
    public class PagerInfo:IPagerInfo
    {
        /// <summary>
        /// 取得总页数
        /// </summary>
        private int PageCount
        {
            get
            {
                if (this._RecordCount == 0)
                    return 0;
                // Rounds up: 25 records at 10 per page give (24 / 10) + 1 = 3 pages; no records
                // give 0.
                return (this._RecordCount - 1) / this.PageSize + 1;
            }           
        }

        private int _RecordCount = 0;
        /// <summary>
        /// 总记录数，会自动修正为大于等于0的值
        /// </summary>
        public int GetRecordCount()
        {
            return this._RecordCount;
        }
        public void SetRecordCount(int value)
        {
            // Negative counts are stored as 0.
            if (value < 0)
                this._RecordCount = 0;
            else
                this._RecordCount = value;
        }

        private int _ActiveIndex = 0;
        private int _PageSize = 1;
        /// <summary>
        /// 每页大小
        /// </summary>
        public int GetPageSize()
        {
            return this.PageSize;
        }
        /// <summary>
        /// 当前页索引
        /// </summary>
        public int GetActiveIndex()
        {
            return this.ActiveIndex;
        }

        public void Reset()
        {
            SetRecordCount(0);
            ActiveIndex = 0;
        }

        /// <summary>
        /// 每页大小
        /// </summary>
        public int PageSize
        {
            get { return _PageSize; }
            set { _PageSize = value; }
        }

        /// <summary>
        /// 当前页索引
        /// </summary>
        public int ActiveIndex
        {
            get { return _ActiveIndex; }
            set { _ActiveIndex = value; }
        }

    }
}
