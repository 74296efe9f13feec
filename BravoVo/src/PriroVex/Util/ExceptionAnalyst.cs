/*
 * Turns exceptions into short user-facing messages or a numeric category. Every path first
 * flattens the exception chain into one string with RetrieveWrapperErrMsg and then matches fixed
 * phrases in it, and the network state flags are checked before any message text.
 */
using System;
using System.Linq;
using PriroVex.Entity;
using BravoVo.MenuSetting;
using System.Runtime.Remoting.Messaging;

namespace PriroVex.Util
{
    public class ExceptionAnalyst
    {
        public static string Simplify(Exception ex, string entityName = null)
        {
            string wrappedMessage = RetrieveWrapperErrMsg(ex);
            return Simplify(wrappedMessage, entityName);
        }

        /// <summary>
        /// With a single argument, C# picks this overload over the string one because it needs no
        /// optional parameter filled. Returns 1 when MainMenuForm.isInternet is false or the text
        /// reports a login failure, otherwise 2.
        /// </summary>
        public static int Simplify(Exception ex)
        {
            string wrappedMessage = RetrieveWrapperErrMsg(ex);
            if (!MainMenuForm.isInternet)
            {
                return 1;
            }
            if (wrappedMessage.Contains("登录失败"))
            {
                return 1;
            }
            return 2;
        }

        /// <summary>
        /// An internet code of -1 overrides every other check. A primary-key violation is reported
        /// with entityName, which shows as empty when it is null. Any unmatched text is returned
        /// with the fixed invocation phrase removed wherever it appears.
        /// </summary>
        public static string Simplify(string wrappedMessage, string entityName = null)
        {

            if (BravoVo.App_Code.NetworkTool.Instance().InternetCode=="-1")
            {
                return "无法访问服务器，请检查服务器";
            }
            if (wrappedMessage.Contains("违反了 PRIMARY KEY 约束"))
            {
                return string.Format("{0}存在重复产生的流水单号", entityName);
            }

            if (wrappedMessage.Contains("登录失败"))
            {
                return "WCF配置的数据库登录信息有误，不能连接到数据库";
            }
            return wrappedMessage.Replace("调用的目标发生了异常。","");
        }

        


        /// <summary>
        /// Concatenates the outer message and every nested inner message, outermost first, with no
        /// separator; ex must not be null.
        /// </summary>
        public static string RetrieveWrapperErrMsg(Exception ex)
        {
            string firstName = ex.Message;
            string childrenName = "";
            for (Exception e = ex.InnerException; e != null; e = e.InnerException)
            {
                childrenName += e.Message;
            }
            return firstName + childrenName;            
        }
        
        
    }



}
