/*
 * Two check kinds: customer check 1, screenshots check 2.
 */
namespace BravoVo.Common
{
    public enum EvtatixKillEnum
    {
        CustomerCheck = 1,
        ScreenshotsCheck = 2
    }
}
