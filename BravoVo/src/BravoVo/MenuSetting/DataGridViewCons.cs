using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BravoVo.UserControls.DataView;

namespace BravoVo.UserControls.DataView
{
    /// <summary>报表表格的一列：字段名（Id）、标题（Name）、宽度、对齐。</summary>
    public class DataGridViewColumns
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public int Width { get; set; }
        public DataGridViewContentAlignment Alignment { get; set; } = DataGridViewContentAlignment.MiddleLeft;
    }
}

namespace BravoVo.UserControls
{
    /// <summary>
    /// 统计报表的表格：LoadHead 按列定义建列，LoadData 装入数据；sumColList 中的列在末尾加“合计”行，
    /// pYColName 列与上一行相同时不重复显示（按该列分组显示）。
    /// </summary>
    public class DataGridViewCons : UserControl
    {
        public DataGridView dataCon = new DataGridView();

        public DataGridViewCons()
        {
            this.dataCon.Dock = DockStyle.Fill;
            this.dataCon.ReadOnly = true;
            this.dataCon.AllowUserToAddRows = false;
            this.dataCon.AllowUserToDeleteRows = false;
            this.dataCon.RowHeadersVisible = false;
            this.dataCon.AutoGenerateColumns = false;
            this.dataCon.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.Controls.Add(this.dataCon);
        }

        public void LoadHead(List<DataGridViewColumns> head)
        {
            this.dataCon.Columns.Clear();
            foreach (DataGridViewColumns c in head)
            {
                DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                col.Name = c.Id;
                col.DataPropertyName = c.Id;
                col.HeaderText = c.Name;
                if (c.Width > 0) col.Width = c.Width;
                col.DefaultCellStyle.Alignment = c.Alignment;
                this.dataCon.Columns.Add(col);
            }
        }

        public void ClearData()
        {
            this.dataCon.DataSource = null;
        }

        public void LoadData(DataTable dt, List<string> sumColList = null, string pYColName = "")
        {
            if (dt == null)
            {
                this.ClearData();
                return;
            }
            DataTable show = dt.Copy();
            if (!string.IsNullOrEmpty(pYColName) && show.Columns.Contains(pYColName))
            {
                show.Columns[pYColName].ReadOnly = false;
                object last = null;
                foreach (DataRow row in show.Rows)
                {
                    object value = row[pYColName];
                    if (last != null && Equals(value, last)) row[pYColName] = DBNull.Value;
                    else last = value;
                }
            }
            if (sumColList != null && sumColList.Count > 0 && show.Rows.Count > 0)
            {
                DataRow sum = show.NewRow();
                foreach (string col in sumColList.Where(c => show.Columns.Contains(c)))
                {
                    decimal total = dt.AsEnumerable().Sum(r => r[col] == DBNull.Value ? 0m : Convert.ToDecimal(r[col]));
                    sum[col] = show.Columns[col].DataType == typeof(string) ? (object)total.ToString() : total;
                }
                DataColumn first = show.Columns.Cast<DataColumn>().FirstOrDefault(c => c.DataType == typeof(string) && !sumColList.Contains(c.ColumnName));
                if (first != null) sum[first] = "合计";
                show.Rows.Add(sum);
            }
            this.dataCon.DataSource = show;
        }
    }
}
