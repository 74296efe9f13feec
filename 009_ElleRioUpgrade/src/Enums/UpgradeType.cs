using System;

namespace ElleRio.Upgrade.Enums
{
    /// <summary>
    /// Negative values are failures, 0 and 1 mean no update, and 99 means an update exists.
    /// </summary>
    public enum UpgradeType
    {
        NotUpgrade = 0,
        CheckVersionFail = 1,
        NotFoundFolder = -1,
        NotFoundFiles = -2,
        Exception = -3,
        HasUpgrade = 99
    }
}
