/*
 * Polls the server for the settlement state of one sheet after its upload failed, while a
 * 60-second countdown runs. Load starts two background tasks that share _time: a one-second
 * countdown and a three-second query loop, and both end once _time is zero. showMessage keeps the
 * first result, though a success may replace an earlier failure, and updates the UI through
 * Invoke. Closing returns OK when a server success or manual confirm set IsSuccess, otherwise No.
 * After a timeout, button1 (F1) lets the cashier confirm by hand, and F2 closes.
 */
using CybeLix;
using TalleNia_Controls;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.Properties;
using BravoVo.YSOrderYsApiHelper;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BravoVo.RetailPos
{
    /// <summary>
    /// 零售上传失败，进行单据状态查询
    /// </summary>
    public class YsRetailUploadErr : BravoVo.FuctionForm.Pageborder
    {
        /// <summary>
        /// Same polling dialog as RetailUploadErr, using a different query and adding a
        /// manual-confirm button that appears after timeout.
        /// </summary>
        private bool IsSuccess = false;
        /// <summary>
        /// Set by the first showMessage that passes its guard; the countdown loop checks it after
        /// each sleep.
        /// </summary>
        private bool HasResult = false;
        /// <summary>
        /// Seconds left, shared by both worker tasks and the UI thread without locking; zero or
        /// below means waiting is over.
        /// </summary>
        private int _time = 60;
        private string _sheetId = "";
        /// <summary>
        /// Set by the first close request, after which further clicks, F2 and showMessage do
        /// nothing.
        /// </summary>
        bool islock = false;
        RetailClient client = new RetailClient();

        public YsRetailUploadErr(string SheetId)
        {
            InitializeComponent();
            _sheetId = SheetId;
        }

        private void RetailUploadErr_Load(object sender, EventArgs e)
        {
            // The form is TopMost; focus is taken so F1/F2 reach ProcessCmdKey.
            this.Focus();
            lb_time.Text = _time.ToString();
            CountDownStart();
            EventActionStart();
        }

        //倒计时
        private void CountDownStart()
        {
            Task.Factory.StartNew(() =>
            {
                while (_time > 0)
                {
                    System.Threading.Thread.Sleep(1000);
                    // Without this check, a result that lands during the sleep sets _time to 0,
                    // the decrement makes it -1, and the timeout branch would still reveal button1
                    // next to a success.
                    if (HasResult) break;
                    _time--;
                    if (_time <= 0)
                    {
                        // Timeout also reveals manual confirm, so the cashier can accept a sale
                        // the server never answered for.
                        showMessage("网络异常，暂无结果，请重新结算", "1");
                        // Called from the worker thread, so this goes through CtrlTool rather than
                        // touching the button directly.
                        CtrlTool.SetControlVisible(button1, true);
                    }
                    else
                    {
                        // Invoke blocks this worker until the UI thread has updated the label.
                        this.Invoke(new Action(() =>
                        {
                            lb_time.Text = _time.ToString();
                        }));

                    }
                }
            });
        }

        /// <summary>
        /// 停止倒计时
        /// </summary>
        private void CountDownEnd()
        {
            _time = 0;
        }

        /// <summary>
        /// 开启查询
        /// </summary>
        private void EventActionStart()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // The try encloses the whole loop, so a single exception ends polling for good
                    // and the countdown is left to report the timeout.
                    while (_time > 0)
                    {
                        System.Threading.Thread.Sleep(3 * 1000);//3秒一次
                        // While offline no query is sent, and the loop only sleeps until the
                        // countdown ends.
                        if (MainMenuForm.isInternet)//保证有网停订当能查到结果
                        {
                            string msg = string.Empty;
                            // 1 is success, 2 to 5 are distinct failures with their own messages;
                            // any other value keeps polling.
                            int result = YsApiHelper.QueryNewRePayOrder(this._sheetId, ref msg);
                            if (result == 1)
                            {
                                IsSuccess = true;
                                showMessage("交易成功", "0");
                                break;
                            }
                            else if (result == 2)
                            {
                                // msg is filled by QueryNewRePayOrder through ref and is shown
                                // only for result 2.
                                showMessage("交易失败，有数错误：" + msg, "1");
                                break;
                            }
                            else if (result == 3)
                            {
                                showMessage("交易失败，网络错误，请检查网络", "1");
                                break;
                            }
                            else if (result == 4)
                            {
                                showMessage("交易失败，服务器网络异常，请联系管理员检查服务器网络", "1");
                                break;
                            }
                            else if (result == 5)
                            {
                                showMessage("交易失败，服务器异常，请联系管理员", "1");
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Share.Log("查询有数结算结果" + this._sheetId + ",出现异常:" + ex.Message, true);
                }
            });
        }

        /// <summary>
        /// 弹框处理
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="status">0成功，1失败</param>
        private void showMessage(string msg, string status)
        {
            // Example: if the countdown has already shown the timeout failure and a query already
            // in flight then returns 1, the success still passes this check and replaces the
            // failure display.
            if (!islock && !this.IsDisposed && (!HasResult || status == "0"))
            {
                HasResult = true;
                // Zeroing _time here makes the query loop exit at its next check and the countdown
                // stop.
                CountDownEnd();
                this.Invoke(new Action(() =>
                {
                    lb_time.Visible = false;
                    lb_result.Text = msg;
                    switch (status)
                    {
                        case "0":
                            pictureBox1.Image = Resources.biglogo_transsuccess;
                            lb_result.ForeColor = System.Drawing.Color.Green;
                            lb_result.Location = new System.Drawing.Point(190, 236);
                            break;
                        case "1":
                            pictureBox1.Image = Resources.biglogo_transfail;
                            lb_result.ForeColor = System.Drawing.Color.Brown;
                            lb_result.Location = new System.Drawing.Point(59, 236);
                            break;
                    }
                    // The cancel button becomes a close button once a result is shown.
                    btn_Close.Text = "关闭(F2)";
                }));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void btn_Close_Click(object sender, EventArgs e)
        {
            if (!islock)
            {
                islock = true;
                // showMessage resets _time to 0, so only a close made while still waiting is
                // logged.
                if (_time > 0)
                {
                    Share.Log("手动关闭单据查询页面", true);
                }
                close();
            }
        }

        /// <summary>
        /// 最后关闭
        /// </summary>
        private void close()
        {
            CountDownEnd();
            // IsSuccess is true only after server result 1 or a manual confirm.
            if (IsSuccess)
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                this.DialogResult = DialogResult.No;
            }
            // Dispose runs before Close, so the DialogResult set above is what the caller of
            // ShowDialog receives.
            this.Dispose();
            this.Close();
        }

        /// <summary>
        /// 人工确认
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            // Manual confirm forces an OK result without server confirmation, so it is logged.
            Share.Log("人工确认该单已经结算", true);
            // Set before close so DialogResult becomes OK even though the server never answered.
            IsSuccess = true;
            this.close();
        }

        /// <summary>
        /// fn键处理
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Win32 key-down message codes; the F-key actions run only on these, not on key-up.
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    // F1 triggers manual confirm only once button1 has been shown.
                    case Keys.F1:
                        if (button1.Visible) button1_Click(null, null);
                        break;
                    case Keys.F2:
                        // F2 goes through btn_Close_Click and its islock guard.
                        btn_Close_Click(null, null);
                        break;
                    default:
                        break;
                }
            }
            // The base result is returned even after F1 or F2 is handled, so those keys still go
            // on to default processing.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lb_result;
        private System.Windows.Forms.Button btn_Close;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lb_time;
        /// <summary>
        /// Manual confirm button, hidden until the countdown times out.
        /// </summary>
        private System.Windows.Forms.Button button1;

        private void InitializeComponent()
        {
            this.lb_result = new System.Windows.Forms.Label();
            this.btn_Close = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lb_time = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.panCon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(93, 20);
            this.labtit.Text = "单据状态查询";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.button1);
            this.panCon.Controls.Add(this.lb_time);
            this.panCon.Controls.Add(this.pictureBox1);
            this.panCon.Controls.Add(this.btn_Close);
            this.panCon.Controls.Add(this.lb_result);
            this.panCon.Size = new System.Drawing.Size(497, 482);
            // 
            // lb_result
            // 
            this.lb_result.AutoSize = true;
            this.lb_result.Font = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_result.ForeColor = System.Drawing.Color.Black;
            this.lb_result.Location = new System.Drawing.Point(133, 236);
            this.lb_result.Name = "lb_result";
            this.lb_result.Size = new System.Drawing.Size(224, 31);
            this.lb_result.TabIndex = 1;
            this.lb_result.Text = "正在查询订单状态...";
            // 
            // btn_Close
            // 
            this.btn_Close.BackColor = System.Drawing.Color.AliceBlue;
            this.btn_Close.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_Close.ForeColor = System.Drawing.Color.Black;
            this.btn_Close.Location = new System.Drawing.Point(58, 408);
            this.btn_Close.Name = "btn_Close";
            this.btn_Close.Size = new System.Drawing.Size(375, 50);
            this.btn_Close.TabIndex = 2;
            this.btn_Close.Text = "取消（F2）";
            this.btn_Close.UseVisualStyleBackColor = false;
            this.btn_Close.Click += new System.EventHandler(this.btn_Close_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Resources.waitingLogo;
            this.pictureBox1.Location = new System.Drawing.Point(182, 64);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(128, 128);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // lb_time
            // 
            this.lb_time.AutoSize = true;
            this.lb_time.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_time.ForeColor = System.Drawing.Color.Red;
            this.lb_time.Location = new System.Drawing.Point(230, 279);
            this.lb_time.Name = "lb_time";
            this.lb_time.Size = new System.Drawing.Size(28, 21);
            this.lb_time.TabIndex = 4;
            this.lb_time.Text = "60";
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.AliceBlue;
            this.button1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button1.ForeColor = System.Drawing.Color.Black;
            this.button1.Location = new System.Drawing.Point(58, 352);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(375, 50);
            this.button1.TabIndex = 5;
            this.button1.Text = "人工确认(F1)";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // YsRetailUploadErr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(499, 513);
            this.Name = "YsRetailUploadErr";
            this.Text = "RetailUploadErr";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.RetailUploadErr_Load);
            this.panCon.ResumeLayout(false);
            this.panCon.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
