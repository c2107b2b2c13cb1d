/*
 * Declares three exception types: NoContentException carries a settable MissingInRss flag given at
 * construction, while NotValidException and NoTitleException only pass a message to Exception.
 */
using System;

namespace BELROREN.Crawler.Library
{
    public class NoContentException : Exception
    {
        private bool missingInRss;
        public bool MissingInRss { get => missingInRss; set => missingInRss = value; }
        public NoContentException(bool missingInRss)
        {
            this.MissingInRss = missingInRss;
        }
    }

    public class NotValidException : Exception
    {
        public NotValidException(string message) : base(message)
        {
        }
    }
    public class NoTitleException:Exception
    {
        public NoTitleException(string message) : base(message)
        {
        }
    }
}
