using System;
using System.Collections.Generic;

namespace talmenex
{
    /// <summary>
    /// Carries the inputs for a payment call. Amounts are double here but strings in
    /// Km_UnionPayStrParm, so values are converted when moving between the two.
    /// </summary>
    public class Km_UnionPayParm
    {
        public Km_UnionPayParm()
        {
        }

        public string UnionFlowno { get; set; }
        /// <summary>
        /// 收银机机号
        /// </summary>
        public string CashNo { get; set; }
        /// <summary>
        /// 操作员号
        /// </summary>
        public string OperNo { get; set; }
        /// <summary>
        /// 交易类型
        /// </summary>
        public string SaleType { get; set; }
        /// <summary>
        /// 退货金额
        /// </summary>
        public double SaleMoney { get; set; }
        /// <summary>
        /// 支付卡号
        /// </summary>
        public string CardNo { get; set; }
        /// <summary>
        /// 退货总金额
        /// </summary>
        public double TotalMoney { get; set; }
        /// <summary>
        /// 退方式（是否分期）
        /// </summary>
        public string PayMult { get; set; }
        /// <summary>
        /// 原交易流水 
        /// </summary>
        public string OrgSerialNo { get; set; }
        /// <summary>
        /// 原授权码
        /// </summary>
        public string OrgAuthId { get; set; }
        /// <summary>
        /// 原系统参考号
        /// </summary>
        public string OrgReferNo { get; set; }

        /// <summary>
        /// 提示
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 是否关闭动态口令
        /// </summary>
        public bool CoseFlag { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }//备注
        /// <summary>
        /// 端口
        /// </summary>
        public string Com { get; set; }//端口
        /// <summary>
        /// 第三方 X2 京东 X3支付宝 X4 银联 X9 自主直连
        /// </summary>
        public string CardType { get; set; }//银行卡 X4 X2 京东 X3支付宝
        /// <summary>
        /// 辅助密钥
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// X4: query 查询 upeload 上传 Dell 撤消
        /// </summary>
        public string Command { get; set; }
        /// <summary>
        /// 流水号 与权证和聚合支付的销售流水一致(64位)
        /// </summary>
        public string FlowNo { get; set; }
        /// <summary>
        /// 原销售流水号(14位)
        /// </summary>
        public string OldFlow_No { get; set; }
        /// <summary>
        /// 加密identity
        /// </summary>
        public string DogId { get; set; }
        /// <summary>
        /// 市场编码
        /// </summary>
        public string Branch_No { get; set; }
        /// <summary>
        /// 交易类型 SALE 销售 UNDO 退货
        /// </summary>
        public string Trans_Type { get; set; }
        /// <summary>
        /// 付款方式：WXPAY 微信 ZFBPAY 支付宝 CARD 银行
        /// </summary>
        public string CardClient { get; set; }
        public string OldFlowId { get; set; }
        /// <summary>
        /// 付款方式名称
        /// </summary>
        public string SellWay { get; set; }
        /// <summary>
        /// 付款方式
        /// </summary>
        public string PosNo { get; set; }
        /// <summary>
        /// 商户库
        /// </summary>
        public string StoreNo { get; set; }
        /// <summary>
        /// 第三方支付需要输入密码
        /// </summary>
        public string Pwd { get; set; }
        /// <summary>
        /// 支付应收金额
        /// </summary>
        public double PayAmount { get; set; }
        /// <summary>
        /// 支付金额
        /// </summary>
        public double Point { get; set; }
        public double PayMoney { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public string PayWay { get; set; }
        public string CardId { get; set; }
        public string[] PayItem { get; set; }
        /// <summary>
        /// 交易类型
        /// </summary>
        public string RetType { get; set; }
        public string AppDir { get; set; }
        public string UpCom { get; set; }
        public string PrintFile { get; set; }
        public string InitFile { get; set; }
        /// <summary>
        /// "Y/N"
        /// </summary>
        public string DisFlag { get; set; }
        /// <summary>
        /// 打折金额
        /// </summary>
        public Decimal DisAmt { get; set; }
        /// <summary>
        /// 扫码支付标志
        /// </summary>
        public string MobilePay { get; set; }
        /// <summary>
        ///收款打印调试输出
        ///1:串口 
        ///2:小票打印机 
        ///3:针式打印机字符打印 
        ///4:针式打印机图形打印 
        ///5:文本文件 
        ///6:弹窗消息
        /// </summary>
        public string Debug { get; set; }
        /// <summary>
        /// 弹窗消息
        /// </summary>
        public string msg { get; set; }
        public string ItemNo { get; set; }//商品编码
        public string ItemName { get; set; }//商品名称
        public string SaleQty { get; set; }
        public string SalePrice { get; set; }

        public string DcType { get; set; }

        public string useDc { get; set; }
        /// <summary>
        /// 长度：32
        /// 使用门店订单识别商户退款
        /// </summary>
        public string LongFlowNo { get; set; }
        public string JGNo { get; set; }
        public string CardPay { get; set; }
        public string AuthCode { get; set; }
        /// <summary>
        /// 码类型 11商户主扫微信 21商户主扫支付宝
        /// </summary>
        public string CodeType { get; set; }
        public string order_no { get; set; }
        public string origi_order_no { get; set; }
        /// <summary>
        /// 交易类型（撤消）
        /// </summary>
        public string TradeFlag { get; set; }
        /// <summary>
        /// 支付备注
        /// </summary>
        public string PayMemo { get; set; }

        /// <summary>
        /// Initialised here, so a new instance never starts with a null list. Callers can Add
        /// without a null check.
        /// </summary>
        public List<UnionPayInfo> PayInfo = new List<UnionPayInfo>();
    }

