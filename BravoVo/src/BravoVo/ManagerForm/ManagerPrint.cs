using Microsoft.Reporting.WinForms;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
namespace BravoVo.ManagerForm
{
    /// <summary>
    /// 店长日志报表的打印预览：把查询结果交给嵌入的本地报表
    /// </summary>
    public class ManagerPrint : Form
    {
        private readonly ReportViewer reportViewer1 = new ReportViewer();

        public ManagerPrint(DataTable dt, string reportEmbeddedResource, string reportParam)
        {
            this.reportViewer1.Dock = DockStyle.Fill;
            this.reportViewer1.Messages = new ReportViewerMessagesZh();
            this.reportViewer1.LocalReport.ReportEmbeddedResource = reportEmbeddedResource;
            this.reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("DataSet1", dt));
            if (!string.IsNullOrEmpty(reportParam))
            {
                this.reportViewer1.LocalReport.SetParameters(new ReportParameter("ReportParam", reportParam));
            }
            this.Controls.Add(this.reportViewer1);
            this.ClientSize = new Size(800, 620);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "店长日志报表";
            this.Load += delegate { this.reportViewer1.RefreshReport(); };
        }
    }
}
