// Stand-in for the ReportViewer control (Microsoft.Reporting.WinForms), which no registry serves here.
// A plain control: RefreshReport shows the report's parameters (name = value, one a line) above
// a grid of each bound data table. The .rdlc definition is loaded as the real control loads it (from
// ReportPath, from ReportEmbeddedResource in the calling assembly, or from LoadReportDefinition) and
// only its declared parameters are read: a missing definition or an undeclared parameter throws; no
// layout is rendered.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;

namespace Microsoft.Reporting.WinForms
{
    public enum DisplayMode { Normal, PrintLayout }

    public enum ZoomMode { FullPage, PageWidth, Percent }

    /// <summary>Texts of the viewer's toolbar; this stand-in has no toolbar and reads none.</summary>
    public interface IReportViewerMessages { }

    public class ReportParameter
    {
        public ReportParameter(string name, string value) { Name = name; Values = new List<string> { value }; }
        public string Name { get; set; }
        public List<string> Values { get; private set; }
    }

    public class ReportDataSource
    {
        public ReportDataSource(string name, object value) { Name = name; Value = value; }
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class ServerReport
    {
        public string BearerToken { get; set; }
    }

    public class LocalReport
    {
        private string reportPath, reportEmbeddedResource;
        private Assembly resourceAssembly;

        public string DisplayName { get; set; }
        public string ReportPath { get { return reportPath; } set { reportPath = value; reportEmbeddedResource = null; Definition = null; } }

        /// <summary>A manifest resource of the assembly that sets it.</summary>
        public string ReportEmbeddedResource
        {
            get { return reportEmbeddedResource; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { reportEmbeddedResource = value; resourceAssembly = Assembly.GetCallingAssembly(); reportPath = null; Definition = null; }
        }

        public List<ReportDataSource> DataSources { get; } = new List<ReportDataSource>();
        /// <summary>Parameters by name, in the order they were first set.</summary>
        public Dictionary<string, string> Parameters { get; } = new Dictionary<string, string>();
        /// <summary>The report definition (RDLC text), read on first use from the source last given.</summary>
        public string Definition { get; private set; }

        /// <summary>The names of the parameters the definition declares; throws when it cannot be read.</summary>
        internal HashSet<string> DeclaredParameters()
        {
            if (Definition == null && reportPath != null)
                Definition = File.ReadAllText(reportPath);
            else if (Definition == null && reportEmbeddedResource != null)
                using (Stream s = resourceAssembly.GetManifestResourceStream(reportEmbeddedResource))
                {
                    if (s == null) throw new FileNotFoundException("The report definition '" + reportEmbeddedResource + "' is not a resource of " + resourceAssembly.GetName().Name + ".");
                    Definition = new StreamReader(s).ReadToEnd();
                }
            if (Definition == null) throw new InvalidOperationException("The report definition for report '" + DisplayName + "' has not been specified.");
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Definition);
            HashSet<string> names = new HashSet<string>();
            foreach (XmlElement p in doc.GetElementsByTagName("ReportParameter")) names.Add(p.GetAttribute("Name"));
            return names;
        }

        public void SetParameters(ReportParameter parameter)
        {
            if (!DeclaredParameters().Contains(parameter.Name))
                throw new ArgumentException("An attempt was made to set a report parameter '" + parameter.Name + "' that is not defined in this report.");
            Parameters[parameter.Name] = parameter.Values[0];
        }

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            foreach (ReportParameter p in parameters) SetParameters(p);
        }

        public void LoadReportDefinition(Stream stream)
        {
            using (StreamReader sr = new StreamReader(stream)) Definition = sr.ReadToEnd();
            reportPath = null;
            reportEmbeddedResource = null;
        }
    }

    public class ReportViewer : UserControl
    {
        private readonly Label header = new Label { Dock = DockStyle.Top, AutoSize = true };
        private readonly FlowLayoutPanel tables = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false };

        public ReportViewer()
        {
            Controls.Add(tables);
            Controls.Add(header);
        }

        public LocalReport LocalReport { get; } = new LocalReport();
        public ServerReport ServerReport { get; } = new ServerReport();
        public IReportViewerMessages Messages { get; set; }
        public ZoomMode ZoomMode { get; set; }
        public int ZoomPercent { get; set; } = 100;
        public int DocumentMapWidth { get; set; }
        public DisplayMode DisplayMode { get; private set; }

        public void SetDisplayMode(DisplayMode mode) { DisplayMode = mode; }

        /// <summary>Shows the parameters and a grid per bound DataTable.</summary>
        public void RefreshReport()
        {
            LocalReport.DeclaredParameters();
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> p in LocalReport.Parameters) lines.Add(p.Key + " = " + p.Value);
            header.Text = string.Join("\n", lines);
            tables.Controls.Clear();
            foreach (ReportDataSource ds in LocalReport.DataSources)
            {
                DataTable dt = ds.Value as DataTable;
                if (dt == null) continue;
                tables.Controls.Add(new DataGridView { Name = ds.Name, DataSource = dt, ReadOnly = true, Width = 800, Height = 300 });
            }
        }
    }
}
