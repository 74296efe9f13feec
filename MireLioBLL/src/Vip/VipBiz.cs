/*
 * Updates member rows in the Vip table, either resetting a password or overwriting profile fields.
 * Both methods pass each value through Esc before formatting it into SQL text. Both return an
 * integer status instead of throwing on a no-op.
 */
using System;
using System.Runtime.Serialization.Json;
using System.Web;

using System.Data;   
using System.Security.Cryptography;

using Quanerel.Core;

 
using ElleRio; 
using ElleRio.BaseInfo;
 

namespace MireLio.BLL.Vip
{ 
    public class VipBiz : BaseServ
    {
        /// <summary>
        /// 会员重置密码
        /// </summary>
        /// <param name="vipId">会员ID</param>
        /// <param name="NewPW">登录会员第2次MD5后的密码</param>
        /// <returns></returns>
        public static int VipResetPW(string vipId, string NewPW)
        {
            // Stays 2 when the member does not exist or the update changes no rows. Only a
            // successful update sets it to 1.
            int status = 2;

            string checkUserSql = string.Format("SELECT COUNT(*) FROM Vip " +
                " WHERE  Id='{0}' ", Esc(vipId));

            DataTable dt = BaseServ.CityDb("").GetTable(checkUserSql);

            // The query returns a single count cell, read here from row 0, column 0.
            if (Convert.ToInt32(dt.Rows[0][0]) > 0)
            {
                // The password is stored exactly as given, so the caller must pass the already
                // hashed value.
                string editPW = string.Format("UPDATE Vip SET Password='{0}' WHERE  Id='{1}' ", Esc(NewPW), Esc(vipId));
                if (BaseServ.CityDb("").Exec(editPW) > 0)
                {
                    status = 1; //成功
                }

            }

            return status;
        }

         /// <summary>
        /// 更新会员资料
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static int VipUpdateInfo(VipMEntity v)
        {
            int status = 0;

            // The placeholders are out of order. {8} is Id, {9} is Sex and {10} is Birthday,
            // matching the argument list.
            string sql = string.Format(@"UPDATE Vip
	                            SET  Name='{0}'
	                                ,IdentityCardId='{1}'
	                                ,Mobile='{2}'
	                                ,Tel='{3}'
	                                ,QQ='{4}'
	                                ,Email='{5}'
	                                ,Memo='{6}'
                                    ,Addr='{7}'
                                    ,sex='{9}'
                                    ,Birthday='{10}'
	                            WHERE Id='{8}'", Esc(v.Name),Esc(v.IdentityCardId),Esc(v.Mobile),Esc(v.Tel)
                                    ,Esc(v.QQ),Esc(v.Email),Esc(v.Memo),Esc(v.Addr),Esc(v.Id), Esc(v.Sex),Esc(v.Birthday));

             // Returns 0 when no row has v.Id.
             if (BaseServ.CityDb("").Exec(sql) > 0)
            {
               status = 1;   
            }


            return status;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string Esc(object value)
        {
            // A null returned here is formatted by string.Format as an empty string, so the column
            // is set to ''.
            if (value == null)
            {
                return null;
            }
            // Doubling quotes keeps a value such as O'Neil inside its SQL literal as O''Neil.
            return value.ToString().Replace("'", "''");
        }
    }
}
