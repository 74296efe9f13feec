using BravoVo.MainMenu;
using MiraRen;

namespace BravoVo.SheetInfo.SheetInfoForm
{
    /// <summary>
    /// 选择计量单位：本地计量单位表按编码查找（同 FrmSearchCode），_UnitIdAndName 为 "[编码]名称"。
    /// </summary>
    public class SelectUnit : FrmSearchCode
    {
        public SelectUnit()
            : base(TableType.Unit, "", false, false)
        {
            this.Text = "选择计量单位";
        }

        public string _UnitIdAndName
        {
            get { return this.SelectValue; }
        }
    }
}
