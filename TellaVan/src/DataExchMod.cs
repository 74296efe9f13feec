/*
 * Plain data holders for requests and replies. ObjRequest wraps one payload of any type,
 * RegValidateInfo pairs two payloads of any two types, Reseller carries an account, password and
 * mobile number, and JsonRequest carries JSON text with an expiry value. Every property reads and
 * writes its private field directly, with no checks or conversion, so each value stays exactly as
 * last assigned.
 */
namespace TellaVan
{
    /// <summary>
    /// 上传对象
    /// </summary>
    /// <typeparam name="T">要上传对象的类</typeparam>
    public class ObjRequest<T>
    {
        //被上传的类
        T data;

        /// <summary>
        /// 类（属性）
        /// </summary>
        public T Data
        {
            // Until set, Data holds default(T): null for reference types and zero or the empty
            // struct value for value types.
            get { return data; }
            set { data = value; }
        }
    }

    /// <summary>
    /// 注册验证信息类
    /// </summary>
    /// <typeparam name="T1">用户信息类型</typeparam>
    /// <typeparam name="T2">经销商信息类型</typeparam>
    public class RegValidateInfo<T1, T2>
    {
        /// <summary>
        /// Both type parameters are unconstrained, and each part starts as default until assigned.
        /// </summary>
        T1 reginfo;
        T2 reseller;

        /// <summary>
        /// 客户信息类
        /// </summary>
        public T1 Reginfo
        {
            get { return reginfo; }
            set { reginfo = value; }
        }

        /// <summary>
        /// 经销商信息类
        /// </summary>
        public T2 Reseller
        {
            get { return reseller; }
            set { reseller = value; }
        }
    }

    /// <summary>
    /// 经销商验证类
    /// </summary>
    public class Reseller
    {
        string accountField;

        /// <summary>
        /// The password is stored and returned unchanged; nothing here hashes or checks it.
        /// </summary>
        string passwordField;
        string mobileNumField;
        /// <summary>
        /// 账户ID
        /// </summary>
        public string Account
        {
            get
            {
                return this.accountField;
            }
            set
            {
                this.accountField = value;
            }
        }

        /// <summary>
        /// 登陆密码
        /// </summary>
        public string password
        {
            get
            {
                return this.passwordField;
            }
            set
            {
                this.passwordField = value;
            }
        }


        /// <summary>
        /// 经销商电话
        /// </summary>
        public string mobileNum
        {
            get
            {
                return this.mobileNumField;
            }
            set
            {
                this.mobileNumField = value;
            }
        }
    }

    /// <summary>
    /// Json数据来源类
    /// </summary>
    public class JsonRequest
    {
        //Json数据
        string json;
        //文件的过期时间
        string expireDate;

        /// <summary>
        /// Json数据
        /// </summary>
        public string Json
        {
            get { return json; }
            set { json = value; }
        }

        /// <summary>
        /// 文件的过期时间 
        /// </summary>
        public string ExpireDate
        {
            // ExpireDate is a string, not a DateTime, so it is never parsed and any format the
            // caller sets is passed through as is.
            get { return expireDate; }
            set { expireDate = value; }
        }
    }
}
