/*
 * Signs request parameters by joining non-null key=value pairs with & and appending the key before
 * MD5 hashing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenveLix
{
    public class SignUtility
    {
        public static string Sign(Dictionary<string, object> ParamData, string securitykey)
        {
            string[] paramKeys = ParamData.Keys.ToArray<string>();
            Dictionary<string, string> _outputJson = new Dictionary<string, string>();

            List<string> parmList = new List<string>();

            // Keys are copied first so null entries can be removed from the caller's dictionary
            // mid-loop; pairs stay in enumeration order, unsorted, e.g. {a=1,b=null} with key K
            // hashes a=1K.
            foreach (var key in paramKeys)
            {
                if (ParamData[key] == null)
                {
                    ParamData.Remove(key);

                    continue;
                }

                parmList.Add($"{key}={ParamData[key].ToString()}");

                _outputJson.Add(key.ToString(), ParamData[key].ToString());
            }

            return SecurityUtility.Md5Encrypt(string.Join("&", parmList) + securitykey).ToLower();
        }
    }
}
