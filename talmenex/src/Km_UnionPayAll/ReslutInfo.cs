#region 公用引用
using System.IO.Compression;

// 添加JSON文件处理DLL的引用
using Newtonsoft.Json;


// 添加位图DLL处理文件的引用

using System.Windows.Forms;
#endregion
namespace talmenex.Km_UnionPayAll
{
	/// <summary>
	/// Reply fields from the QR and wallet payment service, named as they appear on the wire so
	/// that JSON binding can match them. Every value is kept as a string, including amounts and
	/// dates.
	/// </summary>
	public class ReslutInfo
    {
        /// <summary>
        /// 应答码
        /// </summary>
        public string resp_cd { get; set; }


        /// <summary>
        /// 应答码说明
        /// </summary>
        public string resp_msg { get; set; }



        /// <summary>
        /// 交易类型
        /// </summary>
        public string tran_cd { get; set; }



        /// <summary>
        /// 商户号
        /// </summary>
        public string mcht_cd { get; set; }



        /// <summary>
        /// 终端号
        /// </summary>
        public string term_id { get; set; }



        /// <summary>
        /// 终端流水号
        /// 终端内部唯一
        /// </summary>
        public string term_seq { get; set; }



        /// <summary>
        /// 终端批次号
        /// </summary>
        public string term_batch { get; set; }



        /// <summary>
        /// 交易时间
        /// </summary>
        public string tran_dt_tm { get; set; }



        /// <summary>
        /// 系统流水号
        /// 第三方订单的唯一标识
        /// 微信支付宝会返回,银联二维码不会返回
        /// </summary>
        public string sys_order_id { get; set; }



        /// <summary>
        /// 系统检索号
        /// 冲正、撤销时用
        /// </summary>
        public string refer_no { get; set; }



        /// <summary>
        /// 支付帐号
        /// 卡卷号或授权用户号,或二维码内容
        /// </summary>
        public string pri_acct_no { get; set; }



        /// <summary>
        /// 支付总金额
        /// </summary>
        public string tran_amt { get; set; }



        /// <summary>
        /// 二维码类型
        /// 2 微信 3 支付宝 4 qq 5 京东 
        /// 12 银联
        /// </summary>
        public string qr_type { get; set; }

        /// <summary>
        /// 结算日期
        /// yyyyMMdd
        /// </summary>
        public string sett_dt { get; set; }




        /// <summary>
        /// 预授权平台授权号
        /// </summary>
        public string pre_auth_id { get; set; }


        /// <summary>
        /// This has no doc comment. Its meaning follows whatever the service sends under order_id.
        /// </summary>
        public string order_id { get; set; }
    }
}
