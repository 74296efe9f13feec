using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.App_Code;
using CybeLix;
using DorraVik;
using PelroTor;
using VELTELIX.print;

namespace BravoVo.MainMenu
{
    /// <summary>
    /// 日结：本店本营业日（_SysSetting.DutyTime）各项汇总（名称、金额）；fromServer 为 true（后台模式）时取总部数据，否则取本机销售库。
    /// “打印”打出日结单。
    /// </summary>
    public class DaySettlementForm : Form
    {
        private readonly bool fromServer;
        private readonly bool isDaySum;
        private readonly string title;
        private readonly DataGridView dgvSum = new DataGridView();
        private DataTable sumTable;

        public DaySettlementForm(bool fromServer) : this(fromServer, true, "日结")
        {
        }

        protected DaySettlementForm(bool fromServer, bool isDaySum, string title)
        {
            this.fromServer = fromServer;
            this.isDaySum = isDaySum;
            this.title = title;
            this.Text = title;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(460, 460);
            this.Controls.Add(new Label { Text = "营业日期：" + _SysSetting.DutyTime + (isDaySum ? "" : "    收银员：" + User.userName), Location = new Point(15, 15), AutoSize = true });
            this.dgvSum.Location = new Point(15, 45);
            this.dgvSum.Size = new Size(430, 350);
            this.dgvSum.ReadOnly = true;
            this.dgvSum.AllowUserToAddRows = false;
            this.dgvSum.RowHeadersVisible = false;
            Button btnPrint = new Button { Text = "打印", Location = new Point(255, 412) };
            btnPrint.Click += new EventHandler(this.btnPrint_Click);
            Button btnClose = new Button { Text = "关闭", Location = new Point(355, 412), DialogResult = DialogResult.Cancel };
            this.CancelButton = btnClose;
            this.Controls.AddRange(new Control[] { this.dgvSum, btnPrint, btnClose });
            this.Shown += (s, e) => this.LoadSum();
        }

        private string OperId
        {
            get { return this.isDaySum ? "" : User.userId; }
        }

        private void LoadSum()
        {
            try
            {
                this.sumTable = this.fromServer
                    ? new RetailClient().GetCashierDaysumDate(this.OperId, _SysSetting.DutyTime, User.posBranchId, this.isDaySum, User.posId)
                    : new RetailBLL().GetCashierDaysumDate(User.posBranchId, _SysSetting.DutyTime, this.OperId, this.isDaySum, User.posId);
                this.dgvSum.DataSource = this.sumTable;
                // 首笔、末笔交易时间：班结单的开始、结束日期
                if (this.sumTable != null && this.sumTable.Rows.Count > 0 && this.sumTable.Columns.Contains("BeginWorkTime"))
                {
                    _SysSetting.BeginWorkTime = this.sumTable.Rows[0]["BeginWorkTime"].ToString();
                    _SysSetting.EndWorkTime = this.sumTable.Rows[0]["EndWorkTime"].ToString();
                }
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo(this.title + "数据获取失败：" + ex.Message);
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            if (this.sumTable == null)
            {
                return;
            }
            new PosPrint().WriteShiftsSettlement(this.sumTable, _SysSetting.DutyTime, this.title, this.OperId, this.isDaySum ? "" : User.userName);
            FactoryPrint.GetPrintObj("").ExecPrint(true);
            Share.Log(this.title + "打印", true);
        }
    }
}
