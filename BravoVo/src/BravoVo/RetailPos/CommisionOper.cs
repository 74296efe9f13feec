/*
 * Modal authorization dialog: the operator enters a user id and password with the keyboard or the
 * on-screen number pad, and QueryOperIdPwd loads the operator through OperatorBLL and checks the
 * password and status. On success it stores the id, grant string and discount rate in private
 * fields and closes with DialogResult.OK, so callers read CashierGrant, DiscountRate and OperId
 * after the dialog returns. Escape, CloseForm and keyCloseAction all close with Cancel, which
 * leaves those values empty or zero. Enter moves focus from the id box to the password box, and
 * Enter in the password box runs the check.
 */
using System;
using System.Windows.Forms;
using DorraVik;
using JalnoVo;
using BravoVo.App_Code;

namespace BravoVo.RetailPos
{
    public partial class CommisionOper : BaseInputForm
    {
        /// <summary>
        /// Only a successful QueryOperIdPwd sets these fields, so a cancelled dialog leaves them as
        /// empty strings and 0.
        /// </summary>
        private string _cashierGrant = string.Empty;
        private string _operId = string.Empty;
        private double _discountRate;

        /// <summary>
        /// Adds extended window style bits to the handle the form creates. The second bit is added
        /// only when IsXpOr2003 is exactly the lowercase string "true".
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams Result = base.CreateParams;
                Result.ExStyle |= 0x02000000;
                if (_SysSetting.IsXpOr2003 == "true")
                {
                    Result.ExStyle |= 0x00080000;
                }
                return Result;
            }
        }

        public string CashierGrant
        {
            get
            {
                return _cashierGrant;
            }
        }

        public double DiscountRate
        {
            get
            {
                return _discountRate;
            }
        }

        public string OperId
        {
            get
            {
                return _operId;
            }
        }

        /// <summary>
        /// The designer sets Text to 授权, so a commisionName of "折扣" gives the title "[折扣]授权".
        /// </summary>
        public CommisionOper(string commisionName)
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterScreen;
            lblTitle.Text = string.Format("[{0}]{1}", commisionName, Text);
        }

        /// <summary>
        /// On a key-down or system key-down of Escape, the form is cancelled and closed. The
        /// message still goes on to the base handler, whose return value decides whether the key
        /// counts as handled.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                if (keyData == Keys.Escape)
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }                
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Closing requests from the base form end as Cancel, the same as Escape.
        /// </summary>
        protected override void CloseForm()
        {
            this.keyCloseAction();
        }

        private void CommisionOper_Load(object sender, EventArgs e)
        {
            this.ActiveControl = this.txtOperId;
        }

        /// <summary>
        /// Clears whatever control has focus by sending keystrokes to it: End, then Shift+Home to
        /// select back to the start, then Delete. It only clears a text box if focus is already in
        /// one.
        /// </summary>
        public void keyClearAction()
        {
            SendKeys.SendWait("{END}");
            SendKeys.SendWait("+{HOME}");
            SendKeys.SendWait("{DEL}");
        }

        /// <summary>
        /// Does the same as the OK label. If neither text box has focus, nothing happens.
        /// </summary>
        public void keyEnterAction()
        {
            if (this.txtOperId.Focused)
            {
                this.txtOperPw.Focus();
            }
            else if (this.txtOperPw.Focused)
            {
                this.QueryOperIdPwd();
            }
        }

        public void keyCloseAction()
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #region 事件处理

        private void labClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void labClear_Click(object sender, EventArgs e)
        {
            SendKeys.SendWait("{END}");
            SendKeys.SendWait("+{HOME}");
            SendKeys.SendWait("{DEL}");
        }

        /// <summary>
        /// Bound to lblOk in the designer, so clicking OK either advances focus or submits,
        /// depending on which box is focused.
        /// </summary>
        private void labEnd_Click(object sender, EventArgs e)
        {
            if (this.txtOperId.Focused)
            {
                this.txtOperPw.Focus();
            }
            else if (this.txtOperPw.Focused)
            {
                this.QueryOperIdPwd();
            }
        }

        private void btnSelectOper_Click(object sender, EventArgs e)
        {
            this.QueryOperIdPwd();
        }

        /// <summary>
        /// Both inputs are trimmed, so spaces around the password are ignored, and the password
        /// comparison is exact and case-sensitive. The checks run in this order: no record or an
        /// empty Id or Name, wrong password, Status other than "1". The first failure shows a
        /// message, refocuses the relevant box and keeps the dialog open.
        /// </summary>
        private void QueryOperIdPwd()
        {
            string OperId = txtOperId.Text.Trim();
            string OperPw = txtOperPw.Text.Trim();

            Operator Model = new OperatorBLL().Load(OperId);
            if (Model != null)
            {
                if (string.IsNullOrEmpty(Model.Id) || string.IsNullOrEmpty(Model.Name))
                {
                    MessageHelper.ShowInfo("用户不存在！");
                    txtOperId.Focus();
                    return;
                }
                if (!Model.Password.Equals(OperPw))
                {
                    MessageHelper.ShowInfo("密码不对！");
                    txtOperPw.Focus();
                    return;
                }
                if (!Model.Status.Equals("1"))
                {
                    MessageHelper.ShowInfo("该用户已停用！");
                    txtOperId.Focus();
                    return;
                }

                // The results are stored before DialogResult is set, so they are in place by the
                // time the caller sees OK.
                this._operId = Model.Id;
                this._cashierGrant = Model.CashierGrant;
                this._discountRate = Model.DiscountRate;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                MessageHelper.ShowInfo("用户不存在！");
                txtOperId.Focus();
            }
        }

        /// <summary>
        /// Enter moves on only when the trimmed id is not empty.
        /// </summary>
        private void txtOperId_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (!string.IsNullOrEmpty(txtOperId.Text.Trim()))
                {
                    this.txtOperPw.Focus();
                }
            }
        }

        /// <summary>
        /// This guard tests the id box, not the password box, so an empty password still reaches
        /// QueryOperIdPwd and is checked against the stored password.
        /// </summary>
        private void txtOperPw_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (!string.IsNullOrEmpty(txtOperId.Text.Trim()))
                {
                    this.QueryOperIdPwd();
                }
            }
        }

        #endregion

    }
}
