using System;
using System.Text;
using System.Runtime.InteropServices;

namespace DorraVik
{
    /// <summary>
    /// 点餐宝业务操作API
    /// </summary>
    public static class LibEvtatixAPI
    {
        /// <summary>
        /// Passes the parameters as a JSON string. Unlike most entries here, it returns a 64-bit
        /// result.
        /// </summary>
        [DllImport("EVTATIXPayControl")]
        public static extern Int64 food_auto_sync(String szParamJson);

        /// <summary>
        /// \brief SDK启动
        /// \param hwnd 窗口句柄 空则不创建 用于网络监控窗体
        /// \param show 网络监控窗口是否显示  1显示  0隐藏;
        /// \return 成功返回0 ；其它返回值请参考附录
        /// </summary>
        [DllImport(@"EVTATIXPayControl")]
        public static extern int init(IntPtr wnd, int show);

        /// <summary>
        /// \brief 内部扫码的方式进行支付
        /// \param szIn ：请求JASON字符串
        /// buincessInfo:请求支付的业务数据 Json格式（具体参数参见消费/充值类请求接收参数）
        /// bShowUi:是否显示支付界面（0=隐藏；1=显示）        
        /// \param pOutBuf ： 执行状态信息
        ///	pOutSize：缓冲区字节数量，如果不够请重新分配更大的缓冲区
        /// \return 执行成功返回0；失败返回请参考附录(函数也会将错误信息写入pOutBuf)
        /// </summary>
        [DllImport(@"EVTATIXPayControl")]
        public static extern int PaymentByShop_e(string szIn, ref IntPtr pOutBuf, ref Int64 pnOutSize);

        /// <summary>
        /// \brief 获取最后一次支付的信息
        /// \param szMsg ：消息缓冲区
        /// \param  plSize ：缓冲区字节数量 如果不够那会返回实际需要的字节数量
        /// \return
        ///	         =0 说明最后一次支付成功 具体信息返回到缓冲区中
        ///	         =1 本地没有记录最近一次交易信息
        ///	         >0 最后一次支付失败 具体信息返回到缓冲区中
        ///	         <0 SDK内部错误
        /// </summary>
        [DllImport(@"EVTATIXPayControl")]
        public static extern int GetLastPayResult_s(ref byte szMsg, ref Int64 plSize);

        /// <summary>
        /// \details 网络状态检测
        /// \return 网路状态代码
        ///<para> 0    网络连接正常</para>
        ///<para> 1    网络无连接或连接到服务器超时</para>
        ///<para> 2    本地服务启动失败</para>
        ///<para> -1	系统异常</para>
        /// <remarks>
        /// 备注:本接口为阻塞型方法，不建议直接在主线程调用，否则会阻塞程序主界面刷新。
        /// </remarks>
        [DllImport(@"EVTATIXPayControl")]
        public static extern int net_status();

        /// <summary>
        /// 设置代理
        /// </summary>
        /// <param name="ip">代理服务器IP地址，为空字符串表示不使用代理服务器</param>
        /// <param name="port">代理服务器端口号</param>
        /// <param name="user">代理服务器的用户名</param>
        /// <param name="pass">代理服务器的用户密码</param>
        [DllImport(@"EVTATIXPayControl")]
        public static extern int setProxy(string ip, int port, string user, string pass);

        /// <summary>
        /// \brief 单商户商家信息上传
        /// \param shopId：商家编号；
        /// \param storeId：门店编号；
        /// \param storeName：门店名称；
        /// \param storeAddress：门店地址；
        /// \param storeUser：门店联系人；
        /// \param storeTelephone：门店联系人电话；
        /// \param userId：操作员编号；
        /// \param userName：操作员姓名；
        /// \param userMobile：操作员联系电话；
        /// \param posId：设备编号；
        /// \param dogId    SDK序列号
        /// \return 上传成功返回0；失败返回
        /// <remarks>
        /// 备注:本接口为阻塞型方法，不建议直接在主线程调用，否则会阻塞程序主界面刷新。
        /// </remarks>
        [DllImport(@"EVTATIXPayControl")]
        public static extern int shop(
            string shopId,
            string storeId,
            string storeName,
            string storeAddress,
            string storeUser,
            string storeTelephone,
            string userId,
            string userName,
            string userMobile,
            string posId,
            string dogId);


