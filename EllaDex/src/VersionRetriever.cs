/*
 * Works out the installed client's version and asks the upgrade service whether a newer build
 * exists. The version is read by loading BravoVo.exe from its bytes as an assembly and reading the
 * CurrentVersion property of its BravoVo.UpgradeService.AppVersion type through reflection.
 * GetServerVersion then attaches a map of relative file paths to content hashes for every file
 * under GlobalAsset.PosAppRootPath and sends the client info to
 * ChannelService.UpgradeWcf.CheckVersion. Failures in the version read, the hashing and the
 * service call are logged and answered with fallback values instead of exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using ElleRio.Upgrade.BaseInfo;
using ElleRio.Upgrade.Enums;

namespace EllaDex
{
    public class VersionRetriever
    {

        public static ClientInfo GetClientPosVersionInAppDir(string appRootDirPath)
        {
            // If no BravoVo.exe is found this default ClientInfo is returned. If no candidate
            // yields a version, the result from the last file tried is returned, with an empty
            // ClientVersion.
            var retVal = new ClientInfo();
            var rootDir = new DirectoryInfo(appRootDirPath);
            // The search is recursive, so an exe in any subfolder counts, and the loop stops at
            // the first one whose version can be read.
            var fileInfos = rootDir.GetFiles("BravoVo.exe", SearchOption.AllDirectories); 
            foreach (var fileInfo in fileInfos)
            {
                retVal = GetClientPosVersionInAppExeFile(fileInfo.FullName);
                if (!string.IsNullOrEmpty(retVal.ClientVersion)) { break; }
            }
            return retVal;
        }
        /// <summary>
        /// 客户端的AppVersion.cs文件是在BravoVo项目中的MireLio/UpgradeService下的POS客户端升级服务
        ///　里面存储有当前POS客户端的版本信息
        ///　AppVersion.CurrentVersion
        /// 升级程序要获取客户端的版本信息.原来的方法是从配置文件从XML配置文件中获取客户端信息.
        /// 没有从代码中获取来的实时.经常出现(忘记)修改XML配置文件的错误.
        /// 为了便于程序员管理,减少出错的可能性.将AppVersion.cs文件的CurrentVersion属性的值从
        /// POS客户端exe编译后的本地dll中分析出来.作为升级程序中检查客户端版本时的版本号.
        /// 所以就算程序员自己懒得出奇,全然忘记了修改版本号,那也没关系.
        /// 这样就可以避免很多无谓的发布错误.
        /// </summary>
        /// <param name="posExeFilePath">POS客户端exe所在路径</param>
        /// <returns></returns>
        public static ClientInfo GetClientPosVersionInAppExeFile(string posExeFilePath)
        {
            // An empty ClientVersion is what callers see when the version cannot be read, because
            // every failure path below leaves it unchanged.
            var retVal = new ClientInfo
            {
                ClientVersion = "",
                ClientMark = "www.posvendor.example",
                ClientType = "BravoVo"
            };
            try
            {
                using (FileStream fileStream = File.OpenRead(posExeFilePath))
                {
                    // The whole exe is read into memory and loaded with Assembly.Load(byte[]), so
                    // the assembly is loaded from the bytes rather than from the file path.
                    var data = new byte[fileStream.Length];
                    fileStream.Read(data, 0, (int)fileStream.Length);
                    var assembly = Assembly.Load(data);
                    //对应的文件是BravoVo项目中的MireLio/UpgradeService/AppVersion.cs
                    var posClientAppVersion = assembly.GetType("BravoVo.UpgradeService.AppVersion");
                    if (posClientAppVersion != null)
                    {
                        // The type needs a public parameterless constructor. Otherwise
                        // CreateInstance throws, and the catch below leaves the version empty.
                        object posClientAppVersionInstance = Activator.CreateInstance(posClientAppVersion);
                        PropertyInfo curvinfo = posClientAppVersion.GetProperty("CurrentVersion",
                            BindingFlags.Public | BindingFlags.Instance);
                        if (curvinfo != null)
                        {
                            object CurrVerInClientExe = curvinfo.GetValue(posClientAppVersionInstance, null);
                            if (CurrVerInClientExe != null)
                            {
                                retVal.ClientVersion = CurrVerInClientExe.ToString();
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                FileLogRecorder.Instance.AddExceptionRec("VersionRetriever",
                    "GetClientPosVersionInAppExeFile",
                   "",
                   "获取配置文件的版本信息出现异常", ex);
                // Besides the log entry, the user is shown a simplified form of the exception.
                Notify.Instance.NotifyUi(
                    string.Format("获取配置文件的版本信息出现异常:{0}",
                    ExceptionAnalyst.Simplify(ex)));
            }
            return retVal;
        }
        public static ServerInfo GetServerVersion(ClientInfo clientVersion)
        {
            // This fallback echoes the client's own version with UpgradeType.不用升级, so a failed
            // check is treated as "no upgrade" instead of stopping the caller.
            var serverInfo = new ServerInfo()
            {
                ServerVersion = clientVersion.ClientVersion,
                UpgradeType = UpgradeType.不用升级
            };
            try
            {
                // The hash map is written into the caller's ClientInfo object, which stays changed
                // after this method returns.
                clientVersion.HashTable = GetHashListByDirectory(GlobalAsset.PosAppRootPath);
                var rtn = ChannelService.UpgradeWcf;
                serverInfo = rtn.CheckVersion(clientVersion);
            }
            catch (Exception ex)
            {
                FileLogRecorder.Instance.AddExceptionRec("VersionRetriever",
                    "GetServerVersion",
                    "",
                    "获取服务器端版本信息出现异常", ex);
            }
            return serverInfo;
        }
        static Dictionary<string, string> GetHashListByDirectory(string directoryPath)
        {
            var hashTable = new Dictionary<string, string>();
            var subFiles = Directory.GetFiles(directoryPath, "*", SearchOption.AllDirectories);
            foreach (var subFile in subFiles)
            {
                // The relative name is made by removing the root path text. For example, root
                // "C:\Pos" and file "C:\Pos\bin\a.dll" give "\bin\a.dll", with the leading
                // separator kept.
                var relativeFileName = subFile.Replace(directoryPath, "");
                try
                {
                    var hash = GetFileHash(subFile);
                    // A file that cannot be hashed, or whose key is already present (Add throws on
                    // duplicates), is logged and left out of the map. The scan then continues.
                    hashTable.Add(relativeFileName, hash);
                }
                catch (Exception ex)
                {
                    FileLogRecorder.Instance.AddExceptionRec("VersionRetriever",
                        "GetHashListByDirectory",
                        "",
                        "获取文件Hash异常", ex);
                }
            }
            return hashTable;
        }
        static string GetFileHash(string filePath)
        {
            // The default algorithm from HashAlgorithm.Create() is used, and FileShare.ReadWrite
            // lets files that other processes hold open still be hashed. BitConverter.ToString
            // gives hyphen-separated hex pairs, such as "0A-1B-FF".
            using (var hashAlg = HashAlgorithm.Create())
            {
                using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    var hash = hashAlg.ComputeHash(fileStream);
                    return BitConverter.ToString(hash);
                }
            }
        }
    }
}
