/*
 * Checks an operator id and password against the operator table and returns a string code: 0 for
 * an unknown id or empty stored password, 2 for a mismatch, 1 for success.
 */
using System;
using System.Linq;
using Quanerel.Core;
using System.Data;
namespace MireLio.BLL.Account
{
    public class OperatorServ : BaseServ
    {

        /// <summary>
        /// 销售员登录
        /// </summary>
        public static string Login(string id, string pwd)
        {
            string sql = "select password from [operator]  where Id=@Id";
            CityDb("").AddStrP("Id", id);
            DataRow dr = CityDb("").GetRow(sql);

            //判断ID不存在或为空
            if (dr == null
                || BaseUtil.VarToStr(dr["password"]) == "")
            {
                return "0"; //ID不存在
            }

            string readPassword = BaseUtil.VarToStr(dr["password"]);

            // The comparison is exact and case-sensitive.
            if (readPassword == null || !pwd.Equals(readPassword))
            {
                return "2"; //密码不正确
            }

            return "1"; //成功
        }
    }
}
