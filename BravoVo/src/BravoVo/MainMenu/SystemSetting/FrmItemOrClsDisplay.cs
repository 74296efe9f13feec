using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BravoVo.FuctionForm;
using DorraVik;
using JalnoVo;
using MiraRen;
using PelroTor;
using Quanerel.Core;

namespace BravoVo.MainMenu.SystemSetting
{
    /// <summary>
    /// 收银设置里的“商品/分类显示范围”：收银界面不显示的分类和商品（表 ItemOrClsDisplay）。
    /// 关闭后调用方重新载入 BufferList 的可显示分类和不显示商品。
    /// </summary>
    public class FrmItemOrClsDisplay : Pageborder
    {
        /// <summary>显示类型，本机只有 "0"（收银界面）。</summary>
        private readonly string displayType;
        private TabControl tabMain;
        private DataGridView dgvCls;
        private DataGridView dgvItem;
        private ComboBox cboCls;
        private System.Windows.Forms.TextBox txtItemCode;

        public FrmItemOrClsDisplay(string displayType)
        {
            this.displayType = displayType;
            this.lableTitle.Text = "商品/分类显示范围";
            this.ClientSize = new Size(640, 480);

            this.tabMain = new TabControl();
            this.tabMain.Dock = DockStyle.Fill;
            this.tabMain.Font = new Font("微软雅黑", 10.5F);
            this.dgvCls = NewGrid();
            this.dgvItem = NewGrid();
            this.cboCls = new ComboBox();
            this.cboCls.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboCls.Width = 260;
            this.txtItemCode = new System.Windows.Forms.TextBox();
            this.txtItemCode.Width = 260;
            this.tabMain.TabPages.Add(NewPage("不显示的分类", this.dgvCls, this.cboCls, (s, e) => this.AddCls(), (s, e) => this.Delete(ItemDisplayEnum.Cls, this.dgvCls, "ClsId")));
            this.tabMain.TabPages.Add(NewPage("不显示的商品（编码或条码）", this.dgvItem, this.txtItemCode, (s, e) => this.AddItem(), (s, e) => this.Delete(ItemDisplayEnum.Item, this.dgvItem, "ItemId")));

            Button btnClose = new Button();
            btnClose.Text = "关闭";
            btnClose.Size = new Size(96, 34);
            btnClose.Click += (s, e) => this.Close();
            FlowLayoutPanel panBottom = new FlowLayoutPanel();
            panBottom.Dock = DockStyle.Bottom;
            panBottom.Height = 46;
            panBottom.FlowDirection = FlowDirection.RightToLeft;
            panBottom.Controls.Add(btnClose);
            this.panCon.Controls.Add(this.tabMain);
            this.panCon.Controls.Add(panBottom);
            this.Load += new EventHandler(this.FrmItemOrClsDisplay_Load);
        }

        private static DataGridView NewGrid()
        {
            DataGridView dgv = new DataGridView();
            dgv.Dock = DockStyle.Fill;
            dgv.ReadOnly = true;
            dgv.AllowUserToAddRows = false;
            dgv.AllowUserToDeleteRows = false;
            dgv.RowHeadersVisible = false;
            dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgv.BackgroundColor = Color.White;
            return dgv;
        }

        private static TabPage NewPage(string title, DataGridView dgv, Control input, EventHandler add, EventHandler delete)
        {
            TabPage page = new TabPage(title);
            FlowLayoutPanel panTool = new FlowLayoutPanel();
            panTool.Dock = DockStyle.Top;
            panTool.Height = 42;
            Button btnAdd = new Button();
            btnAdd.Text = "添加";
            btnAdd.Size = new Size(80, 30);
            btnAdd.Click += add;
            Button btnDelete = new Button();
            btnDelete.Text = "删除选中";
            btnDelete.Size = new Size(96, 30);
            btnDelete.Click += delete;
            panTool.Controls.Add(input);
            panTool.Controls.Add(btnAdd);
            panTool.Controls.Add(btnDelete);
            page.Controls.Add(dgv);
            page.Controls.Add(panTool);
            return page;
        }

