using CybeLix;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BravoVo.SheetInfo.SheetInfoForm
{
    /// <summary>
    /// 盘点单提交等待框：后台把盘点单和明细交给 SheetClient.SaveAndApproveStockTaking（isApprove 为 true 时
    /// 保存并审核），期间显示“请稍候”；完成后以 OK 关闭，结果在 msgInfo 中。
    /// </summary>
    public class WaitingForm : Form
    {
        public class MsgInfo
        {
            public bool result { get; set; }
            public string msg { get; set; }
        }

        public MsgInfo msgInfo = new MsgInfo { result = false, msg = "" };

        private readonly StockTaking stockTaking;
        private readonly List<SheetDetail> details;
        private readonly bool isApprove;

        public WaitingForm(StockTaking stockTaking, List<SheetDetail> details, bool isApprove)
        {
            this.stockTaking = stockTaking;
            this.details = details;
            this.isApprove = isApprove;
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(320, 80);
            this.Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font("微软雅黑", 12F),
                Text = isApprove ? "正在保存审核，请稍候…" : "正在保存，请稍候…"
            });
            this.Shown += WaitingForm_Shown;
        }

        private void WaitingForm_Shown(object sender, EventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    SaveAndApproveStockTakingRequest request = new SaveAndApproveStockTakingRequest();
                    request.StockTaking = this.stockTaking;
                    request.ItemAndItemQty = this.details;
                    request.IsApprove = this.isApprove;
                    this.msgInfo.result = new SheetClient().SaveAndApproveStockTaking(request);
                    this.msgInfo.msg = this.msgInfo.result ? "" : (this.isApprove ? "保存审核失败" : "保存失败");
                }
                catch (Exception ex)
                {
                    this.msgInfo.result = false;
                    this.msgInfo.msg = ex.Message;
                }
            }).ContinueWith(t =>
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
