/*
 * Runs card and mobile payments for the point of sale and is meant to be subclassed. Most
 * UnionPay_* entry points by default put a not-implemented text in msg and return -1. Sales and
 * returns go through Pay_Main and Return_Main, which first check the MobilePay value and then call
 * the overridable Pay_Detail or Return_Detail hook. If the hook reports neither 1 nor -1,
 * Pay_Search_Main polls Pay_Search or Return_Search until an answer arrives or the attempt or time
 * limit runs out, and then asks the cashier to confirm by hand. The UnionPayParm field carries the
 * current transaction between these steps, the receipt writers and the order-number helpers.
 * Payment records go to two database tables created on demand, and rows that fail to insert are
 * queued in text files and replayed on the next call.
 */
using talmenex.Helper;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// A subclass overrides the *_Detail and *_Search hooks and whichever UnionPay_* entry points
    /// it supports. The base versions report that a function is unsupported through msg and a -1
    /// result.
    /// </summary>
    public abstract class Km_UnionPayClass
    {
        public string funType;
        /// <summary>
        /// When true, a successful manual confirmation in CheckOrderOverTime also adds a PayInfo
        /// entry and writes a pos_t_bank_payflow row. When false, manual confirmation only sets
        /// msg, the receipt and CardNo.
        /// </summary>
        public bool recordUnionPayInfo;
        /// <summary>
        /// str_name and str_ini are handed as they are to the Km_UnionPayMsgInfo settings dialog by
        /// UnionPay_ParmSet. If either is null, the settings function is reported as unsupported.
        /// </summary>
        public string[] str_name;
        public string[] str_ini;
        /// <summary>
        /// Passed to the settings dialog together with the two arrays; empty unless a subclass sets
        /// it.
        /// </summary>
        public string str_memo = string.Empty;
        /// <summary>
        /// Resolved against the process's current working directory, so the file used depends on
        /// where the program was started, not on where the executable sits.
        /// </summary>
        private Km_IniFile Ini = new Km_IniFile(Path.Combine(Environment.CurrentDirectory, "kmjxc.ini"));
        /// <summary>
        /// Holds the current transaction's parameters. Pay_Main and Return_Main assign it from
        /// their argument, and NewPayOrderNo falls back to Km_UnionCommon.km_payfun.UnionParm while
        /// it is still null. The receipt, order-number and confirmation helpers dereference it
        /// directly, so it has to be set before they run.
        /// </summary>
        public Km_UnionPayParm UnionPayParm;
        
        //实现人工查询交易状态功能
        public string is_up_comp { get; set; }
        public string is_money { get; set; }
        /// <summary>
        /// Number of polling attempts in Pay_Search_Main. The default 0 is treated there as 30.
        /// </summary>
        public int search_num { get; set; }

        /// <summary>
        /// 本地保存的订单流水号
        /// </summary>
        public string LastFlowNo
        {
            // Read from kmjxc.ini on every access, so the value survives restarts. It is an empty
            // string when the key is absent.
            get { return Ini.ReadString("UNIONPAY", "lastflowno", ""); }
            set { Ini.WriteString("UNIONPAY", "lastflowno", value); }
        }

        /// <summary>
        /// 重试记录
        /// </summary>
        public int RetryCount
        {
            // Every get and set goes to the ini file, so RetryCount++ is a read followed by a
            // write of the value plus one. It is 0 when the key is missing.
            get { return Ini.ReadInt("UNIONPAY", "retrycount", 0); }
            set { Ini.WriteInt("UNIONPAY", "retrycount", value); }
        }

        /// <summary>
        /// 销售接口
        /// </summary>
        /// <param name="auo_param">支付信息类</param>
        /// <returns>返回=1成功 =-1 异常,其他值 异常详见类中 msg 变量</returns>
        public virtual int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Sale path: Pay_Main checks the MobilePay value, calls Pay_Detail, then polls and
            // falls back to manual confirmation when the outcome is still open.
            return Pay_Main(auo_param);
        }

        /// <summary>
        /// 反打印接口
        /// </summary>
        /// <param name="auo_param">支付信息类</param>
        /// <returns>返回=1成功 =-1 异常,其他值 异常详见类中 msg 变量</returns>
        public virtual int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            // Default for adapters without this function: the reason goes into msg, and -1 tells
            // the caller to show that text.
            auo_param.msg = "接口未实现此功能!";
            return -1;
        }

        /// <summary>
        /// 重打印接口
        /// </summary>
        /// <param name="auo_param">支付信息类</param>
        /// <returns>返回=1成功 =-1 异常,其他值 异常详见类中 msg 变量</returns>
        public virtual int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            auo_param.msg = "接口未实现此功能!";
            return -1;
        }

        /// <summary>
        /// 签到接口
        /// </summary>
        /// <param name="auo_param">支付信息类</param>
        /// <returns>返回=1成功 =-1 异常,其他值 异常详见类中 msg 变量</returns>
        public virtual int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            auo_param.msg = "接口未实现此功能!";
            return -1;
        }

        /// <summary>
        /// 平衡接口
        /// </summary>
        /// <param name="auo_param">支付信息类</param>
        /// <returns>返回=1成功 =-1 异常,其他值 异常详见类中 msg 变量</returns>
        public virtual int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            auo_param.msg = "接口未实现此功能!";
            return -1;
        }

        /// <summary>
        /// 脱机打印签购单
        /// </summary>
        /// <param name="as_printfile">签购单文件路径</param>
        /// <returns>返回1=成功,-1=失败</returns>
        public virtual int UnionPay_Print(string as_printfile)
        {
            // The default treats printing as done and does not read the file. Adapters that print
            // for real override it.
            return 1;
        }

        /// <param name="auo_param">传值中主要有参数  ErrorMemo->错误信息（显示给用户）Remark 错误备注</param>
        public virtual int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            // Same unsupported default as the other optional functions; the caller reads the
            // reason from msg.
            auo_param.msg = "接口未实现此功能!";
            return -1;
        }

        /// <summary>
        /// 接口是否支持退货
        /// </summary>
        public virtual int UnionPay_Return(Km_UnionPayParm auo_param) 
        {
            // Return path, which mirrors the sale path through Return_Main and Return_Detail.
            return Return_Main(auo_param);
        }

        public virtual int UnionPay_Config(Km_UnionPayParm auo_param)
        {
            // Unsupported by default, as with the other optional entry points.
            auo_param.msg = "接口未实现此功能!";
            return -1;
        }

        /// <summary>
        /// 参数设置
        /// </summary>
        public virtual int UnionPay_ParmSet(Km_UnionPayParm auo_param)
        {
            // Both arrays must have been set by the subclass before the settings dialog has
            // anything to show.
            if (str_name == null || str_ini == null)
            {
                auo_param.msg = "接口未实现此功能!";
                return -1;
            }
            string AsFileN;
            //前置机自带"."  1.电脑目录中有"." 2.ini文件设置有"."
            AsFileN = Path.Combine(System.Environment.CurrentDirectory, "kmjxc.ini");
            Km_UnionPayMsgInfo aus_info = new Km_UnionPayMsgInfo(auo_param, AsFileN, str_name, str_ini, this.str_memo);
            // ShowDialog is modal and blocks until the dialog closes. The result is 1 no matter
            // what the user did in the dialog.
            aus_info.ShowDialog();
            return 1;
        }

        /// <summary>
        /// 延时的时间（单位：毫秒）
        /// </summary>
        /// <param name="al_milliseconds">需延迟时间值</param>
        public virtual void UnionPay_Delay(int al_milliseconds)
        {
            // Blocks the calling thread for the whole delay. A value of 0 only yields the rest of
            // the time slice.
            System.Threading.Thread.Sleep(al_milliseconds);
            return;
        }

        /// <summary>
        /// 交易成功的返回值
        /// </summary>
        protected const int iret_ok = 1;

        /// <summary>
        /// 中止交易: the reason is already in msg; returns the failure value
        /// </summary>
        protected int func_uf_stop()
        {
            // Callers set msg before calling this, and it supplies only the -1 status.
            return -1;
        }

        /// <summary>
        /// 截取分隔字符串
        /// </summary>
        /// <param name="s">待截取的字符串</param>
        /// <param name="c">分隔符</param>
        /// <param name="n">参数是待取的第n个字符串的字符串</param>
        /// <returns>返回结果字符串</returns>
        public virtual string UnionPay_Xsubs(string s, char c, int n)
        {
            // Split keeps empty pieces, so "a,,b" split on ',' gives three parts and n = 2 returns
            // an empty string.
            string[] str_num = s.Split(c);
            // n is 1-based: for "a|b|c", n = 3 returns "c" and n = 4 returns an empty string. n
            // has to be at least 1, because n = 0 reads index -1 and throws.
            if (n > str_num.Length)
                return "";

            return str_num[n - 1];
        }

        /// <summary>
        /// 初始化端口
        /// </summary>
        /// <param name="port">端口号</param>
        /// <param name="baudrate">波特率</param>
        /// <param name="bytesize">bytesize</param>
        /// <param name="parity">parity</param>
        /// <param name="stopbits">停止位</param>
        public virtual string UnionPay_Init_Port(string port, int baudrate, int bytesize, int parity, int stopbits)
        {
            // Default does no port setup and returns an empty string. Serial-port adapters
            // override it.
            return "";
        }

        /// <summary>
        /// 记录运行日志
        /// </summary>
        /// <param name="as_content">日志信息</param>
        /// <returns>1 成功，-1 失败</returns>
        public virtual int UnionPay_Writer_Log(string as_content)
        {
            // Default writes nothing and reports -1, so callers that log through it get nothing
            // written unless a subclass overrides it.
            return -1;
        }

        /// <summary>
        /// 更新银行密钥
        /// </summary>
        public virtual int UnionPay_DownKey(Km_UnionPayParm auo_param)
        {
            // Unsupported by default, as with the other optional functions.
            auo_param.msg = "接口未实现此功能!";
            return -1;
        }

        /// <summary>
        /// 下载 AID
        /// </summary>
        public virtual int UnionPay_DownAid(Km_UnionPayParm auo_param)
        {
            auo_param.msg = "接口未实现此功能!";
            return -1;
        }

        /// <summary>
        /// 追账
        /// </summary>
        public virtual int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            auo_param.msg = "接口未实现此功能!";
            return -1;
        }

        /// <summary>
        /// 查找最近一笔交易
        /// </summary>
        public virtual int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            auo_param.msg = "接口未实现此功能!";
            return -1;
        }

        /// <summary>
        /// 字符串转义
        /// </summary>
        public virtual string UnionPay_Str2str(string as_str)
        {
            // Default returns an empty string whatever the input.
            return "";
        }

        /// <summary>
        /// Managed layout passed by ref to Process32First and Process32Next. The numeric fields are
        /// declared as 64-bit long and the name buffer is marshaled as a fixed 1024-character ANSI
        /// string, which is why UnionPay_Check_Process sets dwsize by hand.
        /// </summary>
        public struct ProcessStruct
        {
            public long dwsize;
            public long cntusage;
            public long th32processid;
            public long th32defaultheapid;
            public long th32moduleid;
            public long cntthreads;
            public long th32parentprocessid;
            public long pcpriclassbase;
            public long dwflags;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string szexefile;
        }

        [DllImport("kernel32.dll", EntryPoint = "CloseHandle", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        static extern ulong CloseHandle(ulong hObject);

        /// <summary>
        /// The imports declare handles and flags as ulong. The snapshot result is tested against 0
        /// before any entry is read.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CreateToolhelp32Snapshot", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        static extern ulong CreateToolhelp32Snapshot(ulong dwFlags, ulong th32ProcessID);

        [DllImport("kernel32.dll", EntryPoint = "Process32First", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        static extern bool Process32First(ulong hSnapshot, ref ProcessStruct lppe);

        [DllImport("kernel32.dll", EntryPoint = "Process32Next", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        static extern ulong Process32Next(ulong hSnapshot, ref ProcessStruct lppe);

        /// <summary>
        /// 检查进程是否运行
        /// </summary>
        public virtual ulong UnionPay_Check_Process(string as_filename)
        {
            // li_next is both the loop flag and the result: it stays 0 unless an entry's
            // executable name matches as_filename.
            ulong lhand, li_next;
            lhand = 0;
            li_next = 0; ;
            ProcessStruct lst = new ProcessStruct();
            // One snapshot is taken, and every entry is read from it rather than from the live
            // process list.
            lhand = CreateToolhelp32Snapshot((ulong)0x00000002L, (ulong)0);
            if (lhand > (ulong)0)
            {
                lst.dwsize = 1060L;
                // Process32First reads the first entry and Process32Next, declared with a ulong
                // return, is looped while nonzero, and dwsize is fixed at 1060 for the 64-bit long
                // layout of ProcessStruct; the result is 1 only when a matching exe name is found.
                if (Process32First(lhand, ref lst))
                {
                    do
                    {
                        // The entry's name is trimmed and both sides are upper-cased, so "POS.EXE"
                        // matches "pos.exe". as_filename is compared whole against the name field,
                        // not as a suffix of a path.
                        string str = lst.szexefile.Trim().ToLower().ToString();
                        li_next = 0;
                        if (str.ToUpper() == as_filename.ToUpper())
                        {
                            // break leaves the loop with the flag at 1 and skips further
                            // Process32Next calls.
                            li_next = 1;
                            break;
                        }
                    } while (Process32Next(lhand, ref lst) != 0);
                }
            }
            // The handle is closed on both the found and the not-found path before the flag is
            // returned.
            CloseHandle(lhand);
            return li_next;
        }

        /// <summary>
        /// 显示消息框
        /// </summary>
        public virtual int UnionPay_MsgBox(string as_title, string as_msg)
        {
            // Default shows nothing and returns -1. Adapters with their own message display
            // override it.
            return -1;
        }

        /// <param name="as_payamt">支付金额</param>
        /// <param name="as_paymemo">支付方式备注</param>
        /// <param name="as_order_no">订单号</param>
        public virtual int UnionPayInfoAdd(string as_sellway, string as_payamt, string as_payway, string as_paymemo, string as_order_no, string as_origi_order_no = "")
        {
            // Memo and order numbers are copied onto UnionPayParm first because UfBankPayflow
            // reads them from there, not from these arguments.
            UnionPayParm.PayMemo = as_paymemo;
            UnionPayParm.order_no = as_order_no;
            UnionPayParm.origi_order_no = as_origi_order_no;

            UnionPayInfo info = new UnionPayInfo();
            info.pay_amount = as_payamt;
            info.pay_way = as_paymemo;
            // Only as_sellway "1" counts as a sale. Any other value, including null, is recorded
            // as a return and keeps as_origi_order_no.
            info.sell_way = as_sellway == "1" ? "销售" : "退货";
            // The card number is kept only for as_payway "0"; every other payment way records an
            // empty card number.
            info.card_no = as_payway == "0" ? UnionPayParm.CardNo : "";
            info.order_no = as_order_no;
            info.origi_order_no = as_sellway == "1" ? "" : as_origi_order_no;
            info.pay_date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            UnionPayParm.PayInfo.Add(info);

            // The database write comes after the PayInfo entry is added. UfBankPayflow only logs
            // its own failures, so this method returns 1 regardless.
            UfBankPayflow(as_sellway, as_payway, UnionPayParm);
            return 1;
        }

        /// <summary>
        /// 保存银联订单信息到数据库
        /// </summary>
        /// <param name="as_sellway"></param>
        /// <param name="as_payway"></param>
        /// <param name="auo_param"></param>
        public virtual void UfBankPayflow(string as_sellway, string as_payway, Km_UnionPayParm auo_param)
        {
            // In "BS" mode nothing is written to the local database or to the queue file.
            if (Km_UnionCommon.km_payfun.PayStrParm.SystemType == "BS")
            {
                return;
            }

            #region 初始化表和字段
            // Runs on every call. The IF NOT EXISTS guard turns repeat runs into no-ops, so the
            // table appears on the first payment without any separate setup step.
            string strSQL_check = @"IF NOT EXISTS (SELECT 1 FROM sysobjects WHERE name = 'pos_t_bank_payflow' AND xtype = 'U')
            --银联支付明细表
            CREATE TABLE pos_t_bank_payflow(
            com_no NUMERIC(16, 0) IDENTITY(1,1) NOT NULL,   --主键自增递列
            branch_no VARCHAR(6)  NULL,					--机构编码 
            flow_no VARCHAR(50) NOT NULL,					--流水号	
            pay_amount NUMERIC(14, 4) NULL,					--付款金额
            pay_way VARCHAR(2) NOT NULL,					--付款方式 银联，微信，支付宝，其他
            sell_way VARCHAR(1) NOT NULL,					--销售方式 消费撤消退货 
            card_no VARCHAR(100) NULL,						--银联卡号
            oper_no VARCHAR(10) NULL,						--收银员
            cash_no VARCHAR(10)  NULL,						--收银机 
            trade_date VARCHAR(8)  NULL,					--操作日期yyyymmdd
            oper_date DATETIME NULL,						--操作时间
            other1 VARCHAR(50) NULL,						--备用1
            other2 VARCHAR(50) NULL,						--备用2
            memo VARCHAR(100) NULL,							--备注
            PRIMARY KEY (com_no))
            ";

            // Adds the later columns and two indexes one at a time, each under its own existence
            // check. Older tables are thereby brought up to the 17 columns the insert below names.
            string strSQL_updateField = @" IF NOT EXISTS (Select 1 From syscolumns Where id = Object_Id('pos_t_bank_payflow') And name = 'pay_way_name')
                                    --付款方式名称
                                    alter table pos_t_bank_payflow add pay_way_name varchar(20) null; 
                                       IF NOT EXISTS (Select 1 From syscolumns Where id = Object_Id('pos_t_bank_payflow') And name = 'order_no')
                                    --银联订单号
                                    alter table pos_t_bank_payflow add order_no varchar(100) null; 
                                       IF NOT EXISTS (Select 1 From syscolumns Where id = Object_Id('pos_t_bank_payflow') And name = 'origi_order_no')
                                    --原销售单的银联订单号
                                    alter table pos_t_bank_payflow add origi_order_no varchar(100) null; 
                                       IF NOT EXISTS (Select 1 From syscolumns Where id = Object_Id('pos_t_bank_payflow') And name = 'trade_flag')
                                    --交易类型标志 0或空 表示商品销售付款； 1表示会员充值
                                    alter table pos_t_bank_payflow add trade_flag char(1) null; 
                                       If Not Exists(Select 1 From sysindexes Where name = 'pos_t_bank_payflow_index_order_no')     
                                    --增加order_no索引
                                    Create Index pos_t_bank_payflow_index_order_no On pos_t_bank_payflow(order_no);
                                       If Not Exists(Select 1 From sysindexes Where name = 'pos_t_bank_payflow_index_trade_date')
                                    --增加trade_date索引
                                    Create Index pos_t_bank_payflow_index_trade_date On pos_t_bank_payflow(trade_date);
                                    ";

            #endregion

            // The insert lists all 17 columns, including the four added by the upgrade script. It
            // therefore depends on that script having run against this table.
            string strSQL = @"insert into  pos_t_bank_payflow(branch_no,flow_no,pay_amount,pay_way,sell_way,card_no,oper_no,cash_no,trade_date,oper_date,other1 ,other2,memo,pay_way_name,order_no,origi_order_no,trade_flag)
	        values (@branch_no,@flow_no,@amount,@pay_way,@sell_way,@card_no,@oper_no,@cash_no,@yyyymmdd,@date,@other1,@other2,@memo,@pay_way_name,@order_no,@origi_order_no,@trade_flag) ";
            // The branch number comes from the pos section of kmjxc.ini and is empty when the key
            // is missing.
            Km_IniFile r_ini = new Km_IniFile(Path.Combine(Environment.CurrentDirectory, "kmjxc.ini"));
            string branch_no = r_ini.ReadString("pos", "branchno", "");
            string flow_no = auo_param.LongFlowNo;
            double pay_amount = auo_param.SaleMoney;
            string pay_way = as_payway;//银联
            string sell_way = as_sellway;
            // Nullable text fields become empty strings before they are bound. OperNo and CashNo
            // are passed as they are.
            string card_no = (auo_param.CardNo == null) ? "" : auo_param.CardNo;
            string oper_no = auo_param.OperNo;
            string cash_no = auo_param.CashNo;
            string other1 = "";
            string other2 = "";
            string memo = (auo_param.Memo == null) ? "" : auo_param.Memo;
            string pay_way_name = (auo_param.PayMemo == null) ? "" : auo_param.PayMemo;
            string order_no = (auo_param.order_no == null) ? "" : auo_param.order_no;
            string origi_order_no = (auo_param.origi_order_no == null) ? "" : auo_param.origi_order_no;
            string trade_flag = (auo_param.TradeFlag == null) ? "" : auo_param.TradeFlag;
            // Offline queue for this table: one line per record that could not be inserted, kept
            // in the current directory.
            string filePath = Path.Combine(Environment.CurrentDirectory, "pos_t_bank_payflow.txt");

            // Two separate DateTime.Now reads: the full timestamp fills oper_date and the yyyyMMdd
            // form fills trade_date.
            string dates = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string yyyymmdd = DateTime.Now.ToString("yyyyMMdd");

            try
            {
                string errInfo;
                //检查数据表和字段
                if (!SqlHelper.ExecuteSQL(strSQL_check, out errInfo))
                {
                    Km_Log.WriteLog("UnionPay", "检测表 pos_t_bank_payflow ，错误信息：" + errInfo, null);
                }

                //因为2016-06-01号更新添加了三个字段 改成先检测字段是否存在再插入数据
                if (!SqlHelper.ExecuteSQL(strSQL_updateField, out errInfo))
                {
                    Km_Log.WriteLog("UnionPay", "检测表 pos_t_bank_payflow 字段和索引 ，错误信息：" + errInfo, null);
                }

                List<SqlParameter> listParams = new List<SqlParameter>() 
            { new SqlParameter("@branch_no", branch_no),
            new SqlParameter("@flow_no", flow_no),
            new SqlParameter("@amount", pay_amount),
            new SqlParameter("@pay_way", pay_way),
            new SqlParameter("@sell_way", sell_way),
            new SqlParameter("@card_no", card_no),
            new SqlParameter("@oper_no", oper_no),
            new SqlParameter("@cash_no", cash_no),
            new SqlParameter("@yyyymmdd", yyyymmdd),
            new SqlParameter("@date", dates),
            new SqlParameter("@other1", other1), 
            new SqlParameter("@other2", other2),
            new SqlParameter("@memo", memo), 
            new SqlParameter("@pay_way_name", pay_way_name), 
            new SqlParameter("@order_no", order_no), 
            new SqlParameter("@origi_order_no", origi_order_no), 
            new SqlParameter("@trade_flag", trade_flag)
            };

                // A row count of 0 is treated as the network being down. The record is appended to
                // the queue file with memo set to the offline marker, so the payment is not lost.
                if (SqlHelper.ExecuteNonQuery(strSQL, listParams.ToArray()) == 0)
                {
                    memo = "断网";
                    // Queue-line layout: 17 fields joined by the two-character separator "~t",
                    // with memo at index 8, card_no at 12 and pay_way_name through trade_flag at
                    // 13 to 16. The replay loop reads these exact positions, so both must change
                    // together, and field values must not contain "~t".
                    string outXML = branch_no + "~t" + flow_no + "~t" + pay_amount + "~t" + pay_way + "~t" + sell_way + "~t" + oper_no + "~t" + cash_no + "~t" + dates + "~t" + memo
                        + "~t" + yyyymmdd + "~t" + other1 + "~t" + other2 + "~t" + card_no + "~t" + pay_way_name + "~t" + order_no + "~t" + origi_order_no + "~t" + trade_flag;
                    if (!writeLine(filePath, outXML))
                    {
                        Km_Log.WriteLog("UnionPay", "打开文件bank_pay失败", null);
                    }
                }

                // The whole queue is replayed on every call, so each new payment also retries
                // records left over from earlier outages.
                if (File.Exists(filePath))
                {
                    List<string> alldatas = new List<string>(File.ReadAllLines(filePath));
                    for (int i = 0; i < alldatas.Count; i++)
                    {
                        string data = alldatas[i];
                        if (!string.IsNullOrEmpty(data))
                        {
                            // Each line needs at least 17 fields. A shorter line throws here, and
                            // the outer catch ends the replay before the file is rewritten.
                            string[] subData = data.Split(new string[] { "~t" }, StringSplitOptions.None);
                            branch_no = subData[0];
                            flow_no = subData[1];
                            // Lines whose amount does not parse as a double are skipped and stay
                            // in the file.
                            if (!double.TryParse(subData[2], out pay_amount))
                            {
                                continue;
                            }
                            pay_way = subData[3];
                            sell_way = subData[4];
                            oper_no = subData[5];
                            cash_no = subData[6];
                            dates = subData[7];
                            // The stored offline marker is kept as the memo, so replayed rows can
                            // be told apart from rows inserted directly.
                            memo = subData[8];
                            yyyymmdd = subData[9];
                            other1 = subData[10];
                            other2 = subData[11];
                            card_no = subData[12];
                            pay_way_name = subData[13];
                            order_no = subData[14];
                            origi_order_no = subData[15];
                            trade_flag = subData[16];

                            listParams = new List<SqlParameter>() 
                        { new SqlParameter("@branch_no", branch_no),
                        new SqlParameter("@flow_no", flow_no),
                        new SqlParameter("@amount", pay_amount),
                        new SqlParameter("@pay_way", pay_way),
                        new SqlParameter("@sell_way", sell_way),
                        new SqlParameter("@card_no", card_no),
                        new SqlParameter("@oper_no", oper_no),
                        new SqlParameter("@cash_no", cash_no),
                        new SqlParameter("@yyyymmdd", yyyymmdd),
                        new SqlParameter("@date", dates),
                        new SqlParameter("@other1", other1), 
                        new SqlParameter("@other2", other2),
                        new SqlParameter("@memo", memo), 
                        new SqlParameter("@pay_way_name", pay_way_name),
                        new SqlParameter("@order_no", order_no),
                        new SqlParameter("@origi_order_no", origi_order_no),
                        new SqlParameter("@trade_flag", trade_flag)
                        };

                            // Only rows that insert are taken out of the in-memory list; lines
                            // that fail stay for a later call.
                            if (SqlHelper.ExecuteNonQuery(strSQL, listParams.ToArray()) > 0)
                            {
                                alldatas.Remove(data);
                            }
                            else
                            {
                                Km_Log.WriteLog("UnionPay", "断网数据上传 错误！", null);
                            }
                        }
                    }
                    // The file is rewritten with whatever remains. Once everything has been
                    // replayed it is left empty rather than deleted, and File.Exists keeps
                    // returning true.
                    File.WriteAllLines(filePath, alldatas);
                }
            }
            catch (Exception ex)
            {
                // Database or file exceptions are logged and swallowed, so callers never see a
                // failure from this method.
                Km_Log.WriteLog("UnionPay", "销售后数据处理错误:" + ex.Message, null);

            }
        }

        private bool writeLine(string path, string line)
        {
            try
            {
                // FileMode.Append creates the file when it is missing. StreamWriter writes UTF-8
                // and ends the line with the platform newline.
                FileStream fileStream = new FileStream(path, FileMode.Append);
                StreamWriter streamWriter = new StreamWriter(fileStream);
                streamWriter.WriteLine(line);
                streamWriter.Close();
                fileStream.Close();
                return true;
            }
            catch (System.Exception )
            {
                // Any I/O error becomes false, and the caller only logs it.
                return false;
            }
        }

        /// <summary>
        /// 保存银联订单信息到数据库
        /// </summary>
        /// <param name="as_sellway"></param>
        /// <param name="as_payway"></param>
        /// <param name="as_orderno"></param>
        /// <param name="as_result"></param>
        /// <param name="as_status"></param>
        /// <param name="as_memo"></param>
        public virtual void BankPayLogFlow(string as_sellway, string as_payway, string as_orderno, string as_result, string as_status, string as_memo, Km_UnionPayParm auo_param)
        {
            // Same create-if-missing pattern as pos_t_bank_payflow. This table already has
            // order_no, retcode and status in its definition, so no column upgrade step follows.
            string strSQL_check = @"IF NOT EXISTS (SELECT 1 FROM sysobjects WHERE name = 'pos_t_bank_paylog_flow' AND xtype = 'U')
            --银联支付订单流水表
            CREATE TABLE pos_t_bank_paylog_flow(
            com_no NUMERIC(16, 0) IDENTITY(1,1) NOT NULL,   --主键自增递列
            branch_no VARCHAR(6)  NULL,						--机构编码 
            flow_no VARCHAR(50) NOT NULL,					--流水号	
            pay_amount NUMERIC(14, 4) NULL,					--付款金额
            pay_way VARCHAR(2) NOT NULL,					--付款方式 银联，微信，支付宝
            sell_way VARCHAR(1) NOT NULL,					--销售方式 消费撤消退货 
            order_no VARCHAR(100) NULL,						--平台订单号 
            card_no VARCHAR(100) NULL,						--商户订单号
            retcode	   VARCHAR(100)	NULL,					--交易结果
            status	VARCHAR(10)	NULL,						--交易状态
            oper_no VARCHAR(10) NULL,						--收银员
            cash_no VARCHAR(10)  NULL,						--收银机 
            trade_date VARCHAR(8)  NULL,					--操作日期yyyymmdd
            oper_date DATETIME NULL,						--操作时间
            memo VARCHAR(200) NULL,							--备注（是否是人工确认支付 并记录输入的订单号 和 确认的结果）
            other1 VARCHAR(200) NULL,						--备用1
            other2 VARCHAR(200) NULL,						--备用2
            PRIMARY KEY (com_no))
            ";
            string strSQL = @"insert into  pos_t_bank_paylog_flow(branch_no,flow_no,pay_amount,pay_way,sell_way,order_no,card_no,retcode,status,oper_no,cash_no,trade_date,oper_date,other1 ,other2,memo)
	        values (@branch_no,@flow_no,@amount,@pay_way,@sell_way,@order_no,@card_no,@retcode,@status,@oper_no,@cash_no,@yyyymmdd,@date,@other1,@other2,@memo) ";
            Km_IniFile r_ini = new Km_IniFile(Path.Combine(Environment.CurrentDirectory, "kmjxc.ini"));
            string branch_no = r_ini.ReadString("pos", "branchno", "");
            string flow_no = auo_param.LongFlowNo;
            double pay_amount = auo_param.SaleMoney;
            string pay_way = as_payway;//银联
            string sell_way = as_sellway;
            // Unlike UfBankPayflow, CardNo and the string arguments are bound as they are, without
            // turning null into an empty string.
            string card_no = auo_param.CardNo;
            string oper_no = auo_param.OperNo;
            string cash_no = auo_param.CashNo;
            string order_no = as_orderno;
            string retcode = as_result;
            string status = as_status;
            string other1 = "";
            string other2 = "";
            string memo = as_memo;
            // Separate queue file, so the two tables' offline records never mix.
            string filePath = Path.Combine(Environment.CurrentDirectory, "pos_t_bank_paylog_flow.txt");

            string dates = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string yyyymmdd = DateTime.Now.ToString("yyyyMMdd");

            try
            {
                //没有检测到数据库连接则不写入银联支付成功信息
                if (SqlHelper.GetSqlConnectionString().Length <= 0)
                {
                    Km_Log.WriteLog("UnionPay", "银联支付订单记录不成功！", null);
                    return;
                }

                string errInfo;
                //检查数据表和字段
                if (!SqlHelper.ExecuteSQL(strSQL_check, out errInfo))
                {
                    Km_Log.WriteLog("UnionPay", "检测表 pos_t_bank_paylog_flow ，错误信息：" + errInfo, null);
                }
                List<SqlParameter> listParams = new List<SqlParameter>() 
            { new SqlParameter("@branch_no", branch_no),
            new SqlParameter("@flow_no", flow_no),
            new SqlParameter("@amount", pay_amount),
            new SqlParameter("@pay_way", pay_way),
            new SqlParameter("@sell_way", sell_way),
            new SqlParameter("@order_no", order_no),
            new SqlParameter("@retcode", retcode),
            new SqlParameter("@status", status),
            new SqlParameter("@card_no", card_no),
            new SqlParameter("@oper_no", oper_no),
            new SqlParameter("@cash_no", cash_no),
            new SqlParameter("@yyyymmdd", yyyymmdd),
            new SqlParameter("@date", dates),
            new SqlParameter("@other1", other1), 
            new SqlParameter("@other2", other2),
            new SqlParameter("@memo", memo)
            };

                if (SqlHelper.ExecuteNonQuery(strSQL, listParams.ToArray()) == 0)
                {
                    memo = "断网";
                    // Queue-line layout for this table: 16 fields, with card_no at index 12 and
                    // order_no, retcode and status at 13 to 15. The replay loop below reads these
                    // positions.
                    string outXML = branch_no + "~t" + flow_no + "~t" + pay_amount + "~t" + pay_way + "~t" + sell_way + "~t" + oper_no + "~t" + cash_no + "~t" + dates + "~t" + memo
                        + "~t" + yyyymmdd + "~t" + other1 + "~t" + other2 + "~t" + card_no + "~t" + order_no + "~t" + retcode + "~t" + status;
                    if (!writeLine(filePath, outXML))
                    {
                        Km_Log.WriteLog("UnionPay", "打开文件bank_pay失败", null);
                    }
                }

                if (File.Exists(filePath))
                {
                    List<string> alldatas = new List<string>(File.ReadAllLines(filePath));
                    for (int i = 0; i < alldatas.Count; i++)
                    {
                        string data = alldatas[i];
                        if (!string.IsNullOrEmpty(data))
                        {
                            string[] subData = data.Split(new string[] { "~t" }, StringSplitOptions.None);
                            branch_no = subData[0];
                            flow_no = subData[1];
                            if (!double.TryParse(subData[2], out pay_amount))
                            {
                                continue;
                            }
                            pay_way = subData[3];
                            sell_way = subData[4];
                            oper_no = subData[5];
                            cash_no = subData[6];
                            dates = subData[7];
                            //subData[8]是memo是否是断网数据
                            memo = "";
                            yyyymmdd = subData[9];
                            other1 = subData[10];
                            other2 = subData[11];
                            card_no = subData[12];
                            order_no = subData[13];
                            retcode = subData[14];
                            // Unlike UfBankPayflow's replay, the offline marker at index 8 is
                            // dropped and memo is inserted empty.
                            status = subData[15];

                            listParams = new List<SqlParameter>() 
                        { new SqlParameter("@branch_no", branch_no),
                        new SqlParameter("@flow_no", flow_no),
                        new SqlParameter("@amount", pay_amount),
                        new SqlParameter("@pay_way", pay_way),
                        new SqlParameter("@sell_way", sell_way),
                        new SqlParameter("@order_no", order_no),
                        new SqlParameter("@retcode", retcode),
                        new SqlParameter("@status", status),
                        new SqlParameter("@card_no", card_no),
                        new SqlParameter("@oper_no", oper_no),
                        new SqlParameter("@cash_no", cash_no),
                        new SqlParameter("@yyyymmdd", yyyymmdd),
                        new SqlParameter("@date", dates),
                        new SqlParameter("@other1", other1), 
                        new SqlParameter("@other2", other2),
                        new SqlParameter("@memo", memo)
                        };

                            // Rows that insert leave the list; the rest stay for the next call.
                            if (SqlHelper.ExecuteNonQuery(strSQL, listParams.ToArray()) > 0)
                            {
                                alldatas.Remove(data);
                            }
                            else
                            {
                                Km_Log.WriteLog("UnionPay", "订单记录断网数据上传 错误！", null);
                            }
                        }
                    }
                    // Rewritten with the remaining lines, and left as an empty file once all have
                    // been uploaded.
                    File.WriteAllLines(filePath, alldatas);
                }


            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so the payment flow continues.
                Km_Log.WriteLog("UnionPay", "订单记录数据处理错误:" + ex.Message, null);

            }

        }
        /// <summary>
        /// 获取新订单号
        /// </summary>
        public virtual string GetUnionOrderNo() 
        {
            // The cash number is cut to its last three characters, or set to "999" when empty. For
            // example, "0012" becomes "012".
            string cash_no = UnionPayParm.CashNo;
            if (string.IsNullOrEmpty(cash_no))
            {
                cash_no = "999";
            }
            if (cash_no.Length > 3)
            {
                cash_no = cash_no.Substring(cash_no.Length - 3, 3);
            }
            string flow_no = UnionPayParm?.LongFlowNo;
            // A flow number shorter than 10 characters is replaced by the cash number plus a
            // yyyyMMddHHmmssfff timestamp, for example "012" followed by 17 digits. This path
            // leaves LastFlowNo and RetryCount untouched.
            if (string.IsNullOrEmpty(flow_no) || flow_no.Length < 10)
            {
                flow_no = cash_no + DateTime.Now.ToString("yyyyMMddHHmmssfff");

            }
            else 
            {
                try
                {
                    // A flow number equal to the last one stored marks another attempt at the same
                    // sale, so the counter is appended to make a different order number. For
                    // example, LastFlowNo "A123456789" with a stored count of 1 raises it to 2 and
                    // yields "A1234567892".
                    if (flow_no == LastFlowNo)//重试校验
                    {
                        RetryCount++;
                        flow_no = LastFlowNo + RetryCount.ToString();
                        Km_Log.WriteLog($"订单号：{LastFlowNo},自动追加产生新订单号{flow_no}", "");

                    }
                    else
                    {
                        RetryCount = 0;
                    }
                    // The unsuffixed flow number is stored, so a third attempt compares equal
                    // again and gets the next counter value.
                    LastFlowNo = UnionPayParm.LongFlowNo;

                }
                catch (Exception ex)//错误保护
                {
                    // Next(100, 999) gives 100 to 998. Digits are not custom date format
                    // specifiers, so appending them to the format string produces the 14-digit
                    // timestamp followed by those three digits.
                    string randomNum = new Random().Next(100, 999).ToString();
                    flow_no = DateTime.Now.ToString("yyyyMMddHHmmss" + randomNum);
                    Km_Log.WriteLog($"订单号机制错误：{ex.Message},重新产生订单号{flow_no}", "");

                }

            }

            return flow_no;

        }

        /// <summary>
        /// 获取外置订单号
        /// </summary>
        /// <param name="_type">0 默认方式，1 门店号+订单号</param>
        public virtual string NewPayOrderNo(int _type = 0)
        {
            // Lets the method work before Pay_Main or Return_Main has run, by borrowing the shared
            // parameter object.
            if (UnionPayParm == null)
            {
                UnionPayParm = Km_UnionCommon.km_payfun.UnionParm;
            }

            string flowno = "";
            string cash_no = UnionPayParm.CashNo;
            string oper_no = UnionPayParm.OperNo;
            // Missing cash and operator numbers become all-zero placeholders of their final
            // widths, three and four characters.
            if (string.IsNullOrEmpty(cash_no))
            {
                cash_no = "000";
            }
            if (string.IsNullOrEmpty(oper_no))
            {
                oper_no = "0000";
            }
            int tag = 0;
            // In BS mode, a numeric cash number of at most two digits after parsing (so "007"
            // counts as 7) becomes one random digit followed by the number padded to two digits.
            // For example, 7 becomes "507" when the random digit is 5.
            if (Km_UnionCommon.km_payfun.BSFLAG && int.TryParse(cash_no, out tag) && tag.ToString().Length <= 2)   //收银机编号为1-147，同时取最大99
            {
                cash_no = RandomStr(1) + ("00" + tag.ToString()).Substring(("00" + tag.ToString()).Length - 2, 2);
            }
            // Pads with zeros or cuts from the right to exactly three characters: "5" becomes
            // "005" and "1234" becomes "234". The operator number is fitted to four characters the
            // same way.
            cash_no = ("000" + cash_no.Trim()).Substring(("000" + cash_no.Trim()).Length - 3, 3);
            oper_no = ("0000" + oper_no.Trim()).Substring(("0000" + oper_no.Trim()).Length - 4, 4);
            string orderConv = CommonHelper.ConvertDateTimeInt(DateTime.Now);

            // _type picks the layout. Type 1 gives cash, then branch or operator, then orderConv.
            // Type 2 gives a millisecond timestamp plus cash. Type 3 gives "KM", orderConv and
            // cash. Any other value, including the default 0, gives cash, branch or operator,
            // orderConv and ten random digits.
            if (_type == 1)
            {
                if (!string.IsNullOrEmpty(UnionPayParm.JGNo))
                {
                    //兼容门店有的是3位 有的是4位
                    string jgno = ("0000" + UnionPayParm.JGNo.Trim()).Substring(("0000" + UnionPayParm.JGNo.Trim()).Length - 4, 4);
                    flowno = cash_no + jgno + orderConv;
                }
                else
                {
                    flowno = cash_no + oper_no + orderConv;
                }
            }
            else if (_type == 2)
            {
                flowno = DateTime.Now.ToString("yyyyMMddHHmmssfff") + cash_no;
            }
            else if (_type == 3)
            {
                flowno = "KM" + orderConv + cash_no ;
            }
            else if (!string.IsNullOrEmpty(UnionPayParm.JGNo))
            {
                //兼容门店有的是3位 有的是4位
                string jgno = ("0000" + UnionPayParm.JGNo.Trim()).Substring(("0000" + UnionPayParm.JGNo.Trim()).Length - 4, 4);
                // Same branch padding as type 1. The ten random digits from RandomStr come after
                // the time value.
                flowno = cash_no + jgno + orderConv + RandomStr(10);
            }
            else
            {
                flowno = cash_no + oper_no + orderConv + RandomStr(10);
            }

            // Every generated order number is logged, which ties log entries to the payment
            // platform's order.
            Km_Log.WriteLog("本次交易订单号:" + flowno, "");

            return flowno;
        }

        public string RandomStr(int length)
        {
            // The digits come from a non-negative int, so the source string has at most 10 digits.
            int tempInt = new Random().Next();//用当前时间的时分秒数作为整型随机数;
            string randomString = tempInt.ToString();//将整型随机数强制转换为字符型
            // Truncation keeps the leading digits: length 1 with 1234567 gives "1".
            if (randomString.Length > length)
            {
                randomString = randomString.Substring(0, length);
            }
            else if (randomString.Length < length)
            {
                // Zeros are inserted at falling positions, so they end up interleaved rather than
                // leading. For "12345" with length 10 the result is "1020304050". Each Insert
                // needs j no larger than the current string length, which holds when the number
                // already has at least half the requested digits.
                for (int j = length - randomString.Length; j > 0; j--)
                {
                    randomString = randomString.Insert(j, "0");
                }
            }

            return randomString;
        }


        /// <summary>
        /// Both WritePosPrintFile overloads overwrite this single file, so only the latest receipt
        /// is kept.
        /// </summary>
        public string PosFilePath = Path.Combine(Km_Log.AppDir, "kmprintfile.txt");
        /// <summary>
        /// 生成POS机签购单文件
        /// </summary>
        public virtual void WritePosPrintFile(PayParameter payparm)
        {
            // Amount, operator and card number come from UnionPayParm, while the order number and
            // trade type come from payparm.
            string sTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            string sOperator = UnionPayParm.OperNo;
            string sPay = UnionPayParm.SaleMoney.ToString();
            string sID = payparm.OrderNo;
            string sTrade = payparm.PayType == NumPayType.Pay ? "消费/SALE" : "退货/RETURN" ;
            // CardNo holds whatever the caller last put there. During manual confirmation it is
            // the order number the cashier entered, printed under the order-number heading.
            string sBank = UnionPayParm.CardNo;// 202304 支持银联

            StringBuilder sBill = new StringBuilder();
            sBill.Append("           POS签购单           \r\n");
            sBill.Append("-------------------------------\r\n");
            sBill.Append("流水号: " + sID + "  操作员号: " + sOperator + "\r\n");
            sBill.Append("日期时间: " + sTime + "\r\n");
            sBill.Append("金额: RMB " + sPay + "\r\n");
            sBill.Append("交易类型: " + sTrade + "\r\n");
            // A null CardNo is not equal to "", so the heading still prints, followed by an empty
            // line.
            if (sBank != "") //202304 支持银联
            {
                sBill.Append("银联交易订单号：\r\n");
                sBill.Append(sBank + "\r\n");
            }
            sBill.Append("-------------------------------\r\n");
            sBill.Append("            仅供参考             \r\n");
            // Encoding.Default depends on the machine's code page, so the bytes of the Chinese
            // labels vary with system settings.
            byte[] Data = Encoding.Default.GetBytes(sBill.ToString());
            FileStream FS;
            // FileMode.Create truncates an existing receipt. The stream is closed before the file
            // is checked, so the data is flushed by then.
            FS = new FileStream(PosFilePath, FileMode.Create, FileAccess.Write);
            FS.Write(Data, 0, Data.Length);
            FS.Close();
            // PrintFile is set only when the file exists after writing.
            if (File.Exists(PosFilePath))
            {
                UnionPayParm.PrintFile = PosFilePath;
            }
        }

        /// <summary>
        /// Same layout as the PayParameter overload, but the flow number, trade text and order
        /// number come from the arguments. PrintFile is set here without checking the file.
        /// </summary>
        public virtual void WritePosPrintFile(string flowno, string trade_type,string OrderNo)
        {
            string sTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            string sOperator = UnionPayParm.OperNo;
            string sPay = UnionPayParm.SaleMoney.ToString();
            string sID = flowno;
            string sTrade = trade_type;
            StringBuilder sBill = new StringBuilder();
            sBill.Append("           POS签购单           \r\n");
            sBill.Append("-------------------------------\r\n");
            sBill.Append("流水号: " + sID + "  操作员号: " + sOperator + "\r\n");
            sBill.Append("日期时间: " + sTime + "\r\n");
            sBill.Append("金额: RMB " + sPay + "\r\n");
            sBill.Append("交易类型: " + sTrade + "\r\n");
            // The order-number line is skipped only for exactly ""; a null OrderNo still prints
            // the label.
            if (OrderNo != "") //202304 支持银联
            {
                sBill.Append("银联交易订单号：" + OrderNo + "\r\n");
            }
            sBill.Append("-------------------------------\r\n");
            sBill.Append("            仅供参考             \r\n");
            byte[] Data = Encoding.Default.GetBytes(sBill.ToString());
            FileStream FS;
            FS = new FileStream(PosFilePath, FileMode.Create, FileAccess.Write);
            FS.Write(Data, 0, Data.Length);
            FS.Close();
            UnionPayParm.PrintFile = PosFilePath;
        }
        /// <summary>
        /// 人工确认订单
        /// </summary>
        /// <param name="ErrMsg">操作失败的错误信息</param>
        /// <param name="order_no">待确认订单号</param>
        public virtual int CheckOrderOverTime(string order_no, string trade_type, string ErrMsg,string origi_order_no ="")
        {
            // The dialog is modal; Union_Result and Union_OrderNo are read after it closes.
            FrmEndOrderByCasher endbycasher = new FrmEndOrderByCasher(ErrMsg);
            endbycasher.ShowDialog();
            
            if (endbycasher.Union_Result)
            {
                UnionPayParm.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！", "");
                ///当人工确认时本地打印
                PayParameter _pay = new PayParameter();
                // Only the exact text "退货/RETURN" selects a return; any other trade_type is
                // treated as a payment.
                _pay.PayType = trade_type== "退货/RETURN" ? NumPayType.Return : NumPayType.Pay;
                _pay.OrderNo = order_no;
                // CardNo is set to the entered order number just for the receipt, then replaced
                // below with a value prefixed "人工确认" (manual confirmation), which is what later
                // readers of CardNo see.
                UnionPayParm.CardNo = endbycasher.Union_OrderNo;
                WritePosPrintFile(_pay);
                if (File.Exists(PosFilePath))
                {
                    UnionPayParm.PrintFile = PosFilePath;
                }
                UnionPayParm.CardNo = "人工确认" + endbycasher.Union_OrderNo;
                // The PayInfo entry and the database row are added only when recordUnionPayInfo is
                // set. card_no stays empty and memo marks the record as manually confirmed.
                if (recordUnionPayInfo)
                {
                    UnionPayParm.PayMemo = UnionPayParm.CodeType;
                    UnionPayParm.order_no = endbycasher.Union_OrderNo;
                    UnionPayParm.origi_order_no = origi_order_no;
                    UnionPayParm.Memo = "人工确认";
                    UnionPayInfo info = new UnionPayInfo();
                    info.pay_amount = UnionPayParm.SaleMoney.ToString();
                    info.pay_way = UnionPayParm.CodeType;
                    info.sell_way = trade_type == "退货/RETURN" ? "退货" : "销售";
                    info.card_no = "";
                    info.order_no = endbycasher.Union_OrderNo;
                    info.origi_order_no = origi_order_no;
                    info.pay_date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    info.memo = "人工确认";
                    UnionPayParm.PayInfo.Add(info);

                    // Sell way "2" is written for returns and "1" otherwise, matching the codes
                    // UnionPayInfoAdd uses.
                    string as_sellway = trade_type == "退货/RETURN" ? "2" : "1";
                    UfBankPayflow(as_sellway, "4", UnionPayParm);//手工确认
                }
                return 1;
            }
            else
            {
                // When the cashier does not confirm, msg explains the failure and -1 goes back
                // through Pay_Search_Main to the caller.
                UnionPayParm.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }
        /// <summary>
        /// 人工确认订单
        /// </summary>
        /// <param name="ErrMsg">操作失败的错误信息</param>
        /// <param name="order_no">待确认订单号</param>
        public virtual int CheckOrderOverTime(string order_no, PayParameter payparm, string ErrMsg)
        {
            // The trade text is derived from PayType, so Pay maps to sale and every other value to
            // return. The dialog is built from payparm.
            string trade_type = payparm.PayType == NumPayType.Pay ? "消费/SALE" : "退货/RETURN";
            FrmEndOrderByCasher endbycasher = new FrmEndOrderByCasher(payparm);
            endbycasher.ShowDialog();
         
            if (endbycasher.Union_Result)
            {
                UnionPayParm.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！", "");
                UnionPayParm.CardNo = endbycasher.Union_OrderNo;
                // The receipt takes its order number and trade type from payparm and prints the
                // entered order number through CardNo.
                WritePosPrintFile(payparm);
                if (File.Exists(PosFilePath))
                {
                    UnionPayParm.PrintFile = PosFilePath;
                }
                UnionPayParm.CardNo = "人工确认" + endbycasher.Union_OrderNo;
                if (recordUnionPayInfo)
                {
                    UnionPayParm.PayMemo = UnionPayParm.CodeType;
                    UnionPayParm.order_no = endbycasher.Union_OrderNo;
                    UnionPayParm.origi_order_no = payparm.origi_order_no;
                    UnionPayParm.Memo = "人工确认";
                    UnionPayInfo info = new UnionPayInfo();
                    info.pay_amount = UnionPayParm.SaleMoney.ToString();
                    info.pay_way = UnionPayParm.CodeType;
                    info.sell_way = trade_type =="退货/RETURN"?"退货":"销售";
                    info.card_no = "";
                    info.order_no = endbycasher.Union_OrderNo;
                    info.origi_order_no = payparm.origi_order_no;
                    info.pay_date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    info.memo = "人工确认";
                    UnionPayParm.PayInfo.Add(info);

                    string as_sellway = trade_type == "退货/RETURN" ? "2" : "1";
                    UfBankPayflow(as_sellway, "4", UnionPayParm);//手工确认
                }
                return 1;
            }
            else
            {
                UnionPayParm.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }
         
        public virtual int Pay_Main(Km_UnionPayParm auo_param)
        {
            // The argument becomes the shared parameter object before anything else, so the hooks,
            // receipts and order-number helpers all see this transaction.
            UnionPayParm = auo_param;
            // MobilePay must be an integer string. Values below 5 are refused with a message, and
            // a null or non-numeric value makes int.Parse throw to the caller.
            if(int.Parse(UnionPayParm.MobilePay) < 5)
            {
                UnionPayParm.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            // One PayParameter is shared by Pay_Detail and the polling loop, so anything
            // Pay_Detail stores on it, such as OrderNo, is what the queries and receipts use.
            PayParameter payparm = new PayParameter();
            int ret = Pay_Detail(payparm);

            // Pay_Detail returns 1 for a finished payment and -1 for a failure. Any other value
            // means the outcome is unknown; for example, 0 after a terminal timeout sends control
            // into Pay_Search_Main.
            if (ret == -1 || ret == 1)
            {
                if (ret == 1)
                {
                    // PayType is set only on this immediate-success path, for the receipt. On the
                    // polling path it keeps whatever Pay_Detail left, and that value decides
                    // between Pay_Search and Return_Search.
                    payparm.PayType = NumPayType.Pay;
                    WritePosPrintFile(payparm);
                }
                return ret;
            }

            ret = Pay_Search_Main(payparm);
            return ret;
        }

        public virtual int Return_Main(Km_UnionPayParm auo_param) 
        {
            UnionPayParm = auo_param;
            if (int.Parse(UnionPayParm.MobilePay) < 5)
            {
                UnionPayParm.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            PayParameter payparm = new PayParameter();
            int ret = Return_Detail(payparm);

            if (ret == -1 || ret == 1)
            {
                if (ret == 1)
                {
                    // Marks the receipt as a return before writing it.
                    payparm.PayType = NumPayType.Return;
                    WritePosPrintFile(payparm);
                }
                return ret;
            }

            // As on the sale path, the query choice in Pay_Search_Main depends on the PayType that
            // Return_Detail stored on payparm.
            ret = Pay_Search_Main(payparm);
            return ret;
        }

        public virtual int Return_Detail(PayParameter payparm) 
        {
            // Hook for the actual return request. It must return 1, -1 or another value meaning
            // "unknown", as Return_Main expects.
            UnionPayParm.msg = "接口未实现此功能!";
            return -1;
        }

        public virtual int Pay_Detail(PayParameter payparm)
        {
            // Hook for the actual payment request, under the same three-way result contract.
            UnionPayParm.msg = "接口未实现此功能!";
            return -1;
        }

        /// <summary>
        /// 主动查询交易状态
        /// </summary>
        /// <param name="payparm"></param>
        public virtual int Pay_Search_Main(PayParameter payparm)
        {
            // The start time bounds the whole polling loop, independently of search_num.
            DateTime startTime = DateTime.Now;
            try
            {                
                if (search_num == 0)
                {
                    // Zero means unset, so 30 attempts are used by default. The value written back
                    // here persists on the instance for later calls.
                    search_num = 30;
                }
               
                // The loading display opened here is closed on every exit: the time cap, a
                // definite result, the end of the loop, and an exception.
                Km_PayLoading.StartLoading();
                //支付交易界面对接
                for (int i = 0; i < search_num; i++)
                {
                    // Checked before each attempt: polling stops after search_num attempts or once
                    // 60 seconds have passed, whichever comes first.
                    if ((DateTime.Now - startTime).TotalSeconds > 60)
                    {
                        Km_PayLoading.EndLoading();
                        break;
                    }
                    Km_PayLoading.Sleep(2);
                    // TryCount gives the query hook the 0-based attempt number.
                    payparm.TryCount = i;
                    int ret = 0;
                    if (payparm.PayType == NumPayType.Pay)
                    {
                        ret = Pay_Search(payparm);
                    }
                    else {
                        ret = Return_Search(payparm);
                    }
                    
                    // Query contract: 1 means finished, 0 means still pending and keeps polling,
                    // and any other value ends in failure with msg set by the hook.
                    if (ret == 1)
                    {
                        Km_PayLoading.EndLoading();
                        // A result found by polling writes the receipt here, since Pay_Main and
                        // Return_Main write it only on their immediate-success path.
                        WritePosPrintFile(payparm);
                        return 1;
                    }
                    else if (ret != 0)
                    {
                        Km_PayLoading.EndLoading();
                        return -1;
                    }
                }
                Km_PayLoading.EndLoading();

                ///人工确认
                return CheckOrderOverTime(payparm.OrderNo, payparm, "超时未查询到交易结果，请手工确认交易结果！");
            }
            catch (Exception ex)
            {
                Km_PayLoading.EndLoading();

                // The loading display is closed before the exception propagates, so the overlay
                // does not stay on screen.
                throw ex;
            }
        }

        /// <summary>
        /// Status query hook for payments; it must return 0 while the outcome is pending.
        /// </summary>
        public virtual int Pay_Search(PayParameter payparm)
        {
            UnionPayParm.msg = "接口未实现此功能!";
            return -1;
        }

        /// <summary>
        /// Status query hook for returns, with the same result values.
        /// </summary>
        public virtual int Return_Search(PayParameter payparm)
        {
            UnionPayParm.msg = "接口未实现此功能!";
            return -1;
        }

        public virtual string ClassDoPost(string url, string postData, string contentType, string acceptType)
        {
            try
            {
                // ServicePointManager's callback is process-wide, so setting it here affects every
                // later HTTPS request in the process, not just this one.
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate); //验证服务器证书回调自动验证
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.ContentType = contentType;
                httpWebRequest.Accept = acceptType;
                httpWebRequest.Method = "POST";
                // No keep-alive connection is reused. The 30 000 ms timeout covers obtaining the
                // request stream and the response.
                httpWebRequest.KeepAlive = false;
                httpWebRequest.Timeout = 30000;
                httpWebRequest.GetRequestStream();
                // The body is always encoded as UTF-8 whatever charset contentType names, and the
                // response is also decoded as UTF-8.
                byte[] data = Encoding.UTF8.GetBytes(postData);
                using (Stream requestStream = httpWebRequest.GetRequestStream())
                {
                    requestStream.Write(data, 0, data.Length);
                    requestStream.Close();
                }

                // A non-success HTTP status makes GetResponse throw a WebException, which is
                // rethrown to the caller unchanged.
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                Stream responseStream = httpWebResponse.GetResponseStream();
                StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8);
                return streamReader.ReadToEnd();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // The certificate is accepted only when SslPolicyErrors is None.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Empty disables the check in UnionPay_CheckNetFramework; a subclass sets the minimum
        /// version it needs.
        /// </summary>
        public string dotNetFrameworkMinVer = "";

        public virtual int UnionPay_CheckNetFramework(Km_UnionPayParm auo_param) 
        {
            try
            {
                //控制符设置，确保只检查.Net Framewrok版本一次
                if (!string.IsNullOrEmpty(dotNetFrameworkMinVer) && Ini.ReadString("UNIONPAY", "dotNetFrameworkVerCheck", "") != "1")
                {
                    if (!CommonHelper.CheckDotNetVersion(dotNetFrameworkMinVer))
                    {
                        auo_param.msg = ".Net Framework环境版本低于" + dotNetFrameworkMinVer + "，银联接口不支持，请检查(注意：XP系统无法安装4.5以上版本)！";
                        return -1;
                    }
                    else
                    {
                        Ini.IniWriteValue("UNIONPAY", "dotNetFrameworkVerCheck", "1");
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions during the check are logged and treated as a pass, so the method
                // still returns 1.
                Km_Log.WriteLog("UnionPay", "UnionPay_CheckNetFramework异常：" + ex.ToString(), null);
            }

            return 1;
        }
    }
}
