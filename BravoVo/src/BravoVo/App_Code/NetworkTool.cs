using System;
using PriroVex;

namespace BravoVo.App_Code
{
    /// <summary>
    /// 网络状态：InternetCode 为 "1" 服务器正常，"0" 服务器的数据库服务异常，"-1" 网络不通
    /// （由 NetworkSpy 访问服务器状态页得出）。结果保存 30 秒，同时写入 MainMenuForm.isInternet 和 InternetStatic。
    /// </summary>
    public class NetworkTool
    {
        private static NetworkTool instance;
        private static readonly object locker = new object();
        private DateTime checkTime = DateTime.MinValue;

        public string InternetCode { get; private set; }

        public bool Internet { get { return this.InternetCode == "1"; } }

        private NetworkTool()
        {
            this.InternetCode = "-1";
        }

        public static NetworkTool Instance()
        {
            lock (locker)
            {
                if (instance == null)
                {
                    instance = new NetworkTool();
                }
                if ((DateTime.Now - instance.checkTime).TotalSeconds >= 30)
                {
                    instance.Check();
                }
                return instance;
            }
        }

        private void Check()
        {
            string code;
            try
            {
                code = NetworkSpy.IsWcfServiceAvaliable;
            }
            catch (Exception ex)
            {
                Share.Log("NetworkTool:" + ex.Message, true);
                code = "-1";
            }
            this.InternetCode = code;
            this.checkTime = DateTime.Now;
            MenuSetting.MainMenuForm.isInternet = code == "1";
            MenuSetting.MainMenuForm.InternetStatic = code;
        }
    }
}
