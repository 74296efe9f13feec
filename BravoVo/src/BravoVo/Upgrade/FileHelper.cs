/*
 * Copies a folder tree into a target folder. Any file or subfolder whose full path matches a
 * pattern in ReplaceFileWhiteList is skipped, so the target's data folders, plugins, config and
 * text files are left as they are. CopyFolder creates the target if needed, copies the
 * non-matching files, then recurses into each non-matching subfolder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PriroVex.Service;
using System.Text.RegularExpressions;

namespace BravoVo.Upgrade
{
    public class FileHelper
    {
        /// <summary>
        /// The patterns are regular expressions tested unanchored, so "plugins" matches any path
        /// containing that word, and the dot in "Balance.ini" matches any character. The list is
        /// built once, on first access.
        /// </summary>
        public static List<string> ReplaceFileWhiteList
        {
            get
            {
                return _replaceFileWhiteListr ?? (_replaceFileWhiteListr = new List<string>()
                {
                    "BravoVo_Data",
                    "BravoVo_Data_Sales",
                    "tallenia_trans",
					"plugins",
					"Log.*\\.txt",
					".*\\.config",
					"Balance.ini",
					".*\\.txt"
                });
            }
        }
        private static List<string> _replaceFileWhiteListr = null;

        public static void CopyFolder(string srcFolder, string targetFolder, ILogRecorder logRecorder, bool overwrite = true)
        {
            if (!Directory.Exists(targetFolder))
            {
                Directory.CreateDirectory(targetFolder);
            }
            var childFileNames = Directory.GetFiles(srcFolder);
            // Directory.GetFiles returns full paths, so the source folder's own path is tested
            // too: a source lying under a folder named plugins copies nothing.
            foreach (var childFile in childFileNames.Where(fileName => !ReplaceFileWhiteList.Any(reg => Regex.IsMatch(fileName, reg, RegexOptions.IgnoreCase))).Select(childFile => new FileInfo(childFile)))
            {
                //没有该文件则复制，或者覆盖为真
                if (overwrite || !File.Exists(Path.Combine(targetFolder, childFile.Name)))
                {
                    logRecorder.AddEventRec(childFile.Name + "是否存在：" + File.Exists(Path.Combine(targetFolder, childFile.Name)).ToString(), "CopyFolder");

                    childFile.CopyTo(Path.Combine(targetFolder, childFile.Name), true);
                    logRecorder.AddEventRec("复制文件：" + childFile.Name, "CopyFolder");
                }
            }

            var chrildDirNames = Directory.GetDirectories(srcFolder).Where(dirName => !ReplaceFileWhiteList.Any(reg => Regex.IsMatch(dirName, reg, RegexOptions.IgnoreCase)));
            foreach (var chrildDirName in chrildDirNames)
            {
                // Each subfolder keeps the name after its last backslash and reuses the same
                // overwrite flag. Deeper levels log through FileLogRecorder.Instance rather than
                // the logRecorder argument.
                CopyFolder(chrildDirName, Path.Combine(targetFolder, chrildDirName.Substring(chrildDirName.LastIndexOf('\\') + 1)), FileLogRecorder.Instance, overwrite);
            }
        }
    }
}
