using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DorraVik;
using Quanerel.Core;

namespace BravoVo.SheetInfo.SheetInfoForm
{
    /// <summary>
    /// 选择退货原因：列出本地字典中的退货原因（DeliveryReturningBLL.GetReason），双击或确定选中，
    /// _ReasonIdAndName 为 "[原因号]原因名"。
    /// </summary>
    public class SelectReason : Form
    {
        public string _ReasonIdAndName = "";

        private readonly List<KeyValuePair<string, string>> reasons = new List<KeyValuePair<string, string>>();
        private readonly ListBox lstReason = new ListBox();

        public SelectReason()
        {
            this.Text = "选择原因";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(360, 320);
            this.lstReason.Location = new Point(15, 15);
            this.lstReason.Size = new Size(330, 240);
            this.lstReason.DoubleClick += (s, e) => this.btnOk_Click(s, e);
            Button btnOk = new Button { Text = "确定", Location = new Point(160, 275) };
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button { Text = "取消", Location = new Point(260, 275), DialogResult = DialogResult.Cancel };
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { this.lstReason, btnOk, btnCancel });
            this.Load += SelectReason_Load;
        }

        private void SelectReason_Load(object sender, EventArgs e)
        {
            DataTable dt = new DeliveryReturningBLL().GetReason();
            foreach (DataRow dr in dt.Rows)
            {
                string id = BaseUtil.VarToStr(dr["OptionId"]).Trim();
                string name = BaseUtil.VarToStr(dr["OptionName"]).Trim();
                this.reasons.Add(new KeyValuePair<string, string>(id, name));
                this.lstReason.Items.Add("[" + id + "]" + name);
            }
            if (this.lstReason.Items.Count > 0) this.lstReason.SelectedIndex = 0;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (this.lstReason.SelectedIndex < 0)
            {
                MessageHelper.ShowInfo("请选择原因！");
                return;
            }
            KeyValuePair<string, string> reason = this.reasons[this.lstReason.SelectedIndex];
            this._ReasonIdAndName = "[" + reason.Key + "]" + reason.Value;
            this.DialogResult = DialogResult.OK;
        }
    }
}
