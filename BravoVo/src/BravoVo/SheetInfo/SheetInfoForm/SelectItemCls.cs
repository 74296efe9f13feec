using BravoVo.MainMenu;
using MiraRen;

namespace BravoVo.SheetInfo.SheetInfoForm
{
    /// <summary>
    /// 选择商品类别：本地商品类别表按编码查找（同 FrmSearchCode），_ItemClsIdAndName 为 "[编码]名称"。
    /// </summary>
    public class SelectItemCls : FrmSearchCode
    {
        public SelectItemCls()
            : base(TableType.Cls, "", false, false)
        {
            this.Text = "选择商品类别";
        }

        public string _ItemClsIdAndName
        {
            get { return this.SelectValue; }
        }
    }
}
