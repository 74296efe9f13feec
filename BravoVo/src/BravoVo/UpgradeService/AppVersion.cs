/*
 * Hard-coded client version that UpLoadPosVersion compares and stores as PosVersion.
 */
namespace BravoVo.UpgradeService
{
    public class AppVersion
    {
        public string CurrentVersion
        {
            get
            {
                return "V20.29.15.20220930";
            }
        }
    }
}
