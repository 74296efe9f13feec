using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using talmenex.Km_UnionPayAll;

namespace talmenex
{
    /// <summary>
    /// 银联接口设置: picks the provider (gmc_type) and its port, printing and debug switches, and
    /// saves them to kmjxc.ini [UNIONPAY].
    /// </summary>
    public class Km_UnionPayForm : Km_UnionBaseForm
    {
        private ComboBox cbx_type;
        private TextBox txt_com;
        private CheckBox chk_print;
        private CheckBox chk_debug;
        private Km_IniFile Ini;

        public Km_UnionPayForm()
        {
            string file = string.IsNullOrEmpty(Km_UnionPayFun.IniFileStr) ? Path.Combine(Environment.CurrentDirectory, "kmjxc.ini") : Km_UnionPayFun.IniFileStr;
            Ini = new Km_IniFile(file);
            InitializeComponent();
            cbx_type.Items.AddRange(Km_UnionPayFactory.GetUnionTypeList().ToArray());
            string gmc = Ini.ReadString("UNIONPAY", "gmc_type", "");
            foreach (object item in cbx_type.Items)
            {
                string s = item.ToString();
                if (gmc != "" && (s == gmc || s.StartsWith(gmc + ":") || gmc.StartsWith(s.Split(':')[0] + ":")))
                {
                    cbx_type.SelectedItem = item;
                    break;
                }
            }
            txt_com.Text = Ini.ReadString("UNIONPAY", "up_com", "");
            chk_print.Checked = Ini.ReadString("UNIONPAY", "union_print", "1") == "1";
            chk_debug.Checked = Ini.ReadString("UNIONPAY", "union_debug", "NO") == "YES";
        }

        public override void FunOk()
        {
            Ini.IniWriteValue("UNIONPAY", "gmc_type", cbx_type.Text);
            Ini.IniWriteValue("UNIONPAY", "up_com", txt_com.Text.Trim());
            Ini.IniWriteValue("UNIONPAY", "union_print", chk_print.Checked ? "1" : "0");
            Ini.IniWriteValue("UNIONPAY", "union_debug", chk_debug.Checked ? "YES" : "NO");
            base.FunOk();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BackColor = Color.White;
            Label title = new Label();
            title.Text = "通用银联接口设置  " + Km_UnionPayFun.ToolVer;
            title.Font = new Font("宋体", 12F, FontStyle.Bold);
            title.Location = new Point(10, 10);
            title.Size = new Size(420, 25);
            Label l1 = new Label();
            l1.Text = "接口类型:";
            l1.Location = new Point(20, 50);
            l1.Size = new Size(90, 22);
            cbx_type = new ComboBox();
            cbx_type.DropDownStyle = ComboBoxStyle.DropDownList;
            cbx_type.Location = new Point(110, 47);
            cbx_type.Size = new Size(300, 22);
            Label l2 = new Label();
            l2.Text = "端口:";
            l2.Location = new Point(20, 85);
            l2.Size = new Size(90, 22);
            txt_com = new TextBox();
            txt_com.Location = new Point(110, 82);
            txt_com.Size = new Size(120, 22);
            chk_print = new CheckBox();
            chk_print.Text = "打印签购单";
            chk_print.Location = new Point(110, 115);
            chk_print.Size = new Size(140, 22);
            chk_debug = new CheckBox();
            chk_debug.Text = "调试模式";
            chk_debug.Location = new Point(260, 115);
            chk_debug.Size = new Size(140, 22);
            Button ok = new Button();
            ok.Text = "保存";
            ok.Location = new Point(90, 155);
            ok.Size = new Size(110, 34);
            ok.Click += (s, e) => FunOk();
            Button cancel = new Button();
            cancel.Text = "取消";
            cancel.Location = new Point(240, 155);
            cancel.Size = new Size(110, 34);
            cancel.Click += (s, e) => FunCan();
            this.Controls.AddRange(new Control[] { title, l1, cbx_type, l2, txt_com, chk_print, chk_debug, ok, cancel });
            this.ClientSize = new Size(440, 205);
            this.ResumeLayout(false);
        }
    }
}
