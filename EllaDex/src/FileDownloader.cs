/*
 * Downloads each listed remote file chunk by chunk through CybeLix.UpgradeClient. It writes the
 * chunks at increasing offsets into a same-named file in the target folder and raises
 * ProgressChanged after each chunk. Any failure is logged through the recorder and rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;

using EllaDex;
using CybeLix;
using EllaDex.Util;
using EllaDex.Global;

namespace EllaDex
{
    public class FileDownloader
    {
        /// <summary>
        /// Uses the shared no-op recorder, so failures are rethrown without being logged.
        /// </summary>
        public FileDownloader(List<string> files)

            : this(files, NullLogRecorder.Instance)
        {
        }

        public FileDownloader(List<string> files, ILogRecorder logRecorder)
        {
            Files = files;
            LogRecorder = logRecorder;
        }

        public List<string> Files { get; set; }
        public ILogRecorder LogRecorder { get; set; }

        public event EventHandler<ProgressEventArgs> ProgressChanged;

        protected void OnProgressChanged(float progress)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, new ProgressEventArgs("下载升级包", progress, UpgradeOperType.DownloadPack));
            }
        }

        /// <summary>
        /// Returns each local path as a key with an empty value; an empty Files list gives an empty
        /// map.
        /// </summary>
        public Dictionary<string, string> Download(string downloadDir)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            try
            {
                foreach (string f in Files)
                {
                    KMFile file = new KMFile();
                    file.FielPath = f;
                    file.FileName = Path.GetFileName(f);
                    file.OffSet = 102400;

                    string downloadedFilePath = Path.Combine(downloadDir, file.FileName);
                    if (!result.ContainsKey(downloadedFilePath))
                    {
                        result.Add(downloadedFilePath, "");
                    }

                    long currentPos = 0;

                    // Runs at least once per file. Each pass sets CurrentIndex to the bytes
                    // written so far, and the reply replaces file, so FileSize comes from the
                    // server.
                    do
                    {
                        file.CurrentIndex = currentPos;
                        file.FileData = null;
                        file.OffSet = 102400;

                        CybeLix.UpgradeClient client = new CybeLix.UpgradeClient();
                        file = client.DownloadFile(file);

                        //从webservice中读取的文件，写入本地文件系统
                        using (FileStream stream = new FileStream(downloadedFilePath, currentPos == 0 ? FileMode.Create : FileMode.OpenOrCreate, FileAccess.ReadWrite))
                        {
                            // A freshly opened stream sits at 0, so seeking from Current reaches
                            // currentPos; the first chunk opens with Create, truncating an older
                            // copy.
                            stream.Seek(currentPos, SeekOrigin.Current);
                            stream.Write(file.FileData, 0, file.FileData.Length);
                            stream.Flush();
                        }

                        currentPos = currentPos + file.FileData.Length;

                        // With 102400-byte replies for a 250000-byte file, progress reads 0.4096,
                        // then 0.8192, then 1.0.
                        float progress = (float)currentPos / (float)file.FileSize;

                        OnProgressChanged(progress);

                    } while (currentPos < file.FileSize);
                }

               
            }
            catch (Exception exp)
            {
                LogRecorder.AddExceptionRec("KMFileExt", "Download", "", "下载文件出现异常", exp);
                throw;
            }

            return result;
        }


    }
}
