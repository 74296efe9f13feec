/*
 * Runs six bank-card operations through the ALLINPAY MisPos library: balance query, void, reprint,
 * return, sale and settlement. Every method fills a new RequestData with the same fourteen keys,
 * changing only the values, and sets TransType to select the operation. It then calls TransProcess
 * once and treats the call as successful only when the call returns 0 and the response's rejcode
 * is "00". Void, reprint and return first show Km_UnionRetMemoBankForm to pick the original
 * transaction, and void and return also show Km_UnionMoneyForm for an amount. A result of 1 means
 * success; -1 means failure or cancellation, usually with a message left in the parameter object's
 * msg.
 */
using System;
using System.Data;
//通联专用
using ALLINPAY;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Overrides the Km_UnionPayClass operations. Each call builds its own MisPos, request and
    /// response objects, so nothing from the library is reused between calls. The _auo_param field
    /// is overwritten at the start of every method.
    /// </summary>
    public class Km_UnionPayq : Km_UnionPayClass
    {
        /// <summary>
        /// Public static label for this implementation: a code letter, a text label, and the class
        /// name after the '*'.
        /// </summary>
        public static string UnionType = "Q:通联银联接口*Km_UnionPayq";

        //读卡
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Balance query (TransType "18"). No dialog is shown, and every field except CardType and
        /// TransType is left empty, including PosNumber, Operator and TransCheck. On success only
        /// the card number is read back and logged. No balance value is taken from the response
        /// here.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            int ret = 0;
            string RejCodeExplain;
            string rejcode = "", bankcardno = "";
            //参数变量定义
            MisPos mispos = new MisPos();                                //实例化对象，以便使用方法TransProcess()
            RequestData requestData = new RequestData();                  //实例化对象requestData，以便使用方法PutValue(ref string key,ref string value)为request输入项赋值
            ResponseData response = new ResponseData();                    //实例化对象response，以便使用方法GetValue(ref string key)取response返回值
            string key, val;
            // Empty strings are still put for every key, so the request always carries the same
            // fourteen keys. Only their values change from one operation to another.
            val = ""; //pos机号
            key = "PosNumber";
            requestData.PutValue(ref key, ref val);

            val = ""; //商户编号
            key = "StoreNumber";
            requestData.PutValue(ref key, ref val);

            val = ""; //操作员编号
            key = "Operator";
            requestData.PutValue(ref key, ref val);

            val = ""; //账号
            key = "CardNumber";
            requestData.PutValue(ref key, ref val);

            // CardType is "01" in every operation in this class.
            val = "01"; //账号类型
            key = "CardType";
            requestData.PutValue(ref key, ref val);

            val = ""; //金额
            key = "Amount";
            requestData.PutValue(ref key, ref val);

            val = ""; //原交易pos号
            key = "OldTraceNumbe";
            requestData.PutValue(ref key, ref val);

            val = ""; //交易密文
            key = "AuthNumber";
            requestData.PutValue(ref key, ref val);

            val = ""; //交易流水号
            key = "HostserialNumber";
            requestData.PutValue(ref key, ref val);

            val = ""; //交易日期
            key = "TransDate";
            requestData.PutValue(ref key, ref val);

            val = ""; //有效期
            key = "ExpireDate";
            requestData.PutValue(ref key, ref val);

            val = ""; //附加信息
            key = "Memo";
            requestData.PutValue(ref key, ref val);

            val = ""; //校验码
            key = "TransCheck";
            requestData.PutValue(ref key, ref val);

            // TransType is the only value that makes this request different from the settlement
            // request below, which is otherwise identical.
            val = "18"; //交易类型:余额查询
            key = "TransType";
            requestData.PutValue(ref key, ref val);

            //调用DLL服务，如果返回值为-1，表明出错，具体错误信息需要进一步翻阅错误代码文档
            try
            {
                // TransProcess fills the response object in place and returns an int status. The
                // value of RejCodeExplain is read before the status is checked, so it is there to
                // log when the call fails.
                ret = mispos.TransProcess(requestData, response);
                RejCodeExplain = response.GetValue("RejCodeExplain");
                // Success needs two checks: status 0 means only that the call to the library
                // worked, and rejcode "00" means the host accepted the transaction.
                if (ret == 0)
                {
                    //返回值为0，只表明调用通联的接口通讯成功，通讯成功后还要判断后台具体返回码。详见服务商文档“响应码表及含义”中关于返回码的解释
                    rejcode = response.GetValue("rejcode");
                    if (rejcode == "00")
                    {
                        //返回码为00表明交易成功。其他返回码表明交易失败，具体详见服务商文档“响应码表及含义”中关于返回码的解释
                        bankcardno = response.GetValue("CardNumber").Trim();//卡号
                        // The trimmed card number from the response goes to the UnionPay log.
                        Km_Log.WriteLog("UnionPay", "返回值[" + rejcode + "],刷银联卡号：" + bankcardno);
                    }
                    else
                    {
                        // A rejected transaction sets msg and returns -1 without writing a log
                        // entry. The rejcode value itself is not kept anywhere.
                        auo_param.msg = "查询交易失败!";
                        return -1;
                    }
                }
                else
                {
                    // When the call itself fails, the status and RejCodeExplain are logged and a
                    // general card-failure message goes into msg.
                    Km_Log.WriteLog("UnionPay", "函数调用失败,返回值[" + ret.ToString() + "],错误信息：" + RejCodeExplain + ",刷卡交易失败");
                    auo_param.msg = "刷卡交易失败!";
                    return -1;
                }

                // Reached only when ret was 0 and rejcode was "00".
                return 1;
            }
            catch (Exception e)
            {
                // Any exception thrown inside the try, including from GetValue or Trim, is logged
                // and shown in a message box. The method then returns -1 and leaves msg unchanged.
                string msg = "UnionPay_Balance 返回数据：" + "异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                System.Windows.Forms.MessageBox.Show("提示:" + msg);
                return -1;
            }
        }

        /// <summary>
        /// 撤消
        /// </summary>
        /// <param name="auo_param"></param>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            // Void of an earlier sale (TransType "3"). The order is: pick the original
            // transaction, enter an amount, then build and send the request. Cancelling either
            // dialog returns -1 before MisPos is created, so nothing is sent.
            _auo_param = auo_param;
            // RetType is set before the form is built from _auo_param, so the form can read which
            // operation it serves. It is cleared again right after the dialog closes.
            _auo_param.RetType = "撤消交易";
            int ret = 0;
            string RejCodeExplain;
            string rejcode = "", bankcardno = "";
            //参数变量定义
            //查询原始流水
            Km_UnionRetMemoBankForm km_unionRetMemoBankForm = new Km_UnionRetMemoBankForm(_auo_param);
            km_unionRetMemoBankForm.ShowDialog();
            // RetType is cleared before the cancel check, so the value does not stay on the shared
            // parameter object even when the user cancels.
            _auo_param.RetType = "";
            //取消返回
            if (km_unionRetMemoBankForm.Returns == "")
            {
                // An empty Returns from the form means the selection was cancelled.
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            // OrgSerialNo from the selection form goes into OldTraceNumbe in the void request.
            string HostserialNumber = km_unionRetMemoBankForm.OrgSerialNo;
            Km_UnionMoneyForm form = new Km_UnionMoneyForm(this);
            form.ShowDialog();
            // The amount is read from is_money after the money form closes. The form was given
            // this instance, and an empty string means cancellation.
            string saleMoney = is_money;
            if (saleMoney == "")
            {
                _auo_param.msg = "取消银联卡撤销操作!";
                return -1;
            }
            MisPos mispos = new MisPos();                                //实例化对象，以便使用方法TransProcess()
            RequestData requestData = new RequestData();                  //实例化对象requestData，以便使用方法PutValue(ref string key,ref string value)为request输入项赋值
            ResponseData response = new ResponseData();                    //实例化对象response，以便使用方法GetValue(ref string key)取response返回值
            string key, val;
            // Void, reprint, return and sale send the register number and operator from the
            // parameter object. Balance and settlement send these fields empty.
            val = _auo_param.CashNo; //pos机号
            key = "PosNumber";
            requestData.PutValue(ref key, ref val);

            val = ""; //商户编号
            key = "StoreNumber";
            requestData.PutValue(ref key, ref val);

            val = _auo_param.OperNo; //操作员编号
            key = "Operator";
            requestData.PutValue(ref key, ref val);

            val = ""; //账号
            key = "CardNumber";
            requestData.PutValue(ref key, ref val);

            val = "01"; //账号类型
            key = "CardType";
            requestData.PutValue(ref key, ref val);

            // The amount string is passed exactly as entered, without the 12-digit cents
            // formatting that UnionPay_Sale applies.
            val = saleMoney; //金额
            key = "Amount";
            requestData.PutValue(ref key, ref val);

            // For a void, the original transaction is identified through OldTraceNumbe, and
            // HostserialNumber stays empty.
            val = HostserialNumber; //原交易pos号
            key = "OldTraceNumbe";
            requestData.PutValue(ref key, ref val);

            val = ""; //交易密文
            key = "AuthNumber";
            requestData.PutValue(ref key, ref val);

            val = ""; //交易流水号
            key = "HostserialNumber";
            requestData.PutValue(ref key, ref val);

            val = ""; //交易日期
            key = "TransDate";
            requestData.PutValue(ref key, ref val);

            val = ""; //有效期
            key = "ExpireDate";
            requestData.PutValue(ref key, ref val);

            val = ""; //附加信息
            key = "Memo";
            requestData.PutValue(ref key, ref val);

            // Fourteen timestamp characters plus FlowNo, cut to 20. For example, 20240101093000
            // plus FlowNo "A00123" gives exactly 20 characters, and any longer FlowNo loses
            // everything after its sixth character.
            string flow = System.DateTime.Now.ToString("yyyyMMddHHmmss") + _auo_param.FlowNo;
            // FlowNo needs at least six characters. Otherwise Substring throws, and because this
            // is outside the try, the exception goes to the caller instead of returning -1.
            val = flow.Substring(0, 20); //校验码
            key = "TransCheck";
            requestData.PutValue(ref key, ref val);

            // TransType "3" selects the void operation.
            val = "3"; //交易类型:消费撤销
            key = "TransType";
            requestData.PutValue(ref key, ref val);
            //调用DLL服务，如果返回值为-1，表明出错，具体错误信息需要进一步翻阅错误代码文档
            try
            {
                // The response is handled the same way as in UnionPay_Balance. Only the failure
                // message differs.
                ret = mispos.TransProcess(requestData, response);
                RejCodeExplain = response.GetValue("RejCodeExplain");
                if (ret == 0)
                {
                    //返回值为0，只表明调用通联的接口通讯成功，通讯成功后还要判断后台具体返回码。详见服务商文档“响应码表及含义”中关于返回码的解释
                    rejcode = response.GetValue("rejcode");   //后台返回的具体响应码
                    if (rejcode == "00")
                    {
                        //返回码为00表明交易成功。其他返回码表明交易失败，具体详见服务商文档“响应码表及含义”中关于返回码的解释
                        bankcardno = response.GetValue("CardNumber").Trim();//卡号
                        Km_Log.WriteLog("UnionPay", "返回值[" + rejcode + "],刷银联卡号：" + bankcardno);
                    }
                    else
                    {
                        // A host rejection of the void is reported through msg only.
                        _auo_param.msg = "撤消交易失败!";
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "函数调用失败,返回值[" + ret.ToString() + "],错误信息：" + RejCodeExplain + ",刷卡交易失败");
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }

                return 1;
            }
            catch (Exception e)
            {
                // The exception is logged with this method's name, shown to the user, and -1 is
                // returned.
                string msg = "UnionPay_Recall 返回数据：" + "异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                System.Windows.Forms.MessageBox.Show("提示:" + msg);
                return -1;
            }
        }

        /// <summary>
        /// 重打印
        /// </summary>
        /// <param name="auo_param"></param>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            // Reprint of an earlier slip (TransType "16"). It uses the selection form but no money
            // form, so Amount is sent empty.
            _auo_param = auo_param;
            _auo_param.RetType = "重打印";
            int ret = 0;
            string RejCodeExplain;
            string rejcode = "", bankcardno = "";
            //参数变量定义
            string HostserialNumber = "";
            //查询原始流水
            Km_UnionRetMemoBankForm km_unionRetMemoBankForm = new Km_UnionRetMemoBankForm(_auo_param);
            km_unionRetMemoBankForm.ShowDialog();
            _auo_param.RetType = "";
            //取消返回
            if (km_unionRetMemoBankForm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印操作";
                return -1;
            }
            // IndexOf must be greater than 0, so a value with no slash, or with a slash only at
            // position 0, is used whole as the serial number.
            if (km_unionRetMemoBankForm.OrgSerialNo.IndexOf('/') > 0)
            {
                // When a slash appears after the first character, the serial number is taken from
                // UnionPay_Xsubs with '/' and 1.
                HostserialNumber = UnionPay_Xsubs(km_unionRetMemoBankForm.OrgSerialNo, '/', 1);
            }
            else
            {
                HostserialNumber = km_unionRetMemoBankForm.OrgSerialNo;
            }
            MisPos mispos = new MisPos();                                //实例化对象，以便使用方法TransProcess()
            RequestData requestData = new RequestData();                  //实例化对象requestData，以便使用方法PutValue(ref string key,ref string value)为request输入项赋值
            ResponseData response = new ResponseData();                    //实例化对象response，以便使用方法GetValue(ref string key)取response返回值
            string key, val;
            val = _auo_param.CashNo; //pos机号
            key = "PosNumber";
            requestData.PutValue(ref key, ref val);

            val = ""; //商户编号
            key = "StoreNumber";
            requestData.PutValue(ref key, ref val);

            val = _auo_param.OperNo; //操作员编号
            key = "Operator";
            requestData.PutValue(ref key, ref val);

            val = ""; //账号
            key = "CardNumber";
            requestData.PutValue(ref key, ref val);

            val = "01"; //账号类型
            key = "CardType";
            requestData.PutValue(ref key, ref val);

            val = ""; //金额
            key = "Amount";
            requestData.PutValue(ref key, ref val);

            // Like the void, the reprint passes the original transaction in OldTraceNumbe.
            val = HostserialNumber; //原交易pos号
            key = "OldTraceNumbe";
            requestData.PutValue(ref key, ref val);

            val = ""; //交易密文
            key = "AuthNumber";
            requestData.PutValue(ref key, ref val);

            val = ""; //交易流水号
            key = "HostserialNumber";
            requestData.PutValue(ref key, ref val);

            val = ""; //交易日期
            key = "TransDate";
            requestData.PutValue(ref key, ref val);

            val = ""; //有效期
            key = "ExpireDate";
            requestData.PutValue(ref key, ref val);

            val = ""; //附加信息
            key = "Memo";
            requestData.PutValue(ref key, ref val);

            string flow = System.DateTime.Now.ToString("yyyyMMddHHmmss") + _auo_param.FlowNo;
            val = flow.Substring(0, 20); //校验码
            key = "TransCheck";
            requestData.PutValue(ref key, ref val);

            // TransType "16" selects reprint.
            val = "16"; //交易类型:重打印
            key = "TransType";
            requestData.PutValue(ref key, ref val);
            //调用DLL服务，如果返回值为-1，表明出错，具体错误信息需要进一步翻阅错误代码文档

            try
            {
                // A successful reprint is logged only. No data beyond the card number is read from
                // the response.
                ret = mispos.TransProcess(requestData, response);
                RejCodeExplain = response.GetValue("RejCodeExplain");
                if (ret == 0)
                {
                    //返回值为0，只表明调用通联的接口通讯成功，通讯成功后还要判断后台具体返回码。详见服务商文档“响应码表及含义”中关于返回码的解释
                    rejcode = response.GetValue("rejcode");   //后台返回的具体响应码
                    if (rejcode == "00")
                    {
                        //返回码为00表明交易成功。其他返回码表明交易失败，具体详见服务商文档“响应码表及含义”中关于返回码的解释
                        bankcardno = response.GetValue("CardNumber").Trim();//卡号
                        Km_Log.WriteLog("UnionPay", "返回值[" + rejcode + "],刷银联卡号：" + bankcardno);
                    }
                    else
                    {
                        _auo_param.msg = "重打印交易失败!";
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "函数调用失败,返回值[" + ret.ToString() + "],错误信息：" + RejCodeExplain + ",刷卡交易失败");
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }

                return 1;
            }
            catch (Exception e)
            {
                // The reprint exception is logged with the same prefix as the other catch blocks.
                // The method returns -1 and leaves msg unchanged.
                string msg = "UnionPay_Recall 返回数据：" + "异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                System.Windows.Forms.MessageBox.Show("提示:" + msg);
                return -1;
            }
        }

        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="auo_param"></param>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // Return of goods (TransType "4"). The steps are the same as the void: pick the
            // original transaction, then enter an amount. The difference is the key used for the
            // original serial number.
            _auo_param = auo_param;
            _auo_param.RetType = "退货";
            int ret = 0;
            string RejCodeExplain;
            string rejcode = "", bankcardno = "";
            //参数变量定义
            //查询原始流水
            Km_UnionRetMemoBankForm km_unionRetMemoBankForm = new Km_UnionRetMemoBankForm(_auo_param);
            km_unionRetMemoBankForm.ShowDialog();
            _auo_param.RetType = "";
            //取消返回
            if (km_unionRetMemoBankForm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货操作";
                return -1;
            }
            //退货返回

            string flow, saleMoney;
            // The serial number chosen in the form is used below as HostserialNumber. The value of
            // OrgAuthId is read from the form but is not put into the request.
            string OrgSerialNo = km_unionRetMemoBankForm.OrgSerialNo;
            string OrgAuthId = km_unionRetMemoBankForm.OrgAuthId;
            Km_UnionMoneyForm form = new Km_UnionMoneyForm(this);
            form.ShowDialog();
            // Here too, an empty is_money after the dialog counts as cancellation, and -1 is
            // returned before any request is built.
            saleMoney = is_money;
            if (saleMoney == "")
            {
                _auo_param.msg = "取消银联卡退货操作!";
                return -1;
            }
            //退货
            MisPos mispos = new MisPos();                                //实例化对象，以便使用方法TransProcess()
            RequestData requestData = new RequestData();                  //实例化对象requestData，以便使用方法PutValue(ref string key,ref string value)为request输入项赋值
            ResponseData response = new ResponseData();                    //实例化对象response，以便使用方法GetValue(ref string key)取response返回值
            string key, val;
            val = _auo_param.CashNo; //pos机号
            key = "PosNumber";
            requestData.PutValue(ref key, ref val);

            val = ""; //商户编号
            key = "StoreNumber";
            requestData.PutValue(ref key, ref val);

            val = _auo_param.OperNo; //操作员编号
            key = "Operator";
            requestData.PutValue(ref key, ref val);

            val = ""; //账号
            key = "CardNumber";
            requestData.PutValue(ref key, ref val);

            val = "01"; //账号类型
            key = "CardType";
            requestData.PutValue(ref key, ref val);

            // The return amount is passed as entered, the same as for the void.
            val = saleMoney; //金额
            key = "Amount";
            requestData.PutValue(ref key, ref val);

            val = ""; //原交易pos号
            key = "OldTraceNumbe";
            requestData.PutValue(ref key, ref val);

            val = ""; //交易密文
            key = "AuthNumber";
            requestData.PutValue(ref key, ref val);

            // Unlike the void and the reprint, the return sends the original serial number in
            // HostserialNumber and leaves OldTraceNumbe empty.
            val = OrgSerialNo; //交易流水号
            key = "HostserialNumber";
            requestData.PutValue(ref key, ref val);

            val = ""; //交易日期
            key = "TransDate";
            requestData.PutValue(ref key, ref val);

            val = ""; //有效期
            key = "ExpireDate";
            requestData.PutValue(ref key, ref val);

            val = ""; //附加信息
            key = "Memo";
            requestData.PutValue(ref key, ref val);

            // TransCheck is built the same way as in the void, so FlowNo needs at least six
            // characters here too.
            flow = System.DateTime.Now.ToString("yyyyMMddHHmmss") + _auo_param.FlowNo;
            val = flow.Substring(0, 20); //校验码
            key = "TransCheck";
            requestData.PutValue(ref key, ref val);

            // TransType "4" selects return.
            val = "4"; //交易类型:退货
            key = "TransType";
            requestData.PutValue(ref key, ref val);
            //调用DLL服务，如果返回值为-1，表明出错，具体错误信息需要进一步翻阅错误代码文档
            try
            {
                // Only ret 0 together with rejcode "00" leads to the return value of 1.
                ret = mispos.TransProcess(requestData, response);
                RejCodeExplain = response.GetValue("RejCodeExplain");
                if (ret == 0)
                {
                    //返回值为0，只表明调用通联的接口通讯成功，通讯成功后还要判断后台具体返回码。详见服务商文档“响应码表及含义”中关于返回码的解释
                    rejcode = response.GetValue("rejcode");   //后台返回的具体响应码
                    if (rejcode == "00")
                    {
                        //返回码为00表明交易成功。其他返回码表明交易失败，具体详见服务商文档“响应码表及含义”中关于返回码的解释
                        bankcardno = response.GetValue("CardNumber").Trim();//卡号
                        Km_Log.WriteLog("UnionPay", "返回值[" + rejcode + "],刷银联卡号：" + bankcardno);
                    }
                    else
                    {
                        _auo_param.msg = "退货交易失败!";
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "函数调用失败,返回值[" + ret.ToString() + "],错误信息：" + RejCodeExplain + ",刷卡交易失败");
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }

                return 1;
            }
            catch (Exception e)
            {
                // Exceptions from the return call are logged and shown. No msg is set.
                string msg = "UnionPay_Recall 返回数据：" + "异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                System.Windows.Forms.MessageBox.Show("提示:" + msg);
                return -1;
            }
        }

        /// <summary>
        /// 银联卡消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns>1:成功;-1:失败</returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Card sale (TransType "2"). It shows no dialog: the amount comes from
            // auo_param.SaleMoney and the register, operator and FlowNo come from the parameter
            // object.
            _auo_param = auo_param;
            int ret = 0;
            string RejCodeExplain;
            string rejcode = "", bankcardno = "";
            //参数变量定义
            string flow, xyz;
            MisPos mispos = new MisPos();                                //实例化对象，以便使用方法TransProcess()
            RequestData requestData = new RequestData();                  //实例化对象requestData，以便使用方法PutValue(ref string key,ref string value)为request输入项赋值
            ResponseData response = new ResponseData();                    //实例化对象response，以便使用方法GetValue(ref string key)取response返回值
            // The amount becomes whole cents. Because Convert.ToInt32 rounds instead of
            // truncating, 12.50 becomes 1250. The conversion is outside the try, so amounts too
            // large for an int throw straight to the caller.
            int change = Convert.ToInt32(auo_param.SaleMoney * 100);
            // The cents are left-padded to 12 digits, so 1250 becomes "000000001250".
            xyz = change.ToString("000000000000");

            string key, val;
            val = _auo_param.CashNo; //pos机号
            key = "PosNumber";
            requestData.PutValue(ref key, ref val);

            val = ""; //商户编号
            key = "StoreNumber";
            requestData.PutValue(ref key, ref val);


            val = _auo_param.OperNo; //操作员编号
            key = "Operator";
            requestData.PutValue(ref key, ref val);

            val = ""; //账号
            key = "CardNumber";
            requestData.PutValue(ref key, ref val);

            val = "01"; //账号类型
            key = "CardType";
            requestData.PutValue(ref key, ref val);

            // Sale is the only operation that sends the amount in this fixed 12-digit form.
            val = xyz; //金额
            key = "Amount";
            requestData.PutValue(ref key, ref val);

            val = ""; //原交易pos号
            key = "OldTraceNumbe";
            requestData.PutValue(ref key, ref val);

            val = ""; //交易密文
            key = "AuthNumber";
            requestData.PutValue(ref key, ref val);

            val = ""; //交易流水号
            key = "HostserialNumber";
            requestData.PutValue(ref key, ref val);

            val = ""; //交易日期
            key = "TransDate";
            requestData.PutValue(ref key, ref val);

            val = ""; //有效期
            key = "ExpireDate";
            requestData.PutValue(ref key, ref val);

            val = ""; //附加信息
            key = "Memo";
            requestData.PutValue(ref key, ref val);

            // The same 20-character TransCheck rule applies here, and it also requires FlowNo to
            // have at least six characters.
            flow = System.DateTime.Now.ToString("yyyyMMddHHmmss") + _auo_param.FlowNo;
            val = flow.Substring(0, 20); //校验码
            key = "TransCheck";
            requestData.PutValue(ref key, ref val);

            // TransType "2" selects sale.
            val = "2"; //交易类型:消费交易
            key = "TransType";
            requestData.PutValue(ref key, ref val);

            //调用DLL服务，如果返回值为-1，表明出错，具体错误信息需要进一步翻阅错误代码文档
            try
            {
                // The sale is accepted only when both checks pass. The card number read back is
                // used only for logging.
                ret = mispos.TransProcess(requestData, response);
                RejCodeExplain = response.GetValue("RejCodeExplain");
                if (ret == 0)
                {
                    //返回值为0，只表明调用通联的接口通讯成功，通讯成功后还要判断后台具体返回码。详见服务商文档“响应码表及含义”中关于返回码的解释
                    rejcode = response.GetValue("rejcode");   //后台返回的具体响应码
                    if (rejcode == "00")
                    {
                        //返回码为00表明交易成功。其他返回码表明交易失败，具体详见服务商文档“响应码表及含义”中关于返回码的解释
                        bankcardno = response.GetValue("CardNumber").Trim();//卡号
                        Km_Log.WriteLog("UnionPay", "返回值[" + rejcode + "],刷银联卡号：" + bankcardno);
                    }
                    else
                    {
                        // A host rejection sets msg through the auo_param argument, which is the
                        // same object as _auo_param.
                        auo_param.msg = "消费交易失败!";
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "函数调用失败,返回值[" + ret.ToString() + "],错误信息：" + RejCodeExplain + ",刷卡交易失败");
                    auo_param.msg = "刷卡交易失败!";
                    return -1;
                }

                // Returns 1 only after a successful sale has been logged.
                return 1;
            }
            catch (Exception e)
            {
                // Exceptions from the sale call are logged and shown in a message box, and -1 is
                // returned.
                string msg = "UnionPay_Recall 返回数据：" + "异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                System.Windows.Forms.MessageBox.Show("提示:" + msg);
                return -1;
            }
        }

        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="auo_param"></param>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            // Settlement (TransType "14"). No dialog is shown and every field except CardType and
            // TransType is empty, so the request matches the balance query except for the type
            // code.
            _auo_param = auo_param;
            int ret = 0;
            string RejCodeExplain;
            string rejcode = "", bankcardno = "";
            //参数变量定义
            MisPos mispos = new MisPos();                                //实例化对象，以便使用方法TransProcess()
            RequestData requestData = new RequestData();                  //实例化对象requestData，以便使用方法PutValue(ref string key,ref string value)为request输入项赋值
            ResponseData response = new ResponseData();                    //实例化对象response，以便使用方法GetValue(ref string key)取response返回值
            string key, val;
            // No register number, operator or TransCheck is sent for settlement.
            val = ""; //pos机号
            key = "PosNumber";
            requestData.PutValue(ref key, ref val);

            val = ""; //商户编号
            key = "StoreNumber";
            requestData.PutValue(ref key, ref val);

            val = ""; //操作员编号
            key = "Operator";
            requestData.PutValue(ref key, ref val);

            val = ""; //账号
            key = "CardNumber";
            requestData.PutValue(ref key, ref val);

            val = "01"; //账号类型
            key = "CardType";
            requestData.PutValue(ref key, ref val);

            val = ""; //金额
            key = "Amount";
            requestData.PutValue(ref key, ref val);

            val = ""; //原交易pos号
            key = "OldTraceNumbe";
            requestData.PutValue(ref key, ref val);

            val = ""; //交易密文
            key = "AuthNumber";
            requestData.PutValue(ref key, ref val);

            val = ""; //交易流水号
            key = "HostserialNumber";
            requestData.PutValue(ref key, ref val);

            val = ""; //交易日期
            key = "TransDate";
            requestData.PutValue(ref key, ref val);

            val = ""; //有效期
            key = "ExpireDate";
            requestData.PutValue(ref key, ref val);

            val = ""; //附加信息
            key = "Memo";
            requestData.PutValue(ref key, ref val);

            // TransCheck stays empty here, as in the balance query, so FlowNo is not needed.
            val = ""; //校验码
            key = "TransCheck";
            requestData.PutValue(ref key, ref val);

            // TransType "14" selects settlement.
            val = "14"; //交易类型:结算交易
            key = "TransType";
            requestData.PutValue(ref key, ref val);

            //调用DLL服务，如果返回值为-1，表明出错，具体错误信息需要进一步翻阅错误代码文档
            try
            {
                // The status is checked first and then rejcode, the same as every other operation.
                // Settlement totals are not read from the response.
                ret = mispos.TransProcess(requestData, response);
                RejCodeExplain = response.GetValue("RejCodeExplain");
                if (ret == 0)
                {
                    //返回值为0，只表明调用通联的接口通讯成功，通讯成功后还要判断后台具体返回码。详见服务商文档“响应码表及含义”中关于返回码的解释
                    rejcode = response.GetValue("rejcode");
                    if (rejcode == "00")
                    {
                        //返回码为00表明交易成功。其他返回码表明交易失败，具体详见服务商文档“响应码表及含义”中关于返回码的解释
                        bankcardno = response.GetValue("CardNumber").Trim();//卡号
                        Km_Log.WriteLog("UnionPay", "返回值[" + rejcode + "],刷银联卡号：" + bankcardno);
                    }
                    else
                    {
                        // A rejected settlement sets msg and returns -1.
                        auo_param.msg = "结算交易失败!";
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "函数调用失败,返回值[" + ret.ToString() + "],错误信息：" + RejCodeExplain + ",刷卡交易失败");
                    auo_param.msg = "刷卡交易失败!";
                    return -1;
                }


                // Reached only when the settlement call returned 0 and the host replied with
                // rejcode "00".
                return 1;
            }
            catch (Exception e)
            {
                // Settlement exceptions are logged and shown, -1 is returned, and msg is left
                // unchanged.
                string msg = "UnionPay_Recall 返回数据：" + "异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                System.Windows.Forms.MessageBox.Show("提示:" + msg);
                return -1;
            }
        }
    }
}
