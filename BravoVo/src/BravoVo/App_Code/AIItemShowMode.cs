/*
 * Two display layouts for AI-recognized items: vertical 0, horizontal 1.
 */
namespace BravoVo.App_Code
{
    /// <summary>
    /// AI识别商品显示方式
    /// </summary>
    public enum AIItemShowMode
    {
        Vertical = 0,
        horizontal = 1
    }
}
