using System.Data;

namespace BravoVo.ItemManager
{
    /// <summary>
    /// 选中商品后的回调函数
    /// </summary>
    public delegate void AfterSelectItemManager(DataRow ItemRow);
}
