/*
 * Connects console control signals to the crawler's shutdown. ConsoleCtrlCheck fits HandlerRoutine
 * and can be registered through SetConsoleCtrlHandler. For Ctrl+C, Ctrl+Break, closing, logoff or
 * shutdown it runs CwEnvironment.Instance.Terminate and then blocks on _finished.
 */
using System;
using System.Threading;

namespace BELROREN.Crawler.Library
{
    /// <summary>
    /// Environment that will terminate crawler when application is closed
    /// </summary>
    public class ConsoleEnvironment
    {
        private static ManualResetEvent _finished = new ManualResetEvent(false);
        #region " Kernel32 "
        public enum CtrlTypes
        {
            CTRL_C_EVENT = 0,
            CTRL_BREAK_EVENT,
            CTRL_CLOSE_EVENT,
            CTRL_LOGOFF_EVENT = 5,
            CTRL_SHUTDOWN_EVENT
        }

        /// <summary>
        /// A delegate passed to SetConsoleCtrlHandler must stay referenced while it is registered,
        /// or the garbage collector may free it while Windows still calls it.
        /// </summary>
        public delegate bool HandlerRoutine(CtrlTypes CtrlType);
        static public bool ConsoleCtrlCheck(CtrlTypes ctrlType)
        {
            var cancel = false;
            switch (ctrlType)
            {
                case CtrlTypes.CTRL_C_EVENT:
                    cancel = CwEnvironment.Instance.Terminate(null);
                    break;
                case CtrlTypes.CTRL_BREAK_EVENT:
                    cancel = CwEnvironment.Instance.Terminate(null);
                    break;
                case CtrlTypes.CTRL_CLOSE_EVENT:
                    cancel = CwEnvironment.Instance.Terminate(null);
                    break;
                case CtrlTypes.CTRL_LOGOFF_EVENT:
                case CtrlTypes.CTRL_SHUTDOWN_EVENT:
                    cancel = CwEnvironment.Instance.Terminate(null);
                    break;
            }
            _finished.WaitOne();
            // Returning false passes the signal on to the next handler, and the default handler
            // ends the process.
            return false;
        }
        [System.Runtime.InteropServices.DllImport("Kernel32")]
        public static extern bool SetConsoleCtrlHandler(HandlerRoutine Handler, bool Add);
        #endregion
    }
}
