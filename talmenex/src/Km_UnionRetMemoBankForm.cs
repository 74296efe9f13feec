/*
 * Collects the references of an earlier card or payment transaction so that it can be voided,
 * refunded, reprinted or queried. The constructor stores the Km_UnionPayParm it is given. InitOpen
 * then uses that object's CardType and RetType to relabel, hide, length-limit or mask three text
 * boxes and to set a red hint line. On confirm, FunOk copies the trimmed box texts into
 * OrgSerialNo, OrgAuthId and OrgReferNo, runs checks for the specific CardType and then generic
 * required-field checks, and calls base.FunOk only when all of them pass. Cancel clears Returns
 * and calls FunCan, and F2, F3 and F4 move focus to the three boxes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace talmenex
{
    /// <summary>
    /// SetForeform, SetMouseClick and FunCan are called below but are not declared here, so they
    /// come from Km_UnionBaseForm; FunOk overrides the base version and calls it as its last step.
    /// </summary>
    public class Km_UnionRetMemoBankForm : Km_UnionBaseForm
    {
        /// <summary>
        /// Designer container for non-visual components. Dispose releases it only when it is
        /// non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The title label shows "重打印交易" for a reprint and otherwise the RetType text itself. The
        /// three row labels carry the user-visible field name, and FunOk's generic checks cut that
        /// name out of the label text to build their error messages.
        /// </summary>
        private System.Windows.Forms.Label lb_title;
        private System.Windows.Forms.Label lb_param1;
        private System.Windows.Forms.Label lb_param2;
        private System.Windows.Forms.Label lb_param3;
        /// <summary>
        /// The three input boxes always feed, in order, OrgSerialNo, OrgAuthId and OrgReferNo,
        /// whatever their labels say after InitOpen has relabelled them.
        /// </summary>
        private System.Windows.Forms.TextBox txt_param1;
        private System.Windows.Forms.TextBox txt_param2;
        private System.Windows.Forms.TextBox txt_param3;
        /// <summary>
        /// Red hint line under the inputs. Every InitOpen branch that changes the layout also
        /// rewrites this text to describe the expected lengths or formats.
        /// </summary>
        private System.Windows.Forms.Label lb_info;
        /// <summary>
        /// Both buttons are wired in InitializeComponent: OK goes to FunOk and cancel goes to
        /// FunCan by way of button_cancle_Click.
        /// </summary>
        private System.Windows.Forms.Button button_ok;
        private System.Windows.Forms.Button button_cancle;

        /// <summary>
        /// The parameterless constructor skips InitOpen, so the designer layout with all three rows
        /// stays in place, and FunOk then compares against the default object created by the field
        /// initializer of _auo_param.
        /// </summary>
        public Km_UnionRetMemoBankForm()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }

        /// <summary>
        /// Main entry point. The order of steps matters: the form handle is needed by SetForeform,
        /// and _auo_param must be set before InitOpen runs.
        /// </summary>
        public Km_UnionRetMemoBankForm(Km_UnionPayParm auo_param)
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();

            // Reading this.Handle makes WinForms create the window handle at this point if it does
            // not exist yet, so SetForeform receives a real handle even though the form has not
            // been shown.
            SetForeform(this.Handle);
            this.Activate();
            // This must come before InitOpen. Several InitOpen branches (the "E", "F"/"G" and "X"
            // reprint tests) read the field _auo_param rather than the parameter, and they would
            // see the default object if the two lines were swapped. A null argument fails with a
            // NullReferenceException at the first RetType read in InitOpen.
            _auo_param = auo_param;
            // InitOpen runs once, inside the constructor. It only changes controls away from the
            // designer state, so any CardType/RetType pair without a branch keeps the three
            // default rows and default labels.
            InitOpen(_auo_param);
        }

        /// <summary>
        /// Lays out the input rows for one channel and operation. RetType strings are compared
        /// exactly, so "退货" and "退货交易" select different branches, and an unmatched value leaves
        /// that channel's designer layout in place.
        /// </summary>
        private void InitOpen(Km_UnionPayParm auo_param)
        {
            // A reprint gets its own fixed title; every other RetType is shown verbatim as the
            // title.
            if (auo_param.RetType=="重打印")
            {
                this.lb_title.Text = "重打印交易";
            }
            else
            {
                this.lb_title.Text = auo_param.RetType;
            }
            // Selects a layout by CardType. Each case hides rows it does not need, relabels the
            // rest and sets MaxLength, which caps how many characters the user can type into a
            // box.
            switch (auo_param.CardType)
            {

                // For CardType "6", if libmpos.dll exists in the process's current working
                // directory, the case breaks at once and keeps all three designer rows. Otherwise
                // a void reduces the form to one six-character box.
                case "6":
                    //"6)": 东亚银行
                    if (File.Exists(Environment.CurrentDirectory + "\\libmpos.dll"))
                    {
                        break;
                    }
                    if (auo_param.RetType == "撤消交易")
                    {
                        this.lb_param1.Text = "原票据号(F2):";
                        this.txt_param1.MaxLength = 6;
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_param2.Enabled = false;
                        this.txt_param3.Enabled = false;
                        this.lb_info.Text = "注意：原票据号，长度6位。";
                    }
                    break;
                // CardType "8" relabels box 1 and hides row 3 for every RetType. FunOk has no case
                // for "8", so its generic checks require both visible boxes; for box 1 the message
                // is built from "凭证号(F2):" and reads "请输入凭证号!".
                case "8":
                    //广发银行
                    this.lb_param1.Text = "凭证号(F2):";
                    this.lb_param3.Visible = false;
                    this.txt_param3.Visible = false;
                    break;
                // For CardType "A", a void keeps only box 1 and a refund relabels boxes 1 and 2.
                // Row 3 is hidden after either branch, so it is hidden for every "A" RetType.
                case "A":
                    //"A)": 交行"交通银行
                    if (auo_param.RetType == "撤消交易")
                    {
                        this.lb_param1.Text = "原始交易流水号(F2):";
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_info.Text = "注意：原始交易流水号，长度6位。";
                    }
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "原始检索参考号(F2):";
                        this.lb_param2.Text = "交易日[输月日](F3):";
                        // The example date in the hint is produced from today's date in MMdd form,
                        // four digits, which is the format box 2 expects for this refund.
                        this.lb_info.Text = "注意：原始参考号例如12345689123:长度12位;原始交易日期(只输入月和日)例如 " + System.DateTime.Now.ToString("MMdd") + ":长度4位。";
                    }
                    // This runs regardless of RetType, so even an "A" reprint or query loses row 3
                    // while keeping the designer labels on rows 1 and 2.
                    this.lb_param3.Visible = false;
                    this.txt_param3.Visible = false;
                    break;
                // For CardType "B", a void keeps one box and a refund uses all three rows. Because
                // row 3 stays visible on a refund, FunOk's generic third-box check requires it.
                case "B":
                    //: 光大银行
                    if (auo_param.RetType == "撤消交易")
                    {
                        this.lb_param1.Text = "    原始流水号(F2):";
                        lb_param2.Visible = false;
                        txt_param2.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：请输入原始流水号例如281000，长度6位。";
                    }
                    // The refund hint gives the date as eight digits (yyyyMMdd), unlike the
                    // four-digit MMdd used by "A" and "R".
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_info.Text = "注意：原始流水号例如12345689123，长度12位，交易日期例如 " + System.DateTime.Now.ToString("yyyyMMdd") + "，长度8位，原始凭证号例如281000，长度6位。";
                        this.lb_param1.Text = "原始检索参考号(F2):";
                        this.lb_param2.Text = "　原始交易日期(F3):";
                        this.lb_param3.Text = "    原始流水号(F4):";
                    }
                    // A reprint keeps only box 1. That box stays visible, so FunOk's generic
                    // first-box check still requires a value for "B".
                    if (auo_param.RetType == "重打印")
                    {
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_param1.Text = "原始交易流水号(F2):";
                        this.lb_info.Text = "注意：如果不输入原始交易流水号\\r\\n则默认打印最后一笔。";
                    }
                    break;
                // "C" and "R" share the void and reprint layouts and differ only on refund. FunOk
                // has an explicit case for "R" only; "C" relies on the generic checks.
                case "C":
                case "R":
                    if (auo_param.RetType == "撤消交易")
                    {
                        this.lb_param1.Text = "    原始凭证号(F2):";
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：请输入原始凭证号例如281000，长度6位。";
                    }
                    if (auo_param.RetType == "退货交易")
                    {
                        // On refund, "C" keeps three rows with an eight-digit date and a voucher
                        // number in row 3, while "R" hides row 3 and expects a four-digit MMdd
                        // date.
                        if (auo_param.CardType == "C")
                        {
                            this.lb_info.Text = "注意：原始参考号例如12345689123，长度12位，交易日期例如 " + System.DateTime.Now.ToString("yyyyMMdd") + "，长度8位，原始凭证号例如281000，长度6位。";
                            this.lb_param1.Text = "原始检索参考号(F2):";
                            this.lb_param2.Text = "　原始交易日期(F3):";
                            this.lb_param3.Text = "    原始凭证号(F4):";
                        }
                        else
                        {
                            this.lb_info.Text = "注意：原始参考号例如12345689123，长度12位，交易日期例如 " + System.DateTime.Now.ToString("MMdd") + "，长度4位。";
                            this.lb_param1.Text = "原始检索参考号(F2):";
                            this.lb_param2.Text = "　原始交易日期(F3):";
                            this.lb_param3.Visible = false;
                            this.txt_param3.Visible = false;
                        }
                    }
                    // The reprint layout keeps row 1 with its designer label "原始交易参考号(F2):" and
                    // hides rows 2 and 3.
                    if (auo_param.RetType == "重打印")
                    {
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：如果不输入原始交易参考号\\r\\n则默认打印最后一笔。";
                    }
                    break;
                // For CardType "D", a void and a refund share one labelling and leave rows 2 and 3
                // visible with their designer labels. FunOk's generic checks therefore require all
                // three boxes for those operations.
                case "D":
                    //: 招商银行
                    if (auo_param.RetType == "撤消交易" || auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "系统参考号(F2):";
                        this.lb_info.Text = "注意：请输入系统参考号，长度12位。";
                    }
                    // The "D" reprint hides rows 2 and 3, so only box 1 is checked on confirm.
                    if (auo_param.RetType == "重打印")
                    {
                        this.lb_info.Text = "注意：如果不输入原始交易参考号\\r\\n则默认打印最后一笔。";
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                    }
                    break;
                // For CardType "E", a void or reprint keeps one six-character box, and a refund
                // takes a 12-character reference and an 8-character date. Row 3 is hidden for
                // every RetType.
                case "E":
                    //: 平安银行
                    if (auo_param.RetType == "撤消交易" || _auo_param.RetType == "重打印")
                    {
                        this.lb_param1.Text = "原交易流水号(F2)：";
                        this.txt_param1.MaxLength = 6;
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_info.Text = "注意：请输入原交易流水号";
                    }
                    // A refund for "E" passes through two checks in FunOk: the generic first-box
                    // check catches an empty box 1, and the "E" refund block then catches an empty
                    // date.
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "原始参考号(F2):";
                        this.lb_param2.Text = "原交易日期(F3):";
                        this.txt_param1.MaxLength = 12;
                        this.txt_param2.MaxLength = 8;
                        this.lb_info.Text = "注意：请输入原始参考号例如12345689123，长度12位，交易日期例如 " + System.DateTime.Now.ToString("yyyyMMdd") + "，长度8位";
                    }
                    lb_param3.Visible = false;
                    txt_param3.Visible = false;
                    break;
                // "F" and "G" use the same layout as "E": a six-character serial for void or
                // reprint, and a 12-character reference with an eight-digit yyyyMMdd date for
                // refund.
                case "F":
                case "G":
                    if (auo_param.RetType == "撤消交易" || _auo_param.RetType == "重打印")
                    {
                        this.lb_param1.Text = "原交易流水号(F2):";
                        this.txt_param1.MaxLength = 6;
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_info.Text = "注意：原交易流水号长度为6位";
                    }
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "原交易检索号(F2):";
                        this.lb_param2.Text = "原交易日期(F3):";
                        this.txt_param1.MaxLength = 12;
                        this.txt_param2.MaxLength = 8;
                        this.lb_info.Text = "注意：原交易检索号长度为12位，原交易日期格式为:(YYYYMMDD 例如：2014年5月12号的格式为:20140512)";
                    }
                    // Hiding row 3 here after both RetType branches applies to every "F" or "G"
                    // operation, including ones with no branch above.
                    lb_param3.Visible = false;
                    txt_param3.Visible = false;
                    break;
                // "H", "H2" and "H5" show all three rows for every RetType, with caps of 8, 8 and
                // 15 characters. No check in FunOk requires any of these boxes, so confirm
                // succeeds even when all three are empty.
                case "H":
                case "H2":
                case "H5":
                    this.lb_info.Text = "注意：检索参考号，长度8位，原交易日期例如 " + System.DateTime.Now.ToString("yyyyMMdd") + "，长度8位，终端号退货时需要，长度15位。";
                    this.lb_param1.Text = "检索参考号(F2):";
                    this.lb_param2.Text = "原交易日期(F3):";
                    this.lb_param3.Text = "终端号(F4):";
                    this.txt_param1.MaxLength = 8;
                    this.txt_param2.MaxLength = 8;
                    this.txt_param3.MaxLength = 15;
                    break;
                // "I" and "J" use one six-character box for void or reprint, and a 12-character
                // reference plus an eight-digit date for refund. FunOk excludes both codes from
                // every required-field check.
                case "I":
                case "J":
                    if (auo_param.RetType == "撤消交易" || auo_param.RetType == "重打印")
                    {
                        this.lb_param1.Text = "原流水号(F2):";
                        this.txt_param1.MaxLength = 6;
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_info.Text = "注意：原流水号，长度6位。";
                    }
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "原系统参考号(F2):";
                        this.lb_param2.Text = "原交易日期(F3):";
                        this.txt_param1.MaxLength = 12;
                        this.txt_param2.MaxLength = 8;
                        this.lb_info.Text = "注意：原系统参考号例如12345689123:长度12位;原始交易日期(输入年月日)例如 " + System.DateTime.Now.ToString("yyyyMMdd") + ":长度8位。";
                    }
                    lb_param3.Visible = false;
                    txt_param3.Visible = false;
                    break;
                // For CardType "K", a void shows only row 2 and focuses it. The row 1 label is
                // changed first but then hidden, so the new text is never seen.
                case "K":
                    if (auo_param.RetType == "撤消交易")
                    {
                        this.lb_param2.Visible = true;
                        this.txt_param2.Visible = true;
                        this.txt_param2.Focus();
                        this.lb_param1.Text = "    原始凭证号(F2):";
                        this.lb_param1.Visible = false;
                        this.txt_param1.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：请输入原流水号。";
                    }
                    // A "K" refund only renames row 2; rows 1 and 3 keep the designer labels.
                    // FunOk exempts "K" from the first-box check only, so boxes 2 and 3 must be
                    // filled.
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param2.Text = "原始交易日期(F3):";
                        this.lb_info.Text = "注意：原始参考号例如123456789123，长度12位，交易日期例如 " + System.DateTime.Now.ToString("MMdd") + "，长度4位，原始交易授权号例如281000，长度6位。";
                    }
                    break;
                // For CardType "U", a void or reprint keeps only box 1, capped at six characters
                // and labelled as the terminal serial.
                case "U":
                    if (auo_param.RetType == "重打印"||auo_param.RetType=="撤消交易")
                    {
                        this.lb_param1.Text = "原终端流水号(F3):";
                        this.txt_param1.MaxLength = 6;
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.txt_param2.Enabled = true;
                        this.lb_info.Text = "注意：原终端流水号长度6位 。";
                    }
                    // A "U" refund uses all three rows: the system reference (12) in box 1, the
                    // terminal serial in box 2, and a four-digit MMDD date in box 3. FunOk checks
                    // the three in that order.
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param3.Text = "原交易日期(F4):";
                        this.txt_param3.MaxLength = 4;
                        this.lb_param1.Text = "原系统参考号(F2)";
                        this.txt_param1.MaxLength = 12;
                        this.lb_info.Text = "注意：原终端流水号长度为6位，原系统参考号长度为12位，原交易日期格式为:(MMDD 例如：10月8号的格式为:1008)";
                    }
                    // This runs after both branches, so every "U" path gives row 2 this label and
                    // a six-character cap; on void and reprint the row is hidden and the label is
                    // not seen.
                    this.lb_param2.Text = "原终端流水号(F3):";
                    this.txt_param2.MaxLength = 6;
                    break;
                // "L" and "X" through "X3" share one case. The reprint layout in the next block
                // applies to "X" alone, and every other code in the group keeps the designer
                // layout on reprint.
                case "L":
                case "X":
                case "X1":
                case "X2":
                case "X3":
                    // This reads _auo_param rather than the parameter; it is the same object only
                    // because the constructor assigns the field before calling InitOpen.
                    if (auo_param.CardType == "X" && _auo_param.RetType=="重打印")
                    {
                        //: 重庆银联
                        this.lb_param2.Visible = true;
                        this.txt_param2.Visible = true;
                        this.txt_param2.Focus();
                        this.lb_param1.Visible = false;
                        this.txt_param1.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        lb_info.Text = "注意：请输入原流水号。";
                    }
                    // A void for any code in this group shows only row 2. FunOk's "X" group case
                    // requires box 2 for "X".."X4", while "L" is caught by the generic second-box
                    // check.
                    if (auo_param.RetType == "撤消交易")
                    {
                        this.lb_param2.Visible = true;
                        this.txt_param2.Visible = true;
                        this.txt_param2.Focus();
                        this.lb_param1.Visible = false;
                        this.txt_param1.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        lb_info.Text = "注意：请输入原流水号。";
                    }
                    // On refund the group hides row 3 and caps boxes 1 and 2 at 15 and 6
                    // characters, matching the 15-digit reference and six-digit date described in
                    // the hint.
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param2.Text = "原始交易日期(F3)：";
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        txt_param1.MaxLength = 15;
                        txt_param2.MaxLength = 6;
                        this.lb_info.Text = "注意：原始参考号例如123456789012345，长度15位，原交易日期例如160606，长度6位 。";
                    }
                    break;
                // For CardType "BF", the void and reprint branches produce the same layout: one
                // box for a six-character voucher number.
                case "BF":
                    if (auo_param.RetType == "撤消交易")
                    {
                        this.lb_param1.Text = "    原始凭证号(F2):";
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.txt_param1.MaxLength = 6;
                        this.lb_info.Text = "注意：请输入原始凭证号例如281000，长度6位。";
                    }
                    // A "BF" refund shows a reference and an eight-digit date and hides row 3, so
                    // FunOk's generic checks require boxes 1 and 2.
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_info.Text = "注意：原始参考号例如12345689123，长度12位，交易日期例如 " + System.DateTime.Now.ToString("yyyyMMdd") + "，长度8位，原始凭证号例如281000，长度6位。";
                        this.lb_param1.Text = "原始检索参考号(F2):";
                        this.lb_param2.Text = "　原始交易日期(F3):";
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                    }
                    if (auo_param.RetType == "重打印")
                    {
                        this.lb_param1.Text = "    原始凭证号(F2):";
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.txt_param1.MaxLength = 6;
                        this.lb_info.Text = "注意：请输入原始凭证号例如281000，长度6位。";
                    }
                    break;
                // An "S" refund puts the four-digit original date in box 1, so OrgSerialNo carries
                // the date here, OrgAuthId the six-digit serial and OrgReferNo the 12-digit
                // reference.
                case "S":
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "原交易日期(F2)";
                        this.txt_param1.MaxLength = 4;
                        this.lb_param2.Text = "原交易流水号(F3)";
                        this.txt_param2.MaxLength = 6;
                        this.lb_param3.Text = "原交易参考号(F4)";
                        this.txt_param3.MaxLength = 12;
                        this.lb_info.Text = "注意：请输入原交易日期例如1020，长度4位，原交易流水号例如：123456，长度6位，原交易参考号例如12345678901，长度12位。";
                    }
                    // A void or reprint for "S" shows only box 1. The six-character cap on the
                    // next line applies to the hidden box 2, so box 1 keeps its default limit.
                    if (auo_param.RetType == "重打印" || auo_param.RetType == "撤消交易")
                    {
                        this.lb_param1.Text = "原交易流水号(F2)";
                        this.txt_param2.MaxLength = 6;
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：请输入原交易流水号例如：123456，长度6位。";
                    }
                    break;
                // A "T" refund takes a 12-digit reference and an eight-digit date. A void or
                // reprint takes a serial of up to 12 characters in box 1.
                case "T":
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "    交易参考号(F2):";
                        this.txt_param1.MaxLength = 12;
                        this.lb_param2.Text = "    原交易日期(F3):";
                        this.txt_param2.MaxLength = 8;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：请输入交易参考号例如281000124600，长度12位，原交易日期8位例如20151210。";
                    }
                    if (auo_param.RetType == "重打印" || auo_param.RetType == "撤消交易")
                    {
                        this.lb_param1.Text = "    流水号(F2):";
                        this.txt_param1.MaxLength = 12;
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：请输入交易流水号例如281000，长度12位。";
                    }
                    break;
                // For CardType "Y", the refund uses row 3 for the refund amount. FunOk checks it
                // with isNumberic, after requiring exactly 12 characters in box 1 and 4 in box 2.
                case "Y":
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "原系统参考号(F2):";
                        this.lb_param2.Text = "原交易日期(F3):";
                        this.lb_param3.Text = "退货金额(F4):";
                        this.txt_param1.MaxLength = 12;
                        this.txt_param2.MaxLength = 4;
                        this.txt_param3.MaxLength = 12;
                        this.lb_info.Text = "注意：原系统参考号，长度12位，例如12345689123；原交易日期，长度4位，输入月份和日期，不足2位的左补0，例如 0313 代表3月13日；";
                    }
                    // A "Y" void keeps one six-character box. FunOk's "Y" pre-check rejects any
                    // other length.
                    if (auo_param.RetType == "撤消交易")
                    {
                        this.lb_param1.Text = "原交易流水号(F2):";
                        this.txt_param1.MaxLength = 6;
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：原交易流水号，长度6位。";
                    }
                    break;
                // For CardType "CS", a void uses one six-character box, and a refund uses a
                // 12-character reference plus a four-digit MMdd date.
                case "CS":
                    if (auo_param.RetType == "撤消交易")
                    {
                        this.lb_param1.Text = "原始交易流水号(F2):";
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.txt_param1.MaxLength = 6;
                        this.lb_info.Text = "注意：原始交易流水号，长度6位。";
                    }
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_info.Text = "注意：原交易参考号例如12345689123，长度12位，原交易日期(MMDD) 例如 " + System.DateTime.Now.ToString("MMdd") + "，长度4位";
                        this.lb_param1.Text = "原始交易参考号(F2):";
                        this.lb_param2.Text = "　原始交易日期(F3):";
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.txt_param1.MaxLength = 12;
                        this.txt_param2.MaxLength = 4;
                    }
                    break;
                // "HT" has a layout only for reprint. Any other RetType keeps all three designer
                // rows, and FunOk then requires box 1, which the "HT" exemption does not cover.
                case "HT":
                    if (auo_param.RetType == "重打印")
                    {
                        this.lb_param1.Text = "原始交易凭证号(F2):";
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.txt_param1.MaxLength = 6;
                        this.lb_info.Text = "注意：原始交易凭证号，长度6位。";
                    }
                    break;
                // For CardType "HZR", a refund takes a 12-character reference and a four-digit
                // MMDD date; a void or reprint takes a six-character serial.
                case "HZR":
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "    交易参考号(F2):";
                        this.txt_param1.MaxLength = 12;
                        this.lb_param2.Text = "    原交易日期(F3):";
                        this.txt_param2.MaxLength = 4;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：原交易参考号为12位，原交易日期为4位数，格式为MMDD，如3月4日填写0304。";
                    }
                    if (auo_param.RetType == "重打印" || auo_param.RetType == "撤消交易")
                    {
                        this.lb_param1.Text = "    流水号(F2):";
                        this.txt_param1.MaxLength = 6;
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：请输入交易流水号例如281000，长度6位。";
                    }
                    break;
                // For "TL5", a query and a refund both use boxes 1 and 2, with a four-digit MMDD
                // date in box 2.
                case "TL5":
                    if (auo_param.RetType == "交易查询")
                    {
                        this.lb_param1.Text = "    交易流水号(F2):";
                        this.txt_param1.MaxLength = 12;
                        this.lb_param2.Text = "    原交易日期(F3):";
                        this.txt_param2.MaxLength = 4;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：原交易日期为4位数，格式为MMDD，如3月4日填写0304。";
                    }
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "    原系统参考号(F2):";
                        this.txt_param1.MaxLength = 12;
                        this.lb_param2.Text = "    原交易日期(F3):";
                        this.txt_param2.MaxLength = 4;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：原系统参考号为12位，原交易日期为4位数，格式为MMDD，如3月4日填写0304。";
                    }
                    // This branch matches RetType "交易撤消" (or "重打印"), while FunOk's "TL5" case
                    // matches "撤消交易". Either value must be used consistently with the caller.
                    if (auo_param.RetType == "重打印" || auo_param.RetType == "交易撤消")
                    {
                        this.lb_param1.Text = "    原交易流水号(F2):";
                        this.txt_param1.MaxLength = 6;
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：请输入交易流水号例如281000，长度6位。";
                    }
                    break;
                // For "BPC", a query and "交易撤销" share one box of up to 32 characters for the
                // original receipt number.
                case "BPC":
                    //: 宝付支付
                    if (auo_param.RetType == "交易查询" || auo_param.RetType == "交易撤销")
                    {
                        this.lb_param1.Text = "    原交易小票号(F2):";
                        this.txt_param1.MaxLength = 32;
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：请输入原交易小票号。";
                    }
                    break;
                // For CardType "JJ", a refund uses all three rows. The hint and FunOk's "JJ" check
                // accept either box 3 alone, or boxes 1 and 2 together.
                case "JJ":
                    //: 交通银行汇聚支付
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "原交易付款凭证码(F2)";
                        this.txt_param1.MaxLength = 14;
                        this.lb_param2.Text = "原交易付款小票号(F3)";
                        this.txt_param2.MaxLength = 20;
                        this.lb_param3.Text = "原交易商家订单号(F4)";
                        this.txt_param3.MaxLength = 50;
                        this.lb_info.Text = "注意：退款的两种方式\n1.输入原交易付款凭证码与原交易付款小票号（两者缺一不可）\n2.扫描商家订单号退款（此方式可直接扫描付款详情退款码退款，\n无需填写其他项）";
                    }
                    break;
                // For CardType "GJ", a refund shows two alternative identifiers, and FunOk only
                // blocks it when both are empty.
                case "GJ":
                    //: 工商银行
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "原交易银联订单号(F2)";
                        this.txt_param1.MaxLength = 50;
                        this.lb_param2.Text = "原交易付款小票号(F3)";
                        this.txt_param2.MaxLength = 20;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：退款的两种方式\n1.输入原交易银联订单号进行退款\n2.输入原交易付款小票号进行退款";
                    }
                    break;
                // For CardType "NAP", a refund uses all three rows. Box 3 holds a 14-character
                // yyyyMMddHHmmss time, and FunOk requires boxes 2 and 3 while box 1 is optional.
                case "NAP":
                    //: 农业银行汇聚支付
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "原交易银联订单号(F2)";
                        this.txt_param1.MaxLength = 50;
                        this.lb_param2.Text = "原交易付款小票号(F3)";
                        this.txt_param2.MaxLength = 20;
                        this.lb_param3.Text = "      原交易时间(F4)";
                        this.txt_param3.MaxLength = 14;
                        this.lb_info.Text = "注意：退款填写事项\n1.输入原交易付款小票号和交易时间进行退款\n2.输入银联订单号可以选择填写，不写也可以\n(交易时间格式:yyyyMMddHHmmss)";
                    }
                    break;
                // For "YYF", a refund takes either an order number (25) or a refund number (30).
                // FunOk accepts the form when at least one is filled.
                case "YYF":
                    //: 云闪付
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "原交易银联订单号(F2)";
                        this.txt_param1.MaxLength = 25;
                        this.lb_param2.Text = "原交易官方退款号(F3)";
                        this.txt_param2.MaxLength = 30;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：退款的两种方式\n1.输入原交易银联订单号进行退款\n2.输入原交易官方退款号进行退款";
                    }
                    break;
                // For "DCJT", a refund shows three alternative identifiers, and FunOk blocks only
                // when all three are empty.
                case "DCJT":
                    //: 交通银行二维码
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "    原交易小票号(F2)";
                        this.txt_param1.MaxLength = 25;
                        this.lb_param2.Text = "      交行订单号(F3)";
                        this.txt_param2.MaxLength = 30;
                        this.lb_param3.Text = "  外部商户订单号(F4)";
                        this.txt_param3.MaxLength = 30;
                        this.lb_info.Text = "注意：填写以上任意一项进行退款。";
                    }
                    break;
                // For "ZW", a refund uses a single order-number box of up to 50 characters, which
                // FunOk requires.
                case "ZW":
                    //: 中联通支付
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "支付平台订单号(F2)";
                        this.txt_param1.MaxLength = 50;
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：输入银联交易小票中的银联交易订单号进行退款。\n此接口仅支持全单全额退款！";
                    }
                    break;
                // "LZ" and "POL" below have identical refund layouts and identical either-or
                // checks in FunOk.
                case "LZ":
                    //: 朗知支付
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "    原交易小票号(F2)";
                        this.txt_param1.MaxLength = 25;
                        this.lb_param2.Text = "原交易平台订单号(F3)";
                        this.txt_param2.MaxLength = 30;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：退款的两种方式\n1.输入原交易小票号进行退款\n2.输入原交易平台的订单号进行退款";
                    }
                    break;
                case "POL":
                    //: 中联通POL
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "    原交易小票号(F2)";
                        this.txt_param1.MaxLength = 25;
                        this.lb_param2.Text = "原交易平台订单号(F3)";
                        this.txt_param2.MaxLength = 30;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：退款的两种方式\n1.输入原交易小票号进行退款\n2.输入原交易平台的订单号进行退款";
                    }
                    break;
                // For CardType "KD", a refund needs an aggregate order number and a refund
                // password. FunOk requires both.
                case "KD":
                    //: 聚大聚合
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "聚合支付订单号(F2)";
                        this.txt_param1.MaxLength = 80;
                        this.lb_param2.Text = "      退款密码(F3)";
                        this.txt_param2.MaxLength = 30;
                        // PasswordChar makes box 2 display asterisks; the Text property, and so
                        // OrgAuthId, still holds the typed characters.
                        this.txt_param2.PasswordChar = '*';
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：退款需要输入聚合支付订单号以及退款密码";
                    }
                    break;
                // For "SYT", a refund needs a platform serial and an eight-digit yyyyMMdd date.
                // FunOk checks them separately and focuses the empty box.
                case "SYT":
                    //: 盛源泰
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "平台交易流水号(F2)";
                        this.txt_param1.MaxLength = 25;
                        this.lb_param2.Text = "  平台交易日期(F3)";
                        this.txt_param2.MaxLength = 8;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：退款需要输入交易的平台流水号及交易日期，交易日期格式为yyyyMMdd,如:20170313";
                    }
                    break;
                // For "WYF", a refund accepts either of two identifiers of up to 35 characters
                // each; FunOk needs at least one.
                case "WYF":
                    //: 威银付
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "  原交易小票号(F2)";
                        this.txt_param1.MaxLength = 35;
                        this.lb_param2.Text = "平台交易订单号(F3)";
                        this.txt_param2.MaxLength = 35;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：退款请输入原交易小票号或平台交易订单号";
                    }
                    break;
                // For "FY", box 1 (order number) is required on refund and box 2 (time, yyyyMMdd)
                // is optional. FunOk checks box 1 only.
                case "FY":
                    //: 富友
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "原交易订单号(F2)";
                        this.txt_param1.MaxLength = 35;
                        this.lb_param2.Text = "  原交易时间(F3)";
                        this.txt_param2.MaxLength = 35;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：1.退款请输入原交易订单号\n2.30天内的退款无需填写交易时间，填写交易时间可退90天内订单\n3.交易时间格式:YYYYMMDD，如20210705";
                    }
                    break;
                // "GSNX" has the same layout as "FY", but FunOk requires both the order number and
                // the time.
                case "GSNX":
                    //: 广商农信
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "原交易订单号(F2)";
                        this.txt_param1.MaxLength = 35;
                        this.lb_param2.Text = "  原交易时间(F3)";
                        this.txt_param2.MaxLength = 35;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：1.退款请输入原交易订单号\n2.交易时间格式:YYYYMMDD，如20210705";
                    }
                    break;
                // For "XY", a refund takes either of two order numbers, and FunOk requires one of
                // them.
                case "XY":
                    //: 星云支付
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "原交易平台订单号(F2)";
                        this.txt_param1.MaxLength = 35;
                        this.lb_param2.Text = "    原交易订单号(F3)";
                        this.txt_param2.MaxLength = 35;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：退款请输入原交易平台订单号或原交易订单号！";
                    }
                    break;
                // For "NSH2", a refund uses three alternative order numbers in all three rows.
                // FunOk blocks only when all are empty.
                case "NSH2":
                    //: 农商行2
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "原交易平台订单号(F2)";
                        this.txt_param1.MaxLength = 35;
                        this.lb_param2.Text = "    原交易订单号(F3)";
                        this.txt_param2.MaxLength = 35;
                        this.lb_param3.Text = "原交易通道订单号(F4)";
                        this.txt_param3.MaxLength = 35;
                        this.lb_info.Text = "注意：退款仅需输入以上三项任意一项！";
                    }
                    break;
                // For "SXNX", a refund needs both an order number and a time. The hint asks for
                // yyyy-MM-dd HH:mm:ss, which fits within the 35-character cap.
                case "SXNX":
                    //: 京东农信
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "原交易订单号(F2)";
                        this.txt_param1.MaxLength = 35;
                        this.lb_param2.Text = "  原交易时间(F3)";
                        this.txt_param2.MaxLength = 35;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：退款请输入原交易订单号和原交易时间\n时间填写格式:yyyy-MM-dd HH:mm:ss，如:2021-08-05 12:00:00";
                    }
                    break;
                // "HB3" and "FD" below each reduce a refund to one required order-number box.
                case "HB3":
                    //: 汇宝3
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "原交易订单号(F2)";
                        this.txt_param1.MaxLength = 35;
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：退款请输入原交易订单号";
                    }
                    break;
                case "FD":
                    //: 凤点支付
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "原交易订单号(F2)";
                        this.txt_param1.MaxLength = 35;
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：退款请输入原交易订单号";
                    }
                    break;
                // This case compares RetType with "退货" rather than "退货交易", so only that exact
                // string gets the two-box layout; FunOk's "HRF" check uses the same string.
                case "HRF":
                    //: 工行聚合支付
                    if (auo_param.RetType == "退货")
                    {
                        this.lb_param1.Text = "    商户订单号(F2)";
                        this.txt_param1.MaxLength = 30;
                        this.lb_param2.Text = "      工行系统订单号(F3)";
                        this.txt_param2.MaxLength = 30;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：填写以上任意一项进行退款。";
                    }
                    break;
                // For "BCY", a refund uses a single merchant-order-number box, which FunOk
                // requires.
                case "BCY":
                    //: 和包支付
                    if (auo_param.RetType == "退货交易")
                    {
                        this.lb_param1.Text = "    商户订单号(F2)";
                        this.txt_param1.MaxLength = 30;
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：填写商户订单号进行退款。";
                    }
                    break;
                // "DLX" uses its own RetType strings: "银行卡退货交易", "二维码交易退货", "交易查询" and "交易撤销".
                // Each one selects a separate layout.
                case "DLX":
                    // A card refund takes a reference of up to 12 characters and a six-digit
                    // yyMMdd date.
                    if (auo_param.RetType == "银行卡退货交易")
                    {
                        this.lb_param1.Text = "原系统参考号(F2):";
                        this.lb_param2.Text = "原交易日期(F3):";
                        this.txt_param1.MaxLength = 12;
                        this.txt_param2.MaxLength = 6;
                        this.lb_info.Text = "注意：原系统参考号最大长度12位;原始交易日期如 " + System.DateTime.Now.ToString("yyMMdd") + ":长度6位。";
                    }
                    // A QR-code refund keeps one box of up to 32 characters for the scanned refund
                    // code.
                    if (auo_param.RetType == "二维码交易退货")
                    {
                        this.lb_param1.Text = "    原交易平台订单号(F3)";
                        this.txt_param1.MaxLength = 32;
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;                        
                        this.lb_info.Text = "注意：请扫描账单退款码进行退款。";
                    }
                    if (auo_param.RetType == "交易查询")
                    {
                        this.lb_param1.Text = "    原交易单号(F2)";
                        this.txt_param1.MaxLength = 32;
                        this.lb_info.Text = "注意：最大长度32位";
                        this.lb_param2.Visible = false;
                        this.txt_param2.Visible = false;
                        this.lb_info.Text = "注意：请输入原交易单号。";
                    }
                    // A "DLX" cancel puts the original amount in box 1 and a six-digit serial in
                    // box 2. FunOk requires both.
                    if (auo_param.RetType == "交易撤销")
                    {
                        this.lb_param1.Text = "    原交易金额(F2)";
                        this.txt_param1.MaxLength = 12;
                        this.lb_param2.Text = "    原交易流水号(F3)";
                        this.txt_param2.MaxLength = 6;
                        this.lb_info.Text = "注意：原交易金额最大长度12位;原交易流水号6位,如:000002";
                    }
                    // Row 3 is hidden after all four branches, so no "DLX" operation shows it.
                    this.lb_param3.Visible = false;
                    this.txt_param3.Visible = false;
                    break;
                // "ZFY" also compares with "退货". FunOk's "ZFY" check ignores RetType and always
                // demands at least one of the three boxes.
                case "ZFY":
                    //: 中付一
                    if (auo_param.RetType == "退货")
                    {
                        this.lb_param1.Text = "支付平台支付单号(F2)";
                        this.txt_param1.MaxLength = 32;
                        this.lb_param2.Text = "    支付流水号(F3)";
                        this.txt_param2.MaxLength = 32;
                        this.lb_param3.Text = "    银行订单号(F4)";
                        this.txt_param3.MaxLength = 32;
                        this.lb_info.Text = "注意：填写以上任意一项进行退款。";
                    }
                    break;
                // "SGE" shows two alternative identifiers for "退货". FunOk requires at least one
                // for any RetType.
                case "SGE":
                    //: 盛购E
                    if (auo_param.RetType == "退货")
                    {
                        this.lb_param1.Text = "支付平台支付单号(F2)";
                        this.txt_param1.MaxLength = 64;
                        this.lb_param2.Text = "  支付流水号(F3)";
                        this.txt_param2.MaxLength = 32;
                        this.lb_param3.Visible = false;
                        this.txt_param3.Visible = false;
                        this.lb_info.Text = "注意：填写以上任意一项进行退款。";
                    }
                    break;
                // Unlisted CardType values keep the designer layout, and FunOk's generic checks
                // then require every visible box.
                default:
                    break;
            }
        }

        /// <summary>
        /// Set to "1" at the start of FunOk and to "" on cancel. It stays null until one of those
        /// runs.
        /// </summary>
        public string Returns { get; set; }
        /// <summary>
        /// Trimmed text of box 1, whatever that box is labelled for the channel.
        /// </summary>
        public string OrgSerialNo { get; set; }
        /// <summary>
        /// Trimmed text of box 2; for "KD" this is the masked refund password.
        /// </summary>
        public string OrgAuthId { get; set; }
        /// <summary>
        /// Trimmed text of box 3, such as the "Y" refund amount or the "NAP" transaction time.
        /// </summary>
        public string OrgReferNo { get; set; }
        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// Standard designer disposal: owned components go first when disposing is true, then the
        /// base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the default layout: a title, three label/box rows, the red hint, OK and Cancel,
        /// and the Load, Shown and KeyDown hooks. The default label texts remain wherever InitOpen
        /// does not relabel a row, and the generic checks build their messages from them.
        /// </summary>
        private void InitializeComponent()
        {
            this.lb_title = new System.Windows.Forms.Label();
            this.lb_param1 = new System.Windows.Forms.Label();
            this.lb_param2 = new System.Windows.Forms.Label();
            this.lb_param3 = new System.Windows.Forms.Label();
            this.txt_param1 = new System.Windows.Forms.TextBox();
            this.txt_param2 = new System.Windows.Forms.TextBox();
            this.txt_param3 = new System.Windows.Forms.TextBox();
            this.lb_info = new System.Windows.Forms.Label();
            this.button_ok = new System.Windows.Forms.Button();
            this.button_cancle = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lb_title
            // 
            this.lb_title.AutoSize = true;
            this.lb_title.Font = new System.Drawing.Font("微软雅黑", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_title.Location = new System.Drawing.Point(142, 16);
            this.lb_title.Name = "lb_title";
            this.lb_title.Size = new System.Drawing.Size(138, 28);
            this.lb_title.TabIndex = 0;
            this.lb_title.Text = "结算退款交易";
            // 
            // lb_param1
            // 
            this.lb_param1.AutoSize = true;
            this.lb_param1.Location = new System.Drawing.Point(45, 82);
            this.lb_param1.Name = "lb_param1";
            this.lb_param1.Size = new System.Drawing.Size(119, 12);
            this.lb_param1.TabIndex = 1;
            this.lb_param1.Text = "原始交易参考号(F2):";
            // 
            // lb_param2
            // 
            this.lb_param2.AutoSize = true;
            this.lb_param2.Location = new System.Drawing.Point(44, 127);
            this.lb_param2.Name = "lb_param2";
            this.lb_param2.Size = new System.Drawing.Size(125, 12);
            this.lb_param2.TabIndex = 2;
            this.lb_param2.Text = "原始交易流水号(F3)：";
            // 
            // lb_param3
            // 
            this.lb_param3.AutoSize = true;
            this.lb_param3.Location = new System.Drawing.Point(45, 181);
            this.lb_param3.Name = "lb_param3";
            this.lb_param3.Size = new System.Drawing.Size(125, 12);
            this.lb_param3.TabIndex = 3;
            this.lb_param3.Text = "原始交易授权号(F4)：";
            // 
            // txt_param1
            // 
            this.txt_param1.Location = new System.Drawing.Point(170, 76);
            this.txt_param1.Name = "txt_param1";
            this.txt_param1.Size = new System.Drawing.Size(187, 21);
            this.txt_param1.TabIndex = 4;
            // 
            // txt_param2
            // 
            this.txt_param2.Location = new System.Drawing.Point(170, 124);
            this.txt_param2.Name = "txt_param2";
            this.txt_param2.Size = new System.Drawing.Size(187, 21);
            this.txt_param2.TabIndex = 5;
            // 
            // txt_param3
            // 
            this.txt_param3.Location = new System.Drawing.Point(170, 175);
            this.txt_param3.Name = "txt_param3";
            this.txt_param3.Size = new System.Drawing.Size(187, 21);
            this.txt_param3.TabIndex = 6;
            // 
            // lb_info
            // 
            this.lb_info.AutoSize = true;
            this.lb_info.ForeColor = System.Drawing.Color.Red;
            this.lb_info.Location = new System.Drawing.Point(46, 234);
            this.lb_info.Name = "lb_info";
            this.lb_info.Size = new System.Drawing.Size(323, 12);
            this.lb_info.TabIndex = 7;
            this.lb_info.Text = "注：如有日期，输入日期格式为月日，如10月1号，输入1001";
            // 
            // button_ok
            // 
            this.button_ok.Location = new System.Drawing.Point(105, 284);
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new System.Drawing.Size(83, 35);
            this.button_ok.TabIndex = 8;
            this.button_ok.Text = "确认";
            this.button_ok.UseVisualStyleBackColor = true;
            this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
            // 
            // button_cancle
            // 
            this.button_cancle.Location = new System.Drawing.Point(242, 284);
            this.button_cancle.Name = "button_cancle";
            this.button_cancle.Size = new System.Drawing.Size(83, 35);
            this.button_cancle.TabIndex = 9;
            this.button_cancle.Text = "取消";
            this.button_cancle.UseVisualStyleBackColor = true;
            this.button_cancle.Click += new System.EventHandler(this.button_cancle_Click);
            // 
            // Km_UnionRetMemoBankForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(421, 344);
            this.Controls.Add(this.button_cancle);
            this.Controls.Add(this.button_ok);
            this.Controls.Add(this.lb_info);
            this.Controls.Add(this.txt_param3);
            this.Controls.Add(this.txt_param2);
            this.Controls.Add(this.txt_param1);
            this.Controls.Add(this.lb_param3);
            this.Controls.Add(this.lb_param2);
            this.Controls.Add(this.lb_param1);
            this.Controls.Add(this.lb_title);
            this.Name = "Km_UnionRetMemoBankForm";
            this.Text = "银联交易参数输入";
            this.Load += new System.EventHandler(this.Km_RetMemoBankForm_Load);
            this.Shown += new System.EventHandler(this.Km_UnionRetMemoBankForm_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Km_RetMemoBankForm_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void Km_RetMemoBankForm_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The OK button has no logic of its own; everything happens in FunOk.
        /// </summary>
        private void button_ok_Click(object sender, EventArgs e)
        {
            FunOk();
        }

        private void button_cancle_Click(object sender, EventArgs e)
        {
            // Clearing Returns before FunCan means a caller reading Returns after cancel sees an
            // empty string rather than a value left from an earlier FunOk that was blocked.
            Returns = "";

            FunCan();
        }

        /// <summary>
        /// Tests whether the text parses as a 32-bit integer with Convert.ToInt32, catching every
        /// failure. For example, "1500" gives true, while "", "12.50" and "3000000000" (overflow)
        /// give false. It is only used for the "Y" refund amount.
        /// </summary>
        private bool isNumberic(String oText)
        {
            try
            {
                var number = Convert.ToInt32(oText);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public override void FunOk()
        {
            // Returns is set before any check, so it already reads "1" when a check below returns
            // early without reaching base.FunOk.
            Returns = "1";
            //退货相关参数
            OrgSerialNo = this.txt_param1.Text.Trim();

            // TextBox.Text is never null and the values are trimmed, so whitespace-only input
            // counts as empty in every IsNullOrEmpty check below. A hidden box still contributes
            // its text, which is normally empty.
            OrgAuthId = this.txt_param2.Text.Trim();

            OrgReferNo = this.txt_param3.Text.Trim();
            // The "Y" checks run before the CardType switch and compare lengths only, not digits.
            // For example, a 12-character reference, a 4-character date and "100" pass, while an
            // amount of "12.5" is rejected by isNumberic.
            if (_auo_param.CardType == "Y")
            {
                var l_param1 = OrgSerialNo;
                var l_param2 = OrgAuthId;
                var l_param3 = OrgReferNo;
                if(_auo_param.RetType=="退货交易")
                {
                    if (l_param1.Length != 12)
                    {
                        MessageBox.Show( "请输入12位系统参考号。", "提示");
                        return;
                    }

                    if (l_param2.Length != 4)
                    {
                        MessageBox.Show("请输入4位交易日期\\r\\n输入月份和日期，不足2位的左补0，例如 0313 代表3月13日.", "提示");
                        return;
                    }

                    if (!isNumberic(l_param3))
                    {
                        MessageBox.Show("请输入正确的退货金额。", "提示");
                        return;
                    }
                }
                // A "Y" void must have exactly six characters in box 1; both longer and shorter
                // input are blocked.
                if (_auo_param.RetType == "撤消交易" && l_param1.Length != 6)
                {
                    MessageBox.Show("请输入6位原交易流水号", "提示");
                    return;
                }
            }
            // Each case can only block, by showing a message, focusing a box and returning. A
            // break hands control to the G, U and generic checks that follow.
            switch (_auo_param.CardType)
            {
                // "X4" is handled here although InitOpen has no "X4" case, so "X4" keeps the
                // designer layout there. "L" is absent here and is covered by the generic
                // second-box check.
                case "X":
                case "X1":
                case "X2":
                case "X3":
                case "X4":
                    if (_auo_param.RetType == "退货交易")
                    {
                        if (string.IsNullOrEmpty(OrgSerialNo) || OrgSerialNo == "")
                        {
                            MessageBox.Show("请输入原参考号!", "提示");
                            txt_param1.Focus();
                            return;
                        }
                        if (string.IsNullOrEmpty(OrgAuthId) || OrgAuthId == "")
                        {
                            MessageBox.Show("请输入原交易日期!", "提示");
                            this.txt_param2.Focus();
                            return;
                        }

                    }
                    // A void or reprint in this group shows only row 2 (from InitOpen), so box 2
                    // is the one required here.
                    if (_auo_param.RetType == "撤消交易" || _auo_param.RetType == "重打印")
                    {
                        if (string.IsNullOrEmpty(OrgAuthId) || OrgAuthId == "")
                        {
                            MessageBox.Show("请输入原参考号!", "提示");
                            this.txt_param2.Focus();
                            return;
                        }

                    }
                    break;
                // For "G" and "T", a refund needs boxes 1 and 2, and a void or reprint needs box
                // 1. "G" is checked again after the switch.
                case "G":
                case "T":
                    if (_auo_param.RetType == "退货交易")
                    {
                        if (string.IsNullOrEmpty(OrgSerialNo) || OrgSerialNo == "")
                        {
                            MessageBox.Show("请输入原参考号!", "提示");
                            txt_param1.Focus();
                            return;
                        }
                        if (string.IsNullOrEmpty(OrgAuthId) || OrgAuthId == "")
                        {
                            MessageBox.Show("请输入原交易日期!", "提示");
                            this.txt_param2.Focus();
                            return;
                        }

                    }
                    if (_auo_param.RetType == "撤消交易" || _auo_param.RetType == "重打印")
                    {
                        if (string.IsNullOrEmpty(OrgSerialNo) || OrgSerialNo == "")
                        {
                            MessageBox.Show("请输入原流水号!", "提示");
                            txt_param1.Focus();
                            return;
                        }
                    }
                    break;
                // The "R" checks test Visible first, so a box hidden by InitOpen is never
                // demanded. For an "R" refund, boxes 1 and 2 are visible and both are required.
                case "R":
                    if (_auo_param.RetType == "退货交易")
                    {
                        if (this.txt_param1.Visible == true)
                        {
                            if (string.IsNullOrEmpty(OrgSerialNo) || OrgSerialNo == "")
                            {
                                MessageBox.Show("请输入原参考号!", "提示");
                                txt_param1.Focus();
                                return;
                            }
                        }
                        if (this.txt_param2.Visible == true)
                        {
                            if (string.IsNullOrEmpty(OrgAuthId) || OrgAuthId == "")
                            {
                                MessageBox.Show("请输入原交易日期!", "提示");
                                this.txt_param2.Focus();
                                return;
                            }
                        }

                    }
                    if (_auo_param.RetType == "撤消交易")
                    {
                        if (this.txt_param1.Visible == true)
                        {
                            if (string.IsNullOrEmpty(OrgSerialNo) || OrgSerialNo == "")
                            {
                                MessageBox.Show("请输入原始凭证号!", "提示");
                                txt_param1.Focus();
                                return;
                            }
                        }

                    }
                    break;
                // "HZR" has the same rules as "G"/"T": reference and date for refund, serial for
                // void or reprint.
                case "HZR":
                    if (_auo_param.RetType == "退货交易")
                    {
                        if (string.IsNullOrEmpty(OrgSerialNo) || OrgSerialNo == "")
                        {
                            MessageBox.Show("请输入原参考号!", "提示");
                            txt_param1.Focus();
                            return;
                        }
                        if (string.IsNullOrEmpty(OrgAuthId) || OrgAuthId == "")
                        {
                            MessageBox.Show("请输入原交易日期!", "提示");
                            this.txt_param2.Focus();
                            return;
                        }

                    }
                    if (_auo_param.RetType == "撤消交易" || _auo_param.RetType == "重打印")
                    {
                        if (string.IsNullOrEmpty(OrgSerialNo) || OrgSerialNo == "")
                        {
                            MessageBox.Show("请输入原流水号!", "提示");
                            txt_param1.Focus();
                            return;
                        }
                    }
                    break;
                // A "TL5" query and refund both require boxes 1 and 2. The void branch here
                // matches "撤消交易" together with "重打印".
                case "TL5":
                    if (_auo_param.RetType == "交易查询")
                    {
                        if (string.IsNullOrEmpty(OrgSerialNo) || OrgSerialNo == "")
                        {
                            MessageBox.Show("请输入原交易流水号!", "提示");
                            txt_param1.Focus();
                            return;
                        }
                        if (string.IsNullOrEmpty(OrgAuthId) || OrgAuthId == "")
                        {
                            MessageBox.Show("请输入原交易日期!", "提示");
                            this.txt_param2.Focus();
                            return;
                        }

                    }
                    if (_auo_param.RetType == "退货交易")
                    {
                        if (string.IsNullOrEmpty(OrgSerialNo) || OrgSerialNo == "")
                        {
                            MessageBox.Show("请输入原交易流水号!", "提示");
                            txt_param1.Focus();
                            return;
                        }
                        if (string.IsNullOrEmpty(OrgAuthId) || OrgAuthId == "")
                        {
                            MessageBox.Show("请输入原交易日期!", "提示");
                            this.txt_param2.Focus();
                            return;
                        }

                    }
                    if (_auo_param.RetType == "撤消交易" || _auo_param.RetType == "重打印")
                    {
                        if (string.IsNullOrEmpty(OrgSerialNo) || OrgSerialNo == "")
                        {
                            MessageBox.Show("请输入原流水号!", "提示");
                            txt_param1.Focus();
                            return;
                        }
                    }
                    break;
                // "BPC" query and "交易撤销" require the single receipt box.
                case "BPC":
                    if (_auo_param.RetType == "交易查询" || _auo_param.RetType == "交易撤销")
                    {
                        if (string.IsNullOrEmpty(OrgSerialNo) || OrgSerialNo == "")
                        {
                            MessageBox.Show("请输入原交易流水号!", "提示");
                            txt_param1.Focus();
                            return;
                        }
                    }
                    break;
                case "JJ":
                    // Box 3 filled skips the inner test entirely. With box 3 empty, both box 1 and
                    // box 2 are needed: box 1 filled and box 2 empty is blocked, while both filled
                    // passes.
                    if (_auo_param.RetType == "退货交易" && string.IsNullOrEmpty(OrgReferNo))
                    {
                        if (string.IsNullOrEmpty(OrgSerialNo) || string.IsNullOrEmpty(OrgAuthId))
                        {
                            MessageBox.Show("请扫描商家订单号退款或输入原交易凭证号和原交易小票号退款!", "提示");
                            txt_param1.Focus();
                            return;
                        }
                    }
                    break;
                // "GJ" is blocked only when both identifiers are empty. Either one alone is
                // enough.
                case "GJ":
                    if (_auo_param.RetType == "退货交易" && string.IsNullOrEmpty(OrgSerialNo) && string.IsNullOrEmpty(OrgAuthId))
                    {
                        MessageBox.Show("请输入原交易银联订单号或原交易小票号进行退款!", "提示");
                        txt_param1.Focus();
                        return;
                    }
                    break;
                // "NAP" demands box 2 and then box 3 (the time); box 1 is never required.
                case "NAP":
                    if (_auo_param.RetType == "退货交易")
                    {
                        if (string.IsNullOrEmpty(OrgAuthId))
                        {
                            MessageBox.Show("请输入原交易小票号进行退款!", "提示");
                            txt_param1.Focus();
                            return;
                        }
                        if (string.IsNullOrEmpty(OrgReferNo))
                        {
                            MessageBox.Show("请输入原交易时间（格式:yyyyMMddHHmmss）!", "提示");
                            txt_param3.Focus();
                            return;
                        }
                    }
                    break;
                // "YYF", "DCJT", "LZ", "POL", "WYF", "XY" and "NSH2" below use the same either-or
                // pattern: the refund is blocked only when every listed box is empty.
                case "YYF":
                    if (_auo_param.RetType == "退货交易" && string.IsNullOrEmpty(OrgSerialNo) && string.IsNullOrEmpty(OrgAuthId))
                    {
                        MessageBox.Show("请输入原交易小票号或银联订单号进行退款!", "提示");
                        txt_param1.Focus();
                        return;
                    }
                    break;
                case "DCJT":
                    if (_auo_param.RetType == "退货交易" && string.IsNullOrEmpty(OrgReferNo) && string.IsNullOrEmpty(OrgSerialNo) && string.IsNullOrEmpty(OrgAuthId))
                    {
                        MessageBox.Show("请填写任意一项进行退款!", "提示");
                        txt_param1.Focus();
                        return;
                    }
                    break;
                // "ZW", "FY", "HB3", "FD" and "BCY" below require box 1 alone for a refund.
                case "ZW":
                    if (_auo_param.RetType == "退货交易" && string.IsNullOrEmpty(OrgSerialNo))
                    {
                        MessageBox.Show("扫描微信、支付宝的支付消息中提示扫码退单的条形码进行退款!", "提示");
                        txt_param1.Focus();
                        return;
                    }
                    break;
                case "LZ":
                    if (_auo_param.RetType == "退货交易" && string.IsNullOrEmpty(OrgSerialNo) && string.IsNullOrEmpty(OrgAuthId))
                    {
                        MessageBox.Show("请输入原交易小票号或平台订单号进行退款!", "提示");
                        txt_param1.Focus();
                        return;
                    }
                    break;
                case "POL":
                    if (_auo_param.RetType == "退货交易" && string.IsNullOrEmpty(OrgSerialNo) && string.IsNullOrEmpty(OrgAuthId))
                    {
                        MessageBox.Show("请输入原交易小票号或平台订单号进行退款!", "提示");
                        txt_param1.Focus();
                        return;
                    }
                    break;
                // "KD", "GSNX" and "SXNX" below require boxes 1 and 2 together for a refund, with
                // a single message whichever box is missing.
                case "KD":
                    if (_auo_param.RetType == "退货交易")
                    {
                        if (string.IsNullOrEmpty(OrgSerialNo) || string.IsNullOrEmpty(OrgAuthId))
                        {
                            MessageBox.Show("请输入聚合支付订单号和退款密码进行退款!", "提示");
                            txt_param1.Focus();
                            return;
                        }
                    }
                    break;
                // "SYT" checks each box separately, so the message names the missing field and
                // focus moves to that box.
                case "SYT":
                    if (_auo_param.RetType == "退货交易")
                    {
                        if (string.IsNullOrEmpty(OrgSerialNo))
                        {
                            MessageBox.Show("平台交易流水号不能为空!", "提示");
                            txt_param1.Focus();
                            return;
                        }
                        if (string.IsNullOrEmpty(OrgAuthId))
                        {
                            MessageBox.Show("平台交易日期不能为空!", "提示");
                            txt_param2.Focus();
                            return;
                        }
                    }
                    break;
                case "WYF":
                    if (_auo_param.RetType == "退货交易" && string.IsNullOrEmpty(OrgSerialNo) && string.IsNullOrEmpty(OrgAuthId))
                    {
                        MessageBox.Show("原交易小票号或平台交易订单号必须填写其中一项!", "提示");
                        txt_param1.Focus();
                        return;
                    }
                    break;
                case "FY":
                    if (_auo_param.RetType == "退货交易" && string.IsNullOrEmpty(OrgSerialNo))
                    {
                        MessageBox.Show("必须填写原交易订单号!", "提示");
                        txt_param1.Focus();
                        return;
                    }
                    break;
                case "GSNX":
                    if (_auo_param.RetType == "退货交易")
                    {
                        if (string.IsNullOrEmpty(OrgSerialNo) || string.IsNullOrEmpty(OrgAuthId))
                        {
                            MessageBox.Show("必须填写原交易订单号及交易时间!", "提示");
                            txt_param1.Focus();
                            return;
                        }
                    }
                    break;
                case "XY":
                    if (_auo_param.RetType == "退货交易" && string.IsNullOrEmpty(OrgSerialNo) && string.IsNullOrEmpty(OrgAuthId))
                    {
                        MessageBox.Show("必须填写原交易平台订单号或原交易订单号!", "提示");
                        txt_param1.Focus();
                        return;
                    }
                    break;
                case "NSH2":
                    if (_auo_param.RetType == "退货交易" && string.IsNullOrEmpty(OrgSerialNo) && string.IsNullOrEmpty(OrgAuthId) && string.IsNullOrEmpty(OrgReferNo))
                    {
                        MessageBox.Show("必须填写原交易平台订单号或原交易订单号或原交易通道订单号!", "提示");
                        txt_param1.Focus();
                        return;
                    }
                    break;
                case "SXNX":
                    if (_auo_param.RetType == "退货交易")
                    {
                        if (string.IsNullOrEmpty(OrgSerialNo) || string.IsNullOrEmpty(OrgAuthId))
                        {
                            MessageBox.Show("必须填写原交易订单号和原交易时间!", "提示");
                            txt_param1.Focus();
                            return;
                        }
                    }
                    break;
                case "HB3":
                    if (_auo_param.RetType == "退货交易" && string.IsNullOrEmpty(OrgSerialNo))
                    {
                        MessageBox.Show("退款请填写原交易订单号!", "提示");
                        txt_param1.Focus();
                        return;
                    }
                    break;
                case "FD":
                    if (_auo_param.RetType == "退货交易" && string.IsNullOrEmpty(OrgSerialNo))
                    {
                        MessageBox.Show("必须填写原交易订单号!", "提示");
                        txt_param1.Focus();
                        return;
                    }
                    break;
                // The "HRF" check matches RetType "退货", the same string InitOpen uses for this
                // channel.
                case "HRF":
                    if (_auo_param.RetType == "退货" && string.IsNullOrEmpty(OrgSerialNo) && string.IsNullOrEmpty(OrgAuthId))
                    {
                        MessageBox.Show("请输入原交易小票号或工行系统订单号进行退款!", "提示");
                        txt_param1.Focus();
                        return;
                    }
                    break;
                case "BCY":
                    if (_auo_param.RetType == "退货交易" && string.IsNullOrEmpty(OrgSerialNo))
                    {
                        MessageBox.Show("必须填写原交易商户订单号!", "提示");
                        txt_param1.Focus();
                        return;
                    }
                    break;
                // Each "DLX" RetType has its own rule: a card refund and a cancel need boxes 1 and
                // 2, while a QR refund and a query need box 1.
                case "DLX":
                    if (_auo_param.RetType == "银行卡退货交易")
                    {
                        if (string.IsNullOrEmpty(OrgSerialNo) || string.IsNullOrEmpty(OrgAuthId))
                        {
                            MessageBox.Show("请输原交易参考号 和 原交易日期进行退款!", "提示");
                            txt_param1.Focus();
                            return;
                        }
                    }
                    if (_auo_param.RetType == "二维码交易退货" && string.IsNullOrEmpty(OrgSerialNo))
                    {
                        MessageBox.Show("请输入原交易平台订单号进行退款!", "提示");
                        txt_param1.Focus();
                        return;
                    }
                    if (_auo_param.RetType == "交易查询" && string.IsNullOrEmpty(OrgSerialNo))
                    {
                        MessageBox.Show("请输入原交易金额!", "提示");
                        txt_param1.Focus();
                        return;
                    }
                    if (_auo_param.RetType == "交易撤销")
                    {
                        if (string.IsNullOrEmpty(OrgSerialNo) || string.IsNullOrEmpty(OrgAuthId))
                        {
                            MessageBox.Show("请输原交易金额 和 原交易流水号!", "提示");
                            txt_param1.Focus();
                            return;
                        }
                    }
                    break;
                // "ZFY" and "SGE" below do not test RetType, so the one-of check applies to every
                // operation for these channels.
                case "ZFY":
                    if (string.IsNullOrEmpty(OrgSerialNo) && string.IsNullOrEmpty(OrgAuthId) && string.IsNullOrEmpty(OrgReferNo))
                    {
                        MessageBox.Show("必须填以上其中一个退款单号!", "提示");
                        txt_param1.Focus();
                        return;
                    }
                    break;
                case "SGE":
                    if (string.IsNullOrEmpty(OrgSerialNo) && string.IsNullOrEmpty(OrgAuthId))
                    {
                        MessageBox.Show("必须填以上其中一个退款单号!", "提示");
                        txt_param1.Focus();
                        return;
                    }
                    break;
                default:
                    break;
            }
            // This second "G" block runs after the switch has already checked "G". On a refund
            // with box 1 empty, the switch's "原参考号" message is shown first; this block is reached
            // only when the switch checks pass.
            if (_auo_param.CardType == "G")
            {
                if (_auo_param.RetType == "退货交易")
                {
                    if (string.IsNullOrEmpty(OrgAuthId) || OrgAuthId == "")
                    {
                        MessageBox.Show("请输入原交易日期!", "提示");
                        txt_param2.Focus();
                        return;
                    }
                    if (string.IsNullOrEmpty(OrgSerialNo) || OrgSerialNo == "")
                    {
                        MessageBox.Show("请输入原交易日期!", "提示");
                        txt_param1.Focus();
                        return;
                    }
                }
                if (_auo_param.RetType == "撤消交易" || _auo_param.RetType == "重打印")
                {
                    if (string.IsNullOrEmpty(OrgSerialNo) || OrgSerialNo == "")
                    {
                        MessageBox.Show("请输入原交易流水号!", "提示");
                        txt_param1.Focus();
                        return;
                    }
                }

            }
            // For void this matches both "撤销交易" and "撤消交易", the spelling InitOpen lays out
            // "U" void under.
            if (_auo_param.CardType == "U")
            {
                if (_auo_param.RetType == "重打印" || _auo_param.RetType == "撤销交易" || _auo_param.RetType == "撤消交易")
                {
                    if (string.IsNullOrEmpty(OrgSerialNo) || OrgSerialNo.Length == 0)
                    {
                        MessageBox.Show("请输入原终端流水号", "提示");
                        txt_param2.Focus();
                        return;
                    }
                }
                // A "U" refund requires all three boxes, checked as reference, terminal serial and
                // then date, matching the row order InitOpen sets up.
                if (_auo_param.RetType == "退货交易")
                {
                    if (string.IsNullOrEmpty(OrgSerialNo) || OrgSerialNo.Length == 0)
                    {
                        MessageBox.Show("请输入原系统参考号", "提示");
                        txt_param1.Focus();
                        return;
                    }
                    if (string.IsNullOrEmpty(OrgAuthId) || OrgAuthId.Length == 0)
                    {
                        MessageBox.Show("请输入原终端流水号", "提示");
                        txt_param2.Focus();
                        return;
                    }
                    if (string.IsNullOrEmpty(OrgReferNo) || OrgReferNo.Length == 0)
                    {
                        MessageBox.Show("请输入原交易日期", "提示");
                        txt_param3.Focus();
                        return;
                    }
                }
            }

            // This is the generic required check for the first box. It runs after the per-channel
            // switch and applies to every CardType not named in the list. It skips a hidden box,
            // so only an empty visible box blocks confirmation for the channels it covers. The
            // three lists below are not identical. "K" and "L" appear here, "HT" appears only in
            // the later lists, and "L" is absent from the param2 list.
            if (this.txt_param1.Visible && (string.IsNullOrEmpty(OrgSerialNo) || OrgSerialNo.Length <= 0))
            {
                if (_auo_param.CardType != "U" && _auo_param.CardType != "H" && _auo_param.CardType != "H2" && _auo_param.CardType != "H5" && _auo_param.CardType != "I" && _auo_param.CardType != "J" && _auo_param.CardType != "K" && _auo_param.CardType != "L" && _auo_param.CardType != "HZR" && _auo_param.CardType != "TL5" && _auo_param.CardType != "BPC" && _auo_param.CardType != "JJ" && _auo_param.CardType != "GJ" && _auo_param.CardType != "NAP" && _auo_param.CardType != "YYF" && _auo_param.CardType != "DCJT" && _auo_param.CardType != "ZW" && _auo_param.CardType != "LZ" && _auo_param.CardType != "POL" && _auo_param.CardType != "KD" && _auo_param.CardType != "SYT" && _auo_param.CardType != "WYF" && _auo_param.CardType != "FY" && _auo_param.CardType != "GSNX" && _auo_param.CardType != "XY" && _auo_param.CardType != "NSH2" && _auo_param.CardType != "SXNX" && _auo_param.CardType != "HB3" && _auo_param.CardType != "FD" && _auo_param.CardType != "HRF" && _auo_param.CardType != "BCY" && _auo_param.CardType != "DLX" && _auo_param.CardType != "ZFY" && _auo_param.CardType != "SGE")
                {
                    // The field name is cut from the label by dropping its last five characters,
                    // which are the "(F2):" tag. For example, with "凭证号(F2):" the trimmed length
                    // is 8, 8 − 5 = 3, and Substring(0, 3) gives "凭证号", so the message reads
                    // "请输入凭证号!".
                    MessageBox.Show("请输入" + lb_param1.Text.Substring(0, this.lb_param1.Text.Trim().Length - 5) + "!", "提示");
                    txt_param1.Focus();
                    return;
                }
            }
            // For "E" an empty box 1 is already caught by the generic first-box check above ("E"
            // is not exempt), so in practice this block adds the required check on the date in box
            // 2.
            if (_auo_param.RetType == "退货交易" && _auo_param.CardType == "E")
            {
                if (string.IsNullOrEmpty(OrgSerialNo) || OrgSerialNo.Trim().Length == 0)
                {
                    MessageBox.Show("请输入原系统参考号", "提示");
                    txt_param1.Focus();
                    return;
                }

                if (string.IsNullOrEmpty(OrgAuthId) || OrgAuthId.Trim().Length == 0)
                {
                    MessageBox.Show("请输入原交易日期", "提示");
                    txt_param2.Focus();
                    return;
                }
            }
            // Required check for box 2, skipped when the box is hidden. For example, an "L" void
            // shows only row 2 with the designer label "原始交易流水号(F3)：", so an empty box produces
            // "请输入原始交易流水号!".
            if (this.txt_param2.Visible && (string.IsNullOrEmpty(OrgAuthId) || OrgAuthId.Trim().Length <= 0))
            {
                if (_auo_param.CardType != "U" && _auo_param.CardType != "H" && _auo_param.CardType != "H2" && _auo_param.CardType != "H5" && _auo_param.CardType != "I" && _auo_param.CardType != "J" && _auo_param.CardType != "HT" && _auo_param.CardType != "HZR" && _auo_param.CardType != "TL5" && _auo_param.CardType != "BPC" && _auo_param.CardType != "JJ" && _auo_param.CardType != "GJ" && _auo_param.CardType != "NAP" && _auo_param.CardType != "YYF" && _auo_param.CardType != "DCJT" && _auo_param.CardType != "ZW" && _auo_param.CardType != "LZ" && _auo_param.CardType != "POL" && _auo_param.CardType != "KD" && _auo_param.CardType != "SYT" && _auo_param.CardType != "WYF" && _auo_param.CardType != "FY" && _auo_param.CardType != "GSNX" && _auo_param.CardType != "XY" && _auo_param.CardType != "NSH2" && _auo_param.CardType != "SXNX" && _auo_param.CardType != "HB3" && _auo_param.CardType != "FD" && _auo_param.CardType != "HRF" && _auo_param.CardType != "BCY" && _auo_param.CardType != "DLX" && _auo_param.CardType != "ZFY" && _auo_param.CardType != "SGE")
                {
                    // Like the first-box message, this strips five characters from the end: the
                    // trimmed label "原始交易流水号(F3)：" is 12 characters long, and 12 − 5 = 7 keeps
                    // "原始交易流水号".
                    MessageBox.Show("请输入" + this.lb_param2.Text.Substring(0, this.lb_param2.Text.Trim().Length - 5) + "!", "提示");
                    txt_param2.Focus();
                    return;
                }
            }
            // This is the generic required check for the third box. A hidden param3 is skipped,
            // so only channels that show it and are not listed here need a non-empty value in it.
            if (this.txt_param3.Visible && (string.IsNullOrEmpty(OrgReferNo) || OrgReferNo.Trim().Length <= 0))
            {
                if (_auo_param.CardType != "U" && _auo_param.CardType != "H" && _auo_param.CardType != "H2" && _auo_param.CardType != "H5" && _auo_param.CardType != "I" && _auo_param.CardType != "J" && _auo_param.CardType != "L" && _auo_param.CardType != "HT" && _auo_param.CardType != "HZR" && _auo_param.CardType != "TL5" && _auo_param.CardType != "BPC" && _auo_param.CardType != "JJ" && _auo_param.CardType != "GJ" && _auo_param.CardType != "NAP" && _auo_param.CardType != "YYF" && _auo_param.CardType != "DCJT" && _auo_param.CardType != "ZW" && _auo_param.CardType != "LZ" && _auo_param.CardType != "POL" && _auo_param.CardType != "KD" && _auo_param.CardType != "SYT" && _auo_param.CardType != "WYF" && _auo_param.CardType != "FY" && _auo_param.CardType != "GSNX" && _auo_param.CardType != "XY" && _auo_param.CardType != "NSH2" && _auo_param.CardType != "SXNX" && _auo_param.CardType != "HB3" && _auo_param.CardType != "FD" && _auo_param.CardType != "HRF" && _auo_param.CardType != "BCY" && _auo_param.CardType != "DLX" && _auo_param.CardType != "ZFY" && _auo_param.CardType != "SGE")
                {
                    MessageBox.Show("请输入" + lb_param3.Text.Substring(0, this.lb_param3.Text.Trim().Length - 6) + "!", "提示");
                    txt_param3.Focus();
                    return;
                }
            }
            // Reached only when every check above has passed. This is the single path by which a
            // confirm is handed on to the base form.
            base.FunOk();
        }

        /// <summary>
        /// The F2, F3 and F4 keys move focus to boxes 1, 2 and 3, matching the key tags that
        /// InitOpen writes into most row labels. The three tests are independent.
        /// </summary>
        private void Km_RetMemoBankForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
            {
                txt_param1.Focus();
            }
            if (e.KeyCode == Keys.F3)
            {
                txt_param2.Focus();
            }
            if (e.KeyCode == Keys.F4)
            {
                txt_param3.Focus();
            }
        }

        #endregion
        /// <summary>
        /// The initializer guarantees a non-null object even when the parameterless constructor is
        /// used; the main constructor replaces it with the caller's object before InitOpen reads
        /// it.
        /// </summary>
        private Km_UnionPayParm _auo_param = new Km_UnionPayParm();
        /// <summary>
        /// Runs when the form is first shown, after the constructor and InitOpen have finished the
        /// layout.
        /// </summary>
        private void Km_UnionRetMemoBankForm_Shown(object sender, EventArgs e)
        {
            // Passes a point 10 pixels right of and 20 pixels below the form's Location to
            // SetMouseClick. For a form at (300, 200), that point is (310, 220).
            SetMouseClick(Location.X + 10, Location.Y + 20);
        }
    }
}
