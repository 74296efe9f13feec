using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BravoVo.App_Code;
using JalnoVo;

namespace BravoVo
{
    /// <summary>快捷键说明：列出快捷键设置中的功能及其按键。</summary>
    public class HotKeyHelp : Form
    {
        public HotKeyHelp()
        {
            this.Text = "快捷键说明";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(460, 420);
            DataGridView dgv = new DataGridView
            {
                Location = new Point(15, 15),
                Size = new Size(430, 350),
                ReadOnly = true,
                AllowUserToAddRows = false,
                RowHeadersVisible = false
            };
            dgv.Columns.Add("FuncName", "功能");
            dgv.Columns.Add("KeyName", "快捷键");
            dgv.Columns.Add("FuncDesc", "说明");
            dgv.Columns["FuncName"].Width = 150;
            dgv.Columns["FuncDesc"].Width = 180;
            foreach (SysHotKeyConfig c in BufferList.getSysHotKeyConfigs().OrderBy(a => a.FuncId))
            {
                dgv.Rows.Add(c.FuncName, c.KeyName, c.FuncDesc);
            }
            Button btnClose = new Button { Text = "关闭", Location = new Point(370, 380), DialogResult = DialogResult.Cancel };
            this.CancelButton = btnClose;
            this.Controls.AddRange(new Control[] { dgv, btnClose });
        }
    }
}
