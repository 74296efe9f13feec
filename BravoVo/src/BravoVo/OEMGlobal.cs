/*
 * Reads the OEM customer name from the buffered system settings. It tells whether that name is a
 * member of the OEMCustNames enum, and maps it to that member's description.
 */
using System;
using System.Linq;
using BravoVo.App_Code;
using JalnoVo;
using Quanerel.Core;

namespace BravoVo
{
    public class OEMGlobal
    {
        #region OEM
        public static string OEMCustName
        {
            get
            {
                // A missing OEMCustName setting leaves the empty string, and IsOEM then returns
                // false.
                string oemCustName = "";
                SysSetting setModel = BufferList.GetSysSettingById("OEMCustName");
                if (setModel != null)
                {
                    oemCustName = setModel.Value;
                }
                return oemCustName;
            }
        }

        /// <summary>
        /// OEM本地判断，OEM客户、OEM自定义客户
        /// </summary>
        /// <returns></returns>
        public static bool IsOEM()
        {
            string[] names = Enum.GetNames(typeof(OEMCustNames));
            // Contains compares the names exactly, with case counted. The setting must match a
            // member name letter for letter.
            return names.Contains(OEMCustName);
        }

        /// <summary>
        /// 通过英文名称换取OEM的中文名称
        /// </summary>
        /// <returns></returns>
        public static string ChinaCustName()
        {
            // Here the match ignores case, unlike IsOEM. Enum.Parse throws when the name is empty
            // or matches no member, so a non-OEM setting fails here.
            OEMCustNames occn = (OEMCustNames)Enum.Parse(typeof(OEMCustNames), OEMGlobal.OEMCustName, true);
            string objcn = EnumUtil.GetDescription(occn);
            return objcn;
        }
        #endregion
    }
}
