/*
 * Path-string helpers and text-file readers. The Extract methods pull extension, name and leading
 * id out of a path by string search alone. GetFiles lists one directory level as text. The readers
 * return a file's lines either as one string or as a list. FileToStr throws on a missing file,
 * while FileToStrList returns an empty list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ZalvoRa.Core
{
    public class FileUtil
    {
        /// <summary>
        /// 从文件目中提取文件的扩展名
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string ExtractFileExt(string filename)
        {
            int filedotindex = filename.LastIndexOf(".");
            if (filedotindex == -1) return "";
            // The dot is included, and only the last extension counts: "a.tar.gz" gives ".gz". No
            // dot gives "".
            return filename.Substring(filedotindex);
        }


        /// <summary>
        /// 从文件路径，分析出文件名
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string ExtractFileName(string filename)
        {
            int len = filename.Length - 1;
            int fileslashindex = -1;
            for (int i = len; i >= 0; i--)
            {
                // Both '\' and '/' count as separators; a path ending in one gives an empty name.
                if ((filename[i].Equals('\\')) || (filename[i].Equals('/')))
                {
                    fileslashindex = i;
                    break;
                }
            }

            if (fileslashindex == -1)
                return filename;
            return filename.Substring(fileslashindex + 1);
        }

        /// <summary>
        /// 从文件路径解析处对应的编号，这个还是要去定义一个命名规则
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string ExtractFileID(string filename)
        {
            string fname = ExtractFileName(filename);
            // The name without its directory is handed to StrUtil.GetFirstWord with '.' as the
            // delimiter.
            return StrUtil.GetFirstWord(fname, '.');
        }

        /// <summary>
        /// 取目录下所有文件名
        /// </summary>
        /// <param name="dirPath"></param>
        /// <returns></returns>
        public static string GetFiles(string dirPath)
        {
            DirectoryInfo d = new DirectoryInfo(dirPath);
            string strFiles = null;

            foreach (DirectoryInfo di in d.GetDirectories())
            {
                // Subdirectories come first, each marked with '@', then files, all joined with
                // ';'. An empty directory leaves strFiles null.
                strFiles = StrUtil.Link(strFiles, ";", "@" + di.Name);
            }

            foreach (FileInfo fi in d.GetFiles())
            {
                strFiles = StrUtil.Link(strFiles, ";", fi.Name);
            }
            return strFiles;
        }

        /// <summary>
        /// 负责将文本文件的内容读取出来，存放到List中。
        /// </summary>
        /// <param name="stream">文本文件</param>
        /// <returns></returns>
        public static List<string> ReadTextFileAsStringList(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            List<string> strList = new List<string>();
            // The caller keeps ownership of stream; this method does not close it or the reader.
            StreamReader fileStream = new StreamReader(stream);
            string line;
            line = fileStream.ReadLine();
            while (line != null)
            {
                strList.Add(line);
                line = fileStream.ReadLine();
            }
            return strList;
        }
        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static string FileToStr(string filename, Encoding encoding)
        {
            List<string> arrStringList = new List<string>();

            if (!System.IO.File.Exists(filename))
            {
                // A missing file throws, unlike FileToStrList, which returns an empty list.
                throw new Exception("没有找到文件 " + filename);
            }
            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);

            StreamReader sr = new StreamReader(fs, encoding);
            try
            {
                StringBuilder s = new StringBuilder();
                while (sr.Peek() != -1) //读到结尾为-1，也有可能读到的有空行，用-1判断
                {
                    // Every line gets "\r\n", including the last, so "a\nb" comes back as
                    // "a\r\nb\r\n".
                    s.Append(sr.ReadLine() + "\r\n");
                }

                return s.ToString();

            }
            finally
            {
                // The reader is closed before the file stream, on both success and failure.
                sr.Close();
                fs.Close();
            }
        }
        /// <summary>
        /// 读取文件到队列
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static List<string> FileToStrList(string filename, Encoding encoding)
        {
            List<string> arrStringList = new List<string>();

            if (!System.IO.File.Exists(filename))
            {
                // A missing file yields an empty list instead of an exception.
                return arrStringList;
            }

            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs, encoding);
            try
            {
                StringBuilder s = new StringBuilder();
                while (sr.Peek() != -1) //读到结尾为-1，也有可能读到的有空行，用-1判断
                {
                    arrStringList.Add(sr.ReadLine());
                }

                return arrStringList;

            }
            finally
            {
                sr.Close();
                fs.Close();
            }
        }
    }

}
