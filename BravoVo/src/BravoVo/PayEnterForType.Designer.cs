using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.UserControls;
using BravoVo.Properties;
using UserControlPay = BravoVo.UserControls.UserControlPay;

namespace BravoVo
{
    public class PayEnterForType : System.Windows.Forms.Form
    {
        public int PageNum = 0;    //页码
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public string ReturnType = "";
        public string ReturnNo = "";


        private class BtnPay
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public string Key { get; set; }
            public Bitmap InitPic { get; set; }
            public Bitmap OnPic { get; set; }
        }
        private UserControls.enterCon hand1;
        private UserControls.enterCon hand2;
        private UserControls.enterCon btnEnter;
        private UserControls.enterCon btnBack;
        private UserControlPay.BaseText baseText1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private UserControlPay.NumBoard numBoard1;
        private System.Windows.Forms.LinkLabel linkToWord;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TableLayoutPanel flowPanelPayMentList;
        private List<BtnPay> All = new List<BtnPay>()
        {
            new BtnPay()
            {
                Id = "X1",Key = "F1",InitPic = Resources.x1,OnPic = Resources.x1_selected
            },
           new BtnPay()
            {
                Id = "X2",Key = "F2",InitPic = Resources.x2,OnPic = Resources.x2_selected
            },
           new BtnPay()
            {
                Id = "X3",Key = "F3",InitPic =Resources.x3,OnPic = Resources.x3_selected
            },
           new BtnPay()
            {
                Id = "X4",Key = "F4",InitPic =Resources.x4,OnPic =Resources.x4_selected
            },
           new BtnPay()
            {
                Id = "X9",Key = "F5",InitPic =Resources.x9,OnPic =Resources.x9_selected
            },
           new BtnPay()
            {
                Id = "XA",Key = "F6",InitPic = Resources.xa,OnPic = Resources.xa_selected
            },
           new BtnPay()
            {
                Id = "XN",Key = "F7",InitPic = Resources.xn,OnPic =Resources.xn_selected
            }
        };

        /// <summary>
        ///构造函数
        /// </summary>
        public PayEnterForType()
        {
            InitializeComponent();
            this.numBoard1.setClearAction(OnClearKeyAction);
            this.numBoard1.setEnterAction(OnEnterKeyAction);
            this.btnEnter.Click += btnEnter_Click;
            InitPay();
            this.hand2.Hide();
            this.btnEnter.Enabled = false;
            this.btnEnter.BackgroundImage = Resources.confirm_disable;
            toolTip1.SetToolTip(this.textBox1, "当商户单号字符数大于等于18，确认可以点击");
        }

