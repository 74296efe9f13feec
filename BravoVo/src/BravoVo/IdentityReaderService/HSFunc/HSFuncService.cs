/*
 * Drives a native ID-card reader through HSFuncCommon. Init opens the port and authenticates a
 * card, and ReadIdentity calls Init, reads the card, extracts the ID number and closes the port.
 * Init keeps the most recent native return code in the static icdev. The port is also kept in a
 * static property, filled from system settings once and then reused. Native failure codes surface
 * as exceptions with Chinese messages, never as a false return.
 */
using System;
using System.Security.Cryptography;
using System.Text;

using Quanerel.Core;
using BravoVo.App_Code;

namespace BravoVo.IdentityReaderService.HSFunc
{
    public class HSFuncService
    {
        /// <summary>
        /// Holds the last return code from CVR_InitComm or CVR_Authenticate; in both, 1 means
        /// success.
        /// </summary>
        public static int icdev = 0;
          
        #region 变量

        /// <summary>
        /// 端口
        /// </summary>
        public static string Pos_IdentReaderPort { get; set; }

        #endregion
         
        #region [Public 方法]

        /// <summary>
        /// 初始化阅读器
        /// </summary>
        public static Boolean Init(  )
        {
            
            // Because the port is cached in a static property, the settings are read only while it
            // is still empty. The next check throws if the setting is empty too.
            if (String.IsNullOrEmpty(Pos_IdentReaderPort))
            {
                Pos_IdentReaderPort = BufferList.GetSysSettingById("Pos_IdentReaderPort").Value;
            }


            if (String.IsNullOrEmpty(Pos_IdentReaderPort))
            {
                throw new Exception("端口为空!");
            }
            
            // A return of 1 means the port opened. Codes 0 and 2 become exceptions below, and any
            // other code falls through to return true without authenticating.
            icdev = HSFuncCommon.CVR_InitComm(BaseUtil.VarToInt(Pos_IdentReaderPort,1));
            if (icdev == 1)
            {
                 icdev = HSFuncCommon.CVR_Authenticate();
                 // On codes 0, 2 and 3 the port is closed before the matching exception is thrown,
                 // so a failed Init leaves nothing open. Code 1 keeps it open for the read that
                 // follows.
                 if (icdev == 0 || icdev == 2 || icdev == 3)
                 {
                     HSFuncCommon.CVR_CloseComm();
                 }
                 if (icdev==1)
                 {
                     return true;
                 }
                 else if (icdev == 0)
                 {
                     throw new Exception("初始化失败!");
                 }
                 else if (icdev == 2)
                 {
                     throw new Exception("寻卡失败!");
                 }
                 else if (icdev == 3)
                 {
                     throw new Exception("选卡失败!");
                 }
                 
            }
            else
            {
                if (icdev == 0)
                {
                    throw new Exception("动态库加载失败!");
                }
                else if (icdev == 2)
                {
                    throw new Exception("端口打开失败!");
                }

            }

            return true; 
            
        }

        /// <summary>
        /// 读取身份证号
        /// </summary>
        public static Boolean ReadIdentity(ref string identity)
        {
            string result = string.Empty;

            if (Init())
            {
                int iRet = HSFuncCommon.CVR_Read_FPContent();
                if (iRet == 1)
                {
                    int iLen = 0;

                    byte[] IDNO = new byte[128];
                    iLen = 128;
             
                    // Passing IDNO[0] by ref hands the native call the start of the 128-byte
                    // buffer, with iLen giving its capacity.
                    HSFuncCommon.GetPeopleIDCode(ref IDNO[0], ref iLen);
               
                    // The buffer is decoded as GB2312 and its NUL padding removed, so a shorter ID
                    // yields just its own characters.
                    identity= System.Text.Encoding.GetEncoding("GB2312").GetString(IDNO).Replace("\0","").Trim();
                  
                }
                else
                {
                    HSFuncCommon.CVR_CloseComm();
                    throw new Exception("读卡失败!");
                }
                
                // Closes the port that Init left open after a successful read.
                HSFuncCommon.CVR_CloseComm();
            }
            return true;
        }
 
        /// <summary>
        /// Returns true without reading anything or changing vip.
        /// </summary>
        public static Boolean ReadAll(ref JalnoVo.Vip vip)
        {
            
            return true;
        }
        #endregion


  

       
    }
}