        /// <summary>
        /// JSON form of shop, taking the same merchant and store data in one string.
        /// </summary>
        [DllImport(@"EVTATIXPayControl")]
        public static extern int Shop_e(string json);


        [DllImport(@"EVTATIXPayControl")]
        public static extern int MidKeyCheck(string json);
        /// <summary>
        ///<para>单商户。</para>
        ///<para>点餐宝扫接口请求实现退款功能。本退款只支付宝支付，微信支付无效</para>
        ///<para>退款对应的清算日将更改为退款日</para>
        ///<para>二次参数版本，退款处理完毕后，返回成功或失败。同时会在数据库中保留退款记录，用于查询</para>
        /// <para>
        /// 微信，支付宝退款清算仅支持06：0-22：59：59期间同笔退款 超出时间段清算退款会失败！
        /// </para>
        /// </summary>
        /// <param name="money">退款金额。单位RMB</param>
        /// <param name="orderNo">商家订单号。</param>
        /// <param name="refundNo">商家退款订单号。</param>
        /// <param name="password">收银员密码。</param>
        /// <returns>0成功。1网络IO故障，2退款凭证号重复，3清算关闭，失败。
        ///  4退款金额超额 退款失败 5系统错误，退款失败 
        ///	无法打印签购单 超过24小时  请线下退款的情况下正常退款！6、7、8、9密码错误，退款失败
        ///	10待退款金额不等于退款请求金额！ 11订单不存在或系统维护，退款失败
        ///  -99其它错误，失败。</returns>
        [DllImport("EVTATIXPayControl")]
        public static extern int refund2(float money, string orderNo, string refundNo, string password);



        /// <summary>
        /// Looks up a refund by the merchant refund number used in refund2.
        /// </summary>
        [DllImport("EVTATIXPayControl")]
        public static extern int refund_query(string refundNo);

        /// <summary>
        /// \brief 获取指定日期订单列表（可以查询，但不可以补录操作。）
        /// \param szIn 输入参数： json字符串 详细参数定义参看附录
        ///	【输入】 payDate ：查询日期 格式为yyyyMMdd，如：20160315（必填）
        ///	【输入】 payWay  ：支付通道（0支付宝；1微信；所有传空）
        ///	【输入】 corpno  ：支付类型 'null'或者'0'扫码；'1'会员卡；'5'刷卡（可为空）
        ///	【输入】 payState：返回订单状态 (给空返回全部；所有传空)
        ///	【String】 返回参数 json格式的字符串 
        ///             DpayCode  点餐宝订单号
        ///             DorderCode  商家订单号
        ///             DpayType       支付类型；'0'扫码；'1'会员卡；'5'刷卡
        ///             Dmoney  支付金额；
        ///             DpayState    ‘T’成功；‘F’失败；'W'等待买家支付；
        ///             DpayDate  支付时间；'S'支付退款；'R'支付撤销
        /// \param pOut 输出参数 应用程序提供的内存地址保存返回值（json格式） 如果为空，SDK开辟一个内存空间并把地址返回给pOut。不为空，SDK会强制使用该内存地址，空间大小取决于实际申请缓冲区大小
        /// \param  pnOutSize [I/O参数] 输入缓冲区的大小 输出缓冲区实际大小
        /// </summary>
        /// <returns>执行成功返回0；失败返回请参考附录(函数也会将错误信息写入szMsg)
        ///       json数组里面会有多个数据 每个数据的含义如下
        ///             DpayCode    点餐宝订单号
        ///             DorderCode  商家订单号
        ///             DpayType    支付类型；'0'扫码；'1'会员卡；'5'刷卡
        ///             Dmoney      支付金额；
        ///             DpayState   ‘T’成功；‘F’失败；'W'等待买家支付；
        ///             DpayDate    支付时间；'S'支付退款；'R'支付撤销
        ///</returns>
        [DllImport(@"EVTATIXPayControl")]
        public static extern int GetPayList_e(string szIn, ref IntPtr pOut, ref Int64 pnOutSize);

