using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CybeLix;

namespace BravoVo.VipManage
{
    /// <summary>有数会员充值：选择门店的充值规则（套餐）；确定后 Current 为所选规则，CurrentIndex 为其序号（从 1 起）。</summary>
    public class FrmYsSchemeSelect : Form
    {
        public YsRechargeRuleEntity Current { get; private set; }

        public int CurrentIndex { get; private set; }

        private readonly List<YsRechargeRuleEntity> ruleList;
        private readonly DataGridView dgvRule = new DataGridView();

        public FrmYsSchemeSelect(List<YsRechargeRuleEntity> rechargeRuleList)
        {
            this.ruleList = rechargeRuleList ?? new List<YsRechargeRuleEntity>();
            this.Text = "选择充值套餐";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(560, 340);
            this.dgvRule.Location = new Point(15, 15);
            this.dgvRule.Size = new Size(530, 260);
            this.dgvRule.ReadOnly = true;
            this.dgvRule.AllowUserToAddRows = false;
            this.dgvRule.RowHeadersVisible = false;
            this.dgvRule.MultiSelect = false;
            this.dgvRule.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvRule.Columns.Add("Name", "套餐");
            this.dgvRule.Columns.Add("money", "充值金额");
            this.dgvRule.Columns.Add("giveMoney", "赠送金额");
            this.dgvRule.Columns.Add("giveIntegral", "赠送积分");
            for (int i = 0; i < this.ruleList.Count; i++)
            {
                YsRechargeRuleEntity rule = this.ruleList[i];
                this.dgvRule.Rows.Add("套餐" + (i + 1), rule.money, rule.giveMoney, rule.giveIntegral);
            }
            this.dgvRule.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) this.btnOk_Click(s, e); };
            Button btnOk = new Button();
            btnOk.Text = "确定";
            btnOk.Location = new Point(360, 295);
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button();
            btnCancel.Text = "取消";
            btnCancel.Location = new Point(460, 295);
            btnCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { this.dgvRule, btnOk, btnCancel });
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (this.dgvRule.CurrentRow == null || this.dgvRule.CurrentRow.Index >= this.ruleList.Count)
            {
                MessageHelper.ShowInfo("请选择充值套餐！");
                return;
            }
            this.CurrentIndex = this.dgvRule.CurrentRow.Index + 1;
            this.Current = this.ruleList[this.dgvRule.CurrentRow.Index];
            this.DialogResult = DialogResult.OK;
        }
    }
}
