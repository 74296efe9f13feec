/*
 * Wraps MessageHelper for simple info dialogs and yes/no confirmations; Confirm returns true only
 * when the dialog result is Yes.
 */
using BravoVo;

namespace PriroVex.Util
{
    public class Notify
    {
        public static void Alert(string message, string title = "提 示")
        {
            MessageHelper.ShowInfo(message, null);
        }

        public static bool Confirm(string message, string title = "确 认")
        {
            return MessageHelper.ShowOKReturn(message) == System.Windows.Forms.DialogResult.Yes;
        }
    }
}
