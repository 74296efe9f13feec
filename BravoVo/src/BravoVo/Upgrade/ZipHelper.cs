/*
 * Extracts a zip package into a target folder, reading entries one by one from a SharpZipLib
 * ZipInputStream. Entries whose folder resolves outside the target are skipped. Files whose name
 * matches a pattern in ReplaceFileWhiteList are not written, so the existing copies at the target
 * stay. Each written file gets Normal attributes. Exceptions from opening or reading the archive
 * reach the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;

namespace BravoVo.Upgrade
{
    public class ZipHelper
    {
        /// <summary>
        /// These are the same patterns as in FileHelper, but here they are tested against the
        /// entry's file name only. For example, "BravoVo_Data" blocks only a file with that text in
        /// its own name, not the files inside such a folder.
        /// </summary>
        public List<string> ReplaceFileWhiteList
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
        private List<string> _replaceFileWhiteListr = null;

        public  void ExtractPackFile(string srcFilePath, string targetDirPath, string pwd)
        {
            try
            {
                using (var fileStreamIn = System.IO.File.OpenRead(srcFilePath))
                {
                    using (var zipInStream = new ZipInputStream(fileStreamIn))
                    {
                        // A null or empty pwd leaves the stream's own password value in place.
                        zipInStream.Password = string.IsNullOrEmpty(pwd) ? zipInStream.Password : pwd;

                        ZipEntry theEntry;
                        while ((theEntry = zipInStream.GetNextEntry()) != null)
                        {
                            var fileName = Path.GetFileName(theEntry.Name);
                            var extractLocation = Path.GetDirectoryName(theEntry.Name);
                            // An entry with no folder part gives an empty directory name, which
                            // maps to the target folder itself.
                            var dirName = Path.Combine(targetDirPath, extractLocation ?? "");
                            // Example: with target C:\app, the entry ..\x\a.dll gives C:\app\..\x,
                            // which resolves to C:\x, so that entry is skipped.
                            if (!IsInsideFolder(targetDirPath, dirName))
                            {
                                continue;
                            }
                            try
                            {
                                // Directory entries always pass. File entries pass only when they
                                // have a non-empty name that no pattern matches.
                                if (theEntry.IsDirectory
                                    || (!string.IsNullOrEmpty(fileName) && ReplaceFileWhiteList.All(t => !Regex.IsMatch(fileName, t, RegexOptions.IgnoreCase))))
                                {
                                    if (!Directory.Exists(dirName))
                                    {
                                        var dirInfo = Directory.CreateDirectory(dirName);
                                        foreach (FileSystemInfo fileSystemInfo in dirInfo.GetFileSystemInfos())
                                        {
                                            if ((fileSystemInfo.Attributes & FileAttributes.ReadOnly) != 0)
                                            {
                                                fileSystemInfo.Attributes = FileAttributes.Normal;
                                            }
                                        }
                                    }
                                    if (!theEntry.IsDirectory)
                                    {
                                        string targetFile = Path.Combine(dirName, fileName);
                                        // File.Create truncates an existing file, so a passing
                                        // entry fully replaces the old copy.
                                        using (var streamWriter = File.Create(targetFile))
                                        {
                                            // The current entry is copied in 51200-byte chunks;
                                            // Read returns 0 at the end of this entry, not at the
                                            // end of the archive.
                                            var data = new byte[51200];
                                            var size = zipInStream.Read(data, 0, data.Length);
                                            while (size > 0)
                                            {
                                                streamWriter.Write(data, 0, size);
                                                size = zipInStream.Read(data, 0, data.Length);
                                            }
                                        }
                                        // This clears read-only and any other attributes on the
                                        // written file.
                                        File.SetAttributes(targetFile, FileAttributes.Normal);
                                    }
                                }
                            }
                            catch (Exception exception)
                            {
                                throw exception;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private static bool IsInsideFolder(string baseDir, string path)
        {
            var separators = new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            // Both paths are made absolute and given exactly one trailing separator, so C:\app2 is
            // not taken as inside C:\app, and targets written with or without a trailing slash
            // compare the same. Empty input stands for the current folder, and the comparison
            // ignores case.
            var basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir).TrimEnd(separators) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path).TrimEnd(separators) + Path.DirectorySeparatorChar;
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }
}
}
