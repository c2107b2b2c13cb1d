// Stands in for the report renderer of the "Pub" framework (Pub.PrinterEx.RdlcReport.Report), which drove
// Microsoft ReportViewer with .rdlc files; ReportViewer does not run on Mono. This one shows the report's
// parameters and data tables in a window and prints them as plain text pages.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace Pub.PrinterEx.RdlcReport
{
    public class Report
    {
        private readonly List<KeyValuePair<string, DataTable>> _sources = new List<KeyValuePair<string, DataTable>>();
        private readonly List<KeyValuePair<string, string>> _parameters = new List<KeyValuePair<string, string>>();

        public string ReportName { get; set; }

        /// <summary>The .rdlc the original rendered; kept as the report's name source only.</summary>
        public string ReportPath { get; set; }

        public void AppendDataSource(string name, DataTable table)
        {
            _sources.Add(new KeyValuePair<string, DataTable>(name, table));
        }

        public void AppendParameter(string name, string value)
        {
            _parameters.Add(new KeyValuePair<string, string>(name, value));
        }

        /// <summary>Shows the report's parameters and tables, with a button to print them.</summary>
        public void Preview(IWin32Window owner)
        {
            using (Form form = new Form { Text = "预览 - " + ReportName, ClientSize = new Size(800, 560), StartPosition = FormStartPosition.CenterParent })
            {
                TabControl tabs = new TabControl { Dock = DockStyle.Fill };
                TabPage page = new TabPage("参数");
                page.Controls.Add(new TextBox
                {
                    Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both,
                    Text = string.Join(Environment.NewLine, _parameters.Select(p => p.Key + "：" + p.Value)),
                });
                tabs.TabPages.Add(page);
                foreach (var source in _sources)
                {
                    page = new TabPage(source.Key);
                    DataGridView grid = new DataGridView
                    {
                        Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, DataSource = source.Value,
                        AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells,
                    };
                    // Mono sizes the columns of a grid on a hidden page to nothing: again once the page shows.
                    page.VisibleChanged += (s, e) => grid.AutoResizeColumns();
                    page.Controls.Add(grid);
                    tabs.TabPages.Add(page);
                }
                ToolStrip bar = new ToolStrip();
                bar.Items.Add("打印", null, (s, e) =>
                {
                    try { Print(form); }
                    catch (Exception ex) { ExceptionPolicy.ShowMessage(form, "打印", ex); }
                });
                bar.Items.Add("关闭", null, (s, e) => form.Close());
                form.Controls.Add(tabs);
                form.Controls.Add(bar);
                form.ShowDialog(owner);
            }
        }

        /// <summary>Prints the report name, the parameters and each table's rows as text lines.</summary>
        public void Print(IWin32Window owner)
        {
            List<string> lines = Lines();
            int next = 0;
            using (PrintDocument document = new PrintDocument { DocumentName = ReportName })
            using (Font font = new Font(FontFamily.GenericMonospace, 9f))
            using (PrintDialog dialog = new PrintDialog { Document = document, UseEXDialog = true })
            {
                document.PrintPage += (s, e) =>
                {
                    float y = e.MarginBounds.Top;
                    float height = font.GetHeight(e.Graphics);
                    while (next < lines.Count && y + height <= e.MarginBounds.Bottom)
                    {
                        e.Graphics.DrawString(lines[next++], font, Brushes.Black, e.MarginBounds.Left, y);
                        y += height;
                    }
                    e.HasMorePages = next < lines.Count;
                };
                if (dialog.ShowDialog(owner) == DialogResult.OK)
                {
                    document.Print();
                }
            }
        }

        private List<string> Lines()
        {
            List<string> lines = new List<string> { ReportName, "" };
            lines.AddRange(_parameters.Select(p => p.Key + "：" + p.Value));
            foreach (var source in _sources)
            {
                lines.Add("");
                lines.Add(string.Join("\t", source.Value.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                foreach (DataRow row in source.Value.Rows)
                {
                    if (row.RowState == DataRowState.Deleted) continue;
                    lines.Add(string.Join("\t", row.ItemArray.Select(v => Convert.ToString(v))));
                }
            }
            return lines;
        }
    }
}
