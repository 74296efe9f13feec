using MiraRen;

namespace DorraVik
{
    /// <summary>
    /// 获取礼品图片
    /// </summary>
    public class LogoPicBLL
    {
        /// <summary>
        /// 查询礼品logo图片
        /// </summary>
        /// <returns></returns>
        public byte[] GetLogoPic()
        {
            // Returns the raw image bytes from the DAO.
            return new LogoPicDao().GetLogoPic();
        }
    }
}
