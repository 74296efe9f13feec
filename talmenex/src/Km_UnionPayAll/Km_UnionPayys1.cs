/*
 * Runs bank-card and QR-code payment operations for the Km_UnionPayClass contract: sale, void,
 * return, balance, settle, sign-in, reprint and order query. Each override first checks that
 * c:\gmc and its posinf.dll exist and may open dialogs to pick a channel or enter original voucher
 * data. The native path then builds a fixed-width request for bankall and reads its reply at fixed
 * character positions. The WeChat/Alipay channel goes instead to SalePay, RecallPay, ReturnPay or
 * QureyPay, which read endpoint and credentials from the UNIONPAY section of kmjxc.ini, sign a
 * JSON body with GetAuthorization and send it through Post. Results reach the caller through the
 * shared Km_UnionPayParm (msg, CardNo, PrintFile) plus a return code of 1 or -1, and web replies
 * are also rendered into a local receipt file by WritePrintFile.
 */
using System;
using talmenex.ElmeNo;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using Microsoft.Win32;

namespace talmenex.Km_UnionPayAll
{
  /// <summary>
  /// One instance keeps the last Km_UnionPayParm it received in _auo_param and the last endpoint in
  /// Url and postUrl, so successive calls on the same instance share that state rather than
  /// starting clean.
  /// </summary>
  public class Km_UnionPayys1 : Km_UnionPayClass
  {
    /// <summary>
    /// Public static label whose text after the asterisk is this class's name.
    /// </summary>
    public static string UnionType = "YS1:银联商务TComPos_v1.5*Km_UnionPayys1";
    /// <summary>
    /// Handed to the Km_UnionPayway channel dialog through RetType in Sale, Recall and Return;
    /// RetType is set back to an empty string as soon as the dialog closes.
    /// </summary>
    public string is_dingzhi = "0";
    /// <summary>
    /// Both this path and Ini are fixed at construction from the process working directory at that
    /// moment, so later SetCurrentDirectory calls do not move them.
    /// </summary>
    public string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";
    /// <summary>
    /// Source of every UNIONPAY value used here (Url, merchantCode, terminalCode, AppId, Appkey,
    /// security, unionprint_num); the web helpers re-read it on each call, so edits from the
    /// configuration dialog or a security flag written after a TLS error apply to the next request.
    /// </summary>
    Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\kmjxc.ini");
    /// <summary>
    /// Replaced at the start of every public operation; status text, CardNo and PrintFile go back
    /// to the caller through this object.
    /// </summary>
    private Km_UnionPayParm _auo_param;
    /// <summary>
    /// Built by each web helper as Url followed by its /v2/poslink/transaction/... path, then
    /// logged and posted to.
    /// </summary>
    private string postUrl;
    private string Url;
    /// <summary>
    /// Single-retry guard for the WeChat/Alipay branch of UnionPay_Sale: cleared before the first
    /// SalePay call and set after the one retry returns.
    /// </summary>
    public bool repay;
    /// <summary>
    /// Labels shown by the configuration dialog; index-aligned with iniKeys, so the two arrays must
    /// keep the same length and order (five entries each).
    /// </summary>
    string[] iniLabels = new string[] { "环境地址", "商户号", "终端号", "AppId", "Appkey" };
    string[] iniKeys = new string[] { "Url", "merchantCode", "terminalCode", "AppId", "Appkey" };
    /// <summary>
    /// Bound to the fixed path C:\gmc\posinf.dll with stdcall and ANSI marshalling; inputData
    /// carries the fixed-width request and outputData must have room for the reply, which callers
    /// size at 500 characters. P/Invoke loads the library at the first call, so the File.Exists
    /// checks in each operation run before any load attempt.
    /// </summary>
    [DllImport("C:\\gmc\\posinf.dll", EntryPoint = "bankall", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    public static extern int bankall(System.Text.StringBuilder inputData, System.Text.StringBuilder outputData);

    /// <summary>
    /// Balance query through the native library with transaction type 003 and the sale amount; on a
    /// 00 reply it copies CardNo from the reply but sets no receipt path.
    /// </summary>
    public override int UnionPay_Balance(Km_UnionPayParm auo_param)
    {
      int iret;
      //银联商务文件路径
      string UnionPath = @"c:\gmc";
      // Stored before the checks so that the message of an early return still reaches the caller.
      this._auo_param = auo_param;

      // Both the folder and the DLL are checked on every call, and each miss returns -1 with a
      // message naming c:\gmc.
      if (!System.IO.Directory.Exists(UnionPath))
      {
        this._auo_param.msg = "请先在" + UnionPath + "目录下安装银联商务系统!";
        return -1;
      }
      if (!System.IO.File.Exists(UnionPath + "\\posinf.dll"))
      {
        this._auo_param.msg = UnionPath + "目录下未找到动态库文件posinf.dll!";
        return -1;
      }

      //拼参数字符串
      string tempStr = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "003" + Convert.ToInt32(auo_param.SaleMoney * 100).ToString("000000000000") + new string(' ', 8) + new string(' ', 15) + new string(' ', 6) + "000" + new string(' ', 125);
      StringBuilder parmstring = new StringBuilder(tempStr);
      // The native side writes its reply into this buffer; 500 is the capacity passed across.
      StringBuilder retstring = new StringBuilder(500);

      try
      {
        Km_Log.WriteLog("UnionPay", "ys1.UnionPay_Balance 传入参数:" + parmstring.ToString());
        // iret is only logged; success is decided from the first two characters of the reply text,
        // not from this return value.
        iret = bankall(parmstring, retstring);
        // Resets the process working directory right after the native call, because later code
        // builds paths from Environment.CurrentDirectory, such as the kmprintfile.txt receipt of
        // the web helpers.
        System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);

        Km_Log.WriteLog("UnionPay", "ys1.UnionPay_Balance 传出参数:" + retstring.ToString());

        // Reply positions used by every native operation: characters 0-1 are the response code,
        // 6-25 the card number and 44-83 the error text. A failed reply shorter than 84
        // characters, or a successful one shorter than 26, makes Substring throw inside the try,
        // so the call ends in the catch with -1.
        if (retstring.ToString().Substring(0, 2) != "00")
        {
          Km_Log.WriteLog("UnionPay", "查余失败!" + retstring.ToString().Substring(44, 40));
          this._auo_param.msg = "查余失败!" + retstring.ToString().Substring(44, 40);
          return -1;
        }

        this._auo_param.CardNo = retstring.ToString().Substring(6, 20);
        Km_Log.WriteLog("UnionPay", "查余成功!---[" + iret.ToString() + "]");
        this._auo_param.msg = "查询余额完成!";
        return 1;
      }
      catch (Exception se)
      {
        string mstr = "UnionPay_Balance 返回数据：异常:" + se.Message.ToString();
        Km_Log.WriteLog("UnionPay", mstr);
        _auo_param.msg = "提示:" + mstr;
        return -1;
      }

    }

    /// <summary>
    /// Voids an earlier transaction: the WeChat/Alipay channel goes to RecallPay with an order id,
    /// while every other channel sends the native library a type chosen from the channel plus the
    /// original serial number the operator enters.
    /// </summary>
    public override int UnionPay_Recall(Km_UnionPayParm auo_param)
    {
      int iret;
      string trantype;
      //银联商务文件路径
      string UnionPath = @"c:\gmc";
      string paynamestr = "";
      string Paychannel = "";
      this._auo_param = auo_param;

      if (!System.IO.Directory.Exists(UnionPath))
      {
        this._auo_param.msg = "请先在" + UnionPath + "目录下安装银联商务系统!";
        return -1;
      }
      if (!System.IO.File.Exists(UnionPath + "\\posinf.dll"))
      {
        this._auo_param.msg = UnionPath + "目录下未找到动态库文件posinf.dll!";
        return -1;
      }

      #region 取交易渠道
      // MobilePay of 2 or more opens the channel dialog; below 2, paynamestr stays empty and type
      // 001 is used. A non-numeric MobilePay makes int.Parse throw here, before any try, so the
      // exception goes to the caller.
      if (int.Parse(_auo_param.MobilePay) >= 2)
      {
        _auo_param.RetType = this.is_dingzhi;
        Km_UnionPayway unionpaystr = new Km_UnionPayway(_auo_param);
        unionpaystr.ShowDialog();
        paynamestr = unionpaystr.Returns;
        _auo_param.RetType = "";
      }
      #endregion

      trantype = "001";

      // The WeChat/Alipay choice leaves the native path: the dialog opened with "S" returns the
      // original order id, which RecallPay sends to the web void endpoint.
      if (paynamestr == "微信支付宝(F2)") 
      {
        Km_UnionPaywayInfo unionpaychannelstr = new Km_UnionPaywayInfo("S");
        unionpaychannelstr.ShowDialog();
        Paychannel = unionpaychannelstr.Returns;
        if (Paychannel == "")
        {
          this._auo_param.msg = "取消微信支付宝撤销操作!";
          return -1;
        }

        try
        {
          // RecallPay catches its own request errors; this catch receives what it throws before
          // that try, such as failures in the configuration dialog, serialization or signing.
          iret = RecallPay(_auo_param, Paychannel);
          if (iret == 1)
          {
            return 1;
          }
          else
          {
            return -1;
          }
        }
        catch (Exception se)
        {
          string mstr = "UnionPay_sale 返回数据：异常:" + se.Message.ToString();
          Km_Log.WriteLog(mstr, "");
          _auo_param.msg = "提示:" + mstr;
          return -1;
        }
      }
      else
      {
        // Each remaining channel name maps to its own three-digit native type; any other text,
        // including the empty string when MobilePay is below 2, keeps 001.
        if (paynamestr == "翼支付(F3)")
        {
          trantype = "032";
        }
        else if (paynamestr == "营销联盟(F4)")
        {
          trantype = "010";
        }
        else if (paynamestr == "银联钱包优惠券交易(F5)")
        {
          trantype = "016";
        }
        else
        {
          trantype = "001";
        }
      }

      #region 取交易凭证号
      // RetType carries the operation name into the voucher dialog and is cleared once it closes;
      // an empty Returns is treated as the operator cancelling.
      _auo_param.RetType = "撤消交易";
      Km_UnionRetMemoBankForm_new ert = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
      ert.ShowDialog();
      _auo_param.RetType = "";
      if (ert.Returns == "")
      {
        this._auo_param.msg = "取消银联撤消交易操作";
        return -1;
      }
      #endregion

      // Amount in fen, rounded to an integer by Convert.ToInt32 and zero-padded to 12 digits.
      string RetMoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
      // OrgSerialNo fills the 6-character slot after the two blank fields; a value longer than 6
      // makes the padding count negative, and this happens outside the try.
      string RetNo = ert.OrgSerialNo;
      string tempStr;

      if (Paychannel != "")
      {
        tempStr = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + trantype+ RetMoney + new string(' ', 8) + new string(' ', 15) + RetNo + new string(' ', 6 - RetNo.Length) + "000" + new string(' ', 15) + Paychannel + new string(' ', 50 - Paychannel.Length) + new string(' ', 60);
      }
      else
      {
        // Same layout as a sale, but with the chosen type and the original serial number in the
        // 6-character slot that a sale leaves blank.
        tempStr = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + trantype + RetMoney + new string(' ', 8) + new string(' ', 15) + RetNo + new string(' ', 6 - RetNo.Length) + "000" + new string(' ', 125);
      }

      StringBuilder parmstring = new StringBuilder(tempStr);
      StringBuilder retstring = new StringBuilder(500);

      try
      {
        Km_Log.WriteLog("UnionPay", "ys1.UnionPay_Recall 传入参数:" + parmstring.ToString());
        iret = bankall(parmstring, retstring);
        System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);

        Km_Log.WriteLog("UnionPay", "ys1.UnionPay_Recall 传出参数:" + retstring.ToString());

        if (retstring.ToString().Substring(0, 2) != "00")
        {
          Km_Log.WriteLog("UnionPay", "撤销交易失败!" + retstring.ToString().Substring(44, 40));
          this._auo_param.msg = "撤销交易失败!" + retstring.ToString().Substring(44, 40);
          return -1;
        }

        Km_Log.WriteLog("UnionPay", "撤销成功!---[" + iret.ToString() + "]");
        // CardNo is read from the same 20 characters at offset 6 as in the other native
        // operations.
        this._auo_param.CardNo = retstring.ToString().Substring(6, 20);

        string PrintFile = UnionPath + "\\receipt.txt";
        // PrintFile points at receipt.txt in c:\gmc; this code does not write that file, so the
        // caller gets the path without any check that it exists.
        this._auo_param.PrintFile = PrintFile;

        this._auo_param.msg = "撤销交易完成!";
        return 1;
      }
      catch (Exception se)
      {
        string mstr = "UnionPay_Recall 返回数据：异常:" + se.Message.ToString();
        Km_Log.WriteLog("UnionPay", mstr);
        _auo_param.msg = "提示:" + mstr;
        return -1;
      }

    }

