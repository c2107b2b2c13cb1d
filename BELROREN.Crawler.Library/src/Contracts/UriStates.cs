/*
 * Holds three enums for uri states, page types and log item types; each numbers its members from 0
 * in declared order.
 */
namespace BELROREN.Crawler.Library.Contracts
{
    public enum UriStates
    {
        New,
        Unkown,
        Processing,
        Invalid,
        Entity,
        Forward,
        Queued,
        Finished,
        Failed
    }
    public enum PageType
    {
        WebPage,
        Rss,
        Unknown
    }

    public enum LogItemTypes
    {
        Message,
        Warning,
        Exception
    }

}
