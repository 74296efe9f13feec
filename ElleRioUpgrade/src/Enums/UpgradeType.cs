using System;

namespace ElleRio.Upgrade.Enums
{
    /// <summary>
    /// Negative values are failures, 0 and 1 mean no update, and 99 means an update exists.
    /// The second group names the same values as the upgrade program (EllaDex) and the store server use them.
    /// </summary>
    public enum UpgradeType
    {
        NotUpgrade = 0,
        CheckVersionFail = 1,
        NotFoundFolder = -1,
        NotFoundFiles = -2,
        Exception = -3,
        HasUpgrade = 99,

        Uptodate = NotUpgrade,
        不用升级 = NotUpgrade,
        ServerHave = NotUpgrade,
        NOP = NotUpgrade,
        GetVersionFailure = CheckVersionFail,
        UpgradeFolderMissing = NotFoundFolder,
        PackageMissingInUpgradeFolder = NotFoundFiles,
        VersionInfoError = Exception,
        Error = Exception,
        SystemUpgrade = HasUpgrade,
        /// <summary>the POS has upgrade files (99), as the POS names it</summary>
        POS = HasUpgrade
    }
}