    /// <summary>
    /// Reprints a receipt through the native library: type 004 with a zero amount and the original
    /// voucher number the operator enters.
    /// </summary>
    public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
    {
      int iret;
      string writelog;
      //银联商务文件路径
      string UnionPath = @"c:\gmc";
      this._auo_param = auo_param;

      if (!System.IO.Directory.Exists(UnionPath))
      {
        this._auo_param.msg = "请先在" + UnionPath + "目录下安装银联商务系统!";
        return -1;
      }
      if (!System.IO.File.Exists(UnionPath + "\\posinf.dll"))
      {
        this._auo_param.msg = UnionPath + "目录下未找到动态库文件posinf.dll!";
        return -1;
      }

      #region 取交易凭证号
      _auo_param.RetType = "重打印";
      Km_UnionRetMemoBankForm_new ert = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_6/");
      ert.ShowDialog();
      _auo_param.RetType = "";
      writelog = ert.OrgSerialNo;

      if (ert.Returns == "")
      {
        this._auo_param.msg = "提示:取消银联重打印交易操作";
        return -1;
      }
      #endregion

      // 004 followed by twelve zeros is the type and a zero amount written as one literal; the
      // voucher number fills the 6-character slot and must not exceed 6 characters.
      string tempStr = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "004000000000000" + new string(' ', 8) + new string(' ', 15) + writelog + new string(' ', 6 - writelog.Length) + "000" + new string(' ', 125);
      StringBuilder parmstring = new StringBuilder(tempStr);
      StringBuilder retstring = new StringBuilder(500);

      try
      {
        Km_Log.WriteLog("UnionPay", "ys1.UnionPay_Reprint 传入参数:" + parmstring.ToString());
        iret = bankall(parmstring, retstring);
        System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);

        Km_Log.WriteLog("UnionPay", "ys1.UnionPay_Reprint 传出参数:" + retstring.ToString());

        if (retstring.ToString().Substring(0, 2) != "00")
        {
          Km_Log.WriteLog("UnionPay", "重打印失败!" + retstring.ToString().Substring(44, 40));
          this._auo_param.msg = "重打印失败!" + retstring.ToString().Substring(44, 40);
          return -1;
        }

        this._auo_param.msg = "重打结算单成功!";
        this._auo_param.CardNo = retstring.ToString().Substring(6, 20);

        Km_Log.WriteLog("UnionPay", "重打结算单成功!---[" + iret.ToString() + "]");

        string PrintFile = UnionPath + "\\receipt.txt";
        this._auo_param.PrintFile = PrintFile;
        return 1;
      }
      catch (Exception se)
      {
        string mstr = "UnionPay_Reprint 返回数据：异常:" + se.Message.ToString();
        Km_Log.WriteLog("UnionPay", mstr);
        _auo_param.msg = "提示:" + mstr;
        return -1;
      }
    }

