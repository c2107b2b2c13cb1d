/*
 * Process-wide settings read from appSettings, with built-in defaults. The single instance is
 * created when the type is first used. Its field initializers read the configuration at that
 * moment, and the fields keep those values until a setter changes them. All callers share
 * Instance, so a change made through a setter affects every user.
 */
using System;
using System.Configuration;

namespace BELROREN.Crawler.Library {
    public class SystemConfig {
        /// <summary>
        /// Falls back to 47000 when the setting is missing, empty or not an integer.
        /// </summary>
        private int _systemPort = ReadInt("SystemPort", 47000);
        public int SystemPort {
            get {
                return _systemPort;
            }
            set {
                _systemPort = value;
            }
        }

        private int _systemControlPort = ReadInt("SystemControlPort", 47001);
        public int SystemControlPort {
            get {
                return _systemControlPort;
            }
            set {
                _systemControlPort = value;
            }
        }

        /// <summary>
        /// Used when the UserAgent setting is missing or empty.
        /// </summary>
        private string _defaultUserAgent = ReadString("UserAgent", "Opera/9.80 (Windows NT 6.1; WOW64; U; en) Presto/2.10.229 Version/11.62");
        public string DefaultUserAgent {
            get {
                return _defaultUserAgent;
            }
            set {
                _defaultUserAgent = value;
            }
        }


        private string _defaultAccept = ReadString("Accept", "text/html, application/xml;q=0.9, application/xhtml xml, image/png, image/jpeg, image/gif, image/x-xbitmap, */*;q=0.1");
        public string DefaultAccept {
            get {
                return _defaultAccept;
            }
            set {
                _defaultAccept = value;
            }
        }

        /// <summary>
        /// The static initializer creates the only instance. The protected constructor leaves
        /// subclasses as the only other way to create one.
        /// </summary>
        static SystemConfig _instance = new SystemConfig();

        protected SystemConfig() {
        }

        public static SystemConfig Instance {
            get {
                return _instance;
            }
        }

        /// <summary>
        /// Missing, empty and unparsable values all give the default; for example, SystemPort set
        /// to "47x" yields 47000. Whitespace-only text also fails to parse and gives the default.
        /// </summary>
        public static int ReadInt(string key, int defaultValue) {
            if (ConfigurationManager.AppSettings[key] == null)
                return defaultValue;
            else if (string.IsNullOrEmpty(ConfigurationManager.AppSettings[key]))
                return defaultValue;
            else {
                int value;
                if (int.TryParse(ConfigurationManager.AppSettings[key], out value))
                    return value;
                else
                    return defaultValue;
            }
        }

        /// <summary>
        /// Only missing or empty values fall back; whitespace-only text is returned as it is.
        /// </summary>
        public static string ReadString(string key, string defaultValue) {
            if (ConfigurationManager.AppSettings[key] == null)
                return defaultValue;
            else if (string.IsNullOrEmpty(ConfigurationManager.AppSettings[key]))
                return defaultValue;
            else
                return ConfigurationManager.AppSettings[key];
        }
    }
}
