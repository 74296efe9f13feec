/*
 * Wraps the shared UnionPay payment component held in Km_UnionCommon.km_payfun. UnionPayInit
 * replaces that instance and configures it for the chosen channel and port, and the type list is
 * read from it. UnionPayFunc runs a transaction through the same instance and copies the result
 * and receipt file name back. UnionPayInit therefore has to run before transactions use the
 * configured instance.
 */
using talmenex;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PelroTor;

namespace BravoVo.App_Code
{
    public class UnionPayAgent
    {
        public static string UnionPayIsOpen = "";//"未配置"/"正常"/"异常"

        public static List<KeyValuePair<string, string>> GetUnionPayTypeList()
        {
            var unionPayKeyValueList = new List<KeyValuePair<string, string>>();
            Km_UnionCommon.km_payfun.UinonList().ForEach(x =>
            {
                // Each entry has the form key:value; an entry with no colon throws, and any text
                // after a second colon is dropped.
                string[] unions = x.Split(':');
                unionPayKeyValueList.Add(new KeyValuePair<string, string>(unions[0], unions[1]));

            });
            return unionPayKeyValueList;
        }

        public static void UnionPayInit(string pay_UnionPay_Type, string pay_UnionPay_Port, string ismobilePay)
        {
            var unionPayKeyValueList = new List<KeyValuePair<string, string>>();
            string unionType = "";
            Km_UnionCommon.km_payfun = new talmenex.Km_UnionPayFun();
            Km_UnionCommon.km_payfun.UinonList().ForEach(x =>
            {
                string[] unions = x.Split(':');
                // If no entry's key matches, unionType stays empty; if several match, the last one
                // wins.
                if (unions[0] == pay_UnionPay_Type)
                {
                    unionType = x;
                }

            });
            Km_UnionCommon.km_payfun.GetPayStrParm_Bs(unionType, pay_UnionPay_Port, User.posId + "*" + User.SystemId,
              User.userId, "", "", "", ismobilePay);
        }

        public static UnionPayResult UnionPayFunc(string func,string amt="",string unionFlowId="")
        {
            UnionPayResult result = new UnionPayResult();
            talmenex.Km_UnionPayStrParm strParm = new talmenex.Km_UnionPayStrParm();
            strParm.CustId = BufferList.gs_dog_id;
            strParm.BankName = BufferList.gs_bank_name;
            talmenex.Km_UnionCommon.km_payfun.OpenIni("BS", func, amt,unionFlowId, strParm);//简易界面  
            // Rtn must be numeric text or the conversion throws; Code is not set here.
            result.Status = Convert.ToInt16(talmenex.Km_UnionCommon.km_payfun.PayStrParm.Rtn);
            result.Msg = talmenex.Km_UnionCommon.km_payfun.PayStrParm.msg;
            result.PrintFilename = talmenex.Km_UnionCommon.km_payfun.PayStrParm.PrintFilename;
            RetailPos.RetailPosForm.RetailPageServer.UnionPayPrintFilename = result.PrintFilename;
            return result;
        }
    }
}