    /// <summary>
    /// Handles a return: the operator first chooses between a bank return and a void. A void is
    /// handed to UnionPay_Recall. A return goes either to ReturnPay for the WeChat/Alipay channel
    /// or to the native library with the original reference number and the 8-character value from
    /// the voucher dialog.
    /// </summary>
    public override int UnionPay_Return(Km_UnionPayParm auo_param)
    {
      int iret;
      string auoid;
      string Paymoney = "";
      string tempStr;
      string paynamestr = "";
      string trantype;
      string Paychannel="";
      string retno;
      //银联商务文件路径
      string UnionPath = @"c:\gmc";
      this._auo_param = auo_param;

      #region 交易类型选择 银行退货 or 退货撤销
      // This choice comes before the folder and DLL checks; the void path gets them from
      // UnionPay_Recall, which runs its own checks and dialogs and whose result is returned
      // unchanged.
      Km_UnionRetTypeSelect RetTypeFrm = new Km_UnionRetTypeSelect();
      RetTypeFrm.ShowDialog();
      if (RetTypeFrm.Returns == "")
      {
        _auo_param.msg = "取消交易选择";
        return -1;
      }

      if (RetTypeFrm.Returns == "撤消交易")
      {
        return this.UnionPay_Recall(_auo_param);
      }
      #endregion

      if (!System.IO.Directory.Exists(UnionPath))
      {
        this._auo_param.msg = "请先在" + UnionPath + "目录下安装银联商务系统!";
        return -1;
      }
      if (!System.IO.File.Exists(UnionPath + "\\posinf.dll"))
      {
        this._auo_param.msg = UnionPath + "目录下未找到动态库文件posinf.dll!";
        return -1;
      }

      #region 取退货金额
      // Amount in fen, rounded by Convert.ToInt32 and formatted to 12 digits for the native
      // request.
      int iRetMoney = Convert.ToInt32(_auo_param.SaleMoney * 100); //退货金额
      Paymoney = iRetMoney.ToString("000000000000");
      #endregion
      #region 取交易渠道
      if (int.Parse(_auo_param.MobilePay) >= 2)
      {
        _auo_param.RetType = this.is_dingzhi;
        Km_UnionPayway unionpaystr = new Km_UnionPayway(_auo_param);
        unionpaystr.ShowDialog();
        paynamestr = unionpaystr.Returns;
        _auo_param.RetType = "";
      }
      #endregion

      // For WeChat/Alipay the "S" dialog returns the original order id, which ReturnPay refunds
      // through the web refund endpoint.
      if (paynamestr == "微信支付宝(F2)")
      {
        Km_UnionPaywayInfo unionpaychannelstr = new Km_UnionPaywayInfo("S");
        unionpaychannelstr.ShowDialog();
        Paychannel = unionpaychannelstr.Returns;
        if (Paychannel == "")
        {
          this._auo_param.msg = "取消微信支付宝退货操作!";
         return -1;
        }

        try
        {
          iret = ReturnPay(_auo_param, Paychannel);
          if (iret == 1)
          {
            return 1;
          }
          else
          {
            return -1;
          }
        }
        catch (Exception se)
        {
          string mstr = "UnionPay_sale 返回数据：异常:" + se.Message.ToString();
          Km_Log.WriteLog(mstr, "");
          _auo_param.msg = "提示:" + mstr;
          return -1;
        }

      }
      else
      {
        // Native return types per channel; any other text, including empty when MobilePay is below
        // 2, falls back to 002.
        if (paynamestr == "翼支付(F3)")
        {
          trantype = "033";
        }
        else if (paynamestr == "营销联盟(F4)")
        {
          trantype = "011";
        }
        else if (paynamestr == "银联钱包优惠券交易(F5)")
        {
          trantype = "017";
        }
        else
        {
          trantype = "002";
        }

        #region 取交易凭证号
        _auo_param.RetType = "退货";
        // The descriptor asks for a 15-character reference number and an 8-character date;
        // OrgSerialNo fills the 15-character slot and OrgAuthId the 8-character slot.
        Km_UnionRetMemoBankForm_new ert = new Km_UnionRetMemoBankForm_new(_auo_param, "原系统参考号_15/原交易日期_8/");
        ert.ShowDialog();
        _auo_param.RetType = "";
        retno = ert.OrgSerialNo;
        auoid = ert.OrgAuthId;

        if (ert.Returns == "")
        {
          this._auo_param.msg = "提示:取消银联退货交易操作";
          return -1;
        }
        #endregion

        if (Paychannel != "")
        {
          tempStr = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + trantype + Paymoney + auoid + new string(' ', 8 - auoid.Length) + retno + new string(' ', 15 - retno.Length) + new string(' ', 6) + "000" + new string(' ', 15) + Paychannel + new string(' ', 50 - Paychannel.Length) + new string(' ', 60);
        }
        else
        {
          // Return layout: the 8-character value and the 15-character reference take the slots a
          // sale leaves blank, and the 6-character slot stays blank.
          tempStr = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + trantype + Paymoney + auoid + new string(' ', 8 - auoid.Length) + retno + new string(' ', 15 - retno.Length) + new string(' ', 6) + "000" + new string(' ', 125);
        }

        StringBuilder parmstring = new StringBuilder(tempStr);
        StringBuilder retstring = new StringBuilder(500);

        try
        {
          Km_Log.WriteLog("UnionPay", "ys1.UnionPay_Return 传入参数:" + parmstring.ToString());
          iret = bankall(parmstring, retstring);
          System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);

          Km_Log.WriteLog("UnionPay", "ys1.UnionPay_Return 传出参数:" + retstring.ToString());

          if (retstring.ToString().Substring(0, 2) != "00")
          {
            Km_Log.WriteLog("UnionPay", "退货失败!" + retstring.ToString().Substring(44, 40));
            this._auo_param.msg = "退货失败!" + retstring.ToString().Substring(44, 40);
            return -1;
          }

          Km_Log.WriteLog("UnionPay", "退货成功!---[" + iret.ToString() + "]");
          this._auo_param.CardNo = retstring.ToString().Substring(6, 20);

          string PrintFile = UnionPath + "\\receipt.txt";
          this._auo_param.PrintFile = PrintFile;
          Km_Log.WriteLog("UnionPay", "打印文件" + _auo_param.PrintFile);

          this._auo_param.msg = "退货交易完成!";
          return 1;
        }
        catch (Exception se)
        {
          string mstr = "UnionPay_Return 返回数据：异常:" + se.Message.ToString();
          Km_Log.WriteLog("UnionPay", mstr);
          // .NET exception text follows the OS language, so both the Chinese and the English
          // wording are matched; on a match the message names the Url configured in the ini file
          // instead of showing the raw text. Other messages are passed on without the 提示: prefix
          // used elsewhere.
          if (mstr.Contains("基础连接已经关闭: 发送时发生错误") || mstr.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
          {
            Url = Ini.ReadString("UNIONPAY", "Url", "");
            _auo_param.msg = "【" + talmenex.Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + Url + "]连接异常!";
          }
          else
          {
            _auo_param.msg = mstr;
          }
          return -1;
        }

      }
    }

