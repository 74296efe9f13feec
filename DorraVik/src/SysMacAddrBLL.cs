/*
 * Checks whether this machine is authorised by comparing a caller-supplied string of local MAC
 * addresses with the approved entries from SysMacAddrDao.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiraRen;

namespace DorraVik
{
    public class SysMacAddrBLL
    {
        /// <summary>
        /// 判断本机Mac地址是否被授权
        /// </summary>
        /// <param name="localMacAddrList"></param>
        /// <returns></returns>
        public bool MacAddrExists(string localMacAddrList)
        {
            bool result = false;
            //拿到有效机群列表
            List<string> approvingMacAddrList = new SysMacAddrDao().GetApprovingMacAddrList();
            //判断
            foreach (string item in approvingMacAddrList)
            {
                // Each approved entry is a ';'-separated group. It matches only when every part
                // occurs as a substring of localMacAddrList, and the first match ends the search
                // with true. An empty approved list leaves the result false. Example: "A;B"
                // matches "A,B,C" but not "A,C".
                result = true;
                string[] theCms = item.Split(';');
                foreach (string theMac in theCms)
                {
                    if (!localMacAddrList.Contains(theMac))
                    {
                        result = false;
                        break;
                    }
                }
                if (result)
                {
                    break;
                }
            }
            return result;
        }

    }
}
