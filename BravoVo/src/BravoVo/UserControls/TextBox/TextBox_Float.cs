using System.Windows.Forms;

namespace BravoVo.UserControls.TextBox
{
    /// <summary>
    /// 数字输入框：只接受数字、一个小数点和退格。
    /// </summary>
    public class TextBox_Float : System.Windows.Forms.TextBox
    {
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != '\b' && !(e.KeyChar == '.' && !this.Text.Contains(".")))
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }
    }
}
