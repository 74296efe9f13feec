namespace ZalvoRa.Core
{
    /// <summary>
    /// 简单的事件处理程序，无需参数及返回值
    /// </summary>
    public delegate void SimpleEventHandler();
}
