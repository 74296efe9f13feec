/*
 * Runs card and wallet payment operations by calling the DoBankTrans2 entry of NlMisPos.dll with a
 * transaction code and a tagged data string. The operations are sign-in, settlement, balance
 * query, sale, void, refund, reprint and record lookup. Each public operation follows one path:
 * store the parameter object, check that the DLL file exists, collect any input from dialogs,
 * build the request fields, log them, call the DLL, log the reply, and map it to 1 or -1 with text
 * in the parameter object's msg field. UnionPay_Return passes void selections to UnionPay_Recall.
 * Sale, void and refund ask for a pay method only when MobilePay parses to 2 or more.
 */
namespace talmenex.Km_UnionPayAll
{
    using System;
    using System.IO;
    using System.Text;
    using System.Xml.XPath;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;

    public class Km_UnionPayxdl4 : Km_UnionPayClass
    {
        /// <summary>
        /// Public static text that joins an identifier before the ':' and this class's name after
        /// the '*'.
        /// </summary>
        static public string UnionType = "XDL4:新大陆MISPOS平台*Km_UnionPayxdl4";
        /// <summary>
        /// Each public operation overwrites this at its start and uses it for the rest of the call,
        /// reading inputs from it and writing the result text to its msg field.
        /// </summary>
        Km_UnionPayParm _auo_param;

        /// <summary>
        /// Imported with the stdcall convention, and strings are marshaled as ANSI by default. The
        /// capacity of each StringBuilder sets the size of the buffer the DLL writes into. The
        /// reply code, message, returned data and print-file name are read back through those four
        /// buffers.
        /// </summary>
        [DllImport("NlMisPos.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int DoBankTrans2(
        	string AppId,
        	string TransType,
        	string Cashier,
        	string Serial,
        	string TvValue,
        	StringBuilder RspCode ,
        	StringBuilder RspMsg ,
        	StringBuilder RspTvValue ,
        	StringBuilder PrintFile);
        
        /// <summary>
        /// Sends transaction 03 with a blank 1024-character data field. It reports success only
        /// when the reply code is 00, and any data returned in outTvValue goes only to the log.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param=auo_param;
            // File.Exists with a bare file name looks in the process's current directory, so this
            // check depends on the working directory at call time.
            if (File.Exists("NlMisPos.dll")==false)
            {
            _auo_param.msg="目录下未找到动态库文件NlMisPos.dll!";
            	return -1;
            }

            // Every call in this class sends its codes with a trailing space, so new codes should
            // keep that form.
            string AppId="01 ";
			string TransType="03 ";//银行卡查余
			// Pads OperNo to 13 characters, for example "1001" plus 9 spaces. An OperNo longer
			// than 13 gives a negative count, and the exception is raised before the try block, so
			// it reaches the caller without msg being set.
			string Cashier=_auo_param.OperNo+new string(' ',13-_auo_param.OperNo.Length);//收银员号
			// Built from the current clock, so two calls within the same second produce the same
			// value.
			string Serial=DateTime.Now.ToString("yyyddmmHHmmss");//终端流水
			string TvValue=new string(' ',1024);//数据项
			int rtn = 0;
			//输出变量
			StringBuilder RspCode=new StringBuilder(3);//应答码
			StringBuilder RspMsg=new StringBuilder(65);//应答消息
			StringBuilder outTvValue=new StringBuilder(1024*4);
			StringBuilder PrintFile=new StringBuilder(100);
			try{
				Km_Log.WriteLog("UnionPay","DoBankTrans2 传入值：appid:"+AppId+" TransType:"+TransType+" Cashier:"+Cashier+" Serial:"+Serial+" TvValue:"+TvValue);
				// rtn is logged but not tested, and the outcome below rests only on RspCode.
				rtn = DoBankTrans2(AppId,	TransType,	Cashier,	Serial,	TvValue,	RspCode, RspMsg, outTvValue, PrintFile);
				Km_Log.WriteLog("UnionPay","DoBankTrans2 返回值：rtn:"+rtn+" RspCode:"+RspCode+" RspMsg:"+RspMsg+" outTvValue:"+outTvValue+" PrintFile:"+PrintFile);
				// Any reply code other than exactly "00" counts as failure, including an empty
				// one, and RspMsg is then passed back through msg.
				if (RspCode.ToString()!="00")
				{
					Km_Log.WriteLog("UnionPay","查余失败,描述:"+RspMsg.ToString());
					_auo_param.msg="查余失败,描述:"+RspMsg.ToString();
					return -1;
				}else
				{
					Km_Log.WriteLog("UnionPay","查余成功!");
					_auo_param.msg="查余成功";
					return 1;
				}
			}catch (Exception ex)
			{
				// Exceptions raised inside the try become -1 with the message in msg instead of
				// propagating. This includes a failure to load the DLL or find its entry point,
				// which surfaces at the call.
				string serr="UnionPay_Balance 返回数据：异常:"+ex.Message.ToString();
				Km_Log.WriteLog("UnionPay",serr);
				_auo_param.msg="提示:"+serr;
				return -1;
			}
        }

