/*
 * Callback signature whose by-reference cancel flag the handler can set for the caller.
 */
namespace BELROREN.Crawler.Library
{
	public delegate void ProcessDelegate(object sender, ref bool cancel);
}
