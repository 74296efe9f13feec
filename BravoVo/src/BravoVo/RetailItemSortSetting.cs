using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.App_Code;
using DorraVik;
using JalnoVo;
using PelroTor;

namespace BravoVo
{
    /// <summary>前台商品排序：按商品类别维护销售界面中该类商品的显示顺序，保存后刷新缓存。</summary>
    public class RetailItemSortSetting : ReserveItemSetting
    {
        private readonly ComboBox cbCls = new ComboBox();

        public RetailItemSortSetting()
        {
            this.Text = "前台商品排序";
            Label lab = new Label { Text = "商品类别：", Location = new Point(15, 12), AutoSize = true };
            this.cbCls.Location = new Point(130, 8);
            this.cbCls.Size = new Size(250, 26);
            this.cbCls.DropDownStyle = ComboBoxStyle.DropDownList;
            List<ItemCls> clsList = new ItemClsBLL().List();
            foreach (ItemCls c in clsList)
            {
                this.cbCls.Items.Add(new KeyValuePair<string, string>(c.Id, "[" + c.Id + "]" + c.ItemClsName));
            }
            this.cbCls.DisplayMember = "Value";
            this.cbCls.ValueMember = "Key";
            if (this.cbCls.Items.Count > 0) this.cbCls.SelectedIndex = 0;
            this.cbCls.SelectedIndexChanged += (s, e) => this.LoadItems();
            this.panTop.Controls.Add(lab);
            this.panTop.Controls.Add(this.cbCls);
        }

        private string ItemClsId
        {
            get { return this.cbCls.SelectedItem == null ? "" : ((KeyValuePair<string, string>)this.cbCls.SelectedItem).Key; }
        }

        protected override DataTable GetItemTable()
        {
            return new RetailItemSortSettingBiz().GetItemTable(User.posBranchId, this.ItemClsId);
        }

        protected override bool Save(DataTable tab)
        {
            bool result = new RetailItemSortSettingBiz().Save(tab, User.posBranchId, this.ItemClsId);
            BufferList.LoadClsSortItem();
            return result;
        }
    }
}
