using System;

namespace PriroVex.Entity
{
    /// <summary>
    /// One sync task in a tree of tasks, with its last-run figures used to show status and pace
    /// resyncs.
    /// </summary>
    public class TransTypeInfo
    {
        /// <summary>
        /// 数据库中自动增长列ID
        /// </summary>
        public double Id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 级别目录 从1开始
        /// </summary>
        public Int32 Level { get; set; }

        /// <summary>
        /// 父级目录Id
        /// </summary>
        public double ParentId { get; set; }

        /// <summary>
        /// 系统名称
        /// </summary>
        public string SystemName { get; set; }

        /// <summary>
        /// 模块名称
        /// </summary>
        public string ModuleName { get; set; }

        /// <summary>
        /// 执行状态
        /// </summary>
        public Int32 Status { get; set; }
        /// <summary>
        ///  获取执行状态的中文描述
        /// </summary>
        public string StatusName
        {
            // Status is an integer translated through the OperFinishType enum, so its values must
            // match that enum's members.
            get
            {
                return Translator.Translate<OperFinishType>(this.Status);
            }
        }
        /// <summary>
        /// 上次是否成功
        /// </summary>
        public bool? LastStatus { get; set; }

        /// <summary>
        /// 上次上传或下载记录数
        /// </summary>
        public double? LastCount { get; set; }

        /// <summary>
        /// 上次上传或下载日期
        /// </summary>
        public DateTime? LastDate { get; set; }

        /// <summary>
        /// 0：重新同步时间
        /// </summary>
        public int SpaceTime { get; set; }

        /// <summary>
        /// 0：时间值类型
        /// </summary>
        public int SpaceType { get; set; }

        /// <summary>
        /// 最大流水号
        /// </summary>
        public int MaxFlowId { get; set; }

        /// <summary>
        /// 为了计算同步时长
        /// 上次同步所用时间(毫秒)
        /// </summary>
        public double? LastTime { get; set; }


        /// <summary>
        /// 分支机构代码
        /// </summary>
        public string BranchCode { get; set; }


        /// <summary>
        /// 功能名称
        /// </summary>
        public string FunName { get; set; }
    }
}
