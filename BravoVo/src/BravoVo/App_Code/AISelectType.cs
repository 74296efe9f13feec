/*
 * Four selection ways for AI-recognized items, numbered 1 through 4.
 */
namespace BravoVo.App_Code
{
    /// <summary>
    /// AI识别商品选择方式
    /// </summary>
    public enum AISelectType
    {
        AuthSelect = 1,
        ClickSelect = 2,
        ClickQuickSelect = 3,
        SearchSelect = 4
    }
}