        private void FrmItemOrClsDisplay_Load(object sender, EventArgs e)
        {
            this.cboCls.DisplayMember = "ItemClsName";
            this.cboCls.ValueMember = "Id";
            this.cboCls.DataSource = ItemClsDAO.CachedCls.ToList();
            this.LoadData();
        }

        private void LoadData()
        {
            SysSettingBLL bll = new SysSettingBLL();
            Bind(this.dgvCls, bll.GetItemOrClsDisplay(ItemDisplayEnum.Cls), "IsSelectCls", "FlowClsId");
            Bind(this.dgvItem, bll.GetItemOrClsDisplay(ItemDisplayEnum.Item), "IsSelectItem", "FlowItemId");
        }

        private static void Bind(DataGridView dgv, DataTable dt, params string[] hidden)
        {
            dgv.DataSource = dt;
            foreach (string name in hidden)
            {
                if (dgv.Columns.Contains(name)) dgv.Columns[name].Visible = false;
            }
        }

        private static bool Contains(DataGridView dgv, string column, string id)
        {
            DataTable dt = dgv.DataSource as DataTable;
            return dt != null && dt.Rows.Cast<DataRow>().Any(r => BaseUtil.VarToStr(r[column]).Trim() == id);
        }

        private void AddCls()
        {
            string clsId = BaseUtil.VarToStr(this.cboCls.SelectedValue);
            if (clsId == "" || Contains(this.dgvCls, "ClsId", clsId))
            {
                return;
            }
            new SysSettingBLL().InsertItemOrClsDisplay(ItemDisplayEnum.Cls, new List<ItemDisplay> { new ItemDisplay { Id = clsId, Barcode = "" } });
            this.LoadData();
        }

        private void AddItem()
        {
            string code = this.txtItemCode.Text.Trim();
            if (code == "")
            {
                // 没有输入编码时打开商品选择（陈列设置模式），勾选的商品一并加入
                QueryItemDisplay frm = new QueryItemDisplay(null, null, null, 0.0, "DisplaySet");
                if (frm.ShowDialog() == DialogResult.OK && frm.ItemDisplayList != null)
                {
                    List<ItemDisplay> adds = frm.ItemDisplayList.Where(d => !Contains(this.dgvItem, "ItemId", BaseUtil.VarToStr(d.Id).Trim())).ToList();
                    if (adds.Count > 0) new SysSettingBLL().InsertItemOrClsDisplay(ItemDisplayEnum.Item, adds);
                    this.LoadData();
                }
                return;
            }
            ItemDAO dao = new ItemDAO();
            List<Item> items = dao.SelectItem(User.posBranchId, code);
            if (items == null || items.Count == 0)
            {
                items = dao.SelectItem(User.posBranchId, "", code);
            }
            if (items == null || items.Count == 0)
            {
                MessageHelper.ShowInfo("没有找到商品：" + code);
                return;
            }
            Item item = items[0];
            if (!Contains(this.dgvItem, "ItemId", BaseUtil.VarToStr(item.Id).Trim()))
            {
                new SysSettingBLL().InsertItemOrClsDisplay(ItemDisplayEnum.Item, new List<ItemDisplay> { new ItemDisplay { Id = item.Id, Barcode = item.BarCode } });
            }
            this.txtItemCode.Text = "";
            this.LoadData();
        }

        private void Delete(ItemDisplayEnum type, DataGridView dgv, string column)
        {
            List<string> ids = dgv.SelectedRows.Cast<DataGridViewRow>().Select(r => BaseUtil.VarToStr(r.Cells[column].Value)).Where(a => a != "").ToList();
            if (ids.Count == 0)
            {
                return;
            }
            new SysSettingBLL().DeleteItemOrClsDisplay(type, ids);
            this.LoadData();
        }
    }
}
