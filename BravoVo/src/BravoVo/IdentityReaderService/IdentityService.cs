/*
 * Decides which ID-card reader to use from system settings and returns the card's ID number
 * wrapped in an IdentityInfo. ReaderIdentity calls ValidateSetting on every read because it
 * refreshes the static type and port fields that ReaderIdentity then checks. Only reader type "1"
 * is dispatched, to HSFuncService, which reads its own copy of the port setting.
 */
using System;


using System.Windows.Forms;
using ElleRio;
using BravoVo;
using BravoVo.App_Code;
using Quanerel.Core;
using JalnoVo;
using BravoVo.IdentityReaderService.HSFunc;

namespace BravoVo.IdentityReaderService
{
    public class IdentityService
    {

        private static string Pos_IdentReaderType = "";
        private static string Pos_IdentReaderPort = "";

        /// <summary>
        /// 校验设置项
        /// </summary>
        public static bool ValidateSetting()
        {
            //获取系统参数值
            Pos_IdentReaderType = BufferList.GetSysSettingById("Pos_IdentReaderType").Value;
            Pos_IdentReaderPort = BufferList.GetSysSettingById("Pos_IdentReaderPort").Value;

            if (String.IsNullOrEmpty(Pos_IdentReaderType)
                || String.IsNullOrEmpty(Pos_IdentReaderPort))
            {
                throw new Exception("身份证阅读器类型或端口设置错误，请检查设置项。");
            }

            // A type of "0" counts as unset even though the string is not empty.
            if (Pos_IdentReaderType=="0")
            {
                throw new Exception("身份证阅读器类型未设置，请检查设置项。");
            }

            return true;
        }

        /// <summary>
        /// 读取身份证
        /// </summary>
        public static IdentityInfo ReaderIdentity()
        {
            IdentityInfo identity = new IdentityInfo();

            bool ret = false;

            try
            {
                //校验配置项
                if (ValidateSetting())
                {
                    
                   
                    string id = ""; 
                    // Any other type leaves id empty, so the returned IdentityInfo carries an
                    // empty IdentityId rather than raising an error.
                    if (Pos_IdentReaderType == "1")
                    {
                        ret = HSFuncService.ReadIdentity(ref id);
                    }
   
                    identity.IdentityId = id; 
                }  
                
            }
            catch (Exception ex)
            {
               
                throw ex;
            }

            return identity;
        }
    }

    public class IdentityInfo
    {
        public IdentityInfo()
        {
            // Starting from an empty string means callers never see a null IdentityId.
            IdentityId = "";
        }

        public string IdentityId { get; set; } 
    }
}
