/*
 * Formats a title string from a format and a set of value producers, evaluating the producers
 * afresh on each ToString call. Failures in a producer or in the formatting come back as exception
 * messages instead of being thrown.
 */
using System;

namespace BELROREN.Console.Helper
{
    public class ObjectTitlePrinter<T>
    {
        private readonly string _format;
        private readonly Func<T>[] _func;

        public ObjectTitlePrinter(string format, params Func<T>[] func)
        {
            _format = format;
            _func = func;
        }

        public override string ToString()
        {
            object[] values;
            if (_func != null)
            {
                values = new object[_func.Length];
                for (int i = 0; i < _func.Length; i++)
                {
                    try
                    {
                        values[i] = _func[i].Invoke();
                    }
                    catch (Exception ex)
                    {
                        // A throwing producer puts its message in its own slot, and the other
                        // values still format.
                        values[i] = ex.Message;
                    }
                }
            }
            else
            {
                // Only a null array takes this path, since an empty params call gives a
                // zero-length array. Placeholders {0} to {9} then format as empty strings.
                values = new object[10];
                for (int i = 0; i < values.Length; i++)
                    values[i] = "";
            }

            try
            {
                return string.Format(_format, values);
            }
            catch (Exception ex)
            {
                // For example, a placeholder past the end of values yields the FormatException
                // message.
                return ex.Message;
            }
        }
    }
}
