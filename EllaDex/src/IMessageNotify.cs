namespace EllaDex
{
    /// <summary>
    /// 消息通知抽象
    /// </summary>
    public interface IMessageNotify
    {
        /// <summary>
        /// 通知消息给UI
        /// </summary>
        /// <param name="message"></param>
        void NotifyUi(string message);
    }
}
