/*
 * Shows a 60-second wait dialog after a retail upload fails and polls the server for the sheet's
 * state. On load, one background task counts down once per second and another queries RetailClient
 * every three seconds; both loops end when _time reaches zero. showMessage settles the outcome,
 * stops the countdown and updates the UI through Invoke. Closing maps IsSuccess to DialogResult.OK
 * or No. A server status of "1" stores the sheet id in SheetIdInfo.KeepSheetId before failure is
 * reported.
 */
using CybeLix;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.Properties;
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
    public class RetailUploadErr : BravoVo.FuctionForm.Pageborder
    {
        private bool IsSuccess = false;
        private bool HasResult = false;
        /// <summary>
        /// _time is shared by both background loops and the close path. Setting it to 0 is how both
        /// loops are stopped.
        /// </summary>
        private int _time = 60;
        private string _sheetId = "";
        private double _Amount;
        public string _VipId = "";
        /// <summary>
        /// Set once the user closes the dialog. After that, no later result can touch the form.
        /// </summary>
        bool islock = false;
        RetailClient client = new RetailClient();
        public RetailUploadErr(string SheetId, double Amount, string VipId,RetailUploadInfo info)
        {
            InitializeComponent();
            _sheetId = SheetId;
            _Amount = Amount;
            _VipId = VipId;
        }
        private void RetailUploadErr_Load(object sender, EventArgs e)
        {
            lb_time.Text = _time.ToString();
            CountDownStart();
            EventActionStart();
        }

        //倒计时
        private void CountDownStart()
        {
            Task.Factory.StartNew(() =>
            {
                // Each tick sleeps first, so the label first shows 59 one second after load. When
                // the count reaches 0, a timeout failure is raised, which showMessage ignores if a
                // result already arrived.
                while (_time > 0)
                {
                    System.Threading.Thread.Sleep(1000);
                    _time--;
                    if (_time <= 0)
                    {
                        showMessage("网络异常，暂无结果，请重新结算", "1");
                    }
                    else
                    {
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
                while (_time > 0)
                {
                    try
                    {
                        System.Threading.Thread.Sleep(3 * 1000);//3秒一次
                        // "2" is the default when MainMenuForm.isInternet is false, so offline
                        // rounds skip the query and keep waiting. Any server value other than "0"
                        // or "1" also just waits for the next three-second round.
                        string Status = "2";
                        if (MainMenuForm.isInternet)//保证有网停订当能查到结果
                        {
                            Status = client.IsExistRetailId(_sheetId, _Amount, _VipId);
                            Share.Log("查询零售单结果" + this._sheetId + ",金额为" + this._Amount + "会员为" + this._VipId + ":" + Status, true);
                            if (Status == "0")
                            {
                                IsSuccess = true;
                                showMessage("交易成功", "0");
                                break;
                            }
                            else if (Status == "1")//单据改变的情况，生产销售单重新上传
                            {
                                SheetIdInfo.KeepSheetId = this._sheetId;
                                showMessage("交易失败，单据改变，请重新结算", "1");
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception is logged and polling continues until the countdown ends.
                        Share.Log("查询零售单结果" + this._sheetId + ",出现异常:" + ex.Message, true);
                    }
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
            // A result is accepted only while the form is unlocked and not disposed. Only the
            // first result counts, unless the later one is a success, which can replace an earlier
            // failure such as the timeout.
            if (!islock && !this.IsDisposed && (!HasResult || status == "0"))
            {
                HasResult = true;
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
                    btn_Close.Text = "关闭";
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
                // _time above 0 means no result has arrived and the countdown has not expired, so
                // only an early manual close is logged.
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
            // Stopping the countdown first ends both background loops at their next check. The
            // dialog result is OK only when a query returned status "0".
            CountDownEnd();
            if (IsSuccess)
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                this.DialogResult = DialogResult.No;
            }
            this.Dispose();
            this.Close();
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lb_result;
        private System.Windows.Forms.Button btn_Close;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lb_time;

        private void InitializeComponent()
        {
            this.lb_result = new System.Windows.Forms.Label();
            this.btn_Close = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lb_time = new System.Windows.Forms.Label();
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
            this.btn_Close.Location = new System.Drawing.Point(58, 382);
            this.btn_Close.Name = "btn_Close";
            this.btn_Close.Size = new System.Drawing.Size(375, 50);
            this.btn_Close.TabIndex = 2;
            this.btn_Close.Text = "取消";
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
            // RetailUploadErr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(499, 513);
            this.Name = "RetailUploadErr";
            this.Text = "RetailUploadErr";
            this.Load += new System.EventHandler(this.RetailUploadErr_Load);
            this.panCon.ResumeLayout(false);
            this.panCon.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
