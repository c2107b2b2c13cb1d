/*
 * Fans every log call out to a list of other loggers, so callers write to one object while the
 * records reach each registered logger. A record is passed on only when this logger and the target
 * are both enabled. An exception from one logger is dropped so the rest still get the record.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROREN.Crawler.Library
{
    public class CwEnvironmentLogger : ILogger
    {
        private readonly List<ILogger> _loggers;

        #region Constructors
        public CwEnvironmentLogger()
        {
            _loggers = new List<ILogger>();
            // Starts enabled, unlike a bool field's default of false.
            Enabled = true;
        }
        #endregion

        #region " Public Methods "
        public void AddLogger(ILogger logger)
        {
            if (logger == this) throw new Exception("Not allowed to add it self as a logger");
            // Duplicates are not checked, so a logger added twice gets each record twice. The
            // announcement below reaches the new logger too.
            _loggers.Add(logger);
            AddEvent(string.Format("Added a new logger: {0}", logger), LogMessageType.Info, null, this);
        }
        #endregion

        #region " ILogger "
        public void Flush()
        {
            // Flush ignores Enabled and runs every logger. A failure is reported as an error event
            // to all enabled loggers, the failing one included, and the loop goes on.
            foreach (var logger in _loggers)
            {
                try
                {
                    logger.Flush();
                }
                catch (Exception ex)
                {
                    AddEvent(ex, "Flush", LogMessageType.Err, null, this);
                }
            }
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
            if (Enabled)
            {
                // Iterating a copy of the list lets a logger call AddLogger while a record is
                // being dispatched without breaking the enumeration.
                foreach (var logger in _loggers.ToArray())
                {
                    try
                    {
                        if (logger.Enabled && logger != this) logger.AddEvent(message, type, externalid, sender);
                    }
                    catch (Exception)
                    {
                        //Loggers might have crashed
                    }
                }
            }
        }
        public void AddEvent(Exception exception, String message, LogMessageType type, Int32? externalid, object sender)
        {
            if (Enabled)
            {
                foreach (var logger in _loggers.ToArray())
                {
                    try
                    {
                        if (logger.Enabled && logger != this) logger.AddEvent(exception, message, type, externalid, sender);
                    }
                    catch (Exception)
                    {
                        //Loggers might have crashed
                    }
                }
            }
        }

        public void AddStatistics(long value, Int32? externalId, params String[] types)
        {
            if (Enabled)
            {
                foreach (var logger in _loggers.ToArray())
                {
                    try
                    {
                        if (logger.Enabled && logger != this) logger.AddStatistics(value, externalId, types);
                    }
                    catch (Exception)
                    {
                        //Loggers might have crashed
                    }
                }
            }
        }
        #endregion
    }
}
