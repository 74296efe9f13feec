/*
 * Holds application-wide settings as static fields and fills them once from the app settings,
 * swapping the encrypted password inside the connection string for its decrypted text so later
 * readers get a usable string.
 */
using System;
using Quanerel.Core;
using System.Xml;
using System.Configuration;

namespace MireLio.Hosting
{
  public  class Config
    {
     public static string AppName = "";
     public static string ConnectionString = null;
     public static string RegisterInfo = "";//注册信息
     public static string QuanerelWebService = "";
     /// <summary>
     /// check dogging
     /// </summary>
     internal static bool IsDogging
     {
         get
         {
             return false;
         }
     }

     public static string Kind = "";
     /// <summary>
     /// Must run before ConnectionString or Kind is read; Global calls it at application start.
     /// </summary>
     public static void Init()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(AppDomain.CurrentDomain.BaseDirectory +"/"+ "Web.config");
            XmlElement root=doc.DocumentElement;
            ConnectionString = ConfigurationManager.AppSettings["ConnectionString"];
            string s = "";
            if (BaseUtil.VarToStr(ConnectionString) != "")
            {
                // Searching the lowercased copy matches any casing of password=, and for ASCII
                // text the index also fits the original string.
                int i = BaseUtil.VarToStr(ConnectionString).ToLower().IndexOf("password=");
                if (i >= 0)
                {
                    s = ConnectionString.Substring(i);
                    if (s.IndexOf(";") > 0)
                    {
                        s = s.Substring(0, s.IndexOf(";"));
                        // For Server=x;Password=abc;Db=y, s becomes Password=abc and then abc.
                        s = s.Substring(s.IndexOf("=") + 1, s.Length - s.IndexOf("=") - 1);
                    }
                    ConnectionString = ConnectionString.Replace(s, BaseUtil.VarToStr(StreamUtil.Decrypt(s, "DECRYPT_KEY_PLACEHOLDER")));
                }
            }
            // Kind is passed with the connection string to each DbOpr.
            Kind=ConfigurationManager.AppSettings["Kind"];
        }
        }
}
