namespace CybeLix
{
    /// <summary>
    /// One chunk of file data. CurrentIndex, FileSize and OffSet are longs, so files larger than 2
    /// GB still fit.
    /// </summary>
    public class KMFile
    {
        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 文件路径
        /// </summary>
        public string FielPath { get; set; }

        /// <summary>
        /// byte
        /// </summary>
        public byte[] FileData { get; set; }

        /// <summary>
        /// 当前Index
        /// byte的长度
        /// </summary>
        public long CurrentIndex { get; set; }

        /// <summary>
        /// 文件大小
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// 偏移量
        /// </summary>
        public long OffSet { get; set; }
    }
}
