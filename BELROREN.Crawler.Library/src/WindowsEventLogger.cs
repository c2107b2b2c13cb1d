/*
 * Implements ILogger with empty methods, so records passed to it are discarded and Flush has
 * nothing to write. Enabled only stores a flag, which starts false, so CwEnvironmentLogger skips
 * this logger until the flag is set.
 */
using System;
namespace BELROREN.Crawler.Library
{
    public class WindowsEventLogger : ILogger
    {
        #region " ILogger "
        public void Flush()
        {

        }
        private bool _enabled;
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;
            }
        }
        public void AddEvent(String message, LogMessageType type, Int32? externalid, object sender)
        {

        }
        public void AddEvent(Exception exception, String message, LogMessageType type, Int32? externalid, object sender)
        {

        }

        public void AddStatistics(long value, Int32? externalId, String[] types)
        {

        }
        #endregion
    }
}
