// Stands in for the common base of the pickers of the "Pub" framework (the forms a DataSelector opens):
// a list of rows with a filter box; OK or double-click picks the current row.
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Pub.WinForm
{
    public class SelectForm : Form
    {
        private readonly TextBox _filter = new TextBox { Dock = DockStyle.Top };
        private readonly DataGridView _grid = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells,
        };
        private DataView _view;

        public SelectForm()
        {
            ClientSize = new Size(480, 360);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            Button cancel = new Button { Text = "取消(&C)", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "确定(&E)" };
            ok.Click += (s, e) => Pick();
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(_grid);
            Controls.Add(_filter);
            Controls.Add(buttons);
            CancelButton = cancel;
            _filter.TextChanged += (s, e) => ApplyFilter();
            _grid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) Pick(); };
        }

        /// <summary>The column whose value the selector keeps (ValueText).</summary>
        public string ValueMember { get; protected set; }

        /// <summary>The column the selector shows (Text).</summary>
        public string DisplayMember { get; protected set; }

        /// <summary>The row picked last.</summary>
        public DataRow SelectedRow { get; private set; }

        /// <summary>The rows to pick from; each picker reads them from the database.</summary>
        protected virtual DataTable Query()
        {
            return new DataTable();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            _view = Query().DefaultView;
            _grid.DataSource = _view;
            _filter.Text = "";
            _filter.Focus();
        }

        private void ApplyFilter()
        {
            if (_view == null) return;
            string text = _filter.Text.Trim().Replace("'", "''").Replace("[", "[[]").Replace("%", "[%]").Replace("*", "[*]");
            _view.RowFilter = text == "" ? "" : string.Join(" OR ", _view.Table.Columns.Cast<DataColumn>()
                .Where(c => c.DataType == typeof(string)).Select(c => "[" + c.ColumnName + "] LIKE '%" + text + "%'"));
        }

        private void Pick()
        {
            if (_grid.CurrentRow == null) return;
            SelectedRow = ((DataRowView)_grid.CurrentRow.DataBoundItem).Row;
            DialogResult = DialogResult.OK;
        }
    }
}
