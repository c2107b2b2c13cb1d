/*
 * A service-contract class that carries a single integer Id, which can be read and written.
 */
using System.ServiceModel;

namespace BELROREN.Crawler.Library
{
	[ServiceContract]
	public class DocumentDescription
	{
		public int Id { [OperationContract] get; [OperationContract] set; }
	}
}
