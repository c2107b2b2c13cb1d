// Stands in for the grid of the "Pub" framework (Pub.WinForm.DataTableEditor): a DataGridView with column
// formats, Enter as Tab, date rules and the print captions the forms set.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Pub.WinForm
{
    public class DataTableEditor : DataGridView
    {
        private class DateRule
        {
            public bool AllowEmpty;
            public string Caption;
            public DateTime Min, Max;
        }

        private bool _autoSize;
        private readonly Dictionary<string, DateRule> _dateRules = new Dictionary<string, DateRule>();

        public DataTableEditor()
        {
            ReadOnlyColumnColor = Color.Moccasin;
            TitleHeads = new string[0];
        }

        public bool AllowMutiColumnSort { get; set; }
        public bool AutoSetColumnsFormat { get; set; }
        public bool CanSettingFormat { get; set; }
        public int ColumnTitleHeight { get; set; }
        /// <summary>Enter moves to the next cell, as Tab does.</summary>
        public bool EnterToTab { get; set; }
        [Browsable(false)]
        public bool EventLock { get; set; }
        public string PrintBeginDateString { get; set; }
        public string PrintDepartmentName { get; set; }
        public string PrintEndDateString { get; set; }
        public Color ReadOnlyColumnColor { get; set; }
        public bool SafeReadOnly { get; set; }
        /// <summary>Header rows above the column headers (one comma list per row); kept, not drawn.</summary>
        public string[] TitleHeads { get; set; }
        public bool WarningDeleteRows { get; set; }

        public bool HasData
        {
            get { return Rows.Count > 0; }
        }

        public void ReSetColumnsFormat()
        {
            ReSetColumnsFormat(true);
        }

        /// <summary>Formats numbers and dates by the type of the bound column, colours read-only columns, sizes columns.</summary>
        public void ReSetColumnsFormat(bool autoSize)
        {
            BindingSource source = DataSource as BindingSource;
            System.Data.DataTable table = source is DataBindingSource ? ((DataBindingSource)source).DataTable : null;
            foreach (DataGridViewColumn column in Columns)
            {
                if (table != null && table.Columns.Contains(column.DataPropertyName) && string.IsNullOrEmpty(column.DefaultCellStyle.Format))
                {
                    Type type = table.Columns[column.DataPropertyName].DataType;
                    if (type == typeof(decimal) || type == typeof(double))
                    {
                        column.DefaultCellStyle.Format = "#,##0.00";
                        column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    }
                    else if (type == typeof(DateTime))
                    {
                        column.DefaultCellStyle.Format = "yyyy-MM-dd";
                    }
                }
                if (column.ReadOnly && !ReadOnly && column.DefaultCellStyle.BackColor.IsEmpty)
                {
                    column.DefaultCellStyle.BackColor = ReadOnlyColumnColor;
                }
            }
            _autoSize = autoSize;
            if (autoSize) AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }

        // Forms set the formats before they query: the columns are sized again whenever new rows arrive.
        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            base.OnDataBindingComplete(e);
            if (_autoSize) AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }

        public void AddDateTimeValidateRule(bool allowEmpty, string column, string caption, DateTime min, DateTime max)
        {
            _dateRules[column] = new DateRule { AllowEmpty = allowEmpty, Caption = caption, Min = min, Max = max };
        }

        protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
        {
            DateRule rule;
            if (e.ColumnIndex >= 0 && _dateRules.TryGetValue(Columns[e.ColumnIndex].DataPropertyName, out rule) && IsCurrentCellInEditMode)
            {
                string text = Convert.ToString(e.FormattedValue).Trim();
                DateTime value;
                string message = null;
                if (text == "")
                {
                    if (!rule.AllowEmpty) message = "不能为空！";
                }
                else if (!DateTime.TryParse(text, out value))
                {
                    message = "不是有效的日期！";
                }
                else if (value < rule.Min || value > rule.Max)
                {
                    message = "应在 " + rule.Min.ToShortDateString() + " 到 " + rule.Max.ToShortDateString() + " 之间！";
                }
                if (message != null)
                {
                    Msg.Warning(rule.Caption + "：" + message);
                    e.Cancel = true;
                }
            }
            base.OnCellValidating(e);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (EnterToTab && keyData == Keys.Enter)
            {
                return base.ProcessDialogKey(Keys.Tab);
            }
            return base.ProcessDialogKey(keyData);
        }
    }
}
