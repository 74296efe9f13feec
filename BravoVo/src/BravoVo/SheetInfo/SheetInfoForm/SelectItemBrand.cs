using BravoVo.MainMenu;
using MiraRen;

namespace BravoVo.SheetInfo.SheetInfoForm
{
    /// <summary>
    /// 选择商品品牌：本地商品品牌表按编码查找（同 FrmSearchCode），_IteBrandIdAndName 为 "[编码]名称"。
    /// </summary>
    public class SelectItemBrand : FrmSearchCode
    {
        public SelectItemBrand()
            : base(TableType.Brand, "", false, false)
        {
            this.Text = "选择商品品牌";
        }

        public string _IteBrandIdAndName
        {
            get { return this.SelectValue; }
        }
    }
}
