/*
 * Serves mobile staff as a WCF service whose methods all return JSON strings. LoginIn checks an
 * operator id and password and, on success, returns a login string from UpdateLoginStr in Message.
 * Every other public method takes that encrypted string as PwdXX and passes it through
 * LoginOnValidate, which recovers the operator id and checks that the string is still the one
 * stored for that operator. On failure the method returns the serialized ReturnRusult with an
 * error code; on success it calls BaseInfoServ with the operator id, or with settings, and
 * serializes either the ReturnRusult or a DataTable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using MireLio.BLL.Shop;
using Newtonsoft.Json;
using Quanerel.Core;

namespace MireLio.Realize.OnMobine
{
    /// <summary>
    /// Allowed means the service runs with or without ASP.NET compatibility mode turned on in the
    /// host.
    /// </summary>
    [System.ServiceModel.Activation.AspNetCompatibilityRequirementsAttribute(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
    public class MobileService:Contract.IOnMobile.IMobileService
    {
        /// <summary>
        /// 员工登录
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="Pwd"></param>
        /// <returns></returns>
        public string LoginIn(string Id, string Pwd)
        {
           
            // Login does the checking and LoginIn only turns its ReturnRusult into JSON, so every
            // login outcome, failure included, reaches the client as a normal string.
            ReturnRusult ReturnRusult = Login(Id, Pwd);
            return JsonConvert.SerializeObject(ReturnRusult);
        }

        /// <summary>
        /// 员工登录验证
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="Pwd"></param>
        private ReturnRusult Login(string Id, string Pwd)
        {
            ReturnRusult result = new ReturnRusult();
            // The stored password is fetched before the Id check below, so BaseInfoServ.Login is
            // also called with an empty Id.
            string pwd = BaseInfoServ.Login(Id);
            // An empty Id or an empty stored password gives code 002; a stored password that does
            // not match gives 001; a refused grant gives 010; so the client can tell these cases
            // apart by Code.
            if (Id == "" || pwd == "")
            {
                result.resultBool = false;
                result.Code = "002";
                result.resultError = "登录失败";
            }
            else
            {
                // A plain, case-sensitive string comparison of the submitted password with the
                // stored value.
                if (Pwd == pwd)
                {
                    string StrError = "";
                    string Grant = BaseInfoServ.GetIsHasGrant(Id, out StrError);
                    // A Grant of "-1" blocks the login and passes StrError, filled by
                    // GetIsHasGrant, to the client as resultError.
                    if (Grant == "-1")
                    {
                        result.resultBool = false;
                        result.Code = "010";
                        result.resultError = StrError;
                    }
                    else
                    {
                        result.resultBool = true;
                        string DeliverySetting = BaseInfoServ.GetDeliverySetting();
                        // Only a successful login renews the login string; its returned value is
                        // what the client must send back as PwdXX on later calls.
                        string strLoginStr = UpdateLoginStr(Id);
                        // On success Code carries two settings, not an error code; with
                        // DeliverySetting "1" and Grant "0" it reads "DeliverySetting=1;Grant=0".
                        result.Code = "DeliverySetting=" + DeliverySetting + ";Grant=" + Grant;
                        result.Message = strLoginStr;
                    }
                }
                else
                {
                    result.resultBool = false;
                    result.Code = "001";
                    result.resultError = "帐号或者密码错误";
                }
            }

            return result;
        }

        /// <summary>
        /// 更新登录字符串
        /// </summary>
        /// <param name="OperId"></param>
        private string UpdateLoginStr(string OperId)
        {
             // Delegates unchanged; kept as a separate method so Login only asks for the new
             // string once every check has passed.
             return BaseInfoServ.UpdateLoginStr(OperId);
        }

        /// <summary>
        /// 登录是否成功验证
        /// </summary>
        /// <param name="PwdXX"></param>
        /// <returns></returns>
        private ReturnRusult LoginOnValidate(string PwdXX)
        {
            // Every method other than LoginIn runs this check first and uses the Message it sets
            // as the operator id.
            ReturnRusult result = new ReturnRusult();
            // The key is the fixed literal shown, so PwdXX must have been encrypted with that same
            // key.
            string pwdstr = StreamUtil.Decrypt(PwdXX, "XXXXXXXX");
             // A decrypted text without ';' counts as not logged in (002); a text such as
             // "1001;abc" splits into "1001" and "abc", and only the first part is used.
             if (pwdstr.Contains(";"))
             {
                 string[] pwdArr = pwdstr.Split(';');
                 // A text that begins with ';' gives an empty operator id and the same 002 answer.
                 if (pwdArr[0] != "")
                 {

                     // The whole encrypted PwdXX, not the decrypted text, must equal the value
                     // GetPwdStr returns for the operator; if it differs, the caller gets 004.
                     if (BaseInfoServ.GetPwdStr(pwdArr[0]) == PwdXX)
                     {
                         result.resultBool = true;
                         // Message carries the operator id, for example "1001", into the calling
                         // method's BaseInfoServ calls.
                         result.Message = pwdArr[0];
                     }
                     else
                     {
                         result.resultBool = false;
                         result.Code = "004";
                         result.resultError = "该用户已在其他地方登录";
                     }
                 }
                 else
                 {
                     result.resultBool = false;
                     result.Code = "002";
                     result.resultError = "未登录";
                 }
             }
             else
             {
                 result.resultBool = false;
                 result.Code = "002";
                 result.resultError = "未登录";
             }
            return result;

        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="OldPwd"></param>
        /// <param name="NewPwd"></param>
        /// <param name="PwdXX">加密字符串</param>
        /// <returns></returns>
        public string UpdatePwd(string OldPwd, string NewPwd, string PwdXX)
        {
             // Each protected method returns the failed validation result as it is, so the client
             // receives Code and resultError from LoginOnValidate.
             ReturnRusult result = LoginOnValidate(PwdXX);
             if (!result.resultBool)
             {
                 return JsonConvert.SerializeObject(result);
             }

            // If UpdatePwd affects no rows (i is 0 or less), the old password is taken as wrong
            // and code 005 is returned; on success the JSON still holds the operator id in
            // Message.
            int i = BaseInfoServ.UpdatePwd(result.Message, OldPwd, NewPwd);
            if (i <= 0)
            {
                result.resultBool = false;
                result.Code = "005";
                result.resultError = "密码错误";
            }
            return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// 获取设置的商品分类级数
        /// </summary>
        /// <param name="PwdXX"></param>
        /// <returns></returns>
        public string GetItemClsLevels(string PwdXX)
        {
            ReturnRusult result = LoginOnValidate(PwdXX);
            if (!result.resultBool)
            {
                return JsonConvert.SerializeObject(result);
            }
            // Code is reused to carry the configured level count on success rather than an error
            // code.
            result.Code = BaseInfoServ.GetItemClsLevels();
            return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// 设置商品分类级数
        /// </summary>
        /// <param name="Levels"></param>
        /// <param name="PwdXX"></param>
        /// <returns></returns>
        public string SetItemClsLevels(string Levels, string PwdXX)
        {
            ReturnRusult result = LoginOnValidate(PwdXX);
            if (!result.resultBool)
            {
                return JsonConvert.SerializeObject(result);
            }
            // The reply on success is the validation result unchanged, with resultBool true and
            // Message holding the operator id.
            BaseInfoServ.SetItemClsLevels(Levels);
            return JsonConvert.SerializeObject(result);
        }


        /// <summary>
        /// 获取近期销售日期
        /// </summary>
        /// <param name="PwdXX"></param>
        /// <returns></returns>
        public string GetLatelyDate(string PwdXX)
        {
            ReturnRusult result = LoginOnValidate(PwdXX);
            if (!result.resultBool)
            {
                return JsonConvert.SerializeObject(result);
            }
            DataTable dt = BaseInfoServ.GetLatelyDate(result.Message);
            // The success body is a serialized DataTable, a JSON array of rows, while a failed
            // check returns a ReturnRusult object, so clients must handle both shapes.
            return JsonConvert.SerializeObject(dt);
        }

        /// <summary>
        /// 获取近期商品销售情况
        /// </summary>
        /// <param name="Year"></param>
        /// <param name="PwdXX"></param>
        /// <returns></returns>
        public string GetLatelyItemList(string Year, string PwdXX)
        {
            ReturnRusult result = LoginOnValidate(PwdXX);
            if (!result.resultBool)
            {
                return JsonConvert.SerializeObject(result);
            }
            // Year is passed through as text with no parsing or range check here.
            DataTable dt = BaseInfoServ.GetLatelyItemList(Year, result.Message);
            return JsonConvert.SerializeObject(dt);
        }

        /// <summary>
        /// 获取热销商品
        /// </summary>
        /// <param name="Page"></param>
        /// <param name="PwdXX"></param>
        /// <returns></returns>
        public string GetHotItemList(string Page, string PwdXX)
        {
            ReturnRusult result = LoginOnValidate(PwdXX);
            if (!result.resultBool)
            {
                return JsonConvert.SerializeObject(result);
            }
            // Page is passed as given; unlike the category and scan lists, an empty Page is not
            // replaced with "1".
            DataTable dt = BaseInfoServ.GetHotItemList(Page, result.Message);
            return JsonConvert.SerializeObject(dt);
        }

        /// <summary>
        /// 设置商品关注列表
        /// </summary>
        /// <param name="ItemId"></param>
        /// <param name="PwdXX"></param>
        /// <returns></returns>
        public string SetSaveItemList(string ItemId, string PwdXX)
        {
            ReturnRusult result = LoginOnValidate(PwdXX);
            if (!result.resultBool)
            {
                return JsonConvert.SerializeObject(result);
            }
            // A count of 0 or less means nothing was saved and becomes code 006.
            int i = BaseInfoServ.SetSaveItemList(result.Message, ItemId);
            if (i <= 0)
            {
                result.resultBool = false;
                result.Code = "006";
                result.resultError = "设置收藏商品错误";
            }
            return JsonConvert.SerializeObject(result);
        }


        /// <summary>
        /// 获取商品关注列表
        /// </summary>
        /// <param name="PwdXX"></param>
        /// <returns></returns>
        public string GetSaveItemList(string PwdXX)
        {
            ReturnRusult result = LoginOnValidate(PwdXX);
            if (!result.resultBool)
            {
                return JsonConvert.SerializeObject(result);
            }
            // The list is filtered by the operator id taken from PwdXX, so the client does not
            // send it.
            DataTable dt = BaseInfoServ.GetSaveItemList(result.Message);
            return JsonConvert.SerializeObject(dt);
        }

        /// <summary>
        /// 取消关注商品
        /// </summary>
        /// <param name="ItemId"></param>
        /// <param name="PwdXX"></param>
        /// <returns></returns>
        public string DelSaveItemList(string ItemId,string PwdXX)
        {
            ReturnRusult result = LoginOnValidate(PwdXX);
            if (!result.resultBool)
            {
                return JsonConvert.SerializeObject(result);
            }
            // As with saving, a count of 0 or less is reported as a failure, here code 009.
            int i = BaseInfoServ.DelSaveItemList(result.Message, ItemId);
            if (i <= 0)
            {
                result.resultBool = false;
                result.Code = "009";
                result.resultError = "取消设置收藏商品错误";
            }
            return JsonConvert.SerializeObject(result);
        }


        /// <summary>
        /// 获取商品分类列表
        /// </summary>
        /// <param name="PwdXX"></param>
        /// <returns></returns>
        public string GetItemClsList(string PwdXX)
        {
            ReturnRusult result = LoginOnValidate(PwdXX);
            if (!result.resultBool)
            {
                return JsonConvert.SerializeObject(result);
            }
            string ss = BaseInfoServ.GetItemClsLevelsSet();
            // An empty level setting falls back to "1"; a null setting is passed on as is, since
            // it is not equal to "".
            DataTable dt = BaseInfoServ.GetItemClsList(ss == "" ? "1" : ss);
            return JsonConvert.SerializeObject(dt);
        }

        /// <summary>
        /// 获取商品分类下商品列表
        /// </summary>
        /// <param name="ItemClsId"></param>
        /// <param name="Page"></param>
        /// <param name="PwdXX"></param>
        /// <returns></returns>
        public string GetClsToItemList(string ItemClsId,string Page, string PwdXX)
        {
            ReturnRusult result = LoginOnValidate(PwdXX);
            if (!result.resultBool)
            {
                return JsonConvert.SerializeObject(result);
            }
            // The operator id goes second here but third in GetRequestItemList, so the argument
            // order differs between these two calls.
            DataTable dt = BaseInfoServ.GetClsToItemList(ItemClsId, result.Message, Page == "" ? "1" : Page);
            return JsonConvert.SerializeObject(dt);
        }

        /// <summary>
        /// 获取条码枪扫描的商品信息
        /// </summary>
        /// <param name="ItemId"></param>
        /// <param name="Page"></param>
        /// <param name="PwdXX"></param>
        /// <returns></returns>
        public string GetRequestItemList(string ItemId, string Page, string PwdXX)
        {
            ReturnRusult result = LoginOnValidate(PwdXX);
            if (!result.resultBool)
            {
                return JsonConvert.SerializeObject(result);
            }
            // An empty Page becomes "1"; any other value, including a non-numeric one, is
            // forwarded unchanged.
            DataTable dt = BaseInfoServ.GetRequestItemList(ItemId, Page == "" ? "1" : Page ,result.Message);
            return JsonConvert.SerializeObject(dt);
        }

        /// <summary>
        /// 保存采购申请
        /// </summary>
        /// <param name="ItemList"></param>
        /// <param name="PwdXX"></param>
        /// <returns></returns>
        public string SaveEnquiryRequest(string ItemList, string PwdXX)
        {
            string Message = "";
            ReturnRusult result = LoginOnValidate(PwdXX);
            if (!result.resultBool)
            {
                return JsonConvert.SerializeObject(result);
            }
            // Items are separated by '|', so "a|b|" yields three entries, the last one empty; a
            // null ItemList throws here, after validation has passed.
            List<string> List = ItemList.Split(new char[] { '|' }).ToList();
            // On failure the business layer's Message becomes resultError under code 007.
            bool IsSaveEnquiryRequest=BaseInfoServ.SaveEnquiryRequest(List,result.Message, out Message);
            if (!IsSaveEnquiryRequest)
            {
                result.resultBool = false;
                result.Code = "007";
                result.resultError = Message;
            }
            return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// 获取配送收货单列表
        /// </summary>
        /// <param name="Id">0全部 1收货 2已完成</param>
        /// <param name="PwdXX"></param>
        /// <returns></returns>
        public string GetDelivery(string Id, string PwdXX)
        {
            ReturnRusult result = LoginOnValidate(PwdXX);
            if (!result.resultBool)
            {
                return JsonConvert.SerializeObject(result);
            }
            // Id selects the status filter described in the parameter notes and is forwarded
            // without checking.
            DataTable dt = BaseInfoServ.GetDelivery(result.Message, Id);
            return JsonConvert.SerializeObject(dt);
        }

        /// <summary>
        /// 获取配送收货单条目
        /// </summary>
        /// <param name="Id">配送收货编号</param>
        /// <param name="PwdXX"></param>
        /// <returns></returns>
        public string GetDeliveryEntry(string Id, string PwdXX)
        {
            ReturnRusult result = LoginOnValidate(PwdXX);
            if (!result.resultBool)
            {
                return JsonConvert.SerializeObject(result);
            }
            DataTable dt = BaseInfoServ.GetDeliveryEntry(result.Message, Id);
            return JsonConvert.SerializeObject(dt);
        }

        /// <summary>
        /// 保存收货审核
        /// </summary>
        /// <param name="ItemList"></param>
        /// <param name="VoucherId"></param>
        /// <param name="PwdXX"></param>
        /// <returns></returns>
        public string SaveDeliveryReceiving(string ItemList,string VoucherId, string PwdXX)
        {
           
            ReturnRusult result = LoginOnValidate(PwdXX);
            if (!result.resultBool)
            {
                return JsonConvert.SerializeObject(result);
            }
            List<string> List = ItemList.Split(new char[] { '|' }).ToList();
            // ItemList is split the same way as in SaveEnquiryRequest; a false result gives code
            // 008 with a fixed message instead of a message from the business layer.
            bool IsSaveDeliveryReceiving = BaseInfoServ.SaveDeliveryReceiving(List, result.Message, VoucherId);
            if (!IsSaveDeliveryReceiving)
            {
                result.resultBool = false;
                result.Code = "008";
                result.resultError = "收货保存审核错误";
            }
            return JsonConvert.SerializeObject(result);
        }

    }

    /// <summary>
    /// Reply envelope serialized by Newtonsoft into every JSON answer that is not a DataTable.
    /// </summary>
    class ReturnRusult
    {
        /// <summary>
        /// True when the call succeeded; false comes with an error Code and resultError.
        /// </summary>
        public bool resultBool { get; set; }

        /// <summary>
        /// An error code such as 001 or 005 on failure; on some successes it carries data instead,
        /// such as the login settings or the category level count.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Text shown for a failure.
        /// </summary>
        public string resultError { get; set; }

        /// <summary>
        /// The login string after LoginIn, otherwise the operator id recovered from PwdXX.
        /// </summary>
        public string Message { get; set; }
    }
}