    /// <summary>
    /// Sale entry point: the WeChat/Alipay channel goes to SalePay with a scanned code; bank card
    /// and the other channels send a native request whose type depends on the channel.
    /// </summary>
    public override int UnionPay_Sale(Km_UnionPayParm auo_param)
    {
      int iret;
      //银联商务文件路径
      string UnionPath = @"c:\gmc";

      this._auo_param = auo_param;

      if (!System.IO.Directory.Exists(UnionPath))
      {
        this._auo_param.msg = "请先在" + UnionPath + "目录下安装银联商务系统!";
        return -1;
      }
      if (!System.IO.File.Exists(UnionPath + "\\posinf.dll"))
      {
        this._auo_param.msg = UnionPath + "目录下未找到动态库文件posinf.dll!";
        return -1;
      }
      string paynamestr = "";
      string Paychannel = "";
      #region 取交易渠道
      // MobilePay below 2 selects the bank-card channel without a dialog; with 2 or more, an empty
      // or unknown choice from the dialog reaches the final else and is reported as a cancelled
      // sale.
      if (int.Parse(_auo_param.MobilePay) >= 2)
      { 
        _auo_param.RetType = this.is_dingzhi;
        Km_UnionPayway unionpaystr = new Km_UnionPayway(_auo_param);
        unionpaystr.ShowDialog();
        paynamestr = unionpaystr.Returns;
        _auo_param.RetType = "";
      }
      else
      {
        paynamestr = "银行卡(F1)";
      }
      #endregion

      if (paynamestr == "微信支付宝(F2)")
      {
        // The "W" dialog returns the code that SalePay sends as payCode; an empty result is
        // treated as cancelling.
        Km_UnionPaywayInfo unionpaychannelstr = new Km_UnionPaywayInfo("W");
        unionpaychannelstr.ShowDialog();
        Paychannel = unionpaychannelstr.Returns;

        if (Paychannel == "")
        {
          this._auo_param.msg = "取消微信支付宝消费操作!";
          return -1;
        }

        try
        {
          repay = false;
          iret = SalePay(_auo_param, Paychannel);
          if (iret == 1)
          {
            return 1;
          }
          else
          {
            return -1;
          }
        }
        catch (Exception se)
        {
          // Only exceptions that escape SalePay land here, such as those from goods splitting,
          // serialization or signing before its own try. The first one leads to a second SalePay
          // call with a new order id; repay is set after that call returns, and an exception from
          // the second call is not caught here.
          string mstr = "UnionPay_sale 返回数据：异常:" + se.Message.ToString();
          Km_Log.WriteLog(mstr, "");
          
          if (!repay)
          {
            Km_Log.WriteLog("消费 即将重新发起交易", "");
            iret = SalePay(_auo_param, Paychannel);
            repay = true;
            if (iret == 1)
            {
              return 1;
            }
            else
            {
              return -1;
            }
          }
          else
          {
            _auo_param.msg = "提示:网络超时，请重新支付!";
            return -1;
          }          

        }

      }
      else
      {
        string tempStr;

        // F3, F4 and F5 use types 031, 009 and 015 with a tail of 15 blanks, a 50-character
        // channel slot and 60 blanks, while bank card uses 000 with 125 blanks. Both tails are 125
        // characters, so every sale request has the same length.
        if (paynamestr == "翼支付(F3)")
        {
          tempStr = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "031" + Convert.ToInt32(auo_param.SaleMoney * 100).ToString("000000000000") + new string(' ', 8) + new string(' ', 15) + new string(' ', 6) + "000" + new string(' ', 15) + Paychannel + new string(' ', 50 - Paychannel.Length) + new string(' ', 60);
        }
        else if (paynamestr == "营销联盟(F4)")
        {
          tempStr = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "009" + Convert.ToInt32(auo_param.SaleMoney * 100).ToString("000000000000") + new string(' ', 8) + new string(' ', 15) + new string(' ', 6) + "000" + new string(' ', 15) + Paychannel + new string(' ', 50 - Paychannel.Length) + new string(' ', 60);
        }
        else if (paynamestr == "银联钱包优惠券交易(F5)")
        {
          tempStr = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "015" + Convert.ToInt32(auo_param.SaleMoney * 100).ToString("000000000000") + new string(' ', 8) + new string(' ', 15) + new string(' ', 6) + "000" + new string(' ', 15) + Paychannel + new string(' ', 50 - Paychannel.Length) + new string(' ', 60);
        }
        else if (paynamestr == "银行卡(F1)")
        {
          tempStr = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "000" + Convert.ToInt32(auo_param.SaleMoney * 100).ToString("000000000000") + new string(' ', 8) + new string(' ', 15) + new string(' ', 6) + "000" + new string(' ', 125);
        }
        else
        {
          this._auo_param.msg = "消费交易取消!";
          return -1;
        }

        StringBuilder parmstring = new StringBuilder(tempStr);
        StringBuilder retstring = new StringBuilder(500);

        try
        {
          Km_Log.WriteLog("UnionPay", "ys1.UnionPay_Sale 传入参数:" + parmstring.ToString());
          iret = bankall(parmstring, retstring);
          System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);
          Km_Log.WriteLog("UnionPay", "ys1.UnionPay_Sale 传出参数:" + retstring.ToString());

          // Same reply positions as the other native calls: response code at 0, card number at 6,
          // error text at 44.
          if (retstring.ToString().Substring(0, 2) != "00")
          {
            Km_Log.WriteLog("UnionPay", "消费失败!" + retstring.ToString().Substring(44, 40));
            this._auo_param.msg = "消费失败!" + retstring.ToString().Substring(44, 40);
            return -1;
          }

          Km_Log.WriteLog("UnionPay", "消费成功!---[" + iret.ToString() + "]");
          this._auo_param.CardNo = retstring.ToString().Substring(6, 20);

          string PrintFile = UnionPath + "\\receipt.txt";
          this._auo_param.PrintFile = PrintFile;

          _auo_param.msg = "消费交易完成!";
          return 1;
        }
        catch (Exception se)
        {
          string mstr = "UnionPay_Sale 返回数据：异常:" + se.Message.ToString();
          Km_Log.WriteLog("UnionPay", mstr);
          // Same localized connection-closed check as in UnionPay_Return, naming the configured
          // Url in the message.
          if (mstr.Contains("基础连接已经关闭: 发送时发生错误") || mstr.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
          {
            Url = Ini.ReadString("UNIONPAY", "Url", "");
            _auo_param.msg = "【" + talmenex.Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + Url + "]连接异常!";
          }
          else
          {
            _auo_param.msg = mstr;
          }
          return -1;
        }

      }
    }

