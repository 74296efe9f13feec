using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BravoVo.MenuSetting;
using CybeLix;
using JalnoVo;

namespace BravoVo
{
    /// <summary>
    /// 会员信息确认：显示会员卡号、姓名、类别、余额、积分；联网时列出会员的计次商品。
    /// 确定即使用该会员；选了计次商品时 TempItemId 为其商品编号，VipConsumeItemEntityList 为所选计次商品。
    /// </summary>
    public class SearchVipInfoNew : Form
    {
        public static string TempItemId = "";

        public List<VipConsumeItemEntity> VipConsumeItemEntityList;

        private readonly ReturnICCard returnIcCard;
        private readonly DataGridView dgvConsume = new DataGridView();
        private readonly List<VipConsumeItemEntity> consumeItems = new List<VipConsumeItemEntity>();

        public SearchVipInfoNew(Vip vip) : this(vip, null)
        {
        }

        public SearchVipInfoNew(Vip vip, ReturnICCard returnIcCard)
        {
            this.returnIcCard = returnIcCard;
            TempItemId = "";
            this.Text = "会员信息";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(520, 380);
            string[] lines = {
                "会员卡号：" + vip.Id,
                "姓    名：" + vip.VipName,
                "手    机：" + vip.Mobile,
                "会员类别：" + vip.VipClsName,
                "卡内余额：" + vip.Balance.ToString("f2"),
                "可用积分：" + vip.Integral.ToString()
            };
            for (int i = 0; i < lines.Length; i++)
            {
                Label lab = new Label();
                lab.Text = lines[i];
                lab.AutoSize = true;
                lab.Location = new Point(20 + (i % 2) * 250, 15 + (i / 2) * 30);
                this.Controls.Add(lab);
            }
            this.dgvConsume.Location = new Point(20, 110);
            this.dgvConsume.Size = new Size(480, 200);
            this.dgvConsume.ReadOnly = true;
            this.dgvConsume.AllowUserToAddRows = false;
            this.dgvConsume.RowHeadersVisible = false;
            this.dgvConsume.MultiSelect = false;
            this.dgvConsume.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvConsume.Columns.Add("ItemName", "计次商品");
            this.dgvConsume.Columns.Add("RemainCounter", "剩余次数");
            this.dgvConsume.Columns.Add("EndDate", "有效期至");
            this.dgvConsume.Columns["ItemName"].Width = 220;
            if (MainMenuForm.isInternet && !string.IsNullOrEmpty(vip.Id))
            {
                try
                {
                    this.consumeItems = new VipClient().GetVipConsumeItem(vip.Id) ?? new List<VipConsumeItemEntity>();
                }
                catch (Exception ex)
                {
                    Share.Log("查询会员计次商品失败：" + ex.Message, false);
                }
            }
            foreach (VipConsumeItemEntity c in this.consumeItems)
            {
                this.dgvConsume.Rows.Add(c.ItemName, c.RemainCounter, c.EndDate);
            }
            this.dgvConsume.ClearSelection();
            this.dgvConsume.Visible = this.consumeItems.Count > 0;
            Button btnOk = new Button();
            btnOk.Text = "确定";
            btnOk.Location = new Point(320, 330);
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button();
            btnCancel.Text = "取消";
            btnCancel.Location = new Point(420, 330);
            btnCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { this.dgvConsume, btnOk, btnCancel });
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (this.dgvConsume.Visible && this.dgvConsume.SelectedRows.Count > 0)
            {
                VipConsumeItemEntity c = this.consumeItems[this.dgvConsume.SelectedRows[0].Index];
                this.VipConsumeItemEntityList = new List<VipConsumeItemEntity> { c };
                TempItemId = c.ItemId;
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
