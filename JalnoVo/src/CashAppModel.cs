using System;

namespace JalnoVo
{
    /// <summary>
    /// 参数模版
    /// </summary>
    [Serializable]
    public class CashAppModel
    {
        /// <summary>
        /// 系统ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 系统值
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// 插件的名称
        /// </summary>
        public string PlugName { get; set; }

        /// <summary>
        /// 自动更新目标的名称
        /// </summary>
        public string AutoUpdateName { get; set; }

        /// <summary>
        /// 文件名称1
        /// </summary>
        public string FileName1 { get; set; }

        /// <summary>
        /// 文件名称2
        /// </summary>
        public string FileName2 { get; set; }

        /// <summary>
        /// 删除目标项的名称
        /// </summary>
        public string DeleteItem { get; set; }

        /// <summary>
        /// 进程匹配模式
        /// </summary>
        public int Match { get; set; }

        /// <summary>
        /// 升级程序的名称
        /// </summary>
        public string ConfigureName { get; set; }

        /// <summary>
        /// 版权
        /// </summary>
        public string CopyRight { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 拦截原因显示内容
        /// </summary>
        public string Reasons { get; set; }

        /// <summary>
        /// 拦截理由名称
        /// </summary>
        public string WindowClassName { get; set; }

        /// <summary>
        /// 拦截理由的匹配项（真正的标题）
        /// </summary>
        public string WindowTitle { get; set; }

        /// <summary>
        /// 搜索深度
        /// </summary>
        public int Search { get; set; }

        /// <summary>
        /// 拦截策略
        /// (1 采用替换路径方式启动 , 0 直接启动 , -1 阻止加载)
        /// </summary>
        public string Strategy { get; set; }

        /// <summary>
        /// 附加数据
        /// </summary>
        public string Other { get; set; }

        /// <summary>
        /// 删除注册表的触发时间
        /// </summary>
        public int TriggerTime { get; set; }

        /// <summary>
        /// 清理方式 19:00-21:00，15:00-17:00，12:00-13:30，
        /// </summary>
        public string PeakPeriod { get; set; }

        /// <summary>
        /// 概率执行的参数
        /// </summary>
        public int Probability { get; set; }

        /// <summary>
        /// 是否执行小强下载
        /// </summary>
        public int XQExecuteFlag { get; set; }

        /// <summary>
        /// 来源实例名称
        /// </summary>
        public int FromInstanceName { get; set; }

        /// <summary>
        /// 删除注册表的名称
        /// </summary>
        public string DelRegTitle { get; set; }

        /// <summary>
        /// 日志生成时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// Two instances are equal only when they have the same run-time type and match on the
        /// fields compared in Equals(CashAppModel).
        /// </summary>
        public override bool Equals(Object obj)
        {
            //Check for null and compare run-time types.
           

            if ((obj == null) )
            {
                // A null argument is never equal to an instance.
                return false;
            }
            // The same reference is always equal, so the field comparison is skipped.
            if (Object.ReferenceEquals(this, obj))
            {
                return true;
            }
           
            // A subclass instance never equals a base instance, even with identical field values.
            if (this.GetType() != obj.GetType())
            {
                return false;
            }
            // The type check above guarantees that the cast succeeds here.
            return Equals(obj as CashAppModel);
        }

        /// <summary>
        /// Only Id, Value, Strategy, TriggerTime, PeakPeriod, Probability and DelRegTitle are
        /// compared; the other properties, including CreateTime, do not affect equality.
        /// </summary>
        public bool Equals(CashAppModel other)
        {
           
            // A null argument is never equal to an instance.
            if ((other == null))
            {
                return false;
            }

            // The same reference is equal without comparing fields.
            if (Object.ReferenceEquals(this, other))
            {
                return true;
            }
            // The string fields are compared with ordinal, case-sensitive Equals, so "a" and "A"
            // differ.
            if ((this.Id.Equals(other.Id))&&(this.Value.Equals(other.Value))&&(this.Strategy.Equals(other.Strategy))&&
              ( this.TriggerTime.Equals(other.TriggerTime))&&( this.PeakPeriod.Equals(other.PeakPeriod))&&
              ( this.Probability.Equals(other.Probability))&&
              ( this.DelRegTitle.Equals(other.DelRegTitle)))
            {
                // All of the listed fields match.
                return true;
            }
            // At least one compared field differs.
            return false;  
          

          
        }
    }
}