    /// <summary>
    /// Day-end settlement through the native library: 006 with a zero amount; on success it fills
    /// CardNo and points PrintFile at receipt.txt.
    /// </summary>
    public override int UnionPay_Settle(Km_UnionPayParm auo_param)
    {
      int iret;
      //银联商务文件路径
      string UnionPath = @"c:\gmc";
      this._auo_param = auo_param;

      if (!System.IO.Directory.Exists(UnionPath))
      {
        this._auo_param.msg = "请先在" + UnionPath + "目录下安装银联商务系统!";
        return -1;
      }
      if (!System.IO.File.Exists(UnionPath + "\\posinf.dll"))
      {
        this._auo_param.msg = UnionPath + "目录下未找到动态库文件posinf.dll!";
        return -1;
      }

      // 006 followed by twelve zeros is the type plus a zero amount; the voucher slots stay blank.
      string tempStr = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "006000000000000" + new string(' ', 8) + new string(' ', 15) + new string(' ', 6) + "000" + new string(' ', 125);
      StringBuilder parmstring = new StringBuilder(tempStr);
      StringBuilder retstring = new StringBuilder(500);

      try
      {
        Km_Log.WriteLog("UnionPay", "ys1.UnionPay_Settle 传入参数:" + parmstring.ToString());
        iret = bankall(parmstring, retstring);
        System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);

        Km_Log.WriteLog("UnionPay", "ys1.UnionPay_Settle 传出参数:" + retstring.ToString());

        if (retstring.ToString().Substring(0, 2) != "00")
        {
          Km_Log.WriteLog("UnionPay", "结算失败!" + retstring.ToString().Substring(44, 40));
          this._auo_param.msg = "结算失败!" + retstring.ToString().Substring(44, 40);
          return -1;
        }

        Km_Log.WriteLog("UnionPay", "结算成功!---[" + iret.ToString() + "]");
        this._auo_param.CardNo = retstring.ToString().Substring(6, 20);

        this._auo_param.msg = "结算交易完成!";
        string PrintFile = UnionPath + "\\receipt.txt";
        this._auo_param.PrintFile = PrintFile;
        return 1;
      }
      catch (Exception se)
      {
        string mstr = "UnionPay_Settle 返回数据：异常:" + se.Message.ToString();
        Km_Log.WriteLog("UnionPay", mstr);
        _auo_param.msg = "提示:" + mstr;
        return -1;
      }
    }

    /// <summary>
    /// Sign-in through the native library with type 005 and the current SaleMoney; a 00 reply only
    /// sets the message, and neither CardNo nor PrintFile is touched.
    /// </summary>
    public override int UnionPay_Signin(Km_UnionPayParm auo_param)
    {
      int iret;
      //银联商务文件路径
      string UnionPath = @"c:\gmc";
      this._auo_param = auo_param;

      if (!System.IO.Directory.Exists(UnionPath))
      {
        this._auo_param.msg = "请先在" + UnionPath + "目录下安装银联商务系统!";
        return -1;
      }
      if (!System.IO.File.Exists(UnionPath + "\\posinf.dll"))
      {
        this._auo_param.msg = UnionPath + "目录下未找到动态库文件posinf.dll!";
        return -1;
      }

      string tempStr = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "005" + Convert.ToInt32(auo_param.SaleMoney * 100).ToString("000000000000") + new string(' ', 8) + new string(' ', 15) + new string(' ', 6) + "000" + new string(' ', 125);
      StringBuilder parmstring = new StringBuilder(tempStr);
      StringBuilder retstring = new StringBuilder(500);

      try
      {
        Km_Log.WriteLog("UnionPay", "ys1.UnionPay_Signin 传入参数:" + parmstring.ToString());
        iret = bankall(parmstring, retstring);
        System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);

        Km_Log.WriteLog("UnionPay", "ys1.UnionPay_Signin 传出参数:" + retstring.ToString());

        if (retstring.ToString().Substring(0, 2) != "00")
        {
          Km_Log.WriteLog("UnionPay", "签到失败!" + retstring.ToString().Substring(44, 40));
          this._auo_param.msg = "签到失败!" + retstring.ToString().Substring(44, 40);
          return -1;
        }

        Km_Log.WriteLog("UnionPay", "签到成功!---[" + iret.ToString() + "]");
        this._auo_param.msg = "签到成功!";
        return 1;
      }
      catch (Exception se)
      {
        string mstr = "UnionPay_Signin 返回数据：异常:" + se.Message.ToString();
        Km_Log.WriteLog("UnionPay", mstr);
        _auo_param.msg = "提示:" + mstr;
        return -1;
      }

    }

    /// <summary>
    /// Order query, available only when MobilePay is 2 or more: the "S" dialog supplies the
    /// original order id and QureyPay asks the web service for its state; with a lower MobilePay it
    /// only returns -1 with a prompt to enable the channel.
    /// </summary>
    public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
    {
      string Payinfo = "";
      //银联商务文件路径
      string UnionPath = @"c:\gmc";
      this._auo_param = auo_param;

      if (!System.IO.Directory.Exists(UnionPath))
      {
        this._auo_param.msg = "请先在" + UnionPath + "目录下安装银联商务系统!";
        return -1;
      }
      if (!System.IO.File.Exists(UnionPath + "\\posinf.dll"))
      {
        this._auo_param.msg = UnionPath + "目录下未找到动态库文件posinf.dll!";
        return -1;
      }

      if (int.Parse(_auo_param.MobilePay) >= 2)
      {
        Km_UnionPaywayInfo unionpaychannelstr = new Km_UnionPaywayInfo("S");
        unionpaychannelstr.ShowDialog();
        Payinfo = unionpaychannelstr.Returns;

        if (Payinfo == "")
        {
          this._auo_param.msg = "取消微信支付宝查询流水操作!";
          return -1;
        }

        int iret = QureyPay(_auo_param, Payinfo);
        if (iret == 1)
        {
          return 1;
        }
        else
        {
          return -1;
        }
      }
      this._auo_param.msg = "请开通微信支付宝权限！";
      return -1;
    }


    /// <summary>
    /// Pays by scanned code: builds and signs a JSON body, posts it to Url plus
    /// /v2/poslink/transaction/pay and, when errCode is 00, writes a receipt file. The loop repeats
    /// only when the reply is a 502 gateway HTML page and the operator chooses to retry; every
    /// other path returns.
    /// </summary>
    public int SalePay(Km_UnionPayParm _auo_param, string Payinfo)
    {
      string merchantCode;
      string terminalCode;
      string orderid;
      string storeId;
      string operatorId;
      string AppId;   //终端号授权码
      string Appkey; //终端号授权码密钥
      string Timestamp;   //交易时间戳
      string Nonce;       //交易随机数
      string bodys;       //交易接口字符串标记
      string Authorization; //生成的认证信息
      Dictionary<string, object> dic;

      //交易系统参数
      while (true)
      {
        // Configuration is re-read on each pass, so a retry picks up any change to the ini file.
        Url = Ini.ReadString("UNIONPAY", "Url", "");
        postUrl = Url + "/v2/poslink/transaction/pay";
        Km_Log.WriteLog("地址 ==> " + postUrl, "");
        merchantCode = Ini.ReadString("UNIONPAY", "merchantCode", "");
        terminalCode = Ini.ReadString("UNIONPAY", "terminalCode", "");
        //获取商户订单号
        DateTime st = DateTime.Now;
        // Order id is the current time as yyyyMMddHHmmss followed by the last 6 characters of six
        // zeros plus FlowNo: FlowNo 123 gives 000123 and FlowNo 12345678 gives 345678, so a retry
        // in a later second gets a different id.
        orderid = st.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
        storeId = Ini.ReadString("UNIONPAY", "storeId", "");
        operatorId = Ini.ReadString("UNIONPAY", "operatorId", "");
        AppId = Ini.ReadString("UNIONPAY", "AppId", "");
        Appkey = Ini.ReadString("UNIONPAY", "Appkey", "");

        // If any of the five required values is empty, the configuration dialog opens on the ini
        // file with the label and key arrays. A non-empty ReTurn aborts with that text; otherwise
        // execution continues with the values already read above.
        if (Url == "" || merchantCode == "" || terminalCode == "" || AppId == "" || Appkey == "")
        {
          Km_UnionPayMsgInfo unionmsgNostrr = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, iniLabels, iniKeys, "");
          unionmsgNostrr.ShowDialog();
          if (unionmsgNostrr.ReTurn != "")
          {
            _auo_param.msg = unionmsgNostrr.ReTurn;
            return -1;
          }
        }

        //构造需要加签的消息体
        dic = new Dictionary<string, object>();
        dic.Add("merchantCode", merchantCode);
        dic.Add("terminalCode", terminalCode);
        // Sent as SaleMoney times 100 in its default ToString form, without the rounding and
        // zero-padding used for the native 12-digit amount.
        dic.Add("transactionAmount", (_auo_param.SaleMoney * 100).ToString()); //消费金额
        dic.Add("transactionCurrencyCode", "156");
        dic.Add("merchantOrderId", orderid);
        dic.Add("merchantRemark", "扫码支付");
        dic.Add("payMode", "CODE_SCAN");
        dic.Add("payCode", Payinfo.Trim());
        dic.Add("deviceType", "11");
        dic.Add("storeId", "000");
        dic.Add("operatorId", "1001");
        //如果有商品信息上传
        if (_auo_param.ItemNo != "")
        {
          // ItemNo, ItemName, SaleQty and SalePrice are parallel comma-separated lists indexed by
          // ItemNo's count, so ItemNo "A,B" with ItemName "x,y" gives two entries. A shorter
          // companion list throws IndexOutOfRangeException outside the try, which reaches
          // UnionPay_Sale's catch and its single retry.
          string[] ItemNoArr = _auo_param.ItemNo.Split(',');
          string[] ItemNameArr = _auo_param.ItemName.Split(',');
          string[] SaleQtyArr = _auo_param.SaleQty.Split(',');
          string[] SalePriceArr = _auo_param.SalePrice.Split(',');
          YSSGoodsList[] goodsStr = new YSSGoodsList[ItemNoArr.Length];
          for (int i = 0; i < ItemNoArr.Length; i++)
          {
            goodsStr[i] = new YSSGoodsList();
            goodsStr[i].goodsId = ItemNoArr[i];
            goodsStr[i].goodsName = ItemNameArr[i];
            goodsStr[i].quantity = SaleQtyArr[i];  //数量
            goodsStr[i].price = SalePriceArr[i];         //单价
            goodsStr[i].goodsCategory = "01";
            goodsStr[i].discount = "0";
            goodsStr[i].body = "商品扫码支付";
          }
          dic.Add("goods", goodsStr);
        }
        JavaScriptSerializer js = new JavaScriptSerializer();
        // This exact string is both hashed for the signature and posted as the body, so it must
        // not change between the two steps.
        string json = js.Serialize(dic).ToString();
        Km_Log.WriteLog("消费 传入json：" + json, "");

        //生成认证信息
        DateTime st1 = DateTime.Now;
        // Timestamp and Nonce are both the current time to the second and are normally the same
        // 14-digit string; both go into the signed message and the header.
        Timestamp = st1.ToString("yyyyMMddHHmmss");
        DateTime st2 = DateTime.Now;
        Nonce = st2.ToString("yyyyMMddHHmmss");
        Authorization = GetAuthorization(AppId, Appkey, Timestamp, Nonce, json);
        Km_Log.WriteLog("消费 认证返回：" + Authorization, "");

        try
        {
          // The body is sent as UTF-8, the same encoding GetAuthorization uses for the hash, so
          // the signature covers the exact bytes posted.
          bodys = Post(postUrl, json, Authorization, System.Text.Encoding.UTF8);

          Km_Log.WriteLog("UnionPay_sale银行返回=====>：" + bodys, "");

          // Matches a 502 gateway HTML page, which would fail JSON deserialization; the operator
          // can cancel or let the loop build a new order id and signature and post again.
          if (bodys.Contains("502") && bodys.Contains("网关错误") && bodys.Contains("div"))
          {
            Km_UnionPayInfo alertform = new Km_UnionPayInfo("消费异常：响应信息（502)网关错误,是否重新发起交易？");
            alertform.ShowDialog();
            if (alertform.Returns == "取消")
            {
              this._auo_param.msg = "取消消费交易操作!";
              Km_Log.WriteLog("响应信息（502)网关错误，取消了取消消费交易操作", "");
              return -1;
            }
            else
            {
              Km_Log.WriteLog("消费异常：响应信息（502)网关错误,即将执行重新发起交易操作！", "");
              continue;
            }
          }
          JavaScriptSerializer js1 = new JavaScriptSerializer();
          // A non-JSON body, or a reply without errCode, fails here or at Trim and is handled by
          // the catch below.
          YSSPayReslutInfo infos = js1.Deserialize<YSSPayReslutInfo>(bodys);
          if (infos.errCode.Trim() == "00")
          {
            _auo_param.msg = " 消费成功！";
            // The receipt file name starts with a space and lives in the current working
            // directory, which the native calls reset to Km_Log.AppDir.
            string path = System.Environment.CurrentDirectory + "\\ kmprintfile.txt";
            string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            Km_Log.WriteLog("订单号:" + infos.orderId, "");

            // Arguments land by position: the empty string fills the status slot, infos.orderId
            // the order-number slot, thirdPartyName the payment-details slot and infos.amount, in
            // fen, the actual-amount slot.
            WritePrintFile(path, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", "", infos.orderId, infos.thirdPartyName, infos.amount);
            // PrintFile is set only when the write left a file behind.
            if (System.IO.File.Exists(path))
            {
              _auo_param.PrintFile = path;
            }
            Km_Log.WriteLog("POS通消费成功!", "");
            return 1;
          }
          else
          {
            _auo_param.msg = "POS通消费失败！" + infos.errInfo.Trim();
            Km_Log.WriteLog("POS通消费失败！" + infos.errInfo.Trim(), "");
            return -1;
          }
        }
        catch (Exception se)
        {
          string mstr = "SalePay 返回数据：异常:" + se.Message.ToString();
          Km_Log.WriteLog(mstr, "");
          // Localized connection-closed text in either language returns at once with a message
          // naming the configured Url.
          if (mstr.Contains("基础连接已经关闭: 发送时发生错误") || mstr.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
          {
            Url = Ini.ReadString("UNIONPAY", "Url", "");
            _auo_param.msg = "【" + talmenex.Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + Url + "]连接异常!";
            return -1;
          }
          // A protocol-not-supported error writes security=1, so the next Post limits
          // ServicePointManager to TLS 1.0; no request is repeated here, and the operator is told
          // to start the transaction again.
          if (se.Message.Contains("The requested security protocol is not supported") || se.Message.Contains("不支持请求的安全协议"))
          {
            Ini.IniWriteValue("UNIONPAY", "security", "1");
            mstr = mstr + " 请重新发起交易！";
          }

          _auo_param.msg = "提示:" + mstr;
          return -1;
        }

      }

    }


    /// <summary>
    /// Voids a web payment: posts the original order id, given as Payinfo, with a fresh merchant
    /// order id and no amount or goods to Url plus /v2/poslink/transaction/voidpayment, and on
    /// errCode 00 writes a receipt.
    /// </summary>
    public int RecallPay(Km_UnionPayParm _auo_param, string Payinfo)
    {
      string merchantCode;
      string terminalCode;
      string orderid;
      string AppId;   //终端号授权码
      string Appkey; //终端号授权码密钥
      string Timestamp;   //交易时间戳
      string Nonce;       //交易随机数
      string bodys;       //交易接口字符串标记
      string Authorization; //生成的认证信息
      string originalOrderId; //原商户订单号
      Dictionary<string, object> dic;
      YSSRecallReslutInfo infos; //返回的结果字符存储

      //交易系统参数
      Url = Ini.ReadString("UNIONPAY", "Url", "");
      postUrl = Url + "/v2/poslink/transaction/voidpayment";
      Km_Log.WriteLog("地址 ==> " + postUrl, "");
      merchantCode = Ini.ReadString("UNIONPAY", "merchantCode", "");
      terminalCode = Ini.ReadString("UNIONPAY", "terminalCode", "");
      //获取商户订单号

      DateTime st = DateTime.Now;
      // The void request gets its own order id, built the same way as in SalePay; the original one
      // travels as originalOrderId.
      orderid = st.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
      originalOrderId = Payinfo;
      AppId = Ini.ReadString("UNIONPAY", "AppId", "");
      Appkey = Ini.ReadString("UNIONPAY", "Appkey", "");
      // Same five-value configuration check and dialog as in SalePay.
      if (Url == "" || merchantCode == "" || terminalCode == "" || AppId == "" || Appkey == "")
      {
        Km_UnionPayMsgInfo unionmsgNostrr = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, iniLabels, iniKeys, "");
        unionmsgNostrr.ShowDialog();
        if (unionmsgNostrr.ReTurn != "")
        {
          _auo_param.msg = unionmsgNostrr.ReTurn;
          return -1;
        }
      }
      //构造需要加签的消息体
      dic = new Dictionary<string, object>();
      dic.Add("merchantCode", merchantCode);
      dic.Add("terminalCode", terminalCode);
      dic.Add("merchantOrderId", orderid);
      dic.Add("originalOrderId", originalOrderId);
      JavaScriptSerializer js = new JavaScriptSerializer();
      string json = js.Serialize(dic).ToString();
      Km_Log.WriteLog("撤销 传入json：" + json, "");

      //生成认证信息
      Timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
      // Both values use the current time to the second and go into the signature and the
      // Authorization header.
      Nonce = DateTime.Now.ToString("yyyyMMddHHmmss");
      Authorization = GetAuthorization(AppId, Appkey, Timestamp, Nonce, json);
      Km_Log.WriteLog("撤销 认证返回：" + Authorization, "");

      try
      {
        bodys = Post(postUrl, json, Authorization, System.Text.Encoding.UTF8);
        Km_Log.WriteLog("UnionPay_recall银行返回=====>：" + bodys, "");
        JavaScriptSerializer js1 = new JavaScriptSerializer();
        // Void and refund replies share the YSSRecallReslutInfo shape; errCode decides success and
        // errInfo is shown on failure.
        infos = js1.Deserialize<YSSRecallReslutInfo>(bodys);
        if (infos.errCode.Trim() == "00")
        {
          _auo_param.msg = " 撤销成功！";
          string path = System.Environment.CurrentDirectory + "\\ kmprintfile.txt";
          string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

          // The order-number slot is left empty here, so the receipt shows no order number;
          // actualTransactionAmount, in fen, fills the actual-amount slot.
          WritePrintFile(path, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "撤销 / RECALL", "", "", infos.thirdPartyName, infos.actualTransactionAmount);
          if (System.IO.File.Exists(path))
          {
            _auo_param.PrintFile = path;
          }
          Km_Log.WriteLog("POS通撤销成功!", "");
          return 1;
        }
        else
        {
          _auo_param.msg = "POS通撤销失败！" + infos.errInfo.Trim();
          Km_Log.WriteLog("POS通撤销失败！" + infos.errInfo.Trim(), "");
          return -1;
        }
      }
      catch (Exception se)
      {
        string mstr = "RecallPay 返回数据：异常:" + se.Message.ToString();
        Km_Log.WriteLog(mstr, "");
        _auo_param.msg = "提示:" + mstr;
        return -1;
      }
    }

    /// <summary>
    /// Refunds a web payment: posts the original order id, a new merchant order id, a
    /// refundRequestId and the amount, plus any goods, to Url plus /v2/poslink/transaction/refund,
    /// and on errCode 00 writes a receipt.
    /// </summary>
    public int ReturnPay(Km_UnionPayParm _auo_param, string Payinfo)
    {
      string merchantCode;
      string terminalCode;
      string orderid;
      string AppId;   //终端号授权码
      string Appkey; //终端号授权码密钥
      string Timestamp;   //交易时间戳
      string Nonce;       //交易随机数
      string bodys;       //交易接口字符串标记
      string Authorization; //生成的认证信息
      string originalOrderId; //原商户订单号
      Dictionary<string, object> dic;
      YSSRecallReslutInfo infos; //返回的结果字符存储

      //交易系统参数
      Url = Ini.ReadString("UNIONPAY", "Url", "");
      postUrl = Url + "/v2/poslink/transaction/refund";
      Km_Log.WriteLog("地址 ==> " + postUrl, "");
      merchantCode = Ini.ReadString("UNIONPAY", "merchantCode", "");
      terminalCode = Ini.ReadString("UNIONPAY", "terminalCode", "");
      //获取商户订单号
      DateTime st = DateTime.Now;
      orderid = st.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
      originalOrderId = Payinfo;

      DateTime st2 = DateTime.Now;
      // refundRequestId is the current time to the second, so two refunds started within the same
      // second get the same value.
      string refundRequestId = st2.ToString("yyyyMMddHHmmss");
      AppId = Ini.ReadString("UNIONPAY", "AppId", "");
      Appkey = Ini.ReadString("UNIONPAY", "Appkey", "");
      if (Url == "" || merchantCode == "" || terminalCode == "" || AppId == "" || Appkey == "")
      {
        Km_UnionPayMsgInfo unionmsgNostrr = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, iniLabels, iniKeys, "");
        unionmsgNostrr.ShowDialog();
        if (unionmsgNostrr.ReTurn != "")
        {
          _auo_param.msg = unionmsgNostrr.ReTurn;
          return -1;
        }
      }
      //构造需要加签的消息体
      dic = new Dictionary<string, object>();
      dic.Add("merchantCode", merchantCode);
      dic.Add("terminalCode", terminalCode);
      dic.Add("merchantOrderId", orderid);
      dic.Add("originalOrderId", originalOrderId);
      dic.Add("refundRequestId", refundRequestId);
      // Same unformatted SaleMoney times 100 as the sale amount.
      dic.Add("transactionAmount", (_auo_param.SaleMoney * 100).ToString()); //退货金额

      #region 如果有商品信息上传
      // Same parallel-list rule as in SalePay, but each entry sets only id, name, quantity and
      // price.
      if (_auo_param.ItemNo != "")
      {
        string[] ItemNoArr = _auo_param.ItemNo.Split(',');
        string[] ItemNameArr = _auo_param.ItemName.Split(',');
        string[] SaleQtyArr = _auo_param.SaleQty.Split(',');
        string[] SalePriceArr = _auo_param.SalePrice.Split(',');
        YSSGoodsList[] goodsStr = new YSSGoodsList[ItemNoArr.Length];
        for (int i = 0; i < ItemNoArr.Length; i++)
        {
          goodsStr[i] = new YSSGoodsList();
          goodsStr[i].goodsId = ItemNoArr[i];
          goodsStr[i].goodsName = ItemNameArr[i];
          goodsStr[i].quantity = SaleQtyArr[i];  //数量
          goodsStr[i].price = SalePriceArr[i];         //单价
        }
        dic.Add("goods", goodsStr);
      }
      #endregion

      JavaScriptSerializer js = new JavaScriptSerializer();
      string json = js.Serialize(dic).ToString();
      Km_Log.WriteLog("退货 传入json：" + json, "");

      //生成认证信息
      Timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
      Nonce = DateTime.Now.ToString("yyyyMMddHHmmss");
      Authorization = GetAuthorization(AppId, Appkey, Timestamp, Nonce, json);
      Km_Log.WriteLog("退货 认证返回：" + Authorization, "");

      try
      {
        bodys = Post(postUrl, json, Authorization, System.Text.Encoding.UTF8);
        Km_Log.WriteLog("UnionPay_return银行返回=====>：" + bodys, "");
        JavaScriptSerializer js1 = new JavaScriptSerializer();
        infos = js1.Deserialize<YSSRecallReslutInfo>(bodys);

        if (infos.errCode.Trim() == "00")
        {
          _auo_param.msg = " 退货成功！";
          string path = System.Environment.CurrentDirectory + "\\ kmprintfile.txt";
          string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
          // The receipt shows the refund type, no order number, and the actual amount taken from
          // actualTransactionAmount.
          WritePrintFile(path, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / RETURN", "", "", infos.thirdPartyName, infos.actualTransactionAmount);
          if (System.IO.File.Exists(path))
          {
            _auo_param.PrintFile = path;
          }
          Km_Log.WriteLog("POS通退货成功!", "");
          return 1;
        }
        else
        {
          _auo_param.msg = "POS通退货失败！" + infos.errInfo.Trim();
          Km_Log.WriteLog("POS通退货失败！" + infos.errInfo.Trim(), "");
          return -1;
        }
      }
      catch (Exception se)
      {
        string mstr = "ReturnPay 返回数据：异常:" + se.Message.ToString();
        Km_Log.WriteLog(mstr, "");
        // Connection-closed text in either language returns with a message naming the configured
        // Url.
        if (mstr.Contains("基础连接已经关闭: 发送时发生错误") || mstr.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
        {
          Url = Ini.ReadString("UNIONPAY", "Url", "");
          _auo_param.msg = "【" + talmenex.Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + Url + "]连接异常!";
          return -1;
        }
        // Writes security=1 for the next Post, as in SalePay, and asks the operator to start the
        // refund again.
        if (se.Message.Contains("The requested security protocol is not supported") || se.Message.Contains("不支持请求的安全协议"))
        {
          Ini.IniWriteValue("UNIONPAY", "security", "1");
          mstr = mstr + " 请重新发起交易！";
        }

        _auo_param.msg = "提示:" + mstr;

        return -1;
      }
    }

    /// <summary>
    /// Queries an order's state: posts the original order id and the amount to Url plus
    /// /v2/poslink/transaction/query. An errCode of 00 only means the query itself succeeded; the
    /// state of the order is in queryResCode and queryResDesc, which go into msg and the receipt.
    /// </summary>
    public int QureyPay(Km_UnionPayParm _auo_param, string Payinfo)
    {
      string merchantCode;
      string terminalCode;
      string originalOrderId;
      string AppId;   //终端号授权码
      string Appkey; //终端号授权码密钥
      string Timestamp;   //交易时间戳
      string Nonce;       //交易随机数
      string bodys;       //交易接口字符串标记
      string Authorization; //生成的认证信息

      Dictionary<string, object> dic;
      YSSQueryReslutInfo infos; //返回的结果字符存储

      //交易系统参数
      Url = Ini.ReadString("UNIONPAY", "Url", "");
      postUrl = Url + "/v2/poslink/transaction/query";

      Km_Log.WriteLog("地址 ==> " + postUrl, "");
      merchantCode = Ini.ReadString("UNIONPAY", "merchantCode", "");
      terminalCode = Ini.ReadString("UNIONPAY", "terminalCode", "");
      originalOrderId = Payinfo;

      AppId = Ini.ReadString("UNIONPAY", "AppId", "");
      Appkey = Ini.ReadString("UNIONPAY", "Appkey", "");
      if (Url == "" || merchantCode == "" || terminalCode == "" || AppId == "" || Appkey == "")
      {
        Km_UnionPayMsgInfo unionmsgNostrr = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, iniLabels, iniKeys, "");
        unionmsgNostrr.ShowDialog();
        if (unionmsgNostrr.ReTurn != "")
        {
          _auo_param.msg = unionmsgNostrr.ReTurn;
          return -1;
        }
      }
      //构造需要加签的消息体
      dic = new Dictionary<string, object>();
      dic.Add("merchantCode", merchantCode);
      dic.Add("terminalCode", terminalCode);
      dic.Add("originalOrderId", originalOrderId);
      // The amount sent with the query is the same unformatted SaleMoney times 100 used by sale
      // and refund.
      dic.Add("transactionAmount", (_auo_param.SaleMoney * 100).ToString());
      JavaScriptSerializer js = new JavaScriptSerializer();
      string json = js.Serialize(dic).ToString();
      Km_Log.WriteLog("查询交易 传入json：" + json, "");

      //生成认证信息
      DateTime st2 = DateTime.Now;
      Timestamp = st2.ToString("yyyyMMddHHmmss");

      DateTime st3 = DateTime.Now;
      Nonce = st3.ToString("yyyyMMddHHmmss");

      Authorization = GetAuthorization(AppId, Appkey, Timestamp, Nonce, json);
      Km_Log.WriteLog("查询交易 认证返回：" + Authorization, "");

      try
      {
        bodys = Post(postUrl, json, Authorization, System.Text.Encoding.UTF8);
        Km_Log.WriteLog("UnionPay_Search_Sale银行返回=====>：" + bodys, "");
        JavaScriptSerializer js1 = new JavaScriptSerializer();
        infos = js1.Deserialize<YSSQueryReslutInfo>(bodys);
        if (infos.errCode.Trim() == "00")
        {
          _auo_param.msg = "查询交易操作成功！查询状态为:" + infos.queryResCode + "，状态描述：" + infos.queryResDesc;
          string path = System.Environment.CurrentDirectory + "\\ kmprintfile.txt";
          string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
          // The bracketed state code and description fill the status slot, and the queried order
          // id fills the order-number slot.
          WritePrintFile(path, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "查询交易状态 / QUERY", "[" + infos.queryResCode + "]" + infos.queryResDesc, Payinfo, infos.thirdPartyName, infos.actualTransactionAmount);
          if (System.IO.File.Exists(path))
          {
            _auo_param.PrintFile = path;
          }
          Km_Log.WriteLog("查询交易操作成功！查询状态为:" + infos.queryResCode + "，状态描述：" + infos.queryResDesc, "");
          return 1;
        }
        else
        {
          _auo_param.msg = "POS通查询交易失败！" + infos.errInfo.Trim();
          Km_Log.WriteLog("POS通查询交易失败！" + infos.errInfo.Trim(), "");
          return -1;
        }
      }
      catch (Exception se)
      {
        string mstr = "UnionPay_Search_Sale 返回数据：异常:" + se.Message.ToString();
        Km_Log.WriteLog(mstr, "");
        _auo_param.msg = "提示:" + mstr;
        return -1;
      }
    }
    /**
     * 生成认证信息
     *
     * @param appid      应用编号
     * @param appkey     应用分配的安全密钥
     * @param timestamp  认证发起时间
     * @param nonce      认证串
     * @param body       请求报文体
     * @return 认证信息
     */
    private static string GetAuthorization(string appid, string appkey, String timestamp, String nonce, string body)
    {
      // 使用appkey作为密钥，应用编号、时间戳、认证串和请求参数体hash作为认证串，用HMACSHA256算法生成消息摘要，最后用BASE64编码生成数字签名。

      SHA256 sha256 = new SHA256CryptoServiceProvider();
      // The body is hashed as its UTF-8 bytes with SHA-256, giving 32 bytes.
      byte[] shabyte = sha256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(body));

      // x2 writes each byte as two lowercase hex digits, so the hash becomes a 64-character
      // string; this text, not the raw bytes, enters the HMAC.
      StringBuilder ShaStr = new StringBuilder();
      for (int ib = 0; ib < shabyte.Length; ib++)
      {
        ShaStr.Append(shabyte[ib].ToString("x2"));
      }

      // ASCII encoding turns any non-ASCII character into '?', so appid and appkey are limited to
      // ASCII for the key and message to carry their real values.
      System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
      byte[] byteAppkey = asciiEncoding.GetBytes(appkey);
      // Signed message is appid, timestamp, nonce and the hex hash joined with no separators.
      byte[] byteMessage = asciiEncoding.GetBytes(appid + timestamp + nonce + ShaStr.ToString());

      using (var encoder = new HMACSHA256(byteAppkey))
      {
        // The HMAC-SHA256 result is Base64-encoded, and Post sends the header string built from it
        // unchanged as the Authorization header.
        String signature = Convert.ToBase64String(encoder.ComputeHash(byteMessage));
        return "OPEN-BODY-SIG AppId=\"" + appid + "\", Timestamp=\"" + timestamp + "\", Nonce=\"" + nonce + "\", Signature=\"" + signature + "\"";
      }

    }

    /// <summary>
    /// Sends pars as a JSON POST and returns the whole response body, read as UTF-8 whatever encode
    /// is; encode only affects the request bytes. HTTP error statuses and connection failures come
    /// out as exceptions from GetResponse, which the callers catch.
    /// </summary>
    private String Post(String url, String pars, String authorization, Encoding encode)
    {

      String responseContent = "";
      try
      {
      // Sets SchUseStrongCrypto under HKLM for both the native and the Wow6432Node .NET 4 keys on
      // every call; any failure, such as lacking rights to write there, is logged and the request
      // still goes out.
      RegistryKey localMachine = Registry.LocalMachine;
      RegistryKey netKey = localMachine.CreateSubKey("SOFTWARE\\Microsoft\\.NETFramework\\v4.0.30319");
      netKey.SetValue("SchUseStrongCrypto", "00000001", RegistryValueKind.DWord);
      RegistryKey wowNetKey = localMachine.CreateSubKey("SOFTWARE\\Wow6432Node\\Microsoft\\.NETFramework\\v4.0.30319");
      wowNetKey.SetValue("SchUseStrongCrypto", "00000001", RegistryValueKind.DWord);
      }
      catch (Exception rex)
      {
        Km_Log.WriteLog("UnionPay", "注册表写入异常:" + rex.Message);
      }
      // The default 0 allows TLS 1.2, 1.1 and 1.0, and any other value, written by SalePay or
      // ReturnPay after a protocol error, allows only TLS 1.0. ServicePointManager settings are
      // process-wide, so they also apply to later web requests elsewhere in the process.
      if (Ini.ReadString("UNIONPAY", "security", "0") == "0")
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

      }
      else
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
      }
      HttpWebRequest httpWebRequest = null;
      // Turns on certificate revocation checking for the process before the request is created.
      ServicePointManager.CheckCertificateRevocationList = true;
      httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
      httpWebRequest.Method = "POST";
      httpWebRequest.ContentType = "application/json";
      httpWebRequest.Headers.Add("Authorization", authorization);
      httpWebRequest.Referer = null;
      httpWebRequest.AllowAutoRedirect = true;
      httpWebRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.2; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";
      httpWebRequest.Accept = "*/*";

      // ContentLength must be the byte count of the encoded body, which differs from pars.Length
      // whenever a character needs more than one byte in that encoding.
      byte[] data = encode.GetBytes(pars);
      httpWebRequest.ContentLength = data.Length;

      using (Stream stream = httpWebRequest.GetRequestStream())
      {
        stream.Write(data, 0, data.Length);
        stream.Close();
      }

      // Only reached when GetResponse succeeds; the stream is read to the end in one go.
      using (StreamReader reader = new StreamReader(httpWebRequest.GetResponse().GetResponseStream(), Encoding.UTF8))
      {

        responseContent = reader.ReadToEnd();
      }

      return responseContent;
    }


    /// <summary>
    /// Renders a plain-text receipt, repeated unionprint_num times, and writes it to path,
    /// replacing any earlier file. money is in yuan while actualMoney is in fen, and the status,
    /// order-number and payment-details lines appear only when their argument is non-empty.
    /// </summary>
    public void WritePrintFile(String path, String flowno, String operno, String datetime, String money, String trade_type, String orgOrderNo, String OrderNo, String bankOrderNo, String actualMoney)
    {
      int printnum = 1;
      StringBuilder sb = new StringBuilder();

      // A non-numeric unionprint_num makes Convert.ToInt32 throw; zero or less skips the loop and
      // writes an empty file, which still exists, so callers still set PrintFile.
      printnum = Convert.ToInt32(Ini.ReadString("UNIONPAY", "unionprint_num", "1"));
      for (int i = 1; i <= printnum; i++)
      {
        sb.Append("           POS签购单           \r\n");
        sb.Append("-------------------------------\r\n");
        sb.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
        sb.Append("日期时间: " + datetime + "\r\n");
        sb.Append("金额: RMB " + money + "\r\n");
        // Actual amount is actualMoney divided by 100, and the discount is money minus that: money
        // 10 with actualMoney 950 prints 9.5 and 0.5.
        sb.Append("实际金额: RMB " + (ConverHelper.ToDouble(actualMoney) / 100).ToString() + "\r\n");
        sb.Append("优惠金额: RMB " + (ConverHelper.ToDouble(money) - (ConverHelper.ToDouble(actualMoney) / 100)).ToString() + "\r\n");
        sb.Append("交易类型: " + trade_type + "\r\n");
        if (orgOrderNo != "")
        {
          // This slot holds whatever the caller passes; QureyPay uses it for the bracketed query
          // state.
          sb.Append("交易状态：" + orgOrderNo + "\r\n");
        }
        if (OrderNo != "")
        {
          sb.Append("银商订单号：\r\n");
          sb.Append(OrderNo + "\r\n");
        }
        if (bankOrderNo != "")
        {
          sb.Append("付款详情：" + bankOrderNo + "\r\n");
        }
        sb.Append("-------------------------------\r\n");
        sb.Append("            仅供参考             \r\n");
        // When several copies are printed, six blank lines follow each copy to separate it from
        // the next.
        if (printnum > 1)
        {
          for (int j = 1; j < 7; j++)
          {
            sb.Append("                              \r\n");
          }
        }
      }
      // Encoded with the system's default ANSI code page rather than UTF-8; FileMode.Create
      // replaces any earlier receipt at the same path.
      byte[] buffe = System.Text.Encoding.Default.GetBytes(sb.ToString());
      FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
      fs.Write(buffe, 0, buffe.Length);
      fs.Close();
    }

    /// <summary>
    /// Accepts a server certificate only when the SSL policy check reports no errors.
    /// </summary>
    private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
    {
      return errors == SslPolicyErrors.None;
    }

  }

}
