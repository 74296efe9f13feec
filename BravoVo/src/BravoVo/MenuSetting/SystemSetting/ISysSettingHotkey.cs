/*
 * Contract that takes a window message and key data and returns a bool.
 */
using System.Windows.Forms;

namespace BravoVo.MenuSetting.SystemSetting
{
    public interface ISysSettingHotkey
    {
        bool RegisterHotKey(ref Message msg, Keys keyData);
    }
}
