/*
 * Runs as an MSI custom action. During install it reads a server name, a port and a WCF domain
 * name from the name of the TalleNia_Setup*.msi package in the source folder, then stores them
 * under HKLM\Software\VALLANOR\WebPos. At commit it starts the program whose path is held in that
 * key's posFullName value. Parsing sets defaults first, and nothing is written unless all three
 * parts come out non-empty.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace BririTec
{
    /// <summary>
    /// RunInstaller(true) lets installation tools find and create this installer.
    /// </summary>
    [RunInstaller(true)]
    public class MainInstaller : Installer
    {
        /// <summary>
        /// Fallback WCF domain name, used when the package name does not split into three parts.
        /// </summary>
        private const string DefaultWcfDomainName = "MireLio.Hosting";
        private System.ComponentModel.IContainer components = null;

        public MainInstaller()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 安装时解析MSI文件名中的参数信息并写入到注册表
        /// </summary>
        /// <param name="stateSaver"></param>
        public override  void Install(System.Collections.IDictionary stateSaver)
        {
            base.Install(stateSaver);
            // Called after the base install, so the registry is written only if the base install
            // did not throw.
            WriteWcfRegValue();
        }

        /// <summary>
        /// 在注册表中写入WCF的域名和端口信息
        /// </summary>
        private void WriteWcfRegValue()
        {
            // sourcedir is read from the installer context parameters and is expected to be the
            // folder that holds the MSI.
            string filePath = Context.Parameters["sourcedir"];
            string serverDomainName = string.Empty;
            string port = string.Empty;
            string wcfDomainName = string.Empty;
            RetrieveWcfConfigInSourceMsiName(filePath, ref serverDomainName, ref port, ref wcfDomainName);
            // The defaults leave serverDomainName empty, so unless the name parsed into three
            // parts nothing is written. An empty bracket such as [] also skips the write.
            if ((!string.IsNullOrEmpty(serverDomainName)) && (!string.IsNullOrEmpty(port)) && (!string.IsNullOrEmpty(wcfDomainName)))
            {
                // For srv, 8080 and Svc this gives srv:8080:Svc.
                string wcfPort = string.Format("{0}:{1}:{2}",serverDomainName,port,wcfDomainName);
                try
                {
                    RegistryKey quanerelKeyRoot = Registry.LocalMachine;
                    using (RegistryKey softwareRegKey = quanerelKeyRoot.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree))
                    {
                        // VALLANOR and WebPos are created when absent, then reopened with
                        // read-write access before values are set.
                        if (softwareRegKey.OpenSubKey("VALLANOR") == null)
                        {
                            RegistryKey tmpKey = softwareRegKey.CreateSubKey("VALLANOR");
                            tmpKey.Close();
                        }
                        RegistryKey quanerelRegKey = softwareRegKey.OpenSubKey("VALLANOR", RegistryKeyPermissionCheck.ReadWriteSubTree);
                        if (quanerelRegKey.OpenSubKey("WebPos") == null)
                        {
                            RegistryKey tmpKey = quanerelRegKey.CreateSubKey("WebPos", RegistryKeyPermissionCheck.ReadWriteSubTree);
                            tmpKey.Close();
                        }
                        RegistryKey webPosPathRegKey = quanerelRegKey.OpenSubKey("WebPos", RegistryKeyPermissionCheck.ReadWriteSubTree);
                        // Both values are stored as strings, and the domain name is kept on its
                        // own as well as inside the combined value.
                        webPosPathRegKey.SetValue("wcfPort", string.IsNullOrEmpty(wcfPort) ? "" : wcfPort.Trim(), RegistryValueKind.String);
                        webPosPathRegKey.SetValue("wcfDomainName", string.IsNullOrEmpty(wcfDomainName) ? "" : wcfDomainName.Trim(), RegistryValueKind.String);
                        webPosPathRegKey.Close();
                        softwareRegKey.Close();
                    }
                }
                catch (Exception e)
                {
                    // Registry failures, such as lacking rights to HKLM, only show a message box,
                    // and installation continues.
                    MessageBox.Show(string.Format("将WCF网站信息写入注册表出现异常:{0}", e.Message));
                }
            }
        }

        /// <summary>
        /// 从MSI的文件名解析出相关WCF配置信息
        /// </summary>
        /// <param name="searchDir"></param>
        /// <param name="serverDomainName"></param>
        /// <param name="port"></param>
        /// <param name="wcfDomainName"></param>
        private void RetrieveWcfConfigInSourceMsiName(string searchDir,ref string serverDomainName,ref string port,ref string wcfDomainName)
        {
            try
            {
                DirectoryInfo sf = new DirectoryInfo(searchDir);
                // If several packages match the pattern, only the first one returned by GetFiles
                // is used.
                FileInfo[] fs = sf.GetFiles("TalleNia_Setup*.msi");
                if (fs.Length > 0)
                {
                    string msiFileName = fs[0].Name;
                    // Given TalleNia_Setup[srv]_[8080]_[Svc].msi, this removes the four-character
                    // .msi extension, the prefix and the brackets to give srv_8080_Svc.
                    string orignalFileName = msiFileName.Substring(0, msiFileName.Length - 4).Replace("TalleNia_Setup", "");
                    string filteredFileName = orignalFileName.Replace("[", "").Replace("]", "");
                    // Defaults are set before the split, so a name that does not give exactly
                    // three parts leaves them in place. For example, srv_8080 gives two parts and
                    // keeps an empty server, port 80 and the default domain.
                    InitWcfConfigVal(ref serverDomainName, ref port, ref wcfDomainName);
                    string[] nameParts = filteredFileName.Split(new char[] { '_' });
                    if (nameParts.Length == 3)
                    {
                        serverDomainName = nameParts[0];
                        port = nameParts[1];
                        wcfDomainName = nameParts[2];
                    }
                }
            }
            catch
            {
                // Any failure, such as a missing or invalid directory, resets the values to the
                // defaults, and these then stop the registry write.
                InitWcfConfigVal(ref serverDomainName, ref port, ref wcfDomainName);
            }
        }

        private static void InitWcfConfigVal(ref string serverDomainName, ref string port, ref string wcfDomainName)
        {
            serverDomainName = string.Empty;
            port = "80";
            wcfDomainName = DefaultWcfDomainName;
        }

        /// <summary>
        /// 安装完成后在执行 POS软件
        /// </summary>
        /// <param name="savedState"></param>
        public override  void Commit(IDictionary savedState)
        {
            base.Commit(savedState);
            try
            {
                string posTmp = string.Empty;                
                RegistryKey quanerelKeyRoot = Registry.LocalMachine;
                //判断软件信息是否安装
                RegistryKey quanerelRegKey = quanerelKeyRoot.OpenSubKey(@"Software\VALLANOR\WebPos");
                // Does nothing when the WebPos key is absent. This class never writes posFullName,
                // so the value must already be present.
                if (quanerelRegKey != null)
                {
                    // A missing posFullName value or a failed launch throws, and the empty catch
                    // ignores it, so Commit does not fail here.
                    posTmp = quanerelRegKey.GetValue("posFullName").ToString();
                    Process.Start(posTmp);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Releases the container created in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