        /// <summary>
        /// The StringBuilder arguments are filled by the native side. Each needs enough Capacity
        /// before the call, or the output is cut short.
        /// </summary>
        [DllImport("EVTATIXPayControl")]
        public static extern int paymentEx(float money, string order_no, StringBuilder order, StringBuilder payName, int viewType);

        /// <summary>
        /// Sets one key/value pair as a payment parameter, for use by a later payment call.
        /// </summary>
        [DllImport("EVTATIXPayControl")]
        public static extern int payment_param(string key, string value);

        /// <summary>
        /// <para>返回：</para>
        ///	<para>【tradeNo 】点餐宝订单号</para>
        ///<para>【orderNo】商家订单号</para>
        ///	<para>【type 】支付类型；'0'扫码；'1'会员卡；'5'刷卡</para>
        ///	<para>【corpno】支付宝；'1' 微信 2:银联</para>
        ///	<para>【money】 支付金额；</para>
        ///	<para>【state】 ‘0’等待买家付款;‘1’交易进行中;'2'交易完成；'3'系统诈骗；‘4’后台执行中;‘5’退款中，‘6’支付取消;</para>
        ///	<para>【tradeDate】支付时间；</para>
        /// </summary>
        [DllImport("EVTATIXPayControl")]
        public static extern int query2(string orderNo, string Xddno);

        /// <summary>
        ///<para>返回：收款方的收款账户，真实到账金额，费率</para>
        ///<para>szJsIn：查询条件，json格式。</para>
        ///<para>"Day":"20180105",【必填】</para>
        ///<para>"pageNum":"1",【为空时，查询全部数据】</para>
        ///<para>"pageSize":"500" 【每页显示条数】</para>
        ///<para>以下参数选填</para>
        ///<para>"state":"T",【订单状态】</para>
        ///<para>"type":"0",0支付宝、1微信、2银联、3点评</para>
        ///<para>"corpno":"null" null扫码、1会员卡、5刷卡</para>
        ///返回数据格式
        ///{"count": 0,"list": [{ "tradeNo": "EVTATIX45302833749285253","orderNo": "50130390554508357","type": 6,"corpno": 1,"amount": 1,"payState": "T","realAmount": 1,"refundAmount": 0,"payDate": "20170119130559","refundState": 0,"serviceRate": 0.540000}]}"
        /// </summary>
        [DllImport("EVTATIXPayControl")]
        public static extern int QueryThird_e(string szIn, ref IntPtr pOut, ref Int64 pnOutSize);



        /// <summary>
        /// Attaches the SDK assistant window to hwnd. Pair it with unassistant before the window is
        /// destroyed.
        /// </summary>
        [DllImport("EVTATIXPayControl")]
        public static extern int assistant(IntPtr hwnd);

        [DllImport("EVTATIXPayControl")]
        public static extern int unassistant();

        /// <summary>
        /// orderId：平台订单ID
        /// </summary>
        [DllImport("EVTATIXPayControl")]
        public static extern int food_confirm(int orderId);

        /// <summary>
        /// Cancels a platform order by its int ID, with a reason text. Same ID as food_confirm.
        /// </summary>
        [DllImport("EVTATIXPayControl")]
        public static extern int food_cancel(int orderId, string reason);

        /// <summary>
        /// Queries history orders with the JSON paging request; the SDK writes the result into the named file.
        /// </summary>
        [DllImport("EVTATIXPayControl")]
        public static extern int food_his_query_file(string szParamJson, string fileName);

        /// <summary>
        /// The JSON payload is read according to the int type.
        /// </summary>
        [DllImport("EVTATIXPayControl")]
        public static extern int data_upload(int type, string json);

