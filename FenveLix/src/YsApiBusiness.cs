/*
 * Wraps remote member, card, recharge, payment, coupon, order and ticket operations as methods
 * that each post a request to a fixed relative path and return part of the JSON reply. Every
 * public method goes through one of two private helpers. YouShuPostMethod sends through
 * APIHelper.SendPostRequest with the caller info and signing parameters given to the constructor;
 * YouShuPicPostMethod, used only by UploadTicket, sends through SendPicPostRequest with a fixed
 * host string instead. Both helpers read the reply as ApiResponse<TOut> and turn two reply codes
 * into a relogin YsException. Most public methods then turn any other non-zero code into a
 * YsException with the server's msg and code.
 */
using FenveLix;        
using FenveLix.ApiResponse;
using ServiceStack;
using ServiceStack.Text;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenveLix
{
    /// <summary>
    /// The constructor sets LoginData and signParam, and this class never changes them afterwards.
    /// All operations on one instance therefore send the same caller info and signing values, and
    /// the class itself needs no order of calls.
    /// </summary>
    public class YsApiBusiness
    {
        /// <summary>
        /// Passed unchanged to APIHelper.SendPostRequest on every YouShuPostMethod call. The
        /// constructor defaults it to null, and the picture upload path does not use it.
        /// </summary>
        private Dictionary<string, string> signParam { get; set; }
        //调用方信息
        private Response_MLoginAndSyn LoginData { get; set; }

        /// <summary>
        /// 实例化
        /// </summary>
        /// <param name="loginData">请求方信息</param>
        /// <param name="signParam">签名参数密文</param>
        public YsApiBusiness(Response_MLoginAndSyn loginData,Dictionary<string,string> signParam=null)
        {
            // Both values are stored as given, with no null checks; they are only read later, when
            // YouShuPostMethod forwards them to the request helper.
            LoginData = loginData;
            this.signParam = signParam;
        }

        /// <summary>
        /// Leaves LoginData and signParam null, so every request made through this instance
        /// forwards null for both to SendPostRequest.
        /// </summary>
        public YsApiBusiness()
        {

        }



        /// <summary>
        /// 公共API请求
        /// </summary>
        /// <typeparam name="T">返回结果泛型</typeparam>
        /// <param name="url">API URL</param>
        /// <param name="in">API参数</param>
        /// <param name="timeout">请求超时</param>
        /// <returns></returns>
        private ApiResponse<TOut> YouShuPostMethod<TOut, TIn>(string url, TIn @in, int timeout = 30000) where TIn : new()
        {
            // The request is sent outside the try block, so transport errors thrown by
            // SendPostRequest reach the caller as they are. Only failures from here on are wrapped
            // together with the raw reply text.
            var ret = APIHelper.SendPostRequest<TIn>(@in, url, LoginData, signParam, 30000);
            try
            {
                // JsConfig.DateHandler is a static ServiceStack setting. Assigning TimestampOffset
                // here affects all later ServiceStack JSON deserialization in the process,
                // including YouShuPicPostMethod, which does not set it itself.
                JsConfig.DateHandler = DateHandler.TimestampOffset;
                // The envelope has code, msg and data, and each caller picks TOut to match the
                // shape of data, for example List<Response_QueryProvince> for the province list.
                // If deserialization yields null, reading res.code below throws, and the handler
                // below wraps that exception like any other parse failure.
                var res = ret.FromJson<ApiResponse<TOut>>();
                // These two codes are checked before any public method sees the reply. They
                // therefore reach callers as a YsException with the "login timed out, please log
                // in again" message and the original code, never with the server's own msg.
                if (res.code == 2005 || res.code == 14002)
                    throw new YsException("登录超时，请重新登录", res.code);
                return res;
            }
            catch (YsException)
            {
                // Rethrowing stops the relogin YsException from reaching the general handler
                // below, which would turn it into a parse error and lose its code.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, such as malformed JSON or a data field that does not fit
                // TOut, becomes a plain Exception. Its message joins the original error text with
                // the full raw reply, so the actual server output is kept for diagnosis.
                throw new Exception(string.Format("有数据解析错误！error->{0},context->{1}", ex.Message, ret));
            }
        }

        /// <summary>
        /// Handles the reply envelope the same way as YouShuPostMethod, but sends through
        /// SendPicPostRequest with the ysApi host string and without LoginData or signParam. It
        /// does not set JsConfig.DateHandler, so dates are parsed with whatever handler was last
        /// assigned.
        /// </summary>
        private ApiResponse<TOut> YouShuPicPostMethod<TOut, TIn>(string url, TIn @in, string ysApi, int timeout = 30000) where TIn : new()
        {
            var ret = APIHelper.SendPicPostRequest<TIn>(@in, url, ysApi, 30000);
            try
            {
                // As in YouShuPostMethod, a null deserialization result makes the code check
                // throw, and the catch below reports it as a parse error with the raw reply.
                var res = ret.FromJson<ApiResponse<TOut>>();
                if (res.code == 2005 || res.code == 14002)
                    throw new YsException("登录超时，请重新登录", res.code);
                return res;
            }
            catch (YsException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("有数据解析错误！error->{0},context->{1}", ex.Message, ret));
            }
        }

        /// <summary>
        /// 分页查询会员信息
        /// </summary>
        /// <param name="request">接口请求对象</param>
        /// <returns></returns>
        public Response_QueryMemberPager QueryMemberPager(Request_QueryMemberPager_ReqData request)
        {

            //url
            var url = "/epr/plugin/fans/member/queryMemberPager";
            // Every public wrapper below uses this pattern: post through YouShuPostMethod, treat
            // code 0 as success, throw YsException(msg, code) for any other code, and otherwise
            // return data. A code-0 reply with null data returns null to the caller here.
            var response = YouShuPostMethod<Response_QueryMemberPager, Request_QueryMemberPager_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;

        }

        /// <summary>
        /// 查询所有省数据
        /// </summary>
        /// <returns></returns>
        public List<Response_QueryProvince> QueryProvince()
        {
            var url = "/epr/plugin/fans/area/queryProvince";
            // With TIn set to object, a null body meets the new() constraint because object has a
            // parameterless constructor. What is actually sent for null is decided by
            // SendPostRequest.
            var response = YouShuPostMethod<List<Response_QueryProvince>, object>(url, null);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 查询会员卡设置
        /// </summary>
        /// <returns></returns>
        public Response_CardExVoByCardId QuerySetting()
        {
            var url = "/epr/plugin/fans/card/getCardExVoByCardId";
            // Takes no argument, so this method does not choose which card's settings come back;
            // the request carries only the instance's caller info and signing values.
            var response = YouShuPostMethod<Response_CardExVoByCardId, object>(url, null);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 通过省id查询对应的市数据，如参数为空则查询所有市数据
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public List<Response_QueryCity> QueryCity(Request_QueryCity_ReqData request)
        {
            var url= "/epr/plugin/fans/area/queryCity";
            // The request is forwarded as given, including null. The returned list comes straight
            // from data and may be null on a code-0 reply without data.
            var response = YouShuPostMethod<List<Response_QueryCity>, Request_QueryCity_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 新增会员
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_AddMember AddMember(Request_AddMember_ReqData request)
        {
            var url = "/epr/plugin/fans/member/addMember";
            // Returns the typed Response_AddMember from data; a rejected add surfaces only as a
            // YsException with the server's msg and code.
            var response = YouShuPostMethod<Response_AddMember, Request_AddMember_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 根据会员ID获取会员详情内容
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_GetMemberEntityByUserId GetMemberEntityByUserId(Request_GetMemberEntityByUserId_ReqData request)
        {
            var url = "/epr/plugin/fans/member/getMemberEntityByUserId";
            // Returns the server's data as is; no check is made that the returned member matches
            // the id in the request.
            var response = YouShuPostMethod<Response_GetMemberEntityByUserId, Request_GetMemberEntityByUserId_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 根据openId获取会员信息
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_ErpMemberVo QueryMemberByOpenid(Request_MemberByOpenidReqVo request)
        {
            var url = "/epr/plugin/fans/member/queryMemberByOpenid";
            // Like the other lookups, an unknown openid is not specially handled here: a non-zero
            // code throws, and a code-0 reply with null data returns null.
            var response = YouShuPostMethod<Response_ErpMemberVo, Request_MemberByOpenidReqVo>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 对会员进行修改
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public bool UpdateMember(Request_UpdateMember_ReqData request)
        {
            var url = "/epr/plugin/fans/member/updateMember";
            // data is read as bool? and then discarded, so success depends on code alone. The
            // method either returns true or throws and never returns false.
            var response = YouShuPostMethod<bool?, Request_UpdateMember_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return true;
        }

        /// <summary>
        /// 查询商户会员升级规则
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_QueryMemberGradeRule QueryMemberGradeRule(Request_QueryMemberGradeRule_ReqData request)
        {
            var url = "/epr/plugin/fans/integral/queryMemberGradeRule";
            // The request type only shapes the body; the rule object comes back directly from
            // data.
            var response = YouShuPostMethod<Response_QueryMemberGradeRule, Request_QueryMemberGradeRule_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 查询门店营业员列表
        /// </summary>
        /// <returns></returns>
        public List<Response_QueryStoreClerkList> QueryStoreClerkList()
        {
            var url = "/epr/plugin/fans/card/queryStoreClerkList";
            // No request body. The clerk list is returned as deserialized and may be null or empty
            // on a code-0 reply.
            var response = YouShuPostMethod<List<Response_QueryStoreClerkList>, object>(url, null);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 查询充值规则列表
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public List<Response_QueryRechargeRuleList> QueryRechargeRuleList(Request_QueryRechargeRuleList_ReqData request)
        {
            var url = "/epr/plugin/fans/recharge/queryRechargeRuleList";
            // Returns the rule list from data unchanged; no filtering or ordering is applied here.
            var response = YouShuPostMethod<List<Response_QueryRechargeRuleList>, Request_QueryRechargeRuleList_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 查询实体友数卡列表
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_QueryEntityCardPage QueryEntityCardPage(Request_QueryEntityCardPage_ReqData request)
        {
            var url = "/epr/plugin/fans/entityCard/queryEntityCardPage";
            // Paging values are whatever the request carries; the page object is returned from
            // data unchanged.
            var response = YouShuPostMethod<Response_QueryEntityCardPage, Request_QueryEntityCardPage_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 获取会员卡充值订单号
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public string GetOrderId(Request_GetOrderId_ReqData request)
        {
            var url = "/epr/plugin/fans/memberPay/getOrderId";
            // The order number comes back as the raw data string, so a code-0 reply with no data
            // returns null.
            var response = YouShuPostMethod<string, Request_GetOrderId_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 会员卡充值 （二维码充值使用）
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_MemberRecharge MemberRecharge(Request_MemberRecharge_ReqData request)
        {
            var url = "/epr/plugin/fans/memberPay/memberRecharge";
            // Returns the typed recharge result. MemberRechargeDIY below reads its reply into the
            // same Response_MemberRecharge type from a different path.
            var response = YouShuPostMethod<Response_MemberRecharge, Request_MemberRecharge_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;

        }

        /// <summary>
        /// 会员卡自定义赠送金额充值（收银端、二维码充值使用）
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns>会员卡充值接口返回结果类</returns>
        public Response_MemberRecharge MemberRechargeDIY(Request_MemberRechargeDIY_ReqData request)
        {
            var url = "/epr/plugin/fans/memberPay/memberRechargeDIY";
            // Shares Response_MemberRecharge with MemberRecharge, so callers handle both replies
            // alike even though the request types differ.
            var response = YouShuPostMethod<Response_MemberRecharge, Request_MemberRechargeDIY_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 通过手机号，批量充值
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_BatchRecharge BatchRecharge(Request_BatchRecharge_ReqData request)
        {
            var url = "/epr/plugin/fans/memberPay/batchRecharge";
            // Typed batch result from data. BatchRechargeV2 below posts to a different path and
            // returns its data untyped.
            var response = YouShuPostMethod<Response_BatchRecharge, Request_BatchRecharge_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;

        }

        /// <summary>
        /// 通过cardId批量充值
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public object BatchRechargeV2(Request_BatchRechargeV2_ReqData request)
        {
            var url = "/epr/plugin/fans/memberPay/batchRechargeV2";
            // data is read as object and returned without conversion, so callers must inspect the
            // deserialized value themselves.
            var response = YouShuPostMethod<object, Request_BatchRechargeV2_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 换卡接口
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public bool UserChangeCard(Request_UserChangeCard_ReqData request)
        {
            var url = "/epr/plugin/fans/entityCard/userChangeCard";
            // data is read as string and discarded; the method returns true on code 0 and
            // otherwise throws. The card operations that follow use the same rule.
            var response = YouShuPostMethod<string, Request_UserChangeCard_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return true;
        }


        /// <summary>
        /// 补卡接口
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public bool UserReapplyCard(Request_UserReapplyCard_ReqData request)
        {
            var url = "/epr/plugin/fans/entityCard/userReapplyCard";
            // Returns true only on code 0. The reply's data string is ignored, as in
            // UserChangeCard.
            var response = YouShuPostMethod<string, Request_UserReapplyCard_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return true;
        }


        /// <summary>
        /// 挂失和解挂会员卡
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public bool UserLossOrNotLossCard(Request_UserLossOrNotLossCard_ReqData request)
        {
            var url = "/epr/plugin/fans/entityCard/userLossOrNotLossCard";
            // One path serves both reporting a card lost and reversing that; which one happens is
            // decided by the request contents, not by this method.
            var response = YouShuPostMethod<string, Request_UserLossOrNotLossCard_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return true;
        }


        /// <summary>
        /// 退卡接口
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public bool UserExitCard(Request_UserExitCard_ReqData request)
        {
            var url = "/epr/plugin/fans/entityCard/userExitCard";
            // Success is decided by code alone, and any data the server returns is dropped.
            var response = YouShuPostMethod<string, Request_UserExitCard_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return true;
        }


        /// <summary>
        /// 修改实体友数卡密码接口
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public bool UserUpdatePasswordCard(Request_UserUpdatePasswordCard_ReqData request)
        {
            var url = "/epr/plugin/fans/entityCard/userUpdatePasswordCard";
            // The password values travel inside the request object; this method only checks code
            // and returns true.
            var response = YouShuPostMethod<string, Request_UserUpdatePasswordCard_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return true;
        }


        /// <summary>
        /// 修改实体友数卡金额接口
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public bool UserUpdateMoneyCard(Request_UserUpdateMoneyCard_ReqData request)
        {
            var url = "/epr/plugin/fans/entityCard/userUpdateMoneyCard";
            // A balance change reports success only through code 0; no updated amount is returned
            // to the caller.
            var response = YouShuPostMethod<string, Request_UserUpdateMoneyCard_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return true;
        }


        /// <summary>
        /// 对实体卡进行充磁
        /// </summary>
        /// <param name="cradId">会员卡ID</param>
        /// <returns></returns>
        public string UserMagnetizeCard(string cradId)
        {
            // The anonymous object sends the argument under the field name cardCode. Because TIn
            // is given as object, the anonymous type, which has no parameterless constructor,
            // still meets the new() constraint.
            var request = new { cardCode = cradId };//用匿名对象来强制转化
            var url = "/epr/plugin/fans/entityCard/userMagnetizeCard";
            var response = YouShuPostMethod<string, object>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 获取下一张会员卡卡号
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public string GetNextCodeV2(Request_GetNextCodeV2_ReqData request)
        {
            var url = "/epr/plugin/fans/entityCard/getNextCodeV2";
            // The next card number is returned as the raw data string and is not parsed or checked
            // here.
            var response = YouShuPostMethod<string, Request_GetNextCodeV2_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 创建会员卡
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public List<Response_CreateV2> CreateV2(Request_CreateV2_ReqData request)
        {
            var url =  "/epr/plugin/fans/entityCard/create";
            // Returns the list of created cards from data; the relative path ends in create
            // without a V2 suffix.
            var response = YouShuPostMethod<List<Response_CreateV2>, Request_CreateV2_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 批量开通实体卡
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public bool BatchOpeateEntityCard(Request_BatchOpeateEntityCard_ReqData request)
        {
            var url = "/epr/plugin/fans/entityCard/batchOpeateEntityCard";
            // data is read as bool? and discarded, so the method either returns true or throws.
            var response = YouShuPostMethod<bool?, Request_BatchOpeateEntityCard_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return true;
        }


        /// <summary>
        /// 开关实体卡
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public bool OpeateEntityCard(Request_OpeateEntityCard_ReqData request)
        {
            var url = "/epr/plugin/fans/entityCard/opeateEntityCard";
            // Same success rule as BatchOpeateEntityCard: true on code 0, YsException otherwise.
            var response = YouShuPostMethod<bool?, Request_OpeateEntityCard_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return true;
        }


        /// <summary>
        /// 获取卡的可用门店列表
        /// </summary>
        /// <returns></returns>
        public List<Response_GetShopStores> GetShopStores()
        {
            var url = "/epr/plugin/fans/card/getShopStores";
            // No request body; the store list comes back exactly as deserialized.
            var response = YouShuPostMethod<List<Response_GetShopStores>, object>(url, null);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 查询卡等级数据
        /// </summary>
        /// <returns></returns>
        public List<Response_GetCardGrades> GetCardGrades()
        {
            var url = "/epr/plugin/fans/entityCard/queryCardGradeIdName";
            // Posts to the same path as QueryCardGradeIdName but with no body, and reads the reply
            // as Response_GetCardGrades. The two methods differ only in request and result types.
            var response = YouShuPostMethod<List<Response_GetCardGrades>, object>(url, null);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 通过卡属性，查询会员卡
        /// </summary>
        /// <returns></returns>
        public Response_GetCardProperties GetCardProperties()
        {
            var url = "/epr/plugin/fans/card/getCardProperties";
            // Sends no parameters despite the summary; the returned properties object is data as
            // deserialized.
            var response = YouShuPostMethod<Response_GetCardProperties, object>(url, null);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 校正会员等级
        /// </summary>
        /// <returns></returns>
        public List<Response_SyncMemberGrade> SyncMemberGrade()
        {
            var url = "/epr/plugin/fans/member/syncMemberGrade";
            // No body is sent. The list in data is returned unchanged and may be null on a code-0
            // reply.
            var response = YouShuPostMethod<List<Response_SyncMemberGrade>, object>(url, null);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 通过会员卡号、身份证号码、手机号的方式来重置会员的支付密码
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public string ResetPasswordByCardNumber(Request_ResetPasswordByCardNumber_ReqData request)
        {
            var url = "/epr/plugin/fans/member/resetPasswordByCardNumber";
            // On code 0 the fixed text "成功" ("success") is returned and the server's data is
            // discarded; other codes throw.
            var response = YouShuPostMethod<string, Request_ResetPasswordByCardNumber_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return "成功";
        }


        /// <summary>
        /// 通过旧密码并携带新密码，对实体卡密码进行修改。
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public string ResetOrUpdateShoppingCardPwd(Request_ShoppingCardUpdatePayPwd_ReqData request)
        {
            var url = "/epr/plugin/fans/entityCard/resetOrUpdateShoppingCardPwd";
            // Like ResetPasswordByCardNumber, it returns the constant success text rather than
            // anything from the reply.
            var response = YouShuPostMethod<string, Request_ShoppingCardUpdatePayPwd_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return "成功";
        }


        /// <summary>
        /// 老会员绑卡
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public bool OldCardBind(Request_OldCardBind_ReqData request)
        {
            var url = "/epr/plugin/fans/member/oldCardBind";
            // data is read as object and dropped; the method returns true or throws.
            var response = YouShuPostMethod<object, Request_OldCardBind_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return true;
        }


        /// <summary>
        /// 获取卡等级数据
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public List<Response_QueryCardGradeIdName> QueryCardGradeIdName(Request_QueryCardGradeIdName_ReqData request)
        {
            var url = "/epr/plugin/fans/entityCard/queryCardGradeIdName";
            // Shares its path with GetCardGrades but sends a request body and reads a different
            // element type.
            var response = YouShuPostMethod<List<Response_QueryCardGradeIdName>, Request_QueryCardGradeIdName_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }


        /// <summary>
        /// 匿名售卡接口
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public string BatchAnonymousCard(Request_BatchAnonymousCard_ReqData request)
        {
            var url = "/epr/plugin/fans/entityCard/batchAnonymousCard";
            // Returns the server's data string as is; a code-0 reply without data gives null.
            var response = YouShuPostMethod<string, Request_BatchAnonymousCard_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }


        /// <summary>
        /// 会员支付密码修改
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public string ModifyMemberPayPwd(Request_ModifyMemberPayPwd_ReqData request)
        {
            var url = "/epr/plugin/fans/member/modifyMemberPayPwd";
            // Returns the constant success text on code 0, ignoring data.
            var response = YouShuPostMethod<string, Request_ModifyMemberPayPwd_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return "成功";
        }


        /// <summary>
        /// 积分兑换查询
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_QueryExchangeList QueryExchangeList(Request_QueryExchangeList_ReqData request)
        {
            var url = "/epr/plugin/fans/queryExchangeList";
            // Returns the exchange list page from data; the path sits directly under fans rather
            // than a sub-area.
            var response = YouShuPostMethod<Response_QueryExchangeList, Request_QueryExchangeList_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }


        /// <summary>
        /// 悠数兑换券统一入口类
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public bool Exchange(Request_Exchange_ReqData request)
        {
            var url = "/epr/plugin/fans/batchExchange";
            // data is read as string and not used; the result is decided by msg below.
            var response = YouShuPostMethod<string, Request_Exchange_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            // Success is judged by msg being exactly "成功", not by code alone. A code-0 reply with
            // msg "成功!" or an empty msg returns false, and a null msg throws
            // NullReferenceException.
            return response.msg.Equals("成功");
        }


        /// <summary>
        /// 获取积分兑换EA豆规则
        /// </summary>
        /// <returns></returns>
        public Response_IntegralRuleVo GetRule()
        {
            var url = "/epr/plugin/fans/integral2Recharge/getRule";
            var response = YouShuPostMethod<Response_IntegralRuleVo, object>(url, null);
            // Unlike the other wrappers, a code-0 reply with null data also throws, carrying the
            // reply's msg and code 0, so this method never returns null.
            if (response.code != 0 || response.data == null)
                throw new YsException(response.msg, response.code);
            return response.data;
        }


        /// <summary>
        /// 积分兑换EA豆接口
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public string transfer(Request_Integral2RechargeVo request)
        {
            var url = "/epr/plugin/fans/integral2Recharge/transfer";
            // Returns the data string from the transfer reply unchanged.
            var response = YouShuPostMethod<string, Request_Integral2RechargeVo>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }


        /// <summary>
        /// 统一收银会员卡支付接口
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_MemberPay MemberPay(Request_MemberPay_ReqData request)
        {
            var url = "/epr/plugin/fans/memberPay/memberPay";
            // Returns the typed payment result; a rejected payment surfaces only as a YsException.
            var response = YouShuPostMethod<Response_MemberPay, Request_MemberPay_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }


        /// <summary>
        /// 统一收银线上会员卡再支付接口
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_MemberNewRePay MemberNewRePay(Request_MemberNewRePay_ReqData request)
        {
            var url = "/epr/plugin/fans/memberPay/memberNewRePay";
            // Follows the same code-0-or-throw rule as MemberPay, with its own request and result
            // types.
            var response = YouShuPostMethod<Response_MemberNewRePay, Request_MemberNewRePay_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }


        /// <summary>
        /// 统一收银会员积分支付接口
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_MemberNewPayment MemberNewPayment(Request_MemberNewPayment_ReqData request)
        {
            var url = "/epr/plugin/fans/memberPay/memberNewPayment";
            // The extra 10000 is passed to YouShuPostMethod's timeout parameter. The wrapper is
            // otherwise identical to the others.
            var response = YouShuPostMethod<Response_MemberNewPayment, Request_MemberNewPayment_ReqData>(url, request, 10000);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }


        /// <summary>
        /// 线上会员卡支付续费接口
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_QueryNewRePayOrder QueryNewRePayOrder(Request_QueryNewRePayOrder_ReqData request)
        {
            var url = "/epr/plugin/fans/memberPay/queryNewRePayOrder";
            // Also passes 10000 as the timeout argument. The result is data from the reply.
            var response = YouShuPostMethod<Response_QueryNewRePayOrder, Request_QueryNewRePayOrder_ReqData>(url, request, 10000);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }


        /// <summary>
        /// 申请退货预退款金额接口
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public List<Response_OrderPreReturnMoney> OrderPreReturnMoney(Request_OrderPreReturnMoney_ReqData request)
        {
            var url = "/epr/plugin/fans/memberPay/orderPreReturnMoney";
            // The preview list of refund amounts is returned as deserialized; nothing is summed or
            // checked here.
            var response = YouShuPostMethod<List<Response_OrderPreReturnMoney>, Request_OrderPreReturnMoney_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }


        /// <summary>
        /// 退货退款接口
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_OrderReturnMoney OrderReturnMoney(Request_OrderReturnMoney_ReqData request)
        {
            var url = "/epr/plugin/fans/memberPay/orderReturnMoney";
            // Returns the typed refund result from data.
            var response = YouShuPostMethod<Response_OrderReturnMoney, Request_OrderReturnMoney_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }


        /// <summary>
        /// 会员卡充值接口
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_IeRecharge IeRecharge(Request_IeRecharge_ReqData request)
        {
            var url = "/epr/plugin/fans/memberPay/ieRecharge";
            // Returns the typed recharge result. This path differs from memberRecharge and
            // memberRechargeDIY.
            var response = YouShuPostMethod<Response_IeRecharge, Request_IeRecharge_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }


        /// <summary>
        /// 申请退货积分预退积分接口
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public object OrderPreReturnIntegral(Request_OrderPreReturnIntegral_ReqData request)
        {
            var url = "/epr/plugin/fans/memberPay/orderPreReturnIntegral";
            // The reply is read as List<Response_OrderPreReturnIntegral> but returned as object,
            // so callers must cast to that list type to use it.
            var response = YouShuPostMethod<List<Response_OrderPreReturnIntegral>, Request_OrderPreReturnIntegral_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }


        /// <summary>
        /// 获取会员可选择用于当前消费的优惠券列表。（获取真实有效的优惠券） 根据用户ID，销售门店ID
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public List<Response_ListCanUseCoupon> ListCanUseCoupon(Request_ListCanUseCoupon_ReqData request)
        {

            var url = "/epr/plugin/fans/coupon/listCanUseCoupon";
            // The coupon list is returned from data unchanged; the method does no filtering by
            // store or user.
            var response = YouShuPostMethod<List<Response_ListCanUseCoupon>, Request_ListCanUseCoupon_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }


        /// <summary>
        /// 锁定优惠券，防止其在消费过程中被他人使用。
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public bool LockCoupon(Request_LockCoupon_ReqData request)
        {
            var url = "/epr/plugin/fans/coupon/lockCoupon";
            // data is read as string and unused; the result comes from msg below.
            var response = YouShuPostMethod<string, Request_LockCoupon_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            // Success is judged by msg containing "成功". A code-0 reply with msg "操作成功" returns
            // true, one whose msg lacks that text returns false, and a null msg throws
            // NullReferenceException.
            return response.msg.Contains("成功");
        }


        /// <summary>
        /// 计算优惠券在此时此刻的抵扣金额。
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_ConsumeCoupon PreConsumeCoupon(Request_PreConsumeCoupon_ReqData request)
        {
            var url = "/epr/plugin/fans/coupon/preConsumeCoupon";
            // Returns the computed deduction as Response_ConsumeCoupon, the same type
            // AfterConsumeCoupon returns.
            var response = YouShuPostMethod<Response_ConsumeCoupon, Request_PreConsumeCoupon_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 此接口需要在悠数的当面付、公众号、小程序支付的流程中插队使用。 主要是根据订单ID来决定是否可以进行使用。
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_ConsumeCoupon AfterConsumeCoupon(Request_AfterConsumeCoupon_ReqData request)
        {
            var url = "/epr/plugin/fans/memberPay/afterConsumeCoupon";
            // Shares Response_ConsumeCoupon with PreConsumeCoupon but posts to the memberPay path
            // rather than the coupon path.
            var response = YouShuPostMethod<Response_ConsumeCoupon, Request_AfterConsumeCoupon_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 会员卡计算抵扣金额接口
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_CalcCouponDeductionMoney CalcCouponDeductionMoney(Request_CalcCouponDeductionMoney_ReqData request)
        {
            var url = "/epr/plugin/fans/coupon/calcCouponDeductionMoney";
            // Returns the typed deduction result from data.
            var response = YouShuPostMethod<Response_CalcCouponDeductionMoney, Request_CalcCouponDeductionMoney_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }


        /// <summary>
        /// 订单上传
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_UploadOrder UploadOrder(Request_UploadOrder_ReqData request)
        {
            var url = "/epr/plugin/order/offline/uploadOrder";
            // Posts to the offline path and returns a typed Response_UploadOrder. UploadOrder2
            // sends the same request type to the erp path.
            var response = YouShuPostMethod<Response_UploadOrder, Request_UploadOrder_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;

        }

        /// <summary>
        /// 订单上传修正版(不修改原接口参数)
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public object UploadOrder2(Request_UploadOrder_ReqData request)
        {
            var url = "/epr/plugin/order/erp/uploadOrder";
            // Same request type as UploadOrder but a different path, with data returned untyped as
            // object.
            var response = YouShuPostMethod<object, Request_UploadOrder_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;

        }


        /// <summary>
        /// 售后单上传
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_UploadRefundOrder UploadRefundOrder(Request_UploadRefundOrder_ReqData request)
        {
            var url = "/epr/plugin/order/offline/uploadRefundOrder";
            // Offline refund upload with a typed result. UploadRefundOrder2 uses the erp path with
            // the same request type.
            var response = YouShuPostMethod<Response_UploadRefundOrder, Request_UploadRefundOrder_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }


        /// <summary>
        /// 售后单上传修正版（不修改原接口）
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public object UploadRefundOrder2(Request_UploadRefundOrder_ReqData request)
        {
            var url = "/epr/plugin/order/erp/uploadRefundOrder";
            // Returns data as object, mirroring UploadOrder2 for refund orders.
            var response = YouShuPostMethod<object, Request_UploadRefundOrder_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }

        /// <summary>
        /// 用户线下消耗优惠券接口
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_Consume Consume(Request_Consume_ReqData request)
        {
            var url = "/epr/plugin/pay/coupon/consume";
            // The path sits under pay/coupon rather than fans; the result is typed data.
            var response = YouShuPostMethod<Response_Consume, Request_Consume_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }


        /// <summary>
        /// 线下优惠券查询接口
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_QueryCoupon QueryCoupon(Request_QueryCoupon_ReqData request)
        {
            var url = "/epr/plugin/pay/coupon/queryCoupon";
            // Returns the typed coupon query result from data.
            var response = YouShuPostMethod<Response_QueryCoupon, Request_QueryCoupon_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }



        /// <summary>
        /// 调整会员积分
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public bool UpdateMemberIntegral(Request_UpdateMemberIntegral request)
        {
            var url = "/epr/plugin/fans/member/updateMemberIntegral";
            // data is read as object and discarded; the method returns true on code 0 and
            // otherwise throws.
            var response = YouShuPostMethod<object, Request_UpdateMemberIntegral>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return true;
        }


        /// <summary>
        /// 通过悠数门店ID查询商户三方门店ID
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_QueryThirdStoreByStoreId QueryThirdStoreByStoreId(Request_QueryThirdStoreByStoreId_ReqData request)
        {
            // storeId is copied into the query string, and the whole request is also sent as the
            // body. For storeId 42 the path ends in "?storeId=42". A null request throws
            // NullReferenceException while the URL is built, before anything is sent.
            var url = $"/epr/plugin/shop/plugin/queryThirdStoreByStoreId?storeId={request.storeId}";
            var response = YouShuPostMethod<Response_QueryThirdStoreByStoreId, Request_QueryThirdStoreByStoreId_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }


        /// <summary>
        /// 传入参数的时候 可以为空默认指向活动id为1的活动
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public bool CountByRuleIdAndUserId(Request_CountByRuleIdAndUserId_ReqData request)
        {
            var url = "/epr/plugin/fans/member/countByRuleIdAndUserId";
            // data is read as an int count, and the method returns true only when it is 0: data 0
            // gives true, data 3 gives false. A non-zero code still throws.
            var response = YouShuPostMethod<int, Request_CountByRuleIdAndUserId_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data == 0;
        }


        /// <summary>
        /// 收银流水明细
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public List<Response_GetOnlinePaymentFlow> GetOnlinePaymentFlow(Request_GetOnlinePaymentFlow_ReqData request)
        {
            var url = "/epr/plugin/order/statistics/store/day";
            // The path is order/statistics/store/day; the list of flow rows is returned as
            // deserialized.
            var response = YouShuPostMethod<List<Response_GetOnlinePaymentFlow>, Request_GetOnlinePaymentFlow_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }


        /// <summary>
        /// 查询plus会员权益
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public Response_QueryPlusTypeList QueryPlusTypeList(Request_QueryPlusTypeList_ReqData request)
        {
            var url = "/epr/plugin/fans/plus/queryPlusTypeList";
            // Returns the typed plus rights result from data.
            var response = YouShuPostMethod<Response_QueryPlusTypeList, Request_QueryPlusTypeList_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return response.data;
        }


        /// <summary>
        /// 为他人开通PLUS
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public bool OtherPayPlusMember(Request_OtherPayPlusMember_ReqData request)
        {
            var url = "/epr/plugin/fans/plus/otherPayPlusMember";
            // data is read as object and discarded; success is code 0 alone.
            var response = YouShuPostMethod<object, Request_OtherPayPlusMember_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return true;
        }


        /// <summary>
        /// 通过第三方支付开通PLUS
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public bool ThirdPayPlusMember(Request_ThirdPayPlusMember_ReqData request)
        {
            var url = "/epr/plugin/fans/plus/thirdPayPlusMember";
            // Same rule as OtherPayPlusMember: true on code 0, YsException otherwise.
            var response = YouShuPostMethod<object, Request_ThirdPayPlusMember_ReqData>(url, request);
            if (response.code != 0)
                throw new YsException(response.msg, response.code);
            return true;

        }

        /// <summary>
        /// 上传小票
        /// </summary>
        /// <param name="request">接口请求参数</param>
        /// <returns></returns>
        public bool UploadTicket(Request_UploadTicket_ReqData request)
        {
            var url = "/epr/plugin/ticket/upload/ticket";
            // The only caller of YouShuPicPostMethod; a fixed host string is passed as ysApi, and
            // data read as bool is not used. A non-zero code returns false instead of throwing,
            // but the two relogin codes and parse failures still throw from the helper, and
            // transport errors from SendPicPostRequest reach the caller.
            var response = YouShuPicPostMethod<bool, Request_UploadTicket_ReqData>(url, request, "https://erp-ticket-api.example");
            if (response.code != 0)
                return false;
            return true;
        }
    }
}
