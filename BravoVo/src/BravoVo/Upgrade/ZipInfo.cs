using System;

namespace BravoVo.Upgrade
{
    /// <summary>
    /// 压缩文档信息
    /// </summary>
    public class ZipInfo
    {
        /// <summary>
        /// 文件开始时间点
        /// </summary>
        public DateTime BeginDate { get; set; }
        /// <summary>
        /// 文件结束时间点
        /// </summary>
        public DateTime EndTate { get; set; }
        /// <summary>
        /// 文件类型
        /// </summary>
        public string[] FileTypeArray { get;  set; }
        /// <summary>
        /// 文件名称集合
        /// </summary>
        public string[] DirNames { get; set; }
        /// <summary>
        /// 是否存在
        /// </summary>
        public bool HasData { get; set; }

    }
}
