/*
 * Synchronises customers, their users and function permissions into the Customer, Software, User
 * and UserFunc tables, and reads them back. InsertCustomer upserts a customer keyed on Id and
 * ProductId and adds its Software row on first insert. InsertUser upserts each user, gives new
 * users a five-digit password, queues a notification row in Msg_to_temp, then seeds default
 * functions and applies listed ones. GetUsers returns a customer's users and functions as two
 * tables, and the remaining methods delete, expire, unbind or reset one user, or update customer
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using MireLio.Common;
using Quanerel.Core;
using System.Data;
using ElleRio.BaseInfo;

namespace MireLio.BLL.OSS
{
    public class OSSServ : BaseServ
    {
        /// <summary>
        /// Wraps the bi_t_product_serial rows for serialNo in a DataSet holding that single table.
        /// </summary>
        public static DataSet GetSerialInfo(string serialNo)
        {
            DataSet ds = new DataSet();
            string sql = "select  serial_no,product_no,version_no,dealer_no,dog_id"
                          + " from bi_t_product_serial where serial_no=" + SqlUtil.GetSQLValue(serialNo);
            ds.Tables.Add(CityDb("").GetTable(sql));
            return ds;
        }

        public static void InsertCustomer(CustomerEntity entity)
        {
            // The customer key is the Id and ProductId pair; when it exists, only
            // ServerSideVersion is refreshed and the other entity fields are ignored.
            string sql = "select count(1) from Customer where Id=" + SqlUtil.GetSQLValue(entity.Id) + " and ProductId=" + SqlUtil.GetSQLValue(entity.ProductId);
            if (BaseUtil.VarToInt(CityDb("").GetScalar(sql)) > 0)
            {
                sql = "update Customer set ServerSideVersion=" + SqlUtil.GetSQLValue(entity.ServerSideVersion) + " where Id=" + SqlUtil.GetSQLValue(entity.Id) + " and ProductId=" + SqlUtil.GetSQLValue(entity.ProductId);
                CityDb("").Exec(sql);
            }
            else
            {
                // A new customer row takes the entity's fields, with CreateDate formatted by
                // DateUtil and VersionNo converted to text first.
                sql = @"insert into Customer(Id,Name,OrganId,SoftwareId,DogId,VersionNo,ValidFlag,CreateOper,CreateDate,memo,ProductId,ServerSideVersion,SoftwareType)
                                 values("
                            + SqlUtil.GetSQLValue(entity.Id) + ","
                            + SqlUtil.GetSQLValue(entity.Name) + ","
                            + SqlUtil.GetSQLValue(entity.OrganId) + ","
                            + SqlUtil.GetSQLValue(entity.SoftwareId) + ","
                            + SqlUtil.GetSQLValue(entity.DogId) + ","
                            + SqlUtil.GetSQLValue(BaseUtil.VarToStr(entity.VersionNo)) + ","
                            + SqlUtil.GetSQLValue(entity.ValidFlag) + ","
                            + SqlUtil.GetSQLValue(entity.CreateOper) + ","
                            + SqlUtil.GetSQLValue(DateUtil.Format(entity.CreateDate)) + ","
                            + SqlUtil.GetSQLValue(entity.Memo) + ","
                            + SqlUtil.GetSQLValue(entity.ProductId) + ","
                            + SqlUtil.GetSQLValue(entity.ServerSideVersion) + ","
                            + SqlUtil.GetSQLValue(entity.SoftwareType) + ")";
                CityDb("").Exec(sql);

                sql = "select count(1) from Software where Id=" + SqlUtil.GetSQLValue(entity.SoftwareId);
                // The Software row is added only after a new customer insert and only when
                // SoftwareId is absent, so an existing row keeps its name and version.
                if (BaseUtil.VarToInt(CityDb("").GetScalar(sql)) > 0) return;

                sql = @"insert into Software(Id,Name,VersionNo,Memo)
                               values(" + SqlUtil.GetSQLValue(entity.SoftwareId) + ","
                               + SqlUtil.GetSQLValue(entity.ProductName) + ","
                               + BaseUtil.VarToStr(SqlUtil.GetSQLValue(entity.VersionNo)) + ","
                               + @"'自动生成')";
                CityDb("").Exec(sql);
            }
        }

        private static string CreatePassword()
        {
            // Reads four bytes from a cryptographic generator as an unsigned 32-bit number, keeps
            // the remainder of division by 100000 and pads it to five digits: 4294967295 gives
            // 67295, and 42 gives 00042.
            byte[] bytes = new byte[4];
            RandomNumberGenerator rng = RandomNumberGenerator.Create();
            rng.GetBytes(bytes);
            int value = (int)(BitConverter.ToUInt32(bytes, 0) % 100000);
            return value.ToString("D5");
        }

        public static void InsertUser(List<UserEntity> list, string productId)
        {
           
            string sql = "";
            // Each user runs through three steps: upsert the User row, seed default functions if
            // it has none, then apply its listed functions.
            foreach (UserEntity entity in list)
            {
                //密码
                string pass = CreatePassword();

                // A user is identified by Id, CustomerId and productId together. A match only
                // refreshes descriptive fields and ValidFlag, leaving Password and ValidDate
                // untouched and the freshly generated password unused.
                sql = "select count(1) from [User] where Id=" + SqlUtil.GetSQLValue(entity.Id) + " and CustomerId=" + SqlUtil.GetSQLValue(entity.CustomerId) + " and ProductId=" + SqlUtil.GetSQLValue(productId);
                if (BaseUtil.VarToInt(CityDb("").GetScalar(sql)) > 0)
                {
                    sql = "update [User] set CustomerId=" + SqlUtil.GetSQLValue(entity.CustomerId)
                                           + ",Name=" + SqlUtil.GetSQLValue(entity.Name)
                                           + ",Title=" + SqlUtil.GetSQLValue(entity.Title)
                                           + ",Tel=" + SqlUtil.GetSQLValue(entity.Tel)
                                           + ",OSType=" + SqlUtil.GetSQLValue(entity.OSType)
                                           + ",ValidFlag=" + SqlUtil.GetSQLValue(entity.ValidFlag)
                                           + " where Id=" + SqlUtil.GetSQLValue(entity.Id) + " and CustomerId=" + SqlUtil.GetSQLValue(entity.CustomerId) + " and ProductId=" + SqlUtil.GetSQLValue(productId);
                    CityDb("").Exec(sql);
                }
                else
                {
                    // Any existing row with the same Id, under any customer or product, supplies
                    // its password, which is decrypted and reused so one Id keeps one password.
                    sql = @" select top 1 Password from [User] where Id = " + SqlUtil.GetSQLValue(entity.Id);
                    string oldPwd = BaseUtil.VarToStr(CityDb("").GetScalar(sql));
                    if (oldPwd != "")
                    {
                        pass = StreamUtil.Decrypt(oldPwd, "CHANGEME"); //如果用户有老密码则使用老密码
                    }

                    // The password is stored encrypted with the same key used for decryption
                    // above, and ValidDate is set three months after today's date.
                    sql = @"insert into [User](Id,Password,CustomerId,Name,Title,Tel,ValidFlag,Memo,ValidDate,ProductId,OSType)
                                 values("
                                       + SqlUtil.GetSQLValue(entity.Id) + ","
                                       + SqlUtil.GetSQLValue(StreamUtil.Encrypt(pass, "CHANGEME")) + ","
                                       + SqlUtil.GetSQLValue(entity.CustomerId) + ","
                                       + SqlUtil.GetSQLValue(entity.Name) + ","
                                       + SqlUtil.GetSQLValue(entity.Title) + ","
                                       + SqlUtil.GetSQLValue(entity.Id) + ","
                                       + SqlUtil.GetSQLValue(entity.ValidFlag) + ","
                                       + SqlUtil.GetSQLValue(entity.Memo) + ","
                                       + SqlUtil.GetSQLValue(System.DateTime.Today.AddMonths(3).ToString("yyyy-MM-dd")) + ","
                                       + SqlUtil.GetSQLValue(productId) + ","
                                       + SqlUtil.GetSQLValue(entity.OSType)
                                       + ")";
                    CityDb("").Exec(sql);

                    //发一个通知，告诉用户密码
                    try
                    {
                        // The message body holds the plain password. OSType 0 gets the text with a
                        // download address, and any other value gets the text that points to the
                        // app store.
                        if (entity.OSType == "0")
                        {
                            sql = @"insert into Msg_to_temp(msg_to,msg_title,Msg_time)
                        values(" + SqlUtil.GetSQLValue(entity.Id) + "," +
                   SqlUtil.GetSQLValue("尊敬的" + BaseUtil.VarToStr(entity.Name) + "，您使用蓝鲸老板通的账号是" + entity.Id.Trim() + "，密码是" + pass + "，蓝鲸老板通下载地址：http://mobile.example/MobileAssist/Mobile.apk 如需修改密码，请登录老板通客户端修改，谢谢。") + "," +
                   SqlUtil.GetSQLValue(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) + ")";
                        }
                        else
                        {
                            sql = @"insert into Msg_to_temp(msg_to,msg_title,Msg_time)
                        values(" + SqlUtil.GetSQLValue(entity.Id) + "," +
                   SqlUtil.GetSQLValue("尊敬的" + BaseUtil.VarToStr(entity.Name) + "，您使用蓝鲸老板通的账号是" + entity.Id.Trim() + "，密码是" + pass + "，请在APP Store中搜索“蓝鲸老板通”下载安装。如需修改密码，请登录老板通客户端修改，谢谢。") + "," +
                   SqlUtil.GetSQLValue(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) + ")";
                        }
                        // A failure to queue the message is swallowed, so the user row just
                        // inserted is kept.
                        CityDb("").Exec(sql);
                    }
                    catch
                    {
                    }
                }

                //权限,如果用户权限未添加,则取该产品的权限全部添加
                sql = " select count(1) from [UserFunc] where UserId=" + SqlUtil.GetSQLValue(entity.Id) + " and ProductId=" + SqlUtil.GetSQLValue(productId) + " and CustomerId=" + SqlUtil.GetSQLValue(entity.CustomerId);
                // Defaults are seeded only when the user has no UserFunc rows for this product and
                // customer, so running again keeps existing permissions.
                if (BaseUtil.VarToInt(CityDb("").GetScalar(sql)) <= 0)
                {
                    // A CustomerId starting with F in either case gets every ProductFunc id except
                    // 7 and 8, while others get all of them, each with UseFlag 1. An empty
                    // CustomerId makes Substring throw.
                    if (BaseUtil.VarToStr(entity.CustomerId).Substring(0, 1).ToUpper() == "F")
                    {
                        sql = @"insert into [UserFunc](UserId,FuncId,UseFlag,ProductId,CustomerId)
                                select " + SqlUtil.GetSQLValue(entity.Id) + @",FuncId,'1',"
                                    + SqlUtil.GetSQLValue(productId) + "," + SqlUtil.GetSQLValue(entity.CustomerId) + @" from [ProductFunc] where FuncId not in ('7','8') ";
                    }
                    else
                    {
                        sql = @"insert into [UserFunc](UserId,FuncId,UseFlag,ProductId,CustomerId)
                                select " + SqlUtil.GetSQLValue(entity.Id) + @",FuncId,'1',"
                                + SqlUtil.GetSQLValue(productId) + "," + SqlUtil.GetSQLValue(entity.CustomerId) + @" from [ProductFunc] ";
                    }
                       
                    
                    CityDb("").Exec(sql);
                }

                // Listed functions are applied after the seed, so their UseFlag overrides the
                // default 1 for the same FuncId.
                foreach (UserFuncEntity funcEntity in entity.UserFuncs)
                {
                    sql = "select count(1) from [UserFunc] where UserId=" + SqlUtil.GetSQLValue(funcEntity.UserId) + " and FuncId=" + SqlUtil.GetSQLValue(funcEntity.FuncId) + " and CustomerId=" + SqlUtil.GetSQLValue(entity.CustomerId);
                    // Existing rows are found by the function's UserId and FuncId and the user's
                    // CustomerId, without ProductId.
                    if (BaseUtil.VarToInt(CityDb("").GetScalar(sql)) > 0)
                    {
                        sql = "update [UserFunc] set UseFlag=" + SqlUtil.GetSQLValue(funcEntity.UseFlag)
                                                + " where UserId=" + SqlUtil.GetSQLValue(funcEntity.UserId)
                                                + " and FuncId=" + SqlUtil.GetSQLValue(funcEntity.FuncId)
                                                + " and CustomerId=" + SqlUtil.GetSQLValue(entity.CustomerId);
                    }
                    else
                    {
                        sql = @"insert into [UserFunc](UserId,FuncId,UseFlag,ProductId,CustomerId)
                                 values("
                                          + SqlUtil.GetSQLValue(funcEntity.UserId) + ","
                                          + SqlUtil.GetSQLValue(funcEntity.FuncId) + ","
                                          + SqlUtil.GetSQLValue(funcEntity.UseFlag) + ","
                                          + SqlUtil.GetSQLValue(funcEntity.ProductId) + ","
                                          + SqlUtil.GetSQLValue(entity.CustomerId)
                                          + ")";
                    }

                    // Either the update or the insert built above runs here.
                    CityDb("").Exec(sql);
                }
            }
        }

        /// <summary>
        /// serialNo is matched against CustomerId, so it names the customer. The first table holds
        /// the users with Title resolved to a Job name, and users whose Title has no Job row are
        /// left out by the inner join.
        /// </summary>
        public static DataSet GetUsers(string ProductId, string serialNo)
        {
            DataSet ds = new DataSet();
            string sql = @" select 
		                    [User].Id,
		                    Password,
		                    CustomerId,
                            ProductId,
		                    [User].Name,
		                    SerialId,
		                    Title,
                            Job.Name as TitleName,
		                    Tel,
		                    FirstDate,
		                    LastDate,
		                    ValidFlag,
                            ValidDate,
                            OSType,
		                    Memo 
                    from [User],[Job]
                    where [User].Title=[Job].Id and CustomerId=" + SqlUtil.GetSQLValue(serialNo) + " and ProductId=" + SqlUtil.GetSQLValue(ProductId);


            DataTable dt = CityDb("").GetTable(sql);
            ds.Tables.Add(dt);

            // The second query returns function rows for those users in this product, joined to
            // ProductFunc for the function name.
            sql = @"    select 
		                UserFunc.UserId,
		                UserFunc.FuncId,
                        ProductFunc.FuncName as FuncName,
                        UserFunc.CustomerId,
		                UseFlag
                    from [UserFunc],[ProductFunc]
                    where UserFunc.FuncId=ProductFunc.FuncId 
                    and UserFunc.ProductId=ProductFunc.ProductId 
                    and UserId in(select Id from [User] where CustomerId=" + SqlUtil.GetSQLValue(serialNo) + " and ProductId=" + SqlUtil.GetSQLValue(ProductId) + ") and UserFunc.ProductId=" + SqlUtil.GetSQLValue(ProductId);

            string softId = BaseUtil.VarToStr(CityDb("").GetScalar("select SoftWareId from Customer where Id=" + SqlUtil.GetSQLValue(serialNo)));
            // Functions 7 and 8 are hidden when the customer's SoftwareId is 1 or serialNo starts
            // with F, which matches the F rule InsertUser uses when seeding. An empty serialNo
            // makes Substring throw.
            if (softId == "1" || BaseUtil.VarToStr(serialNo).Substring(0, 1).ToUpper() == "F")
            {
                sql += " and UserFunc.FuncId not in('7','8') ";
            }
            // The ordering is appended after the optional filter so it stays at the end of the
            // statement.
            sql += " order by UserFunc.FuncId asc ";

            dt = CityDb("").GetTable(sql);
            ds.Tables.Add(dt);

            // Callers receive users as table 0 and functions as table 1.
            return ds;
        }

        public static void DeleteUser(UserEntity entity)
        {
            string selectSql = @"select FirstDate from [User] where Id=" + SqlUtil.GetSQLValue(entity.Id);
            string firstDate = BaseUtil.VarToStr(CityDb("").GetScalar(selectSql));
            // FirstDate is looked up by Id alone. A date later than the fixed cutoff in the code
            // blocks deletion with an exception, while an empty one allows it.
            if (firstDate != "" && BaseUtil.VarToDate(firstDate) > System.DateTime.Parse("2012-01-01"))
            {
                throw new Exception("该手机号已经使用老板通，不能删除！");
            }

            // Functions are removed for the user and product across all customers before the
            // single User row for this customer is deleted.
            string sql = "delete from UserFunc where UserId=" + SqlUtil.GetSQLValue(entity.Id) + " and ProductId=" + SqlUtil.GetSQLValue(entity.ProductId);
            CityDb("").Exec(sql);

            sql = "delete from [User] where Id=" + SqlUtil.GetSQLValue(entity.Id) + " and ProductId=" + SqlUtil.GetSQLValue(entity.ProductId) + " and CustomerId=" + SqlUtil.GetSQLValue(entity.CustomerId);
            CityDb("").Exec(sql);
        }

        public static void StopUser(UserEntity entity)
        {
            // Ends validity by setting ValidDate to one day before the database's current time;
            // the row and its functions are kept.
            string sql = "update [User] set ValidDate=dateadd(d,-1,getdate()) where Id=" + SqlUtil.GetSQLValue(entity.Id) + " and ProductId=" + SqlUtil.GetSQLValue(entity.ProductId) + " and CustomerId=" + SqlUtil.GetSQLValue(entity.CustomerId);
            CityDb("").Exec(sql);
        }

        public static void InsertCustomerVersion(string ProductId, string SerialNo, string ServerSideVersion)
        {
            // Only an existing customer is updated; nothing is inserted when SerialNo and
            // ProductId match no row.
            string sql = @"update Customer set ServerSideVersion=" + SqlUtil.GetSQLValue(ServerSideVersion) + " where Id=" + SqlUtil.GetSQLValue(SerialNo) + " and ProductId=" + SqlUtil.GetSQLValue(ProductId);
            CityDb("").Exec(sql);
        }

        public static void InsertEntInfoEntity(string ProductId, string SerialNo, string HostName, string EntName, string EntAddr, string EntLinkMan, string Mobile)
        {
            // HostName is stored as ServiceUrl, the address ListByUserId returns in each customer
            // record.
            string sql = @"update Customer set ServiceUrl=" + SqlUtil.GetSQLValue(HostName) + ",EntName=" + SqlUtil.GetSQLValue(EntName) + ",EntAddr=" + SqlUtil.GetSQLValue(EntAddr) + ",EntLinkMan=" + SqlUtil.GetSQLValue(EntLinkMan) + ",Mobile=" + SqlUtil.GetSQLValue(Mobile) + " where Id=" + SqlUtil.GetSQLValue(SerialNo) + " and ProductId=" + SqlUtil.GetSQLValue(ProductId);
            CityDb("").Exec(sql);
        }

        public static void ChangeMobile(UserEntity entity)
        {
            // Clearing SerialId unbinds the device, so the next ListByUserId call stores whichever
            // SerialId it receives.
            string sql = @" update [User] set SerialId=NULL where Id=" + SqlUtil.GetSQLValue(entity.Id) + " and ProductId=" + SqlUtil.GetSQLValue(entity.ProductId) + " and CustomerId=" + SqlUtil.GetSQLValue(entity.CustomerId);
            CityDb("").Exec(sql);
        }

        public static DataTable GetJobs()
        {
            // Returns Id and Name pairs for the Title values, the same join GetUsers uses for
            // TitleName.
            string sql = "select Id,Name from Job";
            return CityDb("").GetTable(sql);
        }

        public static void ResetPassword(UserEntity entity)
        {
            //密码
            string pass = CreatePassword();
            // The new password replaces the stored one on every row with this Id, whatever the
            // customer or product, keeping the one shared password that InsertUser relies on.
            string sql = @" update [User] set Password = " + SqlUtil.GetSQLValue(StreamUtil.Encrypt(pass, "CHANGEME")) + " where Id=" + SqlUtil.GetSQLValue(entity.Id);
            CityDb("").Exec(sql);

            //发一个通知，告诉用户密码
            sql = @"insert into Msg_to_temp(msg_to,msg_title,Msg_time)
                        values(" + SqlUtil.GetSQLValue(entity.Id) + "," +
                 SqlUtil.GetSQLValue("尊敬的" + BaseUtil.VarToStr(entity.Name) + "，您使用蓝鲸老板通的密码已重置为" + pass + "，如需修改密码，请登录老板通客户端修改，谢谢。") + "," +
                 SqlUtil.GetSQLValue(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) + ")";
            // Unlike in InsertUser, a failure here is not caught and reaches the caller after the
            // password has already changed.
            CityDb("").Exec(sql);
        }
    }
}
