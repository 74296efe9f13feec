using System.Data;

namespace BravoVo
{
    /// <summary>
    /// 选择商品后
    /// </summary>
    public delegate void AfterSelectItem(DataRow ItemRow);

    /// <summary>
    /// 选择商品后显示
    /// </summary>
    public delegate void AfterSelectItemDisplay(DataRow ItemRow);
}
