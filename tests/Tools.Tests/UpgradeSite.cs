using System.IO;
using StoreServer.Tests;

namespace Tools.Tests
{
    /// <summary>
    /// The store server site started by the IIS stand-in (see StoreServer.Tests' SiteFixture); its
    /// UpgradePack folder holds the POS upgrade packages.
    /// </summary>
    public class UpgradeSite : SiteFixture
    {
        public string PackDir { get { return Path.Combine(SiteDir, "UpgradePack"); } }
        public string UpgradeServiceUrl { get { return BaseUrl + "/WebPosUpgrade/WebPosUpgradeWCFService.svc"; } }

        /// <summary>Leaves only the given package (and nothing the server unpacked before) in UpgradePack.</summary>
        public void OfferPackage(string zipPath)
        {
            Directory.Delete(PackDir, true);
            Directory.CreateDirectory(PackDir);
            if (zipPath != null) File.Copy(zipPath, Path.Combine(PackDir, Path.GetFileName(zipPath)));
        }
    }
}