        private void InitPay()
        {
            var PayList = App_Code.BufferList.EvtatixPaymentList.Join(All, list1 => list1.Id, list2 => list2.Id, (list1, list2) => list1);
            int count = PayList.Count() > 5 ? 5 : PayList.Count();
            enterCon[] eles = new enterCon[count];
            var PayARRAY = PayList.ToArray();
            for (int i = 0; i < count; i++)
            {
                var payment = PayARRAY[i];
                var pay = All.Where(t => t.Id == payment.Id).First();
                eles[i] = AddBtnPay(pay);
            }
            this.flowPanelPayMentList.Controls.AddRange(eles);
            if (PayList.Count() > 5)
            {
                PriorButton.Visible = true;
                NextButton.Visible = true;
            }
            else
            {
                PriorButton.Visible = false;
                NextButton.Visible = false;
            }
        }
        /// <summary>
        /// 上一页按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void PriorButton_Click(object sender, EventArgs e)
        {
            if (PageNum <= 0)
                return;
            this.PageNum--;
            var PayList = App_Code.BufferList.EvtatixPaymentList.Join(All, list1 => list1.Id, list2 => list2.Id, (list1, list2) => list1);
            int count = PayList.Count() - (PageNum * 5);
            count = count > 5 ? 5 : count;
            enterCon[] eles = new enterCon[count];
            var PayARRAY = PayList.ToArray();
            for (int i = 0; i < count; i++)
            {
                var payment = PayARRAY[(PageNum * 5) + i];
                var pay = All.Where(t => t.Id == payment.Id).First();
                eles[i] = AddBtnPay(pay);
            }
            flowPanelPayMentList.Controls.Clear();
            this.flowPanelPayMentList.Controls.AddRange(eles);
        }
        public void NextButton_Click(object sender, EventArgs e)
        {
            var PayList = App_Code.BufferList.EvtatixPaymentList.Join(All, list1 => list1.Id, list2 => list2.Id, (list1, list2) => list1);
            if (PayList.Count() <= (PageNum + 1) * 5)
                return;
            this.PageNum++;
            int count = PayList.Count() - (PageNum * 5);
            count = count > 5 ? 5 : count;
            enterCon[] eles = new enterCon[count];
            var PayARRAY = PayList.ToArray();
            for (int i = 0; i < count; i++)
            {
                var payment = PayARRAY[(PageNum * 5) + i];
                var pay = All.Where(t => t.Id == payment.Id).First();
                eles[i] = AddBtnPay(pay);
            }
            flowPanelPayMentList.Controls.Clear();
            this.flowPanelPayMentList.Controls.AddRange(eles);
        }
        private void InitPayPic()
        {
            foreach (var item in flowPanelPayMentList.Controls)
            {
                var control = (enterCon)item;
                control.BackgroundImage = All.Where(t => t.Id == control.Name).First().InitPic;
            }
        }
        private UserControls.enterCon AddBtnPay(BtnPay pay)
        {
            var ele = new UserControls.enterCon()
            {
                Name = pay.Id,
                labStrText = "",
                BackgroundImage = pay.InitPic,
                Size = new System.Drawing.Size(107, 86),
                Margin = new System.Windows.Forms.Padding(0)
            };
            ele.Click += new System.EventHandler(eleClick);
            return ele;
        }

        /// <summary>
        /// 清除
        /// </summary>
        public void OnClearKeyAction()
        {
            this.GetFocusedControl().Text = "";
        }

