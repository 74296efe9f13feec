/*
 * Serves mobile user login and account queries over the User, Customer, UserFunc and Software
 * tables. ListByUserId verifies the password, binds or checks the device serial and then builds
 * one record per valid customer of the user. UpdateUserPwd overwrites a stored password,
 * GetServerTime reads the database clock, and GetUsersInfo lists the users sharing the given
 * user's customer. Outcomes are reported as short string codes.
 */
using System;
using System.Linq;
using MireLio.Common;
using Quanerel.Core;
using System.Data;
using ElleRio.BaseInfo;

namespace MireLio.BLL.Account
{
    public class AccountServ : BaseServ
    {
        /// <summary>
        /// Returns 1 for an unknown user or empty stored password, 2 for a wrong password, and 3
        /// for a device serial that differs or cannot be bound. Otherwise it returns the
        /// semicolon-joined customer records, and 0 only if the customer query yields no table.
        /// </summary>
        public static string ListByUserId(string Id,
            string Password,string SerialId)
        {
            try
            {
                string sql = "select Password,SerialId from [User]  where ValidFlag='1' and Id=@Id";
                // The @Id parameter is registered just before each query that uses it.
                CityDb("").AddStrP("Id", Id);
                DataRow drUser = CityDb("").GetRow(sql);
                //判断ID不存在或为空
                if (drUser == null
                    || BaseUtil.VarToStr(drUser["Password"]) == "")
                {
                    return "1"; //ID不存在
                }
                string readPassword = BaseUtil.VarToStr(drUser["Password"]);

                // The comparison is against the stored value as is, and InsertUser and
                // ResetPassword store encrypted passwords, so Password must arrive in that same
                // encrypted form.
                if (readPassword == null || !Password.Equals(readPassword))
                {
                    return "2"; //密码不正确
                }

                string readSerialId = BaseUtil.VarToStr(drUser["SerialId"]);
                // An empty stored serial means no device is bound yet: this login stores SerialId,
                // and every later login must send the same value.
                if (readSerialId == null || !(readSerialId.Length > 0))
                {
                    sql = "update [User] set SerialId=@SerialId where Id=@Id";
                    CityDb("").AddStrP("SerialId", SerialId);
                    CityDb("").AddStrP("Id", Id);
                    int result = CityDb("").Exec(sql);
                    // If no row is updated, the bind fails and is reported like a serial mismatch.
                    if (result <= 0)
                        return "3"; //手机串号不一致
                }
                else
                {
                    //判断手机串号
                    if(!readSerialId.Equals(SerialId))
                        return "3"; //手机串号不一致
                }

                string IDs = "";
                sql = "select ServiceUrl,Id from Customer where Id in (select CustomerId from [User] where Id=@Id and ValidFlag='1') and ValidFlag='1'";
                CityDb("").AddStrP("Id", Id);
                DataTable dt = CityDb("").GetTable(sql);

                if (dt != null)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        //有效截止日期
                        sql = "select ValidDate from [User] where Id=" + SqlUtil.GetSQLValue(Id) + " and CustomerId=" + SqlUtil.GetSQLValue(row["Id"]);
                        string ValidDate = BaseUtil.VarToStr(CityDb("").GetScalar(sql));
                        // An empty ValidDate stays empty; otherwise it is rewritten as yyyy-MM-dd.
                        if (ValidDate!="")
                        {
                            ValidDate = BaseUtil.VarToDate(ValidDate).ToString("yyyy-MM-dd");
                        }
                        string ServiceUrl = BaseUtil.VarToStr(row["ServiceUrl"]);
                        string CustomerId = BaseUtil.VarToStr(row["Id"]);

                        //取权限
                        sql = "select * from UserFunc where UseFlag='1' and UserId=" + SqlUtil.GetSQLValue(Id);
                        // Functions are selected by UserId alone, so each customer record carries
                        // the same list.
                        DataTable funcDt = CityDb("").GetTable(sql);
                        string FuncIds = "";
                        if (funcDt != null)
                        {
                            foreach (DataRow funcRow in funcDt.Rows)
                            {
                                // Every id gets a trailing pipe: functions 3 and 5 give 3|5|, and
                                // no functions give an empty string.
                                FuncIds += BaseUtil.VarToStr(funcRow["FuncId"]) + "|";
                            }
                        }
                        sql = @"select Software.Name from Software Software,
                            Customer,
                            [User]
                            where Software.Id=Customer.SoftwareId
                            and Customer.Id=[User].CustomerId
                            and [User].Id=" + SqlUtil.GetSQLValue(Id) + " and Customer.Id=" + SqlUtil.GetSQLValue(row["Id"]);

                        string SoftTypeID = BaseUtil.VarToStr(CityDb("").GetScalar(sql));
                        // Fields join with commas and each record ends with a semicolon. For
                        // example, customer C1 at URL U with no date, functions 3|5| and software
                        // S adds C1,U,,3|5|,S; to the result.
                        IDs = IDs + CustomerId + "," + ServiceUrl + "," + ValidDate + "," + FuncIds + "," + SoftTypeID + ";";
                    }
                    // With no matching customers the result is an empty string, not 0.
                    return IDs;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return "0"; //错误
        }

        public static string UpdateUserPwd(string Id, string Password)
        {
            string result = "0";
            try
            {
                string sql = "update [User] set Password=@Password where Id=@Id";
                CityDb("").AddStrP("Password", Password);
                CityDb("").AddStrP("Id", Id);
                int rowsaff = CityDb("").Exec(sql);
                // 1 means at least one row with this Id was updated; an unknown Id leaves 0.
                if (rowsaff > 0) result = "1";
            }
            catch (Exception ex)
            {
                result = "0";
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// 取服务器时间
        /// </summary>
        public static string GetServerTime()
        {
            // The local clock is only an initial value; getdate() from the database replaces it,
            // and just the date part is returned.
            DateTime returnStr = System.DateTime.Now;
            try
            {
                string sql = @" select getdate()";
                returnStr = BaseUtil.VarToDate(CityDb("").GetScalar(sql));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }

            return returnStr.ToString("yyyy-MM-dd");
        }

        public static DataTable GetUsersInfo(string Id)
        {
            // The subquery compares with =, so the given Id must map to at most one CustomerId.
            string sql = @"select Name,Title,ValidDate from [User]
                                where CustomerId=(select CustomerId from [User] where Id=" + SqlUtil.GetSQLValue(Id) + ")";
            return CityDb("").GetTable(sql);
        }
    }
}
