/*
 * Labels upgrade operations with fixed values 1 through 7; ZipService tags its extraction progress
 * ExtractPack.
 */
namespace EllaDex.Util
{
    /// <summary>
    /// 更新操作类型
    /// </summary>
    public enum UpgradeOperType
    {
        DownloadPack = 1,
        ExtractPack = 2,
        CheckPackVersion = 3,
        BackupPosFiles = 4,
        ReplacePosFiles = 5,
        DeleteExtractDir = 6,
        LaunchPosApp = 7
    }
}
