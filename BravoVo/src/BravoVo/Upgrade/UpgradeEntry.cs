/*
 * Holds one upgrade run's server info, download and extract root folders, and a pack-path
 * dictionary that the constructor creates empty, so callers can add entries at once.
 */
using System.Collections.Generic;
using CybeLix;

namespace BravoVo.Upgrade
{
    public class UpgradeEntry
    {
        public UpgradeEntry()
        {
            this.DictPackPath = new Dictionary<string, string>();
        }
	    public ServerInfo ServerInfo { get; set; }
        public string DownloadRootDirPath { get; set; }
        public string ExtractRootDirPath { get; set; }
        public Dictionary<string, string> DictPackPath { get; set; }



    }
}
