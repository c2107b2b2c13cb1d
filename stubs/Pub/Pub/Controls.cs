// Stands in for the input controls of the "Pub" framework (Pub.WinForm): text, number, date and picker boxes,
// the check box and the year selector. Written from the designers and handlers that use them.
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Pub.WinForm
{
    public class TextBoxX : TextBox
    {
        public bool AllowEmpty { get; set; } = true;
        public bool AllowSpecialCharacter { get; set; } = true;
        [Browsable(false)]
        public object RuleSource { get; set; }
    }

    /// <summary>A text box that takes a number only (digits, one decimal point, a leading minus).</summary>
    public class NumericTextBoxX : TextBoxX
    {
        public byte DecimalFraction { get; set; } = 2;
        public string Format { get; set; } = "";
        public decimal MaxValue { get; set; } = decimal.MaxValue;
        public decimal MinValue { get; set; } = decimal.MinValue;

        public NumericTextBoxX()
        {
            TextAlign = HorizontalAlignment.Right;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            if (!char.IsControl(c) && !char.IsDigit(c)
                && !(c == '.' && DecimalFraction > 0 && !Text.Contains("."))
                && !(c == '-' && SelectionStart == 0 && !Text.Contains("-") && MinValue < 0))
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            decimal value;
            if (Text.Trim() != "")
            {
                if (!decimal.TryParse(Text.Trim(), NumberStyles.Number, CultureInfo.CurrentCulture, out value)
                    || value > MaxValue || value < MinValue)
                {
                    Msg.Warning("请输入 " + MinValue + " 到 " + MaxValue + " 之间的数字！");
                    e.Cancel = true;
                }
                else
                {
                    Text = Math.Round(value, DecimalFraction, MidpointRounding.AwayFromZero).ToString(string.IsNullOrEmpty(Format) ? "0.".PadRight(DecimalFraction + 2, '0').TrimEnd('.') : Format);
                }
            }
            base.OnValidating(e);
        }
    }

    /// <summary>A masked box for a year-month ("0000年00月") or a date ("0000年00月00日").</summary>
    public class DateTextBox : MaskedTextBox
    {
        public bool AllowEmpty { get; set; } = true;
        [Browsable(false)]
        public object RuleSource { get; set; }

        public string InputText
        {
            get { return new string(Text.Where(char.IsDigit).ToArray()); }
            set { Text = value; }
        }

        /// <summary>The date typed; an empty or incomplete box gives DateTimeEx.NullDateTime.</summary>
        public DateTime DateValue
        {
            get
            {
                string digits = InputText;
                bool day = Mask.Contains("日");
                DateTime value;
                if (digits.Length == (day ? 8 : 6)
                    && DateTime.TryParseExact(day ? digits : digits + "01", "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
                {
                    return value;
                }
                return DateTimeEx.NullDateTime;
            }
            set
            {
                Text = value == DateTimeEx.NullDateTime ? "" : value.ToString(Mask.Contains("日") ? "yyyyMMdd" : "yyyyMM");
            }
        }
    }

    public class CheckBoxX : CheckBox
    {
    }

    /// <summary>
    /// A box whose value is picked from a list: button, F2 or double-click opens DataSelectForm; the picked row
    /// sets DataRow, Text (display column) and ValueText (value column).
    /// </summary>
    public class DataSelector : TextBox
    {
        private string _valueText = "";
        private readonly Button _button;

        public DataSelector()
        {
            _button = new Button { Text = "…", Dock = DockStyle.Right, Width = 20, TabStop = false, Cursor = Cursors.Default };
            _button.Click += (s, e) => Pick();
            Controls.Add(_button);
        }

        public event EventHandler ValueTextChanged;

        public bool AllowEmpty { get; set; } = true;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataRow DataRow { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SelectForm DataSelectForm { get; set; }

        public string ValueText
        {
            get { return _valueText; }
            set
            {
                value = value ?? "";
                if (value == _valueText) return;
                _valueText = value;
                ValueTextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Opens the picker; on OK takes its row.</summary>
        public void Pick()
        {
            if (ReadOnly || !Enabled || DataSelectForm == null) return;
            if (DataSelectForm.ShowDialog(FindForm()) == DialogResult.OK && DataSelectForm.SelectedRow != null)
            {
                SetRow(DataSelectForm.SelectedRow);
            }
        }

        /// <summary>Takes a row of the picker's list as the value.</summary>
        public void SetRow(DataRow row)
        {
            DataRow = row;
            Text = row[DataSelectForm.DisplayMember].ToString();
            ValueText = row[DataSelectForm.ValueMember].ToString();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
            {
                Pick();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            Pick();
            base.OnDoubleClick(e);
        }

        protected override void OnReadOnlyChanged(EventArgs e)
        {
            _button.Enabled = !ReadOnly;
            base.OnReadOnlyChanged(e);
        }
    }
}

namespace Pub.WinForm.CommonControls
{
    /// <summary>A drop-down of years; with AutoFitRange the range is the current year minus/plus the range numbers.</summary>
    public class YearSelector : ComboBox
    {
        public bool AllowDBNULL { get; set; }
        public bool AutoFitRange { get; set; }
        public int AutoFitRangeDownNum { get; set; } = 5;
        public int AutoFitRangeUpNum { get; set; } = 10;
        public int MaxYear { get; set; } = 2100;
        public int MinYear { get; set; } = 1900;
        public bool UseSystemYearDefault { get; set; }
        public bool ValidateMinMaxValue { get; set; }

        public int Year
        {
            get
            {
                int year;
                return int.TryParse(Text.Trim(), out year) ? year : 0;
            }
            set { Text = value.ToString(); }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            string text = Text;
            if (AutoFitRange)
            {
                MinYear = DateTime.Today.Year - AutoFitRangeDownNum;
                MaxYear = DateTime.Today.Year + AutoFitRangeUpNum;
            }
            Items.Clear();
            for (int y = MinYear; y <= MaxYear; y++) Items.Add(y.ToString());
            Text = text;
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            int year;
            if (Text.Trim() == "" ? !AllowDBNULL : !int.TryParse(Text.Trim(), out year) || (ValidateMinMaxValue && (year < MinYear || year > MaxYear)))
            {
                Msg.Warning("请输入 " + MinYear + " 到 " + MaxYear + " 之间的年份！");
                e.Cancel = true;
            }
            base.OnValidating(e);
        }
    }
}
