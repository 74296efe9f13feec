using CybeLix;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.Setting;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using PelroTor;

namespace BravoVo.WCF.Common
{
    /// <summary>
    /// 操作记录上传
    /// </summary>
   public class ServiceOpertion
    {
        /// <summary>
        /// 操作记录上传
        /// </summary>
        /// <param name="opertionType"></param>
        /// <param name="opertionContent"></param>
        /// <param name="opertionPattern"></param>
        public static bool UploadPosOpertion(OpertionType opertionType, string opertionContent, OpertionPattern opertionPattern = OpertionPattern.None)
        {
            //退出登录和注销登录时将本地缓存的登录操作人信息注销
            if ((opertionType == OpertionType.LoginView && opertionContent.Contains("退出"))
                ||
                opertionType == OpertionType.LoginOutView
                )
            {
                // The cached login is removed before the network check, so logging out clears it
                // even when offline.
                ConfigUtil.RemoveOperLoginInfo();
            }

            //网络不通不上传
            if (NetworkTool.Instance().Internet)
            {
                // Returns true once the request is sent and false only when offline; nothing is
                // kept for a later retry.
                BranchClient client = new BranchClient();
                UploadPosOpertionRequest request = new UploadPosOpertionRequest();
                request.MachineIP = GetLocalIP();
                request.MachineName = Dns.GetHostName();
                request.OpertionContent = opertionContent;
                request.OpertionId = User.userId;
                // Enums are sent as their integer values, so renumbering either enum changes what
                // the server receives.
                request.OpertionPattern = ((int)opertionPattern).ToString();
                // Local time with no zone information.
                request.OpertionTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                request.OpertionType = ((int)opertionType).ToString();
                request.PosId = User.posId;
                request.BranchId = User.posBranchId;
                client.UploadPosOpertion(request);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取本机ip地址
        /// </summary>
        /// <returns></returns>
        public static string GetLocalIP()
        {
            try
            {
                IPHostEntry IpEntry = Dns.GetHostEntry(Dns.GetHostName());
                // Only the first IPv4 address is used; if the host has none, the result is an
                // empty string.
                for (int i = 0; i < IpEntry.AddressList.Length; i++)
                {
                    //从IP地址列表中筛选出IPv4类型的IP地址
                    //AddressFamily.InterNetwork表示此IP为IPv4,
                    //AddressFamily.InterNetworkV6表示此地址为IPv6类型
                    if (IpEntry.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
                    {
                        return IpEntry.AddressList[i].ToString();
                    }
                }
                return "";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
