// Stands in for the proprietary framework "Pub" (namespace Pub): the login facts and the small helpers the
// accounting program calls. Written from its callers; only the called members.
using System;
using System.Text;
using System.Windows.Forms;

namespace Pub
{
    /// <summary>Facts of the signed-in session (set at start-up by State.Login).</summary>
    public static class AppInfo
    {
        public static string CurrentLoginName;
        public static string EnterpriseName;
    }

    public enum DataMode
    {
        AddNew = 1,
        Edit = 2,
        Delete = 3,
        View = 4,
        添加 = AddNew,
        修改 = Edit,
        删除 = Delete,
        查看 = View,
    }

    public static class ConvertEx
    {
        public static int ToInt32(object value)
        {
            return IsEmpty(value) ? 0 : Convert.ToInt32(value);
        }

        public static decimal ToDecimal(object value)
        {
            return IsEmpty(value) ? 0m : Convert.ToDecimal(value);
        }

        private static bool IsEmpty(object value)
        {
            return value == null || value == DBNull.Value || value.ToString().Trim() == "";
        }
    }

    public static class DateTimeEx
    {
        /// <summary>The value an empty date box stands for.</summary>
        public static readonly DateTime NullDateTime = new DateTime(1900, 1, 1);
    }

    public static class MathEx
    {
        public static decimal Round(decimal value, int decimals)
        {
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }
    }

    public static class ExceptionPolicy
    {
        public static void ShowMessage(IWin32Window owner, string title, Exception ex)
        {
            MessageBox.Show(owner, ex.Message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowMessage(string title, Exception ex)
        {
            MessageBox.Show(ex.Message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    public static class StringEx
    {
        // First GB2312 code of each initial, A..Z (no I, U, V: no syllable starts with them).
        private static readonly int[] _边界 = { 0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7, 0xBFA6,
            0xC0AC, 0xC2E8, 0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1, 0xD7FA };
        private const string _声母 = "ABCDEFGHJKLMNOPQRSTWXYZ";

        /// <summary>Pinyin initials of the Chinese characters (level-1 GB2312); letters and digits kept upper-case, e.g. "现金" gives "XJ".</summary>
        public static string GetHzPym(string text)
        {
            StringBuilder sb = new StringBuilder();
            Encoding gb = Encoding.GetEncoding("GB2312");
            foreach (char c in text ?? "")
            {
                if (c < 128)
                {
                    if (char.IsLetterOrDigit(c)) sb.Append(char.ToUpperInvariant(c));
                    continue;
                }
                byte[] b = gb.GetBytes(c.ToString());
                if (b.Length != 2) continue;
                int code = b[0] * 256 + b[1];
                for (int i = _声母.Length - 1; i >= 0; i--)
                {
                    if (code >= _边界[i] && code < _边界[i + 1])
                    {
                        sb.Append(_声母[i]);
                        break;
                    }
                }
            }
            return sb.ToString();
        }
    }
}
