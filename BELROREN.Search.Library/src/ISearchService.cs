using System;
using System.Linq;
using BELROREN.Search.Library.Search;
using System.ServiceModel;
namespace BELROREN.Search.Library
{
    /// <summary>
    /// A WCF service contract for searching, updating, deleting and fetching objects of T in an
    /// index.
    /// </summary>
    [ServiceContract]
    public interface ISearchService<T>
    {
        // Search the Index
        [OperationContract]
        SearchResponse<T> Search(SearchRequest request);

        // Delete from the index
        [OperationContract]
        void Delete(T obj);

        // Update the index
        [OperationContract]
        void Update(T obj);

        // Get a direct result
        [OperationContract]
        T Get(T obj);
    }
}
