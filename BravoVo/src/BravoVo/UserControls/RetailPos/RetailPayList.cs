using System.Windows.Forms;

namespace BravoVo.UserControls.RetailPos
{
    /// <summary>
    /// 销售界面的付款明细区（RetailPageServer 持有，界面由 RetailPages 布局）。
    /// </summary>
    public class RetailPayList : UserControl
    {
    }
}
