/*
 * Tracks paging state: page size, record count and current page index, plus a private page count
 * derived from them.
 */
namespace Quanerel.Core {
    public class PagerInfo : IPagerInfo {
        private int _PageSize = 1;

        private int _RecordCount;

        private int _ActiveIndex;

        private int PageCount {
            get {
                if (_RecordCount == 0) {
                    return 0;
                }
                // Uses ceiling division: 25 records at size 10 gives (24/10)+1 = 3, and zero
                // records give 0 pages. PageSize must be positive here.
                return ((_RecordCount - 1) / PageSize) + 1;
            }
        }


        public int GetRecordCount() {
            return _RecordCount;
        }

        public void SetRecordCount(int value) {
            // Negative counts are stored as 0.
            if (value < 0) {
                _RecordCount = 0;
            } else {
                _RecordCount = value;
            }
        }


        public int GetPageSize() {
            return PageSize;
        }


        public int GetActiveIndex() {
            return ActiveIndex;
        }


        /// <summary>
        /// Clears the count and index but keeps PageSize.
        /// </summary>
        public void Reset() {
            SetRecordCount(0);
            ActiveIndex = 0;
        }



        public int PageSize {
            get { return _PageSize; }
            set { _PageSize = value; }
        }

        public int ActiveIndex {
            get { return _ActiveIndex; }
            set { _ActiveIndex = value; }
        }
    }
}
