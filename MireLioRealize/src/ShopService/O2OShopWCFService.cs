/*
 * Answers a store client's identity query with a small XML document. getCustomInfo looks up the
 * branch registered for the caller's MAC address. When none is registered and that MAC belongs to
 * this server, it falls back to the head-office record, using getMacAddr to read the server's own
 * adapter address.
 */
using Quanerel.Core;
using ElleRio;
using ElleRio.Upgrade.BaseInfo;
using ElleRio.Upgrade.Enums;
using MireLio.BLL.Shop;
using MireLio.Common;
using MireLio.Contract.IShopService;
using MireLio.Realize.Providers;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Web;
using MireLio.Realize.ErrorHandler;
using System.ServiceModel.Activation;

namespace MireLio.Realize.ShopService
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class O2OShopWCFService : IO2OShopWCFService
    {
        /// <summary>
        /// Returns the hardware address of the first adapter whose trimmed name is 本地连接, written as
        /// uppercase hex pairs joined by hyphens. E.g. bytes 00 1A 2B 3C 4D 5E become
        /// 00-1A-2B-3C-4D-5E. With no such adapter it returns an empty string.
        /// </summary>
        private string getMacAddr()
        {
            string macAddr = "";
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface adapter in adapters)
            {
                string sName = adapter.Name;
                if (sName.Trim() == "本地连接")
                {
                    PhysicalAddress address = adapter.GetPhysicalAddress();
                    byte[] bytes = address.GetAddressBytes();
                    StringBuilder strTemp = new StringBuilder();
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        strTemp.Append(bytes[i].ToString("X2"));
                        if (i != bytes.Length - 1)
                        {
                            strTemp.Append("-");
                        }
                    }
                    macAddr = strTemp.ToString();
                    break;
                }
            }
            return macAddr;
        }

        public string getCustomInfo(string macAddr)
        {
            DataTable dt = new DataTable();
            dt = BaseInfoServ.getbranchCustomInfo(macAddr);
            StringBuilder strBuildCustomInfo = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            strBuildCustomInfo.Append("<CustomInfo>");
            if (dt.Rows.Count > 0)
            {
                // Only the first row for the MAC is used. An Id of "00" after trimming marks the
                // head office (总部); any other Id marks a branch (分部).
                strBuildCustomInfo.AppendFormat("<Id>{0}</Id>", dt.Rows[0]["Id"].ToString());
                strBuildCustomInfo.AppendFormat("<Name>{0}</Name>", dt.Rows[0]["Name"].ToString());
                string customType = dt.Rows[0]["Id"].ToString().Trim() == "00" ? "总部" : "分部";
                strBuildCustomInfo.AppendFormat("<CustomType>{0}</CustomType>", customType);
            }
            //总部,第一次启动线下,查找不到总部的ID，此时从线上数据库获取总部信息
            else if (dt.Rows.Count == 0)
            {
                string localMac = getMacAddr();
                // The fallback applies only when the caller's MAC equals this server's. An empty
                // local MAC never matches, and an unregistered MAC from another machine gets an
                // empty CustomInfo element.
                if (!string.IsNullOrEmpty(localMac) && localMac == macAddr)
                {
                    DataTable dtHead = new DataTable();
                    dtHead = BaseInfoServ.getheadCustomInfo();
                    if (dtHead.Rows.Count > 0)
                    {
                        strBuildCustomInfo.AppendFormat("<Id>{0}</Id>", dtHead.Rows[0]["Id"].ToString());
                        strBuildCustomInfo.AppendFormat("<Name>{0}</Name>", dtHead.Rows[0]["Name"].ToString());
                        strBuildCustomInfo.AppendFormat("<CustomType>{0}</CustomType>", "总部");
                    }
                }
            }
            strBuildCustomInfo.Append("</CustomInfo>");
            return strBuildCustomInfo.ToString();
        }

    }
}
