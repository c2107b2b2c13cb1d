// Stands in for the base form of the "Pub" framework (Pub.WinForm.DataForm): its binding source, data mode,
// rights, toolbar link, the Save sequence with its validation rules and events. Written from its callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace Pub.WinForm
{
    public class DataFormCancelEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public class DataFormDataValidatingEventArgs : EventArgs
    {
        public bool Succeed { get; set; } = true;
    }

    /// <summary>A binding source that also gives the DataTable behind its list.</summary>
    public class DataBindingSource : BindingSource
    {
        public DataTable DataTable
        {
            get
            {
                DataSet ds = DataSource as DataSet;
                if (ds != null && !string.IsNullOrEmpty(DataMember)) return ds.Tables[DataMember];
                if (DataSource is DataTable) return (DataTable)DataSource;
                if (DataSource is DataView) return ((DataView)DataSource).Table;
                DataView view = List as DataView;
                return view == null ? null : view.Table;
            }
        }
    }

    public class DataForm : Form
    {
        public delegate void DataFormCancelEventHandler(object sender, DataFormCancelEventArgs e);
        public delegate void DataFormValidatingEventHandler(object sender, DataFormDataValidatingEventArgs e);

        private class StringRule
        {
            public bool AllowEmpty, AllowSpecialChar;
            public string Column, Caption;
            public int MinLength, MaxLength;
        }

        private const string 特殊字符 = "'\"%<>;\\";

        protected DataBindingSource dataSource;
        private DataMode _dataMode = DataMode.View;
        private DataToolSctrip _dataToolStrip;
        private bool _loaded;
        private bool _adding;
        private bool _cancelled;
        private object _current;
        private readonly List<StringRule> _rules = new List<StringRule>();

        public DataForm()
        {
            dataSource = new DataBindingSource();
            dataSource.CurrentChanged += (s, e) => OnCurrent();
            EventLock = true;
            AllowAddNew = AllowEdit = AllowDelete = true;
            CurrentRecordPosition = -1;
            StartPosition = FormStartPosition.CenterParent;
        }

        #region 事件
        public event EventHandler InitializeDataForm;
        public event EventHandler DataQuerying;
        public event EventHandler DataAddingNew;
        public event EventHandler DataEditing;
        public event EventHandler DataDeleting;
        public event EventHandler DataViewing;
        public event EventHandler PrintPreviewing;
        public event EventHandler Printing;
        public event EventHandler Current;
        public event EventHandler AfterDataModeChanged;
        public event DataFormCancelEventHandler DataSaving;
        public event DataFormValidatingEventHandler AfterDataValidating;
        #endregion

        #region 属性
        /// <summary>
        /// The form's binding source. Setting it re-points this form's own instance (which the controls are
        /// already bound to) at the given source's list and position, so both forms work on the same rows.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataBindingSource DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource.DataMember = "";
                dataSource.DataSource = value.DataSource;
                dataSource.DataMember = value.DataMember;
                dataSource.Position = value.Position;
            }
        }

        public DataMode DataMode
        {
            get { return _dataMode; }
            set
            {
                _dataMode = value;
                ApplyReadOnly();
                AfterDataModeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool AllowAddNew { get; set; }
        public bool AllowEdit { get; set; }
        public bool AllowDelete { get; set; }

        /// <summary>Re-entrancy flag of the forms: set until the form is initialised.</summary>
        [Browsable(false)]
        public bool EventLock { get; set; }

        public int CurrentRecordPosition { get; set; }

        public DataRow CurrentDataRow
        {
            get
            {
                DataRowView view = dataSource.Current as DataRowView;
                return view == null ? null : view.Row;
            }
        }

        public DataToolSctrip DataToolStrip
        {
            get { return _dataToolStrip; }
            set
            {
                _dataToolStrip = value;
                if (value != null) value.DataForm = this;
            }
        }

        public DataTableEditor DetailEditor { get; set; }

        public bool IsMainTableEditor { get; set; }
        #endregion

        #region 方法
        public void AddStringValidateRule(bool allowEmpty, string column, string caption, int minLength, int maxLength, bool allowSpecialChar)
        {
            _rules.Add(new StringRule
            {
                AllowEmpty = allowEmpty, Column = column, Caption = caption,
                MinLength = minLength, MaxLength = maxLength, AllowSpecialChar = allowSpecialChar,
            });
        }

        /// <summary>
        /// Pushes the controls' values into the current row, checks the string rules, raises AfterDataValidating
        /// and DataSaving; true when nothing stopped the save.
        /// </summary>
        public bool Save()
        {
            if (dataSource.Current != null)
            {
                PushValues(this);
            }
            if (DetailEditor != null) DetailEditor.EndEdit();

            // The rules see the row as edited; one they refuse stays in its edit (a new row is not added).
            DataRow row = CurrentDataRow;
            if (row != null && row.RowState != DataRowState.Deleted)
            {
                foreach (StringRule rule in _rules)
                {
                    string message = Check(rule, row);
                    if (message != null)
                    {
                        Msg.Warning(rule.Caption + "：\r\n    " + message);
                        return false;
                    }
                }
            }
            dataSource.EndEdit();

            DataFormDataValidatingEventArgs validating = new DataFormDataValidatingEventArgs();
            AfterDataValidating?.Invoke(this, validating);
            if (!validating.Succeed) return false;

            DataFormCancelEventArgs saving = new DataFormCancelEventArgs();
            DataSaving?.Invoke(this, saving);
            if (saving.Cancel) return false;

            if (DataMode == DataMode.AddNew) BeginAddNew();
            return true;
        }

        public void AcceptChanges()
        {
            DataTable table = dataSource.DataTable;
            if (table != null && table.DataSet != null) table.DataSet.AcceptChanges();
        }

        public bool HasChanges()
        {
            DataTable table = dataSource.DataTable;
            if (table == null) return false;
            DataRowView view = dataSource.Current as DataRowView;
            return (view != null && (view.IsNew || view.IsEdit)) || (table.DataSet != null ? table.DataSet.HasChanges() : table.GetChanges() != null);
        }

        /// <summary>
        /// Drops the edit of the current row (a new row is dropped, also one added by a save that was then refused, a
        /// changed one restored) and closes a modal editor.
        /// </summary>
        public void CancelEdit()
        {
            DataRowView view = dataSource.Current as DataRowView;
            dataSource.CancelEdit();
            if (view != null && !view.IsNew && (view.Row.RowState == DataRowState.Modified || view.Row.RowState == DataRowState.Added))
            {
                view.Row.RejectChanges();
            }
            if (Modal)
            {
                _cancelled = true;
                Close();
            }
        }

        internal void RaiseTool(string tool)
        {
            switch (tool)
            {
                case "tool查询": DataQuerying?.Invoke(this, EventArgs.Empty); break;
                case "tool添加": DataAddingNew?.Invoke(this, EventArgs.Empty); break;
                case "tool修改": DataEditing?.Invoke(this, EventArgs.Empty); break;
                case "tool删除": DataDeleting?.Invoke(this, EventArgs.Empty); break;
                case "tool查看": DataViewing?.Invoke(this, EventArgs.Empty); break;
                case "tool保存": Save(); break;
                case "tool打印预览": PrintPreviewing?.Invoke(this, EventArgs.Empty); break;
                case "tool打印": Printing?.Invoke(this, EventArgs.Empty); break;
                case "tool取消": CancelEdit(); break;
                case "tool关闭": Close(); break;
                case "tool首记录": dataSource.MoveFirst(); break;
                case "tool前记录": dataSource.MovePrevious(); break;
                case "tool下记录": dataSource.MoveNext(); break;
                case "tool末记录": dataSource.MoveLast(); break;
            }
        }
        #endregion

        #region 内部
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (_loaded) return;
            _loaded = true;
            // The rights come with the signed-in user; the designer's values are only design-time defaults.
            if (State.CurrentUser != null)
            {
                AllowAddNew = AllowEdit = AllowDelete = true;
            }
            InitializeDataForm?.Invoke(this, EventArgs.Empty);
            EventLock = false;
            if (_dataMode == DataMode.AddNew) BeginAddNew();
            ApplyReadOnly();
            OnCurrent();
        }

        // Mono validates the fields before it closes a form, which writes them back into the current row, and a value
        // that fails to convert there (an empty integer field) vetoes the close: a cancelled edit closes all the same.
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (_cancelled) e.Cancel = false;
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // A new row that was never saved is dropped rather than left in the caller's table.
            DataRowView view = dataSource.Current as DataRowView;
            if (view != null && view.IsNew) dataSource.CancelEdit();
            base.OnFormClosed(e);
        }

        private void BeginAddNew()
        {
            // Current is raised once the new row is in place: a handler that writes to the row while the
            // DataView is still adding it corrupts the table's index on Mono.
            _adding = true;
            try
            {
                object item = dataSource.AddNew();
                // Mono's BindingSource.AddNew leaves Position where it was.
                dataSource.Position = dataSource.IndexOf(item);
            }
            finally
            {
                _adding = false;
            }
            OnCurrent();
        }

        // Raised when another row becomes current (not for changes within the row).
        private void OnCurrent()
        {
            if (!_loaded || _adding || dataSource.Current == _current) return;
            _current = dataSource.Current;
            Current?.Invoke(this, EventArgs.Empty);
        }

        private static string Check(StringRule rule, DataRow row)
        {
            if (!row.Table.Columns.Contains(rule.Column)) return null;
            string value = row[rule.Column] == DBNull.Value ? "" : row[rule.Column].ToString();
            if (value.Trim() == "")
            {
                return rule.AllowEmpty ? null : "不能为空！";
            }
            if (value.Length < rule.MinLength || (rule.MaxLength > 0 && value.Length > rule.MaxLength))
            {
                return "长度应在 " + rule.MinLength + " 到 " + rule.MaxLength + " 之间！";
            }
            if (!rule.AllowSpecialChar && value.IndexOfAny(特殊字符.ToCharArray()) >= 0)
            {
                return "不能包含特殊字符 " + 特殊字符 + " ！";
            }
            return null;
        }

        // Mono neither validates containers nor pushes typed text on EndEdit (and ignores hidden controls'
        // bindings): write every bound property of the form's controls into the current row.
        private void PushValues(Control parent)
        {
            DataRowView view = dataSource.Current as DataRowView;
            foreach (Control c in parent.Controls)
            {
                foreach (Binding b in c.DataBindings)
                {
                    string field = b.BindingMemberInfo.BindingField;
                    if (b.DataSource != dataSource || view == null || !view.Row.Table.Columns.Contains(field)) continue;
                    Type type = view.Row.Table.Columns[field].DataType;
                    object value = c.GetType().GetProperty(b.PropertyName).GetValue(c, null);
                    if (value == null || (value is string && (string)value == "" && type != typeof(string)))
                    {
                        value = DBNull.Value;
                    }
                    else if (value.GetType() != type)
                    {
                        value = Convert.ChangeType(value, type);
                    }
                    if (!object.Equals(view[field], value)) view[field] = value;
                }
                PushValues(c);
            }
        }

        private void ApplyReadOnly()
        {
            bool readOnly = _dataMode == DataMode.View || _dataMode == DataMode.Delete;
            ApplyReadOnly(this, readOnly);
            if (DetailEditor != null && IsMainTableEditor) DetailEditor.ReadOnly = readOnly;
        }

        private void ApplyReadOnly(Control parent, bool readOnly)
        {
            foreach (Control c in parent.Controls)
            {
                if (c.DataBindings.Count > 0)
                {
                    if (c is TextBoxBase) ((TextBoxBase)c).ReadOnly = readOnly;
                    else if (c is CheckBox) c.Enabled = !readOnly;
                }
                ApplyReadOnly(c, readOnly);
            }
        }
        #endregion
    }
}
