using System;

namespace EllaDex.Util
{
    /// <summary>
    /// 升级进度：步骤标题、进度(0到1)、步骤类型
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(string title, float progress, UpgradeOperType operType)
        {
            Title = title;
            Progress = progress;
            OperType = operType;
        }

        public string Title { get; private set; }
        public float Progress { get; private set; }
        public UpgradeOperType OperType { get; private set; }
    }
}
