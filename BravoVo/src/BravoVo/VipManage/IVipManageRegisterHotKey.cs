/*
 * A hook letting a child control handle a key event, returning a bool.
 */
using System.Windows.Forms;

namespace BravoVo.VipManage
{
    public interface IVipManageRegisterHotKey
    {
        bool RegisterHotKey(object sender, KeyEventArgs e);
    }
}
