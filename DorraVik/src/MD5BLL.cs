/*
 * Wraps MD5API.MD5_Encrypt so that a failure writes a log entry through InterfaceLog and returns
 * an empty string instead of throwing.
 */
using System;


namespace DorraVik
{
    /// <summary>
    /// MD5加密,享钱支付 验签用到
    /// </summary>
    public class MD5BLL
    {
        /// <summary>
        /// MD5加密
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string MD5_Encrypt(string str)
        {
            string strMd5 = "";
            // An empty result signals that hashing threw.
            try
            {
                strMd5 = MD5API.MD5_Encrypt(str);  
            }
            catch (Exception)
            {
                //记录日志
                InterfaceLog.AddEventRec("初始化[assistant]", "MD5加密失败", false, "享钱支付");
            }
            return strMd5;
        }
    }
}