        /// <summary>
        /// Voids an earlier transaction. The user picks a pay method when more than one is enabled,
        /// then gives the original transaction details in a form. The call is sent as W1 for
        /// WeChat, W3 for Alipay or 23 for bank card.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("NlMisPos.dll")==false)
            {
            _auo_param.msg="目录下未找到动态库文件NlMisPos.dll!";
            	return -1;
            }
          
            int rtn;
			//输出变量
			StringBuilder RspCode=new StringBuilder(3);//应答码
			StringBuilder RspMsg=new StringBuilder(65);//应答消息
			StringBuilder outTvValue=new StringBuilder(1024*4);
			StringBuilder PrintFile=new StringBuilder(100);
			// Convert.ToInt32 rounds to the nearest whole cent, so "12.34" becomes 1234 and is
			// formatted as the twelve-digit "000000001234".
			int SaleMoney=Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney)*100);
			string SaleMoneySql=SaleMoney.ToString("000000000000");

            string AppId;
			string TransType="";
			string Cashier;
			string Serial;
			string TvValue;
            string selpaytype = "";
			AppId="01 ";
			Cashier=_auo_param.OperNo+new string(' ',13-_auo_param.OperNo.Length);//收银员号
			Serial=DateTime.Now.ToString("yyyddmmHHmmss");//终端流水
			TvValue=new string(' ',1024);//数据项

            // If MobilePay is below 2, selpaytype stays empty and the bank card branch runs.
            // int.Parse throws on non-numeric text, outside the try block.
            if (int.Parse(_auo_param.MobilePay) >= 2) 
            {
                Km_UnionPayway frm = new Km_UnionPayway(_auo_param);
                frm.ShowDialog();
                selpaytype = frm.Returns;
            }


            // Only the exact label text returned by the pay-way form selects a wallet branch. Any
            // other value, including an empty one, falls through to the bank card branch.
            if (selpaytype == "微信(F2)")
            {
                // The form is given _auo_param, so it can read RetType while it is open. The value
                // is cleared afterwards so later operations start with it empty.
                _auo_param.RetType = "撤销交易";
                Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
                frm.ShowDialog();
                _auo_param.RetType = "";
                // An empty Returns means the form was cancelled, and the method returns -1 before
                // any DLL call.
                if (frm.Returns == "")
                {
                    _auo_param.msg = "提示:取消微信撤销操作";
                    return -1;
                }

                TransType = "W1 ";//微信撤销

                // Each field is a three-digit tag followed by its value and closed with '|'. For
                // 12.34 with OrgAuthId "A" and OrgSerialNo "B", this gives
                // "004000000001234|803A|802B|".
                TvValue = "004" + SaleMoneySql + "|803" + frm.OrgAuthId + "|802" + frm.OrgSerialNo + "|";
            }
            else if (selpaytype == "支付宝(F3)")
            {
                _auo_param.RetType = "撤销交易";
                Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
                frm.ShowDialog();
                _auo_param.RetType = "";
                if (frm.Returns == "")
                {
                    _auo_param.msg = "提示:取消支付宝撤销操作";
                    return -1;
                }

                // The Alipay void differs from the WeChat void only in its transaction code and
                // its cancel message.
                TransType = "W3 ";//支付宝撤销

                TvValue = "004" + SaleMoneySql + "|803" + frm.OrgAuthId + "|802" + frm.OrgSerialNo + "|";

            }
            else
            {
                // The bank card void asks only for the original terminal serial. It sends that
                // value under tag 801 with no amount.
                _auo_param.RetType = "撤销交易";
                Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(_auo_param, "原终端流水号_6/");
                frm.ShowDialog();
                _auo_param.RetType = "";
                if (frm.Returns == "")
                {
                    _auo_param.msg = "提示:取消银行卡撤销操作";
                    return -1;
                }

                TransType = "23 ";//银行卡

                TvValue = "801" + frm.OrgSerialNo + "|";
            }


			
			// The reply is handled as in the other operations: "00" returns 1, and anything else
			// or an exception returns -1.
			try{
				Km_Log.WriteLog("UnionPay","DoBankTrans2 传入值：appid:"+AppId+" TransType:"+TransType+" Cashier:"+Cashier+" Serial:"+Serial+" TvValue:"+TvValue);
				rtn = DoBankTrans2(AppId,	TransType,	Cashier,	Serial,	TvValue,	RspCode, RspMsg, outTvValue, PrintFile);
				Km_Log.WriteLog("UnionPay","DoBankTrans2 返回值：rtn:"+rtn+" RspCode:"+RspCode+" RspMsg:"+RspMsg+" outTvValue:"+outTvValue+" PrintFile:"+PrintFile);
				if (RspCode.ToString()!="00")
				{
					Km_Log.WriteLog("UnionPay","撤销失败,描述:"+RspMsg.ToString());
					_auo_param.msg="撤销失败,描述:"+RspMsg.ToString();
					return -1;
				}else
				{
					Km_Log.WriteLog("UnionPay","撤销成功!");
					_auo_param.msg="撤销成功";
					return 1;
				}
			}catch (Exception ex)
			{
				string serr="UnionPay_Recall 返回数据：异常:"+ex.Message.ToString();
				Km_Log.WriteLog("UnionPay",serr);
				_auo_param.msg="提示:"+serr;
				return -1;
			}
        }

        /// <summary>
        /// Reprints the last slip with transaction B0. No dialog is shown and the data field is
        /// empty.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param=auo_param;
            if (File.Exists("NlMisPos.dll")==false)
            {
            _auo_param.msg="目录下未找到动态库文件NlMisPos.dll!";
            	return -1;
            }
            string AppId="01 ";
			string TransType="B0 ";//重打印上一笔
			string Cashier=_auo_param.OperNo+new string(' ',13-_auo_param.OperNo.Length);//收银员号
			string Serial=DateTime.Now.ToString("yyyddmmHHmmss");//终端流水
			string TvValue="";//数据项
			int rtn = 0;
			//输出变量
			StringBuilder RspCode=new StringBuilder(3);//应答码
			StringBuilder RspMsg=new StringBuilder(65);//应答消息
			StringBuilder outTvValue=new StringBuilder(1024*4);
			StringBuilder PrintFile=new StringBuilder(100);
			try{
				Km_Log.WriteLog("UnionPay","DoBankTrans2 传入值：appid:"+AppId+" TransType:"+TransType+" Cashier:"+Cashier+" Serial:"+Serial+" TvValue:"+TvValue);
				rtn = DoBankTrans2(AppId,	TransType,	Cashier,	Serial,	TvValue,	RspCode, RspMsg, outTvValue, PrintFile);
				Km_Log.WriteLog("UnionPay","DoBankTrans2 返回值：rtn:"+rtn+" RspCode:"+RspCode+" RspMsg:"+RspMsg+" outTvValue:"+outTvValue+" PrintFile:"+PrintFile);
				if (RspCode.ToString()!="00")
				{
					Km_Log.WriteLog("UnionPay","重打印失败,描述:"+RspMsg.ToString());
					_auo_param.msg="重打印失败,描述:"+RspMsg.ToString();
					return -1;
				}else
				{
					Km_Log.WriteLog("UnionPay","重打印成功!");
					_auo_param.msg="重打印成功";
					return 1;
				}
			}catch (Exception ex)
			{
				string serr="UnionPay_Reprint 返回数据：异常:"+ex.Message.ToString();
				Km_Log.WriteLog("UnionPay",serr);
				_auo_param.msg="提示:"+serr;
				return -1;
			}
        }

        /// <summary>
        /// Reprints a chosen slip. The original terminal serial is asked for first, so cancelling
        /// returns -1 before any request is built, and the serial is then sent under tag 801 with
        /// transaction B1.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param=auo_param;
            if (File.Exists("NlMisPos.dll")==false)
            {
            _auo_param.msg="目录下未找到动态库文件NlMisPos.dll!";
            	return -1;
            }
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(_auo_param, "原终端流水号_6/");
			frm.ShowDialog();
			_auo_param.RetType = "";
			if (frm.Returns == "")
			{
				_auo_param.msg = "提示:取消银行卡重打印操作";
				return -1;
			}


            string AppId = "01 ";
            string TransType;
            string Cashier;
            string Serial;
            string TvValue;
            int rtn = 0;
			//输出变量
			StringBuilder RspCode=new StringBuilder(3);//应答码
			StringBuilder RspMsg=new StringBuilder(65);//应答消息
			StringBuilder outTvValue=new StringBuilder(1024*4);
			StringBuilder PrintFile=new StringBuilder(100);

			AppId="01 ";
			TransType="B1 ";//重打印指定单据
			TvValue="801"+frm.OrgSerialNo+"|";
			Cashier=_auo_param.OperNo+new string(' ',13-_auo_param.OperNo.Length);//收银员号
			Serial=DateTime.Now.ToString("yyyddmmHHmmss");//终端流水
            try
            {
                Km_Log.WriteLog("UnionPay", "DoBankTrans2 传入值：appid:" + AppId + " TransType:" + TransType + " Cashier:" + Cashier + " Serial:" + Serial + " TvValue:" + TvValue);
                rtn = DoBankTrans2(AppId, TransType, Cashier, Serial, TvValue, RspCode, RspMsg, outTvValue, PrintFile);
                Km_Log.WriteLog("UnionPay", "DoBankTrans2 返回值：rtn:" + rtn + " RspCode:" + RspCode + " RspMsg:" + RspMsg + " outTvValue:" + outTvValue + " PrintFile:" + PrintFile);
                if (RspCode.ToString() != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败,描述:" + RspMsg.ToString());
                    _auo_param.msg = "重打印失败,描述:" + RspMsg.ToString();
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "重打印成功!");
                    _auo_param.msg = "重打印成功";
                    return 1;
                }
            }
            catch (Exception ex)
            {
                string serr = "UnionPay_Reprint_Anyone 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", serr);
                _auo_param.msg = "提示:" + serr;
                return -1;
            }
        }

        /// <summary>
        /// Handles a return. The user first chooses between void and refund. A refund then picks a
        /// pay method, asks for the original reference and date, and sends W1, W3 or 25 with the
        /// amount.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("NlMisPos.dll") == false)
            {
                _auo_param.msg = "目录下未找到动态库文件NlMisPos.dll!";
                return -1;
            }
            string AppId;
            string TransType = "";
            string Cashier;
            string Serial;
            string TvValue;
            string selpaytype = "";


            int rtn;
            //输出变量
            StringBuilder RspCode = new StringBuilder(3);//应答码
            StringBuilder RspMsg = new StringBuilder(65);//应答消息
            StringBuilder outTvValue = new StringBuilder(1024 * 4);
            StringBuilder PrintFile = new StringBuilder(100);

            // Empty Returns from the type selector is treated as cancel. The void check below is
            // an exact string match against the selector's Returns value.
            Km_UnionRetTypeSelect frmSel = new Km_UnionRetTypeSelect();
            frmSel.ShowDialog();
            if (frmSel.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }

            if (frmSel.Returns == "撤消交易")
            {
                // UnionPay_Recall stores the same parameter object again and repeats the DLL
                // check, and its result is returned unchanged.
                return this.UnionPay_Recall(_auo_param);
            }

            // The amount is converted only on the refund path, so a void choice never parses
            // SaleMoney here.
            int SaleMoney = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            string SaleMoneySql = SaleMoney.ToString("000000000000");

            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway frm = new Km_UnionPayway(_auo_param);
                frm.ShowDialog();
                selpaytype = frm.Returns;
            }


            // Anything other than the two wallet labels, including an empty selection, becomes
            // bank card refund 25.
            if (selpaytype == "微信(F2)")
            {
                TransType = "W1 ";//微信退货
            }
            else if (selpaytype == "支付宝(F3)")
            {
                TransType = "W3 ";//支付宝退货
            }
            else
            {
                TransType = "25 ";//银行卡退货
            }


            // One form serves all three refund kinds and returns OrgSerialNo and OrgAuthId. The
            // two values are placed under different tags by kind, as the comment below describes.
            _auo_param.RetType = "退货";
            Km_UnionRetMemoBankForm_new frm1 = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
            frm1.ShowDialog();
            _auo_param.RetType = "";
            if (frm1.Returns == "")
            {
                _auo_param.msg = "提示:取消退货操作";
                return -1;
            }
            AppId = "01 ";
			// The same 13-character padding applies as in the other operations, so an OperNo
			// longer than 13 throws before the try block.
			Cashier=_auo_param.OperNo+new string(' ',13-_auo_param.OperNo.Length);//收银员号
			Serial=DateTime.Now.ToString("yyyddmmHHmmss");//终端流水
			// Bank card refund data places OrgSerialNo under 803 and OrgAuthId under 802. Wallet
			// refunds use the void layout, OrgAuthId under 803 and OrgSerialNo under 802. Both send
			// the amount under 004.
			TvValue=(TransType=="25 ")
				? "004"+SaleMoneySql+"|803"+frm1.OrgSerialNo+"|802"+frm1.OrgAuthId+"|"
				: "004"+SaleMoneySql+"|803"+frm1.OrgAuthId+"|802"+frm1.OrgSerialNo+"|";//数据项

			
			
			try{
				Km_Log.WriteLog("UnionPay","DoBankTrans2 传入值：appid:"+AppId+" TransType:"+TransType+" Cashier:"+Cashier+" Serial:"+Serial+" TvValue:"+TvValue);
				rtn = DoBankTrans2(AppId,	TransType,	Cashier,	Serial,	TvValue,	RspCode, RspMsg, outTvValue, PrintFile);
				Km_Log.WriteLog("UnionPay","DoBankTrans2 返回值：rtn:"+rtn+" RspCode:"+RspCode+" RspMsg:"+RspMsg+" outTvValue:"+outTvValue+" PrintFile:"+PrintFile);
				if (RspCode.ToString()!="00")
				{
					Km_Log.WriteLog("UnionPay","退货失败,描述:"+RspMsg.ToString());
					_auo_param.msg="退货失败,描述:"+RspMsg.ToString();
					return -1;
				}else
				{
					Km_Log.WriteLog("UnionPay","退货成功!");
					_auo_param.msg="退货成功";
					return 1;
				}
			}catch (Exception ex)
			{
				string serr="UnionPay_Return 返回数据：异常:"+ex.Message.ToString();
				Km_Log.WriteLog("UnionPay",serr);
				_auo_param.msg="提示:"+serr;
				return -1;
			}
        }

        /// <summary>
        /// Makes a payment. WeChat and Alipay need a code entered in an info form, while bank card
        /// sends only the amount; the transaction code is W0, W2 or 22.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("NlMisPos.dll") == false)
            {
                _auo_param.msg = "目录下未找到动态库文件NlMisPos.dll!";
                return -1;
            }

            
            int rtn;
            int SaleMoney = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            string SaleMoneySql = SaleMoney.ToString("000000000000");

            string AppId;
            string TransType;
            string PosACNo = "";
            string Cashier;
            string Serial;
            string TvValue;
            string selpaytype = "";
			AppId="01 ";
			Cashier=_auo_param.OperNo+new string(' ',13-_auo_param.OperNo.Length);//收银员号
			Serial=DateTime.Now.ToString("yyyddmmHHmmss");//终端流水
			TvValue=new string(' ',1024);//数据项


            // The pay-way dialog is shown only when MobilePay parses to 2 or more, and otherwise
            // the bank card sale runs.
            if (int.Parse(_auo_param.MobilePay) >= 2) 
            {
                Km_UnionPayway frm = new Km_UnionPayway(_auo_param);
                frm.ShowDialog();
                selpaytype = frm.Returns;
            }

            if (selpaytype == "微信(F2)")
            {
                // Km_UnionPaywayInfo returns the entered code in Returns. An empty value means
                // cancel, and the method returns -1 with no DLL call.
                Km_UnionPaywayInfo frmWEIXIN = new Km_UnionPaywayInfo("W");
                frmWEIXIN.ShowDialog();
                PosACNo = frmWEIXIN.Returns;
                if (PosACNo == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作"; return -1;
                }

                TransType = "W0 ";//微信

                // The entered code goes under tag 059 and tag 802 is sent with no value. For 12.34
                // and code "X", this gives "004000000001234|059X|802|".
                TvValue = "004" + SaleMoneySql + "|059" + PosACNo + "|802|";

            }
            else if (selpaytype == "支付宝(F3)")
            {
                // This form is built with the same "W" argument as in the WeChat branch and uses
                // the same cancel message. Only the transaction code W2 distinguishes it.
                Km_UnionPaywayInfo frmZFB = new Km_UnionPaywayInfo("W");
                frmZFB.ShowDialog();
                PosACNo = frmZFB.Returns;
                if (PosACNo == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作"; return -1;
                }

                TransType = "W2 ";//支付宝

                TvValue = "004" + SaleMoneySql + "|059" + PosACNo + "|802|";

            }
            else
            {
                TransType = "22 ";//银行卡

                // A bank card sale carries only the amount tag, for example "004000000001234|".
                TvValue = "004" + SaleMoneySql + "|";

            }

            //输出变量
            StringBuilder P_RspCode = new StringBuilder(3);//应答码
            StringBuilder P_RspMsg = new StringBuilder(65);//应答消息
            StringBuilder P_outTvValue = new StringBuilder(1024 * 4);
            StringBuilder P_PrintFile = new StringBuilder(100);

			try{
				Km_Log.WriteLog("UnionPay","DoBankTrans2 传入值：appid:"+AppId+" TransType:"+TransType+" Cashier:"+Cashier+" Serial:"+Serial+" TvValue:"+TvValue);
				rtn = DoBankTrans2(AppId,	TransType,	Cashier,	Serial,	TvValue,	P_RspCode, P_RspMsg, P_outTvValue, P_PrintFile);
                // The reply is mapped as elsewhere: only RspCode "00" yields 1, and rtn is only
                // logged.
                Km_Log.WriteLog("UnionPay", "DoBankTrans2 返回值：rtn:" + rtn + " RspCode:" + P_RspCode + " RspMsg:" + P_RspMsg + " outTvValue:" + P_outTvValue + " PrintFile:" + P_PrintFile);
                if (P_RspCode.ToString() != "00")
                {
                    Km_Log.WriteLog("UnionPay", "消费失败,描述:" + P_RspMsg.ToString());
                    _auo_param.msg = "消费失败,描述:" + P_RspMsg.ToString();
					return -1;
				}else
				{
					Km_Log.WriteLog("UnionPay","消费成功!");
					_auo_param.msg="消费成功";
					return 1;
				}
			}catch (Exception ex)
			{
				string serr="UnionPay_Sale 返回数据：异常:"+ex.Message.ToString();
				Km_Log.WriteLog("UnionPay",serr);
				_auo_param.msg="提示:"+serr;
				return -1;
			}
        }

        /// <summary>
        /// Looks up a past record. The user enters a number in a form, and OrgSerialNo is sent
        /// under tag 801 with transaction A1. Any record returned in outTvValue is written only to
        /// the log.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("NlMisPos.dll") == false)
            {
                _auo_param.msg = "目录下未找到动态库文件NlMisPos.dll!";
                return -1;
            }
            _auo_param.RetType = "查流水";
            Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(_auo_param, "原凭证号_6/");
            frm.ShowDialog();
            _auo_param.RetType = "";
            // Cancelling the form returns -1 before any request fields are built.
            if (frm.Returns == "")
            {
                _auo_param.msg = "提示:取消查流水操作";
                return -1;
            }


            string AppId;
            string TransType;
            string Cashier;
            string Serial;
            string TvValue;
            int rtn = 0;
            //输出变量
            StringBuilder RspCode = new StringBuilder(3);//应答码
            StringBuilder RspMsg = new StringBuilder(65);//应答消息
            StringBuilder outTvValue = new StringBuilder(1024 * 4);
            StringBuilder PrintFile = new StringBuilder(100);

            AppId = "01 ";
			TransType="A1 ";//查流水
			TvValue="801"+frm.OrgSerialNo+"|";
			Cashier=_auo_param.OperNo+new string(' ',13-_auo_param.OperNo.Length);//收银员号
			Serial=DateTime.Now.ToString("yyyddmmHHmmss");//终端流水
			
			try{
				Km_Log.WriteLog("UnionPay","DoBankTrans2 传入值：appid:"+AppId+" TransType:"+TransType+" Cashier:"+Cashier+" Serial:"+Serial+" TvValue:"+TvValue);
				rtn = DoBankTrans2(AppId,	TransType,	Cashier,	Serial,	TvValue,	RspCode, RspMsg, outTvValue, PrintFile);
				Km_Log.WriteLog("UnionPay","DoBankTrans2 返回值：rtn:"+rtn+" RspCode:"+RspCode+" RspMsg:"+RspMsg+" outTvValue:"+outTvValue+" PrintFile:"+PrintFile);
				if (RspCode.ToString()!="00")
				{
					Km_Log.WriteLog("UnionPay","查流水失败,描述:"+RspMsg.ToString());
					_auo_param.msg="查流水失败,描述:"+RspMsg.ToString();
					return -1;
				}else
				{
					Km_Log.WriteLog("UnionPay","查流水成功!");
					_auo_param.msg="查流水成功";
					return 1;
				}
			}catch (Exception ex)
			{
				string serr="UnionPay_Search_Sale 返回数据：异常:"+ex.Message.ToString();
				Km_Log.WriteLog("UnionPay",serr);
				_auo_param.msg="提示:"+serr;
				return -1;
			}
        }

        /// <summary>
        /// Sends sign-in transaction 00 with the till number from CashNo under tag 904. For
        /// example, CashNo "02" gives "90402|".
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param=auo_param;
            if (File.Exists("NlMisPos.dll")==false)
            {
            _auo_param.msg="目录下未找到动态库文件NlMisPos.dll!";
            	return -1;
            }
            string AppId="01 ";
			string TransType="00 ";//签到
			string Cashier=_auo_param.OperNo+new string(' ',13-_auo_param.OperNo.Length);//收银员号
			string Serial=DateTime.Now.ToString("yyyddmmHHmmss");//终端流水
			// CashNo is concatenated as is, with no padding or length check.
			string TvValue="904"+_auo_param.CashNo+"|";//数据项
			int rtn = 0;
			//输出变量
			StringBuilder RspCode=new StringBuilder(3);//应答码
			StringBuilder RspMsg=new StringBuilder(65);//应答消息
			StringBuilder outTvValue=new StringBuilder(1024*4);
			StringBuilder PrintFile=new StringBuilder(100);
			try{
				Km_Log.WriteLog("UnionPay","DoBankTrans2 传入值：appid:"+AppId+" TransType:"+TransType+" Cashier:"+Cashier+" Serial:"+Serial+" TvValue:"+TvValue);
				rtn = DoBankTrans2(AppId,	TransType,	Cashier,	Serial,	TvValue,	RspCode, RspMsg, outTvValue, PrintFile);
				Km_Log.WriteLog("UnionPay","DoBankTrans2 返回值：rtn:"+rtn+" RspCode:"+RspCode+" RspMsg:"+RspMsg+" outTvValue:"+outTvValue+" PrintFile:"+PrintFile);
				if (RspCode.ToString()!="00")
				{
					Km_Log.WriteLog("UnionPay","签到失败,描述:"+RspMsg.ToString());
					_auo_param.msg="签到失败,描述:"+RspMsg.ToString();
					return -1;
				}else
				{
					Km_Log.WriteLog("UnionPay","签到成功!");
					_auo_param.msg="签到成功";
					return 1;
				}
			}catch (Exception ex)
			{
				string serr="UnionPay_Signin 返回数据：异常:"+ex.Message.ToString();
				Km_Log.WriteLog("UnionPay",serr);
				_auo_param.msg="提示:"+serr;
				return -1;
			}
        }

        /// <summary>
        /// Sends settlement transaction 02 with a blank 1024-character data field. The reply is
        /// mapped to 1 or -1 by the same "00" rule as the other operations.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param=auo_param;
            if (File.Exists("NlMisPos.dll")==false)
            {
            _auo_param.msg="目录下未找到动态库文件NlMisPos.dll!";
            	return -1;
            }
            string AppId="01 ";
			string TransType="02 ";//结算
			string Cashier=_auo_param.OperNo+new string(' ',13-_auo_param.OperNo.Length);//收银员号
			string Serial=DateTime.Now.ToString("yyyddmmHHmmss");//终端流水
			// A blank field of 1024 spaces is sent rather than an empty string, the same as the
			// balance query.
			string TvValue=new string(' ',1024);//数据项
			int rtn = 0;
			//输出变量
			StringBuilder RspCode=new StringBuilder(3);//应答码
			StringBuilder RspMsg=new StringBuilder(65);//应答消息
			StringBuilder outTvValue=new StringBuilder(1024*4);
			StringBuilder PrintFile=new StringBuilder(100);
			try{
				Km_Log.WriteLog("UnionPay","DoBankTrans2 传入值：appid:"+AppId+" TransType:"+TransType+" Cashier:"+Cashier+" Serial:"+Serial+" TvValue:"+TvValue);
				rtn = DoBankTrans2(AppId,	TransType,	Cashier,	Serial,	TvValue,	RspCode, RspMsg, outTvValue, PrintFile);
				Km_Log.WriteLog("UnionPay","DoBankTrans2 返回值：rtn:"+rtn+" RspCode:"+RspCode+" RspMsg:"+RspMsg+" outTvValue:"+outTvValue+" PrintFile:"+PrintFile);
				if (RspCode.ToString()!="00")
				{
					Km_Log.WriteLog("UnionPay","结算失败,描述:"+RspMsg.ToString());
					_auo_param.msg="结算失败,描述:"+RspMsg.ToString();
					return -1;
				}else
				{
					Km_Log.WriteLog("UnionPay","结算成功!");
					_auo_param.msg="结算成功";
					return 1;
				}
			}catch (Exception ex)
			{
				string serr="UnionPay_Settle 返回数据：异常:"+ex.Message.ToString();
				Km_Log.WriteLog("UnionPay",serr);
				_auo_param.msg="提示:"+serr;
				return -1;
			}
        }
	}
}
