using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace MireLio.Realize.Providers
{
    /// <summary>
    /// 升级包的解压与压缩(服务端生成差异升级包用)
    /// </summary>
    public class ZipService
    {
        /// <summary>
        /// 解压文件压缩包
        /// </summary>
        /// <param name="srcFilePath">原文件路径</param>
        /// <param name="targetDirPath">解压文件的存放目录</param>
        public void ExtractPackFile(string srcFilePath, string targetDirPath)
        {
            new FastZip().ExtractZip(srcFilePath, targetDirPath, null);
        }

        /// <summary>
        /// 把目录(含子目录)压缩成文件
        /// </summary>
        /// <param name="srcDirPath">要压缩的目录</param>
        /// <param name="zipFilePath">压缩文件路径</param>
        public void ZipFile(string srcDirPath, string zipFilePath)
        {
            if (!Directory.Exists(srcDirPath))
            {
                Directory.CreateDirectory(srcDirPath);
            }
            new FastZip { CreateEmptyDirectories = true }.CreateZip(zipFilePath, srcDirPath, true, null);
        }
    }
}
