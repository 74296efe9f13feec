/*
 * Contract for setting components with a parameterless ReSet operation.
 */
namespace BravoVo.MenuSetting.SystemSetting
{
    public interface ISysSettingReset
    {
        void ReSet();
    }
}