    /// <summary>
    /// The string-typed counterpart used for passing values to payment calls. TradeAmount holds the
    /// amount as text.
    /// </summary>
    public class Km_UnionPayStrParm
    {
        public string GmcType { get; set; }
        public string GmcTypeName { get; set; }
        public string TradeType { get; set; }

        /// <summary>
        /// 收银机号
        /// </summary>
        public string CashNo { get; set; }
        /// <summary>
        /// 操作员
        /// </summary>
        public string OperNo { get; set; }
        /// <summary>
        /// 退货金额
        /// </summary>
        public string TradeAmount { get; set; }
        /// <summary>
        /// 支付卡号
        /// </summary>
        public string CardNo { get; set; }
        /// <summary>
        /// 原交易流水 
        /// </summary>
        public string OrgSerialNo { get; set; }
        /// <summary>
        /// 原授权码
        /// </summary>
        public string OrgAuthId { get; set; }
        /// <summary>
        /// 原系统参考号
        /// </summary>
        public string OrgReferNo { get; set; }
        /// <summary>
        /// 打印文件名
        /// </summary>
        public string PrintFilename { get; set; }
        /// <summary>
        /// 函数返回值
        /// </summary>
        public long Rtn { get; set; }
        /// <summary>
        /// 错误日志文件名
        /// </summary>
        public string LogFileName { get; set; }//错误日志文件名
        /// <summary>
        /// 卡类型
        /// 第三方 X2 京东 X3支付宝 X4银联
        /// </summary>
        public string CardType { get; set; }
        /// <summary>
        /// 流水号
        /// </summary>
        public string FlowNo { get; set; }
        /// <summary>
        /// 端口
        /// </summary>
        public string UpCom { get; set; }
        /// <summary>
        /// 配置文件
        /// </summary>
        public string IniFile { get; set; }
        /// <summary>
        /// 支付优惠标志 Y/N
        /// </summary>
        public string PaydisFlag { get; set; }
        /// <summary>
        /// 支付优惠项目 CX/DX 
        /// CX & DX  促销或电信政企优惠
        /// 传输“2” 代表选卡了，但是前台不显示此项目时
        /// </summary>
        public string PayCdtDis { get; set; }
        /// <summary>
        /// debug 标志 Y/N
        /// </summary>
        public string Debug { get; set; }
        public string IsUplocal { get; set; }
        /// <summary>
        /// 打印标志 1 打印
        /// </summary>
        public string Print { get; set; }
        public string HandlePay { get; set; }
        public string MobilePay { get; set; }
        /// <summary>
        /// 消息
        /// </summary>
        public string msg { get; set; }
        public string SystemType { get; set; }
        public string IsKeepTaskBar { get; set; }
        public string ItemNo { get; set; }//商品编码
        public string ItemName { get; set; }//商品名称
        public string SaleQty { get; set; }
        public string SalePrice { get; set; }
        public string RunPath { get; set; }
        public string CustId { get; set; }//民生银行卡号
        public string BankName { get; set; }//银行
        public string useDc { get; set; }
        public string DCType { get; set; }
        public string Version { get; set; }
        public string KeyB { get; set; }
        public string JGNo { get; set; }
        public string CardPay { get; set; }
        /// <summary>
        /// 交易名称
        /// </summary>
        public string funType { get; set; }

        public string AuthCode { get; set; }
        /// <summary>
        /// 微信： 11
        /// 支付宝：21
        /// 银联：22
        /// </summary>
        public string SystemFlag { get; set; }
        /// <summary>
        /// 交易类型（撤消）
        /// </summary>
        public string TradeFlag { get; set; }
        /// <summary>
        /// 支付备注
        /// </summary>
        public string PayMemo { get; set; }

        /// <summary>
        /// This list has no initialiser and stays null until assigned, unlike PayInfo on
        /// Km_UnionPayParm.
        /// </summary>
        public List<UnionPayInfo> PayInfo { get; set; }
    }
    /// <summary>
    /// One payment line. Every field, including pay_amount, is a string, so no numeric check
    /// happens on assignment.
    /// </summary>
    public class UnionPayInfo
    {
        public UnionPayInfo()
        {
        }
        public string pay_amount { get; set; }
        public string pay_way { get; set; }
        public string sell_way { get; set; }
        public string card_no { get; set; }
        public string order_no { get; set; }
        public string origi_order_no { get; set; }
        public string pay_date { get; set; }
        public string memo { get; set; }
        public string other1 { get; set; }
        public string other2 { get; set; }
    }
}