        /// <summary>
        /// 上传菜品信息到服务器。菜品将直接统计到slsEarnings统计表中。
        /// </summary>
        [DllImport(@"EVTATIXPayControl", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int SynFoodUpload([MarshalAs(UnmanagedType.LPStr)] string szJsIn, int lQueryTimeOut, out IntPtr szJsOut);


        /// <summary>
        /// Releases a string the SDK allocated, such as szJsOut from SynFoodUpload. Do not use the
        /// pointer after this.
        /// </summary>
        [DllImport("EVTATIXPayControl")]
        public static extern int FreeString(IntPtr sz);
        /// <summary>
        /// Shuts the SDK down after init. The SDK functions need a fresh init before they are used
        /// again.
        /// </summary>
        [DllImport("EVTATIXPayControl")]
        public static extern int UnInit();
        /// <summary>
        /// Ticket_s and GetTicketSupportList_s return only a size by ref. The text is then read
        /// into a caller-allocated byte[] of lMaxSize bytes.
        /// </summary>
        [DllImport("EVTATIXPayControl")]
        public static extern int GetTicketSupportList_s(ref int test);
        [DllImport("EVTATIXPayControl")]
        public static extern int GetLastTicketSupportListResult(byte[] szMsg, int lMaxSize);
        [DllImport("EVTATIXPayControl")]
        public static extern int Ticket_s(ref int plSize);
        [DllImport("EVTATIXPayControl")]
        public static extern int GetLastTicketResult(byte[] szMsg, int lMaxSize);
        [DllImport("EVTATIXPayControl")]
        public static extern int IsUsing();
        [DllImport("EVTATIXPayControl")]
        public static extern int InitErpInfo_e(string szJsInfo);
        /// <summary>
        /// Out buffer and its size come from the native side. Pass pOut to FreeString once it has
        /// been read.
        /// </summary>
        [DllImport("EVTATIXPayControl")]
        public static extern int RegApiTrans_e(string szCmd, string szIn, int ulTimeOut, out IntPtr pOut, out Int32 pnOutSize);
        /// <summary>
        /// Same in/out convention as the other ref IntPtr and size pairs, but the sizes here are
        /// UInt64 rather than Int64.
        /// </summary>
        [DllImport("EVTATIXPayControl")]
        public static extern int SubMonitorControl(Int32 lCtrlType, string szParam, ref IntPtr pOutBuf, ref UInt64 pnOutSize);
        [DllImport("EVTATIXPayControl")]
        public static extern int GetOrderStatus(string szBuf, ref IntPtr pOutBuf, ref UInt64 pnOutSize);
        [DllImport("EVTATIXPayControl")]
        public static extern int GetWxFaceUserInfo(string szInParams, ref IntPtr pOutBuf, ref UInt64 pnOutSize);
        /// <summary>
        /// Returns Int64 while most SDK calls here return int. Read the result at the full width.
        /// </summary>
        [DllImport("EVTATIXPayControl")]
        public static extern Int64 GetERPPayWay(ref IntPtr pOutBuf, ref UInt64 pnOutSize);
        [DllImport("EVTATIXPayControl")]
        public static extern Int64 GetERPPayWayEx(ref IntPtr pOutBuf, ref UInt64 pnOutSize);
        /// <summary>
        /// Writes the error text into a caller-allocated byte[] of nSize bytes.
        /// </summary>
        [DllImport("EVTATIXPayControl")]
        public static extern int GetErrorMessage_s(byte[] szMsg, int nSize);


    }

    /// <summary>
    /// http网络请求组件
    /// </summary>
    public static class LibEvtatixHttpHelpApi
    {
        /// <summary>
        /// Call before other HttpHelper use and match it with UnInit. Both return 64-bit codes.
        /// </summary>
        [DllImport("HttpHelper")]
        public static extern Int64 Init();

        [DllImport("HttpHelper")]
        public static extern Int64 UnInit();

        [DllImport("HttpHelper")]
        public static extern Int64 SetWindowCap(IntPtr hWnd, Int32 dwType);
    }
}
