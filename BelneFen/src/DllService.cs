/*
 * Finds the assembly that defines ArchiveAgent and returns its path, an MD5 code of its file, or
 * its raw bytes. Both readers start from GetCoreDllFullName, which logs an event and throws
 * ArgumentException when no assembly is returned.
 */
using System;
using System.IO;
using System.Reflection;

namespace BelneFen
{
    /// <summary>
    /// 授权文件用的Dll调用服务
    /// </summary>
    public class DllService
    {
        #region GetCoreDllHashCode 返回授权器的dll文件的哈希码
        /// <summary>
        /// 返回授权器的dll文件的哈希码
        /// </summary>
        /// <returns></returns>
        public string GetCoreDllHashCode()
        {
            string fileName = GetCoreDllFullName();
            Md5Service md5 = new Md5Service();
            return md5.GetFileMd5Code(fileName);
        }
        #endregion

        #region GetCoreDllFullName 返回授权器的程序集路径
        /// <summary>
        /// 返回授权器的程序集路径
        /// </summary>
        public string GetCoreDllFullName()
        {
            // An ArchiveAgent instance is created only to get its type, and the assembly
            // containing that type is the one used.
            Assembly asm = Assembly.GetAssembly(new ArchiveAgent().GetType());

            if (asm == null)
            {
                LogRecorder.AddEventRec("Util.GetCoreDllFullName", "安装包中缺少KMAuth程序集引用。");
                throw new ArgumentException("安装包中缺少核心文件，请重新安装。");
            }

            return asm.Location;
        }
        #endregion

        #region GetCoreDllContent 返回授权器的dll文件的二进制数据
        /// <summary>
        /// 返回授权器的dll文件的二进制数据
        /// </summary>
        /// <returns></returns>
        public byte[] GetCoreDllContent()
        {
            string fileName = GetCoreDllFullName();
            // The file is copied to a new GUID-named file in the temp folder, and the bytes are
            // read from that copy rather than from the assembly's own path.
            string newFileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            File.Copy(fileName, newFileName);

            byte[] fileBytes = null;
            using (FileStream fs = File.OpenRead(newFileName))
            {
                // The buffer is sized to the copy's full length, and one Read call is made into
                // it.
                fileBytes = new byte[fs.Length];
                fs.Read(fileBytes, 0, fileBytes.Length);
            }

            return fileBytes;
        }
        #endregion
    }
}
