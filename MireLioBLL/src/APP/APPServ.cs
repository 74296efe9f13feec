/*
 * Runs the WCF_Pr_Main procedure on the database chosen by custId, passing RequestXML in and
 * returning the ResultXML output parameter as a string.
 */
using System;
using MireLio.Common;
using Quanerel.Core;
using ElleRio.BaseInfo;

namespace MireLio.BLL.APP
{
    public class APPServ : BaseServ
    {
        public static string GetAPPXML(string RequestXML, string custId = "")
        {
            string Req = "";
            // A null custId is treated like the default empty one.
            if (custId == null) custId = "";
            try
            {
                CityDb(custId).AddXMLP("RequestXML", RequestXML);
                CityDb(custId).AddXMLPOut("ResultXML");
                CityDb(custId).ExecByOracle("WCF_Pr_Main");
                Req = CityDb(custId).GetOutPValue("ResultXML").ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return Req;
        }
    }
}
