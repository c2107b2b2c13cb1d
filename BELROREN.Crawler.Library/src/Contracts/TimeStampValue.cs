/*
 * Pairs a string value with a DateTime time stamp.
 */
using System;

namespace BELROREN.Crawler.Library.Contracts
{
    public class TimeStampValue
    {
        public DateTime TimeStamp { get; set; }
        public string Value { get; set; }
    }
}
