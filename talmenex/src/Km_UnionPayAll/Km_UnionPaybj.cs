/*
 * Drives a card payment terminal through one native entry point, MisPosInterface in
 * KeeperClient.dll. It covers balance query, sale, void, return, settlement, sign-in and receipt
 * reprint. Each override stores the caller's parameter object in _auo_param, fills an InputStruct
 * with a transaction type code and space-padded cashier fields, calls the DLL, and treats RspCode
 * "00" as the only success. Results go back by writing msg, and for some operations CardNo and
 * PrintFile, onto that same parameter object; the return value is 1 on success and -1 on failure.
 * The return path and one reprint path first show modal dialogs and wait until the cashier closes
 * them.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPaybj:Km_UnionPayClass
    {
		
		/// <summary>
		/// Public static descriptor string; the part after the '*' is this class's own name.
		/// </summary>
		public static string UnionType="BJ:北京捷文建行接口*Km_UnionPaybj";

		/// <summary>
		/// Request record passed by value to the DLL. With default sequential layout, field order
		/// and SizeConst values define the bytes the DLL receives, so reordering or resizing a
		/// field changes that layout. Each ByValTStr buffer holds SizeConst-1 characters plus a
		/// terminator, and longer strings are truncated when marshalled. Fields this class never
		/// sets stay null.
		/// </summary>
		public struct InputStruct
		{
			/// <summary>
			/// 交易类型
			/// <para>'01'=消费|02'=消费撤销|'04'=余额查询|'51'=签到|'52'=结算|0'61'=重打印|</para>
			/// 一般是原交易类型
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=3)]
			public string TransType;
			/// <summary>
			/// 交易金额
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=13)]
			public string TransAmount;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=3)]
			public string InstallmentTimes;
			/// <summary>
			/// 原6位流水号
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=7)]
			public string OldPostrace;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=13)]
			public string OldHostTrace;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=5)]
			public string OldTransDate;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=7)]
			public string OldAuthNo;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=13)]
			public string ProjectCode;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=3)]
			public string PersonNum;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=9)]
			public string OldTerminalNum;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=7)]
			public string OldBatchNum;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=38)]
			public string Track2;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=105)]
			public string Track3;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=26)]
			public string MerchantNum;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=9)]
			public string TerminalNum;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=61)]
			public string MerchantNameCH;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=61)]
			public string MerchantNameEN;
			/// <summary>
			/// 系统商户流水号
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=21)]
			public string CashTraceNum;
			/// <summary>
			/// 收银机批次号
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=16)]
			public string CashPcNum;
			/// <summary>
			/// 收银员编号
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=16)]
			public string CashierNum;
		}


        /// <summary>
        /// Response record filled by the DLL through the ref parameter. This class reads only
        /// RspCode, RspMessage and CardNum from it, and CardNum holds at most 30 characters.
        /// </summary>
        public struct OutputStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string TransType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string RspCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string RspMessage;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 26)]
            public string MerchantNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string TerminalNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)]
            public string MerchantNameCH;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)]
            public string MerchantNameEN;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string AcquirerCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string Issuer;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
            public string PosCenter;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string CardNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string OperID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string OldTranType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string ExpDate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string BatchNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string PosTraceNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string TransDateTime;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string AuthorNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string HostTrace;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string TransAmount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string TipsAmount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string SumAmount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string TotalAmount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string ForeignCardCPCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string CardHoldAmount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string OfflineFlag;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string CashPcNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string CashierNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string CashTraceNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string TransName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 101)]
            public string Sigfre;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1001)]
            public string ESignData;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1001)]
            public string Remark;
        }
		/// <summary>
		/// Reassigned at the start of every public method, so it always refers to the parameter
		/// object of the most recent call. Results are written through it back to the caller's
		/// object.
		/// </summary>
		private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Ansi marshalling turns each ByValTStr field into a fixed byte buffer, and StdCall must
        /// match the export. A missing DLL or entry point raises an exception at the call site, not
        /// when the class loads.
        /// </summary>
        [DllImport("KeeperClient.dll", EntryPoint = "MisPosInterface", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int MisPosInterface(InputStruct request, ref OutputStruct response);

		//
		//查余额
		//
		public override int UnionPay_Balance(Km_UnionPayParm auo_param)
		{
			_auo_param=auo_param;
            int Iop = 0;
			InputStruct request = new InputStruct();
			OutputStruct response = new OutputStruct();
			request.TransType = "04";
			// Padding to exactly 15 characters fills the 16-byte CashPcNum buffer once the
			// terminator is added. A CashNo longer than 15 gives new string a negative count,
			// which throws. Because this runs before the try, that exception reaches the caller
			// rather than the catch. CashierNum follows the same rule.
			request.CashPcNum = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
			request.CashierNum = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);


			try
			{
				// The integer result Iop is only logged; success is decided from RspCode alone.
				Iop = MisPosInterface(request, ref response);
				if (response.RspCode != "00")
				{
					Km_Log.WriteLog("查余额失败：[" + response.RspCode + "],描述" + response.RspMessage + "!---[" + Iop + "]");
					_auo_param.msg = "查余额失败!" + response.RspMessage;
					return -1;
				}
				Km_Log.WriteLog("查余额成功!---[" + Iop + "]");
				_auo_param.msg = "查询余额成功!";
				// Balance figures in the response, such as CardHoldAmount, are not copied onto the
				// parameter object; only msg reports the outcome.
				return 1;

			}
			catch (Exception exx)
			{
				// Any exception from the native call or the response handling ends here, and the
				// message is both logged and shown through msg.
				string strMsg = "UnionPay_Balance 返回查余数据异常:" + exx.Message.ToString();
				Km_Log.WriteLog("UnionPay", strMsg);
				_auo_param.msg = "提示:" + strMsg;
				return -1;
			}
		}
		//
		//消费
		//
		public override int UnionPay_Sale(Km_UnionPayParm auo_param)
		{
			_auo_param=auo_param;
            int Iop = 0;
			InputStruct request = new InputStruct();
			OutputStruct response = new OutputStruct();
			request.TransType = "01";
			
			// Converts the amount to hundredths. For example, SaleMoney 12.5 becomes 1250, which
			// formats as "000000001250"; those twelve digits plus the terminator fill the 13-byte
			// TransAmount. Convert.ToInt32 rounds halves to even, so 0.125 gives 12.5 and then 12.
			int xm=Convert.ToInt32(_auo_param.SaleMoney*100);
			request.TransAmount = xm.ToString("000000000000");

			request.CashPcNum = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
			request.CashierNum = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
			// The trace number is padded to 20 characters for the 21-byte CashTraceNum buffer, and
			// a FlowNo longer than 20 throws before the try. auo_param and _auo_param are the same
			// reference here.
			request.CashTraceNum = auo_param.FlowNo + new string(' ', 20 - _auo_param.FlowNo.Length);

			try
			{
				Iop = MisPosInterface(request, ref response);
				if (response.RspCode != "00")
				{
					Km_Log.WriteLog("消费失败：[" + response.RspCode + "],描述" + response.RspMessage + "!---[" + Iop + "]");
					_auo_param.msg = "消费失败" + response.RspMessage;
					return -1;
				}
                Km_Log.WriteLog("消费成功!---[" + Iop + "]");

                // The card number reported by the terminal is handed back to the caller.
                _auo_param.CardNo = response.CardNum;

                // The receipt file path is AppDir plus xyprint.txt. A missing file is only logged:
                // the path is still set in PrintFile and the call still returns 1.
                string fileName2 = _auo_param.AppDir + "\\xyprint.txt";
                if (!File.Exists(fileName2))
                {
                    Km_Log.WriteLog("打印文件" + fileName2 + "不存在!");
                } 
                auo_param.PrintFile = fileName2;
                _auo_param.msg = "消费成功!";
				return 1;

			}
			catch (Exception exx)
			{
				string strMsg = "UnionPay_Sale 返回消费数据异常:" + exx.Message.ToString();
				Km_Log.WriteLog("UnionPay", strMsg);
				_auo_param.msg = "提示:" + strMsg;
				return -1;
			}
		} 
		//
		//撤消
		//
		public override int UnionPay_Recall(Km_UnionPayParm auo_param)
		{
			_auo_param=auo_param;
            int Iop = 0;	
			InputStruct request = new InputStruct();
			OutputStruct response = new OutputStruct();
			// Differs from the sale request only in type code 02. It carries the current amount
			// and trace number, not the Old* fields of an earlier transaction.
			request.TransType = "02";

			int xm=Convert.ToInt32(_auo_param.SaleMoney*100);
			request.TransAmount = xm.ToString("000000000000");

			request.CashPcNum = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
			request.CashierNum = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
			request.CashTraceNum = auo_param.FlowNo + new string(' ', 20 - _auo_param.FlowNo.Length);

			try
			{
				Iop = MisPosInterface(request, ref response);
				if (response.RspCode != "00")
				{
					Km_Log.WriteLog("撤消失败：[" + response.RspCode + "],描述" + response.RspMessage + "!---[" + Iop + "]");
					_auo_param.msg = "撤消失败" + response.RspMessage;
					return -1;
				}
				Km_Log.WriteLog("撤消成功!---[" + Iop + "]");

                _auo_param.CardNo = response.CardNum;
				

                string fileName2 = _auo_param.AppDir + "\\xyprint.txt";
                if (!File.Exists(fileName2))
                {
                   Km_Log.WriteLog("打印文件" + fileName2 + "不存在!");
                }
                // Same print file handling as the sale: the path is returned even when the file
                // does not exist.
                _auo_param.PrintFile = fileName2;
				
				_auo_param.msg = "撤消成功!";
				return 1;

			}
			catch (Exception exx)
			{
				string strMsg = "UnionPay_Recall 返回撤消数据异常:" + exx.Message.ToString();
				Km_Log.WriteLog("UnionPay", strMsg);
				_auo_param.msg = "提示:" + strMsg;
				return -1;
			}
		} 
		//
		//退货
		//
		public override int UnionPay_Return(Km_UnionPayParm auo_param)
		{
			_auo_param=auo_param;
            int Iop = 0;
			InputStruct request = new InputStruct();
			OutputStruct response = new OutputStruct();

			// Modal choice between void and return. Only the exact text "撤消交易" switches to
			// UnionPay_Recall, which builds and sends its own type 02 request; any other value
			// continues here as a type 03 request.
			Km_UnionRetTypeSelect frm=new Km_UnionRetTypeSelect();
			frm.ShowDialog();
			if (frm.Returns == "撤消交易")
			{
				return UnionPay_Recall(_auo_param);
			}

			// Code 03 is not among the values listed on TransType, but it is sent as is.
			request.TransType = "03";

			int xm=Convert.ToInt32(_auo_param.SaleMoney*100);
			request.TransAmount = xm.ToString("000000000000");

			request.CashPcNum = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
			request.CashierNum = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
			request.CashTraceNum = auo_param.FlowNo + new string(' ', 20 - _auo_param.FlowNo.Length);

			try
			{
                Iop = MisPosInterface(request, ref response);
				if (response.RspCode != "00")
				{
					Km_Log.WriteLog("退货失败：[" + response.RspCode + "],描述" + response.RspMessage + "!---[" + Iop + "]");
					_auo_param.msg = "退货失败" + response.RspMessage;
					return -1;
				}
				Km_Log.WriteLog("退货成功!---[" + Iop + "]");

                // The success path leaves the try without returning, so the print file steps after
                // the catch run only when the terminal answered "00".
                _auo_param.CardNo = response.CardNum;

			}
			catch (Exception exx)
			{
				string strMsg = "UnionPay_Return 返回退货数据异常:" + exx.Message.ToString();
				Km_Log.WriteLog("UnionPay", strMsg);
				_auo_param.msg = "提示:" + strMsg;
				return -1;
			}


            // Any exception in these final steps is outside the try and reaches the caller.
            string fileName2 = _auo_param.AppDir + "\\xyprint.txt";
            if (!File.Exists(fileName2))
            {
                Km_Log.WriteLog("打印文件" + fileName2 + "不存在!");
            }
            auo_param.PrintFile = fileName2;
			
			_auo_param.msg = "退货成功!";
			return 1;

		} 
		//
		//结算
		//
		public override int UnionPay_Settle(Km_UnionPayParm auo_param)
		{
			_auo_param=auo_param;
            int Iop = 0;
			InputStruct request = new InputStruct();
			OutputStruct response = new OutputStruct();
			// Settlement sends only the type code and the cashier fields, with no amount or trace
			// number.
			request.TransType = "52";
			
			
			request.CashPcNum = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
			request.CashierNum = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
		
			try
			{

                Iop = MisPosInterface(request, ref response);
				if (response.RspCode != "00")
				{
					Km_Log.WriteLog("结算失败：[" + response.RspCode + "],描述" + response.RspMessage + "!---[" + Iop + "]");
					_auo_param.msg = "结算失败" + response.RspMessage;
					return -1;
				}
				Km_Log.WriteLog("结算成功!---[" + Iop + "]");
			}
			catch (Exception exx)
			{
				string strMsg = "UnionPay_Settle 返回结算数据异常:" + exx.Message.ToString();
				Km_Log.WriteLog("UnionPay", strMsg);
				_auo_param.msg = "提示:" + strMsg;
				return -1;
			}
		
			
			// The print file path is handed back after settlement in the same way as for a sale,
			// whether or not the file exists.
			string fileName2 = _auo_param.AppDir + "\\xyprint.txt";
			if (!File.Exists(fileName2))
			{
				Km_Log.WriteLog("打印文件" + fileName2 + "不存在!");
			}
			auo_param.PrintFile = fileName2;

			_auo_param.msg = "结算成功!";
			return 1;

		}
		//
		//签到
		//
		public override int UnionPay_Signin(Km_UnionPayParm auo_param)
		{
			_auo_param=auo_param;
            int Iop = 0;
			InputStruct request = new InputStruct();
			OutputStruct response = new OutputStruct();
			// Sign-in sets no PrintFile, so the caller's existing PrintFile value is left
			// unchanged.
			request.TransType = "51";
	
			request.CashPcNum = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
			request.CashierNum = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
		

			try
			{
                Iop = MisPosInterface(request, ref response);
                if (response.RspCode != "00")
				{
					Km_Log.WriteLog("签到失败：[" + response.RspCode + "],描述" + response.RspMessage + "!---[" + Iop + "]");
					_auo_param.msg = "签到失败" + response.RspMessage;
					return -1;
				}
				Km_Log.WriteLog("签到成功!---[" + Iop + "]");
				

			}
			catch (Exception exx)
			{
				string strMsg = "UnionPay_Signin 返回签到数据异常:" + exx.Message.ToString();
				Km_Log.WriteLog("UnionPay", strMsg);
				_auo_param.msg = "提示:" + strMsg;
				return -1;
			}

			_auo_param.msg = "签到成功!";
			return 1;
		}
		//
		//重打印
		//
		public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
		{
			_auo_param=auo_param;
            int Iop = 0;
			InputStruct request = new InputStruct();
			OutputStruct response = new OutputStruct();
			// OldPostrace is sent as six blanks rather than a real number, unlike
			// UnionPay_Reprint_Anyone. Six characters plus the terminator fill its 7-byte buffer.
			request.TransType = "61";
			//original 6 transaction serial number
            request.OldPostrace = new string(' ',6);
			request.CashPcNum = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
			request.CashierNum = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
		

			try
			{
                Iop = MisPosInterface(request, ref response);
                if (response.RspCode != "00")
				{
					Km_Log.WriteLog("重打印失败：[" + response.RspCode + "],描述" + response.RspMessage + "!---[" + Iop + "]");
					_auo_param.msg = "重打印失败" + response.RspMessage;
					return -1;
				}
				Km_Log.WriteLog("重打印成功!---[" + Iop + "]");
			}
			catch (Exception exx)
			{
				string strMsg = "UnionPay_Reprint 返回重打印数据异常:" + exx.Message.ToString();
				Km_Log.WriteLog("UnionPay", strMsg);
				_auo_param.msg = "提示:" + strMsg;
				return -1;
			}
		
			
			string fileName2 = _auo_param.AppDir + "\\xyprint.txt";
			if (!File.Exists(fileName2))
			{
				Km_Log.WriteLog("打印文件" + fileName2 + "不存在!");
			}
            auo_param.PrintFile = fileName2;
			
			_auo_param.msg = "重打印成功!";
			return 1;
		} 

		/// <summary>
		/// This is the reprint entry that first asks the cashier for an original trace number. It
		/// then sends a type 61 request carrying that number, so the terminal reprints that
		/// transaction.
		/// </summary>
		public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
		{
			_auo_param=auo_param;
            int Iop = 0;
			InputStruct request = new InputStruct();
			OutputStruct response = new OutputStruct();

			// RetType is set before the parameter object is handed to the form built on the next
			// line.
			_auo_param.RetType = "重打印";
			Km_UnionRetMemoBankForm_new Km_URF = new Km_UnionRetMemoBankForm_new(_auo_param,"原交易流水号_6");
			// The dialog's result is not checked, so the request below is sent with whatever
			// OrgSerialNo holds once the form closes.
			Km_URF.ShowDialog();

			// The number is passed through without padding; anything longer than six characters is
			// truncated by the 7-byte ByValTStr buffer.
			request.OldPostrace = Km_URF.OrgSerialNo;
			
			request.TransType = "61";
			request.CashPcNum = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
			request.CashierNum = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
		
			try
			{
				
				Iop = MisPosInterface(request, ref response);
				if (response.RspCode != "00")
				{
					Km_Log.WriteLog("重打印失败：[" + response.RspCode + "],描述" + response.RspMessage + "!---[" + Iop + "]");
					_auo_param.msg = "重打印失败" + response.RspMessage;
					return -1;
				}
				Km_Log.WriteLog("重打印成功!---[" + Iop + "]");
				

			}
			catch (Exception exx)
			{
				// The log text is the same as UnionPay_Reprint's, so log lines from the two
				// reprint paths read alike.
				string strMsg = "UnionPay_Reprint 返回重打印数据异常:" + exx.Message.ToString();
				Km_Log.WriteLog("UnionPay", strMsg);
				_auo_param.msg = "提示:" + strMsg;
				return -1;
			}


			
			string fileName2 = _auo_param.AppDir + "\\xyprint.txt";
			if (!File.Exists(fileName2))
			{
				Km_Log.WriteLog("打印文件" + fileName2 + "不存在!");
			}
			// The print file path is handed back as in the other reprint path, whether or not the
			// file exists.
			auo_param.PrintFile = fileName2;
			_auo_param.msg = "重打印成功!";
			return 1;
		} 
    }
}
