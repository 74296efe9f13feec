namespace MireLio.Realize {
    /// <summary>
    /// 程序版本对象模型
    /// </summary>
    public class AppVersion {
        /// <summary>
        /// 当前的软件版本
        /// </summary>
        public string CurrentVersion {
            // Fixed string; every call returns the same version text.
            get { return "V9.2013.12.26.01"; }
        }
    }
}
