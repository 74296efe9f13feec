using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls
{
    /// <summary>
    /// 与 enterCon 相同的图片按钮（菜单、设置页使用）。
    /// </summary>
    public class UButton : enterCon
    {
    }
}
