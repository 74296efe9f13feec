
namespace CybeLix
{
    /// <summary>
    /// 更新取货状态
    /// </summary>
    public class UpdateStateByReturnIdRequest
    {
        /// <summary>
        /// 返回的单号
        /// <para>, 分割</para>
        /// </summary>
        public string returnAmtIdNum { get; set; }
    }
}
