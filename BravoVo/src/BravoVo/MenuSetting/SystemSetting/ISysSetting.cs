/*
 * Contract for a setting component with a boolean Confirm operation.
 */
namespace BravoVo.MenuSetting.SystemSetting
{
    public interface ISysSetting
    {
        bool Confirm();
    }
}