        /// <summary>
        /// 回车
        /// </summary>
        public void OnEnterKeyAction()
        {
            if (ReturnType == "")
            {
                MessageHelper.ShowInfo("请选择支付方式");
                return;
            }
            if (textBox1.Text == "")
            {
                MessageHelper.ShowInfo("请输入商户单号");
                return;
            }
            if (textBox1.Text.Replace(" ", "").Length < 18)
            {
                MessageHelper.ShowInfo("商户单号字符数必须大于等于18位");
                return;
            }
            ReturnNo = textBox1.Text.Replace(" ", "");
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnEnter_Click(object sender, EventArgs e)
        {
            OnEnterKeyAction();
        }
        private void linkToWord_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("如何获取商户单号.mht");
        }
        private void eleClick(object sender, EventArgs e)
        {
            if (sender != null)
            {
                InitPayPic();
                var fly = sender as UserControls.enterCon;
                var eleType = fly.Name;
                fly.BackgroundImage = All.Where(t => t.Id == eleType).First().OnPic;
                ReturnType = eleType;
                hand1.Hide();
                hand2.Show();
                textBox1.Focus();
                toolTip1.Show("当商户单号字符数大于等于18，确认可以点击", textBox1, 140, 30);
            }
        }
        /// <summary>
        /// 根据按键触发
        /// </summary>
        /// <param name="KeyName"></param>
        private void eleClick(string KeyName)
        {
            var selePays = All.Where(t => t.Key == KeyName).ToList();
            if (selePays.Count > 0)
            {
                var pay = selePays.First();
                UserControls.enterCon btnView = null;
                foreach (Control ctrl in this.flowPanelPayMentList.Controls)
                {
                    if (ctrl.Name == pay.Id)
                    {
                        btnView = (UserControls.enterCon)ctrl;
                        break;
                    }
                }
                eleClick(btnView, null);
            }
        }
        private void PayEnterForType_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    OnEnterKeyAction();
                    break;
                case Keys.Escape:
                    btnBack_Click(null, null);
                    break;
                case Keys.F1:
                case Keys.F2:
                case Keys.F3:
                case Keys.F4:
                case Keys.F5:
                case Keys.F6:
                case Keys.F7:
                    eleClick(e.KeyCode.ToString());
                    break;
                case Keys.PageUp:
                    PriorButton_Click(null, null);
                    break;
                case Keys.PageDown:
                    NextButton_Click(null, null);
                    break;
            }
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            if (textBox1.Text.Length >= 18)
            {
                btnEnter.Enabled = true;
                btnEnter.BackgroundImage = Resources.confirm;
            }
            else
            {
                btnEnter.Enabled = false;
                btnEnter.BackgroundImage = Resources.confirm_disable;
            }
            toolTip1.Hide(this.textBox1);
        }
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.linkToWord = new System.Windows.Forms.LinkLabel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.flowPanelPayMentList = new System.Windows.Forms.TableLayoutPanel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.numBoard1 = new BravoVo.UserControls.UserControlPay.NumBoard();
            this.baseText1 = new BravoVo.UserControls.UserControlPay.BaseText();
            this.btnBack = new BravoVo.UserControls.enterCon();
            this.btnEnter = new BravoVo.UserControls.enterCon();
            this.hand2 = new BravoVo.UserControls.enterCon();
            this.hand1 = new BravoVo.UserControls.enterCon();
            this.PriorButton = new System.Windows.Forms.PictureBox();
            this.NextButton = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.PriorButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NextButton)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(92, 50);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 27);
            this.label1.TabIndex = 10;
            this.label1.Text = "请选择";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(92, 131);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(88, 25);
            this.label2.TabIndex = 11;
            this.label2.Text = "商户单号";
            // 
            // linkToWord
            // 
            this.linkToWord.AutoSize = true;
            this.linkToWord.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.linkToWord.Location = new System.Drawing.Point(196, 185);
            this.linkToWord.Name = "linkToWord";
            this.linkToWord.Size = new System.Drawing.Size(154, 21);
            this.linkToWord.TabIndex = 13;
            this.linkToWord.TabStop = true;
            this.linkToWord.Text = "如何获取商户单号？";
            this.linkToWord.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkToWord_LinkClicked);
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox1.Location = new System.Drawing.Point(220, 129);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(396, 27);
            this.textBox1.TabIndex = 14;
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // flowPanelPayMentList
            // 
            this.flowPanelPayMentList.ColumnCount = 5;
            this.flowPanelPayMentList.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.flowPanelPayMentList.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.flowPanelPayMentList.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.flowPanelPayMentList.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.flowPanelPayMentList.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.flowPanelPayMentList.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.flowPanelPayMentList.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.flowPanelPayMentList.Location = new System.Drawing.Point(200, 20);
            this.flowPanelPayMentList.Margin = new System.Windows.Forms.Padding(0);
            this.flowPanelPayMentList.Name = "flowPanelPayMentList";
            this.flowPanelPayMentList.RowCount = 1;
            this.flowPanelPayMentList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.flowPanelPayMentList.Size = new System.Drawing.Size(550, 90);
            this.flowPanelPayMentList.TabIndex = 15;
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ShowAlways = true;
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.toolTip1.ToolTipTitle = "提示";
            // 
            // numBoard1
            // 
            this.numBoard1.BackColor = System.Drawing.Color.Transparent;
            this.numBoard1.Location = new System.Drawing.Point(260, 218);
            this.numBoard1.Name = "numBoard1";
            this.numBoard1.Size = new System.Drawing.Size(308, 267);
            this.numBoard1.TabIndex = 12;
            // 
            // baseText1
            // 
            this.baseText1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.baseText1.Location = new System.Drawing.Point(200, 115);
            this.baseText1.Margin = new System.Windows.Forms.Padding(0);
            this.baseText1.Name = "baseText1";
            this.baseText1.Padding = new System.Windows.Forms.Padding(1);
            this.baseText1.Size = new System.Drawing.Size(436, 56);
            this.baseText1.TabIndex = 9;
            // 
            // btnBack
            // 
            this.btnBack.BackgroundImage = ((System.Drawing.Image)(Resources._return));
            this.btnBack.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnBack.defaultBackImage = ((System.Drawing.Image)(Resources._return));
            this.btnBack.IsActive = 0;
            this.btnBack.labColor = System.Drawing.Color.White;
            this.btnBack.labFont = new System.Drawing.Font("微软雅黑", 15.75F);
            this.btnBack.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnBack.labStrText = "";
            this.btnBack.Location = new System.Drawing.Point(445, 491);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(242, 83);
            this.btnBack.TabIndex = 8;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnEnter
            // 
            this.btnEnter.BackgroundImage = ((System.Drawing.Image)(Resources.confirm));
            this.btnEnter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnEnter.defaultBackImage = ((System.Drawing.Image)(Resources.confirm));
            this.btnEnter.IsActive = 0;
            this.btnEnter.labColor = System.Drawing.Color.White;
            this.btnEnter.labFont = new System.Drawing.Font("微软雅黑", 15.75F);
            this.btnEnter.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnEnter.labStrText = "";
            this.btnEnter.Location = new System.Drawing.Point(147, 491);
            this.btnEnter.Name = "btnEnter";
            this.btnEnter.Size = new System.Drawing.Size(242, 83);
            this.btnEnter.TabIndex = 7;
            // 
            // hand2
            // 
            this.hand2.BackgroundImage = ((System.Drawing.Image)(Resources.hand));
            this.hand2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hand2.defaultBackImage = ((System.Drawing.Image)(Resources.hand));
            this.hand2.IsActive = 0;
            this.hand2.labColor = System.Drawing.Color.White;
            this.hand2.labFont = new System.Drawing.Font("微软雅黑", 15.75F);
            this.hand2.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hand2.labStrText = "";
            this.hand2.Location = new System.Drawing.Point(30, 115);
            this.hand2.Name = "hand2";
            this.hand2.Size = new System.Drawing.Size(56, 56);
            this.hand2.TabIndex = 1;
            // 
            // hand1
            // 
            this.hand1.BackgroundImage = ((System.Drawing.Image)(Resources.hand));
            this.hand1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hand1.defaultBackImage = ((System.Drawing.Image)(Resources.hand));
            this.hand1.IsActive = 0;
            this.hand1.labColor = System.Drawing.Color.White;
            this.hand1.labFont = new System.Drawing.Font("微软雅黑", 15.75F);
            this.hand1.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hand1.labStrText = "";
            this.hand1.Location = new System.Drawing.Point(30, 36);
            this.hand1.Name = "hand1";
            this.hand1.Size = new System.Drawing.Size(56, 56);
            this.hand1.TabIndex = 0;
            // 
            // PriorButton
            // 
            this.PriorButton.Image = ((System.Drawing.Image)(Resources.retailpre));
            this.PriorButton.Location = new System.Drawing.Point(171, 49);
            this.PriorButton.Name = "PriorButton";
            this.PriorButton.Size = new System.Drawing.Size(15, 28);
            this.PriorButton.TabIndex = 16;
            this.PriorButton.TabStop = false;
            this.PriorButton.Click += new System.EventHandler(this.PriorButton_Click);
            // 
            // NextButton
            // 
            this.NextButton.Image = ((System.Drawing.Image)(Resources.retailnext));
            this.NextButton.Location = new System.Drawing.Point(762, 49);
            this.NextButton.Name = "NextButton";
            this.NextButton.Size = new System.Drawing.Size(15, 28);
            this.NextButton.TabIndex = 17;
            this.NextButton.TabStop = false;
            this.NextButton.Click += new System.EventHandler(this.NextButton_Click);
            // 
            // PayEnterForType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(798, 596);
            this.Controls.Add(this.NextButton);
            this.Controls.Add(this.PriorButton);
            this.Controls.Add(this.flowPanelPayMentList);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.linkToWord);
            this.Controls.Add(this.numBoard1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.baseText1);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnEnter);
            this.Controls.Add(this.hand2);
            this.Controls.Add(this.hand1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "PayEnterForType";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PayEnterForType";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PayEnterForType_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.PriorButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NextButton)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.PictureBox PriorButton;
        private System.Windows.Forms.PictureBox NextButton;

    }
}
