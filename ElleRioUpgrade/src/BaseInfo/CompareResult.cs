/*
 * Pairs an update-needed flag with the version string picked by VersionInfo.Compare.
 */
using System;

namespace ElleRio.Upgrade.BaseInfo
{
    public class CompareResult
    {
        public bool Result { get; set; }
        public string Version { get; set; }
    }

}
