// Stand-in for Microsoft ReportViewer for WinForms (Microsoft.Reporting.WinForms, a report renderer
// that is not served here). Plain stand-in: the viewer holds a local report, its data sources and
// parameters, and renders nothing beyond a plain control. Called members only.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>Texts of the viewer's toolbar; the renderer is not here, so it reads none.</summary>
    public interface IReportViewerMessages
    {
    }

    public class ReportDataSource
    {
        public ReportDataSource(string name, object value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }

    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            this.Name = name;
            this.Values = new List<string> { value };
        }

        public string Name { get; set; }

        public List<string> Values { get; private set; }
    }

    public class LocalReport
    {
        private readonly Collection<ReportDataSource> dataSources = new Collection<ReportDataSource>();
        private readonly List<ReportParameter> parameters = new List<ReportParameter>();

        public string ReportEmbeddedResource { get; set; }

        public Collection<ReportDataSource> DataSources { get { return this.dataSources; } }

        public void SetParameters(ReportParameter parameter)
        {
            this.parameters.RemoveAll(p => p.Name == parameter.Name);
            this.parameters.Add(parameter);
        }
    }

    public class ReportViewer : Control
    {
        private readonly LocalReport localReport = new LocalReport();

        public LocalReport LocalReport { get { return this.localReport; } }

        public IReportViewerMessages Messages { get; set; }

        public void RefreshReport()
        {
            this.Invalidate();
        }
    }
}
