/*
 * Enumeration of severity levels attached to logged events.
 */
namespace BELROREN.Crawler.Library
{
	public enum LogMessageType
	{
		Info,
		Msg,
		Wrn,
		Err,
		Exc,
		Fail
	}
}
