using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace EllaDex.Util
{
    /// <summary>
    /// 升级用的文件夹复制：跳过全路径匹配ReplaceFileWhiteList的文件和目录
    /// </summary>
    public class FileUtil
    {
        /// <summary>
        /// overwrite为false时，目标中已有的文件保留不动；目标文件夹不存在则新建
        /// </summary>
        public static void CopyFolder(string srcFolder, string targetFolder, ILogRecorder logRecorder, bool overwrite = true)
        {
            if (!Directory.Exists(targetFolder))
            {
                Directory.CreateDirectory(targetFolder);
            }
            var childFiles = Directory.GetFiles(srcFolder)
                .Where(fileName => !GlobalAsset.ReplaceFileWhiteList.Any(reg => Regex.IsMatch(fileName, reg, RegexOptions.IgnoreCase)))
                .Select(childFile => new FileInfo(childFile));
            foreach (var childFile in childFiles)
            {
                //没有该文件则复制，或者覆盖为真
                var targetFile = Path.Combine(targetFolder, childFile.Name);
                if (overwrite || !File.Exists(targetFile))
                {
                    logRecorder.AddEventRec(childFile.Name + "是否存在：" + File.Exists(targetFile).ToString(), "CopyFolder");
                    childFile.CopyTo(targetFile, true);
                    logRecorder.AddEventRec("复制文件：" + childFile.Name, "CopyFolder");
                }
            }

            var childDirs = Directory.GetDirectories(srcFolder)
                .Where(dirName => !GlobalAsset.ReplaceFileWhiteList.Any(reg => Regex.IsMatch(dirName, reg, RegexOptions.IgnoreCase)));
            foreach (var childDir in childDirs)
            {
                CopyFolder(childDir, Path.Combine(targetFolder, Path.GetFileName(childDir)), logRecorder, overwrite);
            }
        }
    }
}
