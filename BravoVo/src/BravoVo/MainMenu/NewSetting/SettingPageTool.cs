using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.App_Code;
using Quanerel.Core;

namespace BravoVo.MainMenu.NewSetting
{
    /// <summary>
    /// 设置页共用：控件布局、下拉列表绑定和设置值的读写（外设、打印、AI 设置页使用）。
    /// </summary>
    internal static class SettingPageTool
    {
        /// <summary>
        /// 串口列表
        /// </summary>
        public static readonly string[] ComPorts = { "COM1", "COM2", "COM3", "COM4", "COM5", "COM6", "COM7", "COM8", "COM9", "COM10" };

        /// <summary>
        /// 波特率列表
        /// </summary>
        public static readonly string[] BaudRates = { "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200" };

        /// <summary>
        /// 分组框：两列，每行高 32，标签宽 90，控件宽 180
        /// </summary>
        public static GroupBox AddGroup(Control parent, string text, int y, int rows)
        {
            GroupBox group = new GroupBox();
            group.Font = new Font("微软雅黑", 9.5F);
            group.Text = text;
            group.Location = new Point(10, y);
            group.Size = new Size(600, 28 + rows * 32);
            parent.Controls.Add(group);
            return group;
        }

        /// <summary>
        /// 在分组框第 row 行第 col 列放一个带标签的控件（标签为空时控件占标签位置）
        /// </summary>
        public static T Add<T>(GroupBox group, string label, T ctl, int row, int col) where T : Control
        {
            int x = 15 + col * 295, y = 24 + row * 32;
            if (!string.IsNullOrEmpty(label))
            {
                Label lab = new Label();
                lab.AutoSize = false;
                lab.Text = label;
                lab.TextAlign = ContentAlignment.MiddleLeft;
                lab.Location = new Point(x, y);
                lab.Size = new Size(90, 25);
                group.Controls.Add(lab);
                x += 90;
            }
            ctl.Location = new Point(x, y);
            ctl.Size = new Size(string.IsNullOrEmpty(label) ? 270 : 180, 25);
            group.Controls.Add(ctl);
            return ctl;
        }

        /// <summary>
        /// 可输入的下拉框（端口、波特率等）
        /// </summary>
        public static ComboBox Edit(params string[] items)
        {
            ComboBox cb = new ComboBox();
            cb.DropDownStyle = ComboBoxStyle.DropDown;
            cb.Items.AddRange(items);
            return cb;
        }

        /// <summary>
        /// 只能选择的下拉框，值为 Key，显示 Value
        /// </summary>
        public static ComboBox Pick()
        {
            ComboBox cb = new ComboBox();
            cb.DropDownStyle = ComboBoxStyle.DropDownList;
            return cb;
        }

        public static CheckBox Check(string text)
        {
            CheckBox chk = new CheckBox();
            chk.Text = text;
            return chk;
        }

        public static NumericUpDown Number(int max)
        {
            NumericUpDown num = new NumericUpDown();
            num.Maximum = max;
            return num;
        }

        /// <summary>
        /// 保存、退出按钮
        /// </summary>
        public static UserControls.UButton Button(Control parent, string text, bool save, int x, int y)
        {
            UserControls.UButton btn = new UserControls.UButton();
            btn.defaultBackImage = save ? Properties.Resources.btn_blue : Properties.Resources.btn_white;
            btn.labColor = save ? Color.White : Color.Black;
            btn.labFont = new Font("微软雅黑", 10.5F);
            btn.labStrText = text;
            btn.Location = new Point(x, y);
            btn.Size = new Size(save ? 100 : 130, 36);
            parent.Controls.Add(btn);
            return btn;
        }

        /// <summary>
        /// 绑定 Key/Value 列表
        /// </summary>
        public static void Bind(ComboBox cb, List<KeyValuePair<string, string>> list)
        {
            cb.DisplayMember = "Value";
            cb.ValueMember = "Key";
            cb.DataSource = list;
        }

        /// <summary>
        /// 把 DataTable 的两列（值列、名称列）转成列表，first 不为空时放在最前
        /// </summary>
        public static List<KeyValuePair<string, string>> ToList(DataTable dt, string keyColumn, string nameColumn, KeyValuePair<string, string>? first)
        {
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            if (first != null)
                list.Add(first.Value);
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    string key = BaseUtil.VarToStr(row[keyColumn]);
                    if (!list.Exists(a => a.Key == key))
                        list.Add(new KeyValuePair<string, string>(key, BaseUtil.VarToStr(row[nameColumn])));
                }
            }
            return list;
        }

        /// <summary>
        /// 选中值；值不在列表中时保持原值（不把未知的设置改为空）
        /// </summary>
        public static void Select(ComboBox cb, string value)
        {
            cb.SelectedValue = value ?? "";
            cb.Tag = value;
        }

        /// <summary>
        /// 取选中值；没有选中时返回加载时的原值
        /// </summary>
        public static string Selected(ComboBox cb)
        {
            return cb.SelectedValue == null ? BaseUtil.VarToStr(cb.Tag) : cb.SelectedValue.ToString();
        }

        public static string Value(string id)
        {
            return BufferList.GetSysSettingById(id).Value;
        }

        public static string Flag(bool value)
        {
            return value ? "1" : "0";
        }

        /// <summary>
        /// 写入与原值不同的设置项，返回是否有修改
        /// </summary>
        public static bool SaveChanged(Dictionary<string, string> loaded, Dictionary<string, string> current)
        {
            bool changed = false;
            foreach (KeyValuePair<string, string> item in current)
            {
                string old;
                if (loaded.TryGetValue(item.Key, out old) && old == item.Value)
                    continue;
                BufferList.UpdateSessting(item.Key, item.Value, true, "", "", "", true);
                changed = true;
            }
            return changed;
        }
    }
}
