/*
 * Contract for setting components with a parameterless Clear operation.
 */
namespace BravoVo.MenuSetting.SystemSetting
{
    public interface ISysSettingClear
    {
        void Clear();
    }
}
