using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using BravoVo.App_Code;
using DorraVik;
using JalnoVo;
using PelroTor;
using Newtonsoft.Json.Linq;

namespace BravoVo.Common
{
    /// <summary>
    /// 享钱支付控件的公共操作：初始化 ERP 信息、控件签名验证、商户登录、支付方式列表。
    /// 控件（EVTATIXPayControl.dll）的调用都经过 DorraVik.EvtatixPayBLL。
    /// </summary>
    public static class EvtatixCommon
    {
        /// <summary>控件签名验证的结果（CheckSignValid 写入；未验证为 false）。</summary>
        public static bool IsCheckSignValid = false;

        /// <summary>使用总部享钱账户（要货付款等）。</summary>
        public static bool IsUseHQEvtatix = false;

        /// <summary>已登录享钱商户。</summary>
        public static bool IsLoginEvtatix = false;

        private static EvtatixGetErpInfo GetErpInfo()
        {
            EvtatixGetErpInfo erpInfo = new EvtatixGetErpInfo();
            erpInfo.custId = BufferList.gs_dog_id;
            erpInfo.custTypeId = 0;
            erpInfo.erpVersion = "V20.29.15.20220930";
            erpInfo.erpProductType = _SysSetting.EvtatixProductType;
            erpInfo.merchantID = BufferList.GetSysSettingById("EvtatixCustID").Value;
            erpInfo.erpShopId = User.posBranchId;
            erpInfo.erpShopDesc = User.posBranchName;
            erpInfo.posId = User.posId;
            return erpInfo;
        }

        /// <summary>把门店/收银机信息交给控件；控件不可用时为 false。</summary>
        public static bool InitErpInfo()
        {
            return EvtatixPayBLL.InitErpInfoEx_e(GetErpInfo());
        }

        /// <summary>网址能否访问（3 秒内有应答）。</summary>
        public static bool IsUrlSuscess(string url)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url.StartsWith("http") ? url : "http://" + url);
                request.Method = "HEAD";
                request.Timeout = 3000;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    return (int)response.StatusCode < 500;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>验证享钱控件文件的签名，结果写入 IsCheckSignValid。</summary>
        public static void CheckSignValid()
        {
            string errorMsg = "";
            IsCheckSignValid = EvtatixPayBLL.CheckSignValid(Path.Combine(Application.StartupPath, "EVTATIXPayControl.dll"), ref errorMsg);
            if (!IsCheckSignValid)
            {
                Share.Log("享钱控件验证失败" + errorMsg, true);
            }
        }

        /// <summary>享钱商户登录；返回 1 为成功。showMsg 时失败会提示。</summary>
        public static int LoginEvtatix(bool showMsg)
        {
            string custId = BufferList.GetSysSettingById("EvtatixCustID").Value;
            string custKey = BufferList.GetSysSettingById("EvtatixCustKey").Value;
            int ret = EvtatixPayBLL.Shop(custId, User.posBranchId, User.posBranchName, "", User.userId, "", User.userId, User.userName,
                custKey, "", User.posId, BufferList.gs_dog_id, _SysSetting.EvtatixProductType, "V20.29.15.20220930");
            IsLoginEvtatix = ret == 1;
            if (!IsLoginEvtatix && showMsg)
            {
                MessageHelper.ShowInfo("享钱登录失败，请检查享钱支付设置。");
            }
            return ret;
        }

        /// <summary>把当前窗口交给控件作为其弹出窗口的父窗口。</summary>
        public static void EvtatixControlHandle()
        {
            Form form = Form.ActiveForm;
            if (form != null)
            {
                EvtatixPayBLL.EvtatixHttpSetWindowCap(form.Handle, 0);
            }
        }

        /// <summary>从控件取享钱的支付方式列表放入 BufferList.EvtatixPaymentList。</summary>
        public static void EvtatixTransferInfo()
        {
            string json = "";
            if (EvtatixPayBLL.getPayList(ref json) != 0 || string.IsNullOrEmpty(json))
            {
                return;
            }
            JToken root = JToken.Parse(json);
            JArray list = root as JArray ?? (root["data"] as JArray);
            if (list == null)
            {
                return;
            }
            foreach (JToken row in list)
            {
                Payment payment = new Payment();
                payment.Id = (string)(row["payType"] ?? row["id"]);
                payment.Name = (string)(row["payName"] ?? row["name"]);
                if (!string.IsNullOrEmpty(payment.Name))
                {
                    BufferList.InsertEvtatixPaymentByList(payment);
                }
            }
        }
    }
}
