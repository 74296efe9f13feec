/*
 * Static helpers for file paths, directory listings, reading text into a string or a list of
 * lines, and unpacking Base64 gzip text. The path helpers work on strings only and never touch the
 * disk. The file readers open, read and close their own streams. ReadTextFileAsStringList instead
 * reads from a stream the caller supplies.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.IO.Compression;

namespace Quanerel.Core {
    public class FileUtil {
        /// <summary>
        /// Returns the extension with its dot, taken from the last dot onward, so 'a.tar.gz' gives
        /// '.gz'. A name without any dot gives an empty string.
        /// </summary>
        public static string ExtractFileExt(string filename) {
            int i = filename.LastIndexOf(".");
            if (i == -1) {
                return "";
            }

            return filename.Substring(i);
        }

        public static string ExtractFileName(string filename) {
            // Scans backwards for either slash kind, so 'c:\docs\a.txt' gives 'a.txt'. A path
            // ending in a separator gives an empty string.
            int i = filename.Length - 1;
            for (; i >= 0; i--) {
                if (filename[i].Equals('\\'))
                    break;
                if (filename[i].Equals('/'))
                    break;
            }
            //若未找到则返回当前整个文件名。
            if (i == -1) {
                return filename; 
            }
            return filename.Substring(i + 1);
        }

        public static string ExtractFileID(string filename) {
            // Strips the directory part first, then passes the bare name to StrUtil.GetFirstWord
            // with '.' as the separator.
            return StrUtil.GetFirstWord(ExtractFileName(filename), '.');
        }

        public static string GetFiles(string dirPath) {
            DirectoryInfo dir = new DirectoryInfo(dirPath);
            string r = null;

            // Lists subdirectories first, each prefixed with '@', then files, all joined with ';'
            // through StrUtil.Link. An empty directory leaves the result null.
            foreach (DirectoryInfo directory in dir.GetDirectories()) {
                r = StrUtil.Link(r, ";", "@" + directory.Name);
            }

            foreach (FileInfo file in dir.GetFiles()) {
                r = StrUtil.Link(r, ";", file.Name);
            }
            return r;
        }

        /// <summary>
        /// 读取一个文本文件的内容到List<string></string>中。
        /// </summary>
        public static List<string> ReadTextFileAsStringList(Stream stream) {
            if (stream == null)
                throw new ArgumentNullException("stream");

            List<string> r = new List<string>();
            StreamReader sr = new StreamReader(stream);
            string line = "";
            line = sr.ReadLine();

            // Reads until ReadLine returns null, so an empty stream yields an empty list.
            while (line != null) {
                r.Add(line);
                line = sr.ReadLine();
            }
            return r;
        }


        public static string FileToStr(string filename, Encoding encoding) {
            // A missing file throws here, while FileToStrList returns an empty list for the same
            // case.
            if (!File.Exists(filename)) {
                throw (new Exception("没有找到文件 " + filename));
            }
            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs, encoding);

            try {
                StringBuilder sb = new StringBuilder();
                while (sr.Peek() != -1) {
                    // Every line gets a CRLF, the last one included, so the text always ends in
                    // one and LF-only files come back with CRLF endings.
                    sb.Append(sr.ReadLine() + "\r\n");
                }
                return sb.ToString();
            }
            finally {
                sr.Close();
                fs.Close();
            }
        }

        public static List<string> FileToStrList(string filename, Encoding encoding) {
            List<string> sl = new List<string>();
            if (!File.Exists(filename)) {
                return sl;
            }

            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs, encoding);

            try {
                StringBuilder sb = new StringBuilder();
                while (sr.Peek() != -1) {
                    sl.Add(sr.ReadLine());
                }
                return sl;
            }
            finally {
                sr.Close();
                fs.Close();
            }
        }

        public static string DeCompress(string baseString) {
            string result = string.Empty;
            // Decodes the Base64, gunzips it in 1 MiB chunks into a memory buffer, and reads the
            // bytes as UTF-8. Invalid Base64 or gzip data throws before any text is produced.
            MemoryStream ms = new MemoryStream(Convert.FromBase64String(baseString));;
            GZipStream zip = new GZipStream(ms, CompressionMode.Decompress);
            MemoryStream decompressionRecipient = new MemoryStream();
            byte[] quartetBuffer = new byte[1024 * 1024];
            int i;
            while ((i = zip.Read(quartetBuffer, 0, quartetBuffer.Length)) > 0)
            {
                decompressionRecipient.Write(quartetBuffer, 0, i);
            }
            result = Encoding.UTF8.GetString(decompressionRecipient.ToArray());
            decompressionRecipient.Close();
            decompressionRecipient.Dispose();
            zip.Close();
            zip.Dispose();
            ms.Close();
            ms.Dispose();
            GC.Collect();

            return result;
        }
    }    
}
