using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorraVik;

namespace BravoVo
{
    /// <summary>
    /// 基础库损坏时的修复：找出读不出的同步表，把它们的同步流水号清零，下次登录同步时重新下载这些表。
    /// </summary>
    public class LoginFixDataSync : Form
    {
        private readonly Label labMsg = new Label();

        public List<string> BadTableNames { get; private set; }

        public LoginFixDataSync()
        {
            this.Text = "数据修复";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ClientSize = new Size(420, 150);
            this.labMsg.Location = new Point(20, 20);
            this.labMsg.Size = new Size(380, 70);
            this.labMsg.Text = "正在检查本地数据…";
            Button btnOk = new Button { Text = "确定", Location = new Point(320, 105), DialogResult = DialogResult.OK };
            this.AcceptButton = btnOk;
            this.Controls.AddRange(new Control[] { this.labMsg, btnOk });
            this.Shown += (s, e) => this.FixData();
        }

        public void FixData()
        {
            try
            {
                CommonBll bll = new CommonBll();
                this.BadTableNames = bll.GetBadTableNames();
                if (this.BadTableNames.Count == 0)
                {
                    this.labMsg.Text = "本地数据检查完成，同步表均可读取。";
                    return;
                }
                string names = string.Join(",", this.BadTableNames.Select(t => "'" + t.Replace("'", "''") + "Entity'"));
                bll.UpdateMaxFlowId(names, 0);
                Share.Log("数据修复，重新下载：" + string.Join(",", this.BadTableNames), true);
                this.labMsg.Text = "以下数据已损坏，将在登录同步时重新下载：" + string.Join("，", this.BadTableNames);
            }
            catch (Exception ex)
            {
                Share.Log("数据修复失败：" + ex.Message, false);
                this.labMsg.Text = "数据修复失败：" + ex.Message;
            }
        }
    }
}
