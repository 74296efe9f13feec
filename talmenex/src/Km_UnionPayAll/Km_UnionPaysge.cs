/*
 * Runs scan-code sales and refunds against an HTTP JSON payment service. UnionPay_Sale and
 * UnionPay_Return store the caller's Km_UnionPayParm in UnionPayParm and pass control to the base
 * class. Pay_Detail and Return_Detail then write their messages and results into that shared
 * object. Each detail method reads shop, POS, key and base-URL settings from kmjxc.ini and opens a
 * settings dialog when any are empty. It collects input through a dialog, signs the fields with
 * CreateSign and posts them, then maps result_code to 1 (done), -1 (failed) or 0 (pending). On the
 * pending path the order number is kept in PayParameter, so Pay_Search or Return_Search can poll
 * /OrderQuery for the same order.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 银联通统一接口 
    /// </summary>
    public class Km_UnionPaysge : Km_UnionPayClass
    {
        #region 共用属性


        /// <summary>
        /// INI文件路径
        /// </summary>
        public String IniFileStr = System.IO.Path.Combine(System.Environment.CurrentDirectory, "kmjxc.ini");
        /// <summary>
        /// Reads from the same path as IniFileStr, fixed from the working directory when the object
        /// is built. The settings dialog is given IniFileStr, and this reader sees whatever the
        /// dialog saved there.
        /// </summary>
        Km_IniFile Ini = new Km_IniFile(System.IO.Path.Combine(System.Environment.CurrentDirectory, "kmjxc.ini"));

        /// <summary>
        /// These five fields are overwritten from the INI file at the start of every detail and
        /// search call, so they only hold the values from the latest call.
        /// </summary>
        string shop_id = "";   //分店编号
        string pos_id = "";    //收银机编号
        string key = "";       //秘钥
        string postUrl = "";   //请求地址
        string url = "";        //基地址

        /// <summary>
        /// 构造函数
        /// </summary>
        public Km_UnionPaysge()
        {

            //这里需要按照参数顺序进行定义，请严格遵守
            str_name = new string[] { "分店编号", "收银机编号", "私钥", "请求地址" };
            // Entries pair by index with str_name, and both arrays go to the settings dialog
            // together. The names also match the keys read under section UNIONPAY, so reordering
            // or renaming one side breaks the mapping.
            str_ini = new string[] { "shop_id", "pos_id", "key", "url" };
            funType = "5";

        }

        #endregion

        #region 发卡行的实现
        /// <summary>
        /// 发卡行接口
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Must be assigned before Pay_Main runs, because Pay_Detail and Pay_Search write msg
            // and CardNo into UnionPayParm rather than into their own argument.
            UnionPayParm = auo_param;
            return Pay_Main(auo_param);
        }

        /// <summary>
        /// 消费
        /// </summary>
        /// <returns></returns>
        public override int Pay_Detail(PayParameter payparm)
        {
            string payAuthCode = "";
            shop_id = Ini.ReadString("UNIONPAY", "shop_id", "");            //分店编号
            pos_id = Ini.ReadString("UNIONPAY", "pos_id", "");              //收银机编号
            key = Ini.ReadString("UNIONPAY", "key", "");                    //秘钥
            url = Ini.ReadString("UNIONPAY", "url", "");                    //基地址
            postUrl = url + "/Payment";                                     //请求地址
            // If any of the four settings is empty, the dialog is shown. Only its exact success
            // text lets the sale continue; any other text becomes the message and the method
            // returns -1.
            if (shop_id == "" || pos_id == "" || key == "" || url == "")
            {
                Km_UnionPayMsgInfo fr = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                fr.ShowDialog();
                if (fr.ReTurn != "参数保存成功，请继续交易！")
                {
                    UnionPayParm.msg = fr.ReTurn;
                    return -1;
                }
                // Reread after a successful save, because the values read above were empty and the
                // dialog stores new ones in the file.
                shop_id = Ini.ReadString("UNIONPAY", "shop_id", "");            //分店编号
                pos_id = Ini.ReadString("UNIONPAY", "pos_id", "");              //收银机编号
                key = Ini.ReadString("UNIONPAY", "key", "");                    //秘钥
                url = Ini.ReadString("UNIONPAY", "url", "");                    //基地址
                postUrl = url + "/Payment";                                     //请求地址
            }

            // The string returned by the dialog is sent as pay_qrcode. An empty string means the
            // cashier cancelled.
            Km_UnionPaywayInfo wa = new Km_UnionPaywayInfo("W");
            wa.ShowDialog();
            payAuthCode = wa.Returns;
            if (payAuthCode == "")
            {
                UnionPayParm.msg = "取消微信支付宝消费操作!";
                return -1;
            }
            Km_Log.WriteLog("消费 请求地址：" + postUrl, "", null);
            #region 消费的签名

            Dictionary<string, object> strsign = new Dictionary<string, object>();
            // The same generated number is signed, sent, and on the pending path stored in
            // payparm.OrderNo, so a later query asks about exactly this order.
            string mch_order_no = NewPayOrderNo(0);         //商户订单号

            strsign.Add("shop_id", shop_id);                //门店号
            strsign.Add("pos_id", pos_id);                  //收银机编号
            strsign.Add("mch_order_no", mch_order_no);      //商户订单号
            strsign.Add("pay_qrcode", payAuthCode);         //授权码
            // Converts yuan to fen, so a sale of 12.5 is sent as 1250. The exact text from
            // ToString is what gets both signed and sent.
            strsign.Add("amount", (UnionPayParm.SaleMoney * 100).ToString());        //交易金额(单位分)
            // Fourteen digits, year down to second, taken from the local clock.
            strsign.Add("timestamp", DateTime.Now.ToString("yyyyMMddHHmmss"));       //时间戳
            strsign.Add("sign_method", "B");  //签名模式B当只有消费时用“B”,撤销/冲正/退货用“E”


            //生成签名字符串
            string signSB = CreateSign(strsign, key);
            Km_Log.WriteLog("消费 返回加签字符串:" + signSB, "", null);

            strsign.Add("sign", signSB.ToUpper());     //签名

            string sendmsg = Json.ToJson(strsign);
            Km_Log.WriteLog("消费 传入参数:" + sendmsg, "", null);

            #endregion

            #region 发送请求
            try
            {
                string resultJson = ClassDoPost(postUrl, sendmsg, "application/json", "application/json");
                Km_Log.WriteLog("消费 银行返回:" + resultJson.ToString(), "", null);
                // A missing result_code makes the indexer return null, and the ToString call then
                // throws. That lands in the catch below and gives -1.
                JObject json = JsonConvert.DeserializeObject<JObject>(resultJson);
                #region 返回的数据
                string result_code = json["result_code"].ToString();            //业务返回码 0 处理成功,2 处理中,1 业务错误,-1 系统错误
                Km_Log.WriteLog("消费 业务返回码:" + result_code, "", null);
                // Return contract: 1 means paid, -1 means failed, and 0 means the outcome is not
                // yet known, so the caller should poll Pay_Search. Any code other than "0", "1" or
                // "-1", including "2", goes down the pending path.
                switch (result_code)
                {
                    case "0":      //根据业务返回码进行判断 0 处理成功,2 处理中,1 业务错误,-1 系统错误
                        // The platform order number is stored in CardNo. The field carries this
                        // reference, not a card number.
                        string bank_order_no = json["bank_order_no"].ToString(); //平台订单号
                        Km_Log.WriteLog("消费 平台订单号:" + bank_order_no, "", null);
                        UnionPayParm.msg = "消费成功！";
                        UnionPayParm.CardNo = bank_order_no;                         //卡号
                        return 1;
                    case "-1":
                    case "1":
                        string err_code = json["err_code"].ToString();  //返回码
                        string err_msg = json["err_msg"].ToString();    //返回码描述
                        UnionPayParm.msg = "消费失败！返应码:" + err_code + ";返回码描述:" + err_msg;
                        // The loading indicator is closed on this failure path only. The other
                        // outcomes leave it to the caller.
                        Km_PayLoading.EndLoading();
                        Km_Log.WriteLog("消费失败！返应码:" + err_code + ";返回码描述:" + err_msg, "", null);
                        return -1;
                    default:
                        // Pending (for example code "2"): the merchant order number and the Pay
                        // type are saved so the caller's polling queries this sale.
                        payparm.OrderNo = mch_order_no;
                        payparm.PayType = NumPayType.Pay;
                        UnionPayParm.msg = "消费中...";
                        return 0;
                }
                #endregion
            }
            catch (Exception e)
            {
                // Any exception during the sale request counts as a failure (-1). Pay_Search
                // instead returns 0 for exceptions.
                string err = "消费 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(err, "", null);
                UnionPayParm.msg = err;
                return -1;
            }
            #endregion
        }
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int Pay_Search(PayParameter payparm)
        {
            shop_id = Ini.ReadString("UNIONPAY", "shop_id", "");            //分店编号
            pos_id = Ini.ReadString("UNIONPAY", "pos_id", "");              //收银机编号
            key = Ini.ReadString("UNIONPAY", "key", "");                    //秘钥
            url = Ini.ReadString("UNIONPAY", "url", "");                    //基地址
            // Same settings as the sale, but the request goes to /OrderQuery.
            postUrl = url + "/OrderQuery";                                  //请求地址
            if (shop_id == "" || pos_id == "" || key == "" || url == "")
            {
                Km_UnionPayMsgInfo fr = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                fr.ShowDialog();
                if (fr.ReTurn != "参数保存成功，请继续交易！")
                {
                    UnionPayParm.msg =  fr.ReTurn;
                    return -1;
                }
            }

            #region 签名及生成加签字符串

            Dictionary<string, object> strsign = new Dictionary<string, object>();

            strsign.Add("shop_id", shop_id);                //门店号
            strsign.Add("pos_id", pos_id);                  //收银机编号
            // Holds the number saved on the pending path of Pay_Detail or Return_Detail. A query
            // without it asks about whatever OrderNo already contains.
            strsign.Add("mch_order_no", payparm.OrderNo);      //商户订单号
            strsign.Add("timestamp", DateTime.Now.ToString("yyyyMMddHHmmss"));       //时间戳
            strsign.Add("sign_method", "B");  //签名模式B当只有消费时用“B”,撤销/冲正/退货用“E”

            //生成签名字符串
            string signSB = CreateSign(strsign, key);
            // TryCount is used only to label log lines. This method does not count attempts
            // itself.
            Km_Log.WriteLog("第"+payparm.TryCount+"次查询 返回加签字符串:" + signSB, "", null);
            // HmacSHA256 already returns uppercase hex, so the query sign has the same case as the
            // sale sign.
            strsign.Add("sign", signSB);     //签名
            string sendmsg = Json.ToJson(strsign);
            Km_Log.WriteLog("第" + payparm.TryCount + "次查询 请求地址：" + postUrl, "", null);
            Km_Log.WriteLog("第" + payparm.TryCount + "次查询 传入参数:" + sendmsg, "", null);
            #endregion
            try
            {
                string resultJson = ClassDoPost(postUrl, sendmsg, "application/json", "application/json");
                Km_Log.WriteLog("第" + payparm.TryCount + "次查询 银行返回:" + resultJson.ToString(), "", null);
                JObject json = JsonConvert.DeserializeObject<JObject>(resultJson);
                #region 返回的数据
                string result_code = json["result_code"].ToString();            //业务返回码 0 处理成功,2 处理中,1 业务错误,-1 系统错误
                Km_Log.WriteLog("第" + payparm.TryCount + "次查询 业务返回码:" + result_code, "", null);
                switch (result_code)
                {
                    case "0":      //根据业务返回码进行判断
                        UnionPayParm.msg = "消费成功！";
                        string bank_order_no = json["bank_order_no"].ToString(); //平台订单号
                        UnionPayParm.CardNo = bank_order_no;                         //卡号
                        // Return_Search delegates here, so a refund query that resolves to code
                        // "0" also sets this message and puts bank_order_no in CardNo.
                        return 1;
                    case "-1":
                    case "1":
                        string err_code = json["err_code"].ToString();              //返回码
                        string err_msg = json["err_msg"].ToString();                //返回码描述
                        UnionPayParm.msg = "消费失败！返应码:" + err_code + ";返回码描述:" + err_msg;
                        Km_Log.WriteLog("消费失败！返应码:" + err_code + ";返回码描述:" + err_msg, "", null);
                        return -1;
                    // Any code other than "0", "1" or "-1" returns 0, so the caller keeps polling.
                    default:
                        return 0;
                }
                #endregion
            }
            catch (Exception e)
            {
                string err = "第"+payparm.TryCount+"次查询 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(err, "", null);
                UnionPayParm.msg = err;
                // Exceptions return 0 rather than -1, so a network or parse error during polling
                // leaves the transaction pending instead of ending it.
                return 0;
            }
        }

        /// <summary>
        /// 发卡行接口
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // As with the sale, UnionPayParm must be set before Return_Main so Return_Detail and
            // Return_Search can report through it.
            UnionPayParm = auo_param;
            return Return_Main(auo_param);
        }

        /// <summary>
        /// 退货
        /// </summary>
        /// <returns></returns>
        public override int Return_Detail(PayParameter payparm)
        {
            shop_id = Ini.ReadString("UNIONPAY", "shop_id", "");            //分店编号
            pos_id = Ini.ReadString("UNIONPAY", "pos_id", "");              //收银机编号
            key = Ini.ReadString("UNIONPAY", "key", "");                    //秘钥
            url = Ini.ReadString("UNIONPAY", "url", "");                    //基地址
            // Refund requests go to /Refund. The settings check and reread below follow the sale
            // flow.
            postUrl = url + "/Refund";                                  //请求地址
            string bank_ori_order_no = "";      //原平台订单号
            string mch_ori_order_no = "";       //原商户订单号
            if (shop_id == "" || pos_id == "" || key == "" || url == "")
            {
                Km_UnionPayMsgInfo fr = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                fr.ShowDialog();
                if (fr.ReTurn != "参数保存成功，请继续交易！")
                {
                    UnionPayParm.msg = fr.ReTurn;
                    return -1;
                }
                shop_id = Ini.ReadString("UNIONPAY", "shop_id", "");            //分店编号
                pos_id = Ini.ReadString("UNIONPAY", "pos_id", "");              //收银机编号
                key = Ini.ReadString("UNIONPAY", "key", "");                    //秘钥
                url = Ini.ReadString("UNIONPAY", "url", "");                    //基地址
                postUrl = url + "/Refund";                                  //请求地址
            }

            // RetType is set before the form is built from UnionPayParm, so the form receives the
            // refund context.
            UnionPayParm.RetType = "退货";
            Km_UnionRetMemoBankForm kr = new Km_UnionRetMemoBankForm(UnionPayParm);
            kr.ShowDialog();
            bank_ori_order_no = kr.OrgSerialNo;
            mch_ori_order_no = kr.OrgAuthId;
            // Either original reference is enough; the refund is cancelled only when both come
            // back empty.
            if (bank_ori_order_no == "" && mch_ori_order_no == "")
            {
                UnionPayParm.msg = "取消微信支付宝退货操作!";
                return -1;
            }
            #region 退款的签名

            Dictionary<string, object> strsign = new Dictionary<string, object>();
            string mch_order_no = NewPayOrderNo(0);         //商户订单号

            strsign.Add("shop_id", shop_id);                //门店号
            strsign.Add("pos_id", pos_id);                  //收银机编号
            strsign.Add("mch_order_no", mch_order_no);      //新商户订单号
            // Only non-blank, trimmed originals are added. Fields left out are neither signed nor
            // sent, so signature and body stay consistent.
            if (!(string.IsNullOrEmpty(mch_ori_order_no.Trim())))
            {
                strsign.Add("mch_ori_order_no", mch_ori_order_no.Trim());  //原商户订单号
            }
            if (!(string.IsNullOrEmpty(bank_ori_order_no.Trim())))
            {
                strsign.Add("bank_ori_order_no", bank_ori_order_no.Trim());  //原平台订单号
            }
           
            // The refund amount comes from SaleMoney, converted to fen as in the sale.
            strsign.Add("amount", (UnionPayParm.SaleMoney * 100).ToString());        //交易金额(单位分)
            strsign.Add("timestamp", DateTime.Now.ToString("yyyyMMddHHmmss"));       //时间戳
            strsign.Add("sign_method", "B");  //签名模式B当只有消费时用“B”,撤销/冲正/退货用“E”


            //生成签名字符串
            string signSB = CreateSign(strsign, key);
            Km_Log.WriteLog("退货 返回加签字符串:" + signSB, "", null);

            strsign.Add("sign", signSB);     //签名

            string sendmsg = Json.ToJson(strsign);
            Km_Log.WriteLog("退货 传入参数:" + sendmsg, "", null);
            Km_Log.WriteLog("退货 请求地址：" + postUrl, "", null);

            #endregion

            #region 发送请求
            try
            {
                string resultJson = ClassDoPost(postUrl, sendmsg, "application/json", "application/json");
                Km_Log.WriteLog("退货 银行返回:" + resultJson.ToString(), "", null);
                JObject json = JsonConvert.DeserializeObject<JObject>(resultJson);
                #region 返回的数据
                string result_code = json["result_code"].ToString();            //业务返回码 0 处理成功,2 处理中,1 业务错误,-1 系统错误
                Km_Log.WriteLog("退货 业务返回码:" + result_code, "", null);
                switch (result_code)
                {
                    case "0":      //根据业务返回码进行判断
                        UnionPayParm.msg = "退货成功！";
                        string bank_refund_order_no = json["bank_refund_order_no"].ToString(); //平台退款流水号									
                        UnionPayParm.CardNo = bank_refund_order_no;                         //卡号
                        return 1;
                    case "-1":
                    case "1":
                        string err_code = json["err_code"].ToString();              //返回码
                        string err_msg = json["err_msg"].ToString();                //返回码描述
                        UnionPayParm.msg = "退款失败！返应码:" + err_code + ";返回码描述:" + err_msg;
                        Km_PayLoading.EndLoading();
                        Km_Log.WriteLog("退款失败！返应码:" + err_code + ";返回码描述:" + err_msg, "", null);
                        return -1;
                    default:
                        // A new refund order number is generated for each refund. On pending, that
                        // number and the Return type are stored so Return_Search polls /OrderQuery
                        // for it.
                        payparm.OrderNo = mch_order_no;
                        payparm.PayType = NumPayType.Return;
                        UnionPayParm.msg = "退款中, 请稍等.";
                        return 0;
                }
                #endregion
            }
            catch (Exception e)
            {
                string err = "退货 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(err, "", null);
                UnionPayParm.msg = err;
                return -1;
            }
            #endregion
        }
        /// <summary>
        /// 退款查询
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int Return_Search(PayParameter payparm)
        {
           // Refund polling reuses the sale query as is, including its messages and its
           // return-code mapping.
           return Pay_Search(payparm);
        }
        #region 生成签名方法

        /// <summary>
        /// 生成签名 
        /// </summary>
        /// <param name="strsign"></param>
        /// <returns></returns>
        public string CreateSign(Dictionary<string, object> strsign, string key)
        {
            //签名步骤一：按字典序排序参数
            string param = datasort(strsign);

            //签名步骤二：在string后加入KEY
            param = param + "&key=" + key;

            // The key is used twice: appended to the text and as the HMAC key. For example,
            // {b:"2", a:"1"} with key k hashes "a=1&b=2&key=k" under key k.
            return HmacSHA256(param, key);
        }
        #region HmacSHA256加密
        /// <summary>
        /// hmac_sha256加密
        /// </summary>
        /// <param name="secret"></param>
        /// <param name="signKey"></param>
        /// <returns></returns>
        public string HmacSHA256(string secret, string signkey)
        {
            string signRet = string.Empty;
            // ASCIIEncoding replaces any non-ASCII character with '?', so Chinese text in a value
            // or key would be hashed as question marks.
            ASCIIEncoding encoding = new ASCIIEncoding();

            using (HMACSHA256 hmac = new HMACSHA256(encoding.GetBytes(signkey)))
            {
                byte[] hash = hmac.ComputeHash(encoding.GetBytes(secret));
                // HMAC-SHA256 gives 32 bytes, so the result is always 64 uppercase hex characters.
                signRet = ToHexString(hash).ToUpper();
            }

            return signRet;
        }
        /// <summary>
        /// 转16进制
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string ToHexString(byte[] bytes)
        {
            string bytesStr = string.Empty;

            // A null array gives an empty string instead of throwing.
            if (bytes != null)
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in bytes)
                {
                    // Two lowercase hex digits per byte, so byte 10 becomes "0a"; the caller
                    // uppercases the result.
                    sb.AppendFormat("{0:x2}", b);
                }

                bytesStr = sb.ToString();
            }

            return bytesStr;
        } 
        #endregion

        /// <summary>
        /// 数据排序
        /// </summary>
        /// <param name="strsign"></param>
        /// <returns></returns>
        private string datasort(Dictionary<string, object> strsign)
        {
            string[] arrKeys = strsign.Keys.ToArray();
            // Ordinal sort compares UTF-16 code units. mch_order_no comes before mch_ori_order_no
            // because at index 6 'd' is lower than 'i'.
            Array.Sort(arrKeys, String.CompareOrdinal);

            //进行字符串格式化
            StringBuilder sb = new StringBuilder();
            foreach (var key in arrKeys)
            {
                // The cast needs every value to be a string or null. A boxed number would throw
                // InvalidCastException, which is why the amount is added as text.
                string value = (string)strsign[key];
                sb.Append(key + "=" + value + "&");
            }
            // Removes the trailing separator; an empty dictionary gives an empty string.
            return sb.ToString().TrimEnd('&');
        }
        #endregion
        #endregion

        /// <summary>
        /// 银联类型
        /// </summary>
        public static string UnionType = "SGE:SINGLEE统一支付平台接口5*Km_UnionPaysge";
    }
}
