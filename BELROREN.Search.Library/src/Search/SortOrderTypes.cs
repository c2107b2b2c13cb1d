/*
 * Direction of a field sort, ascending or descending.
 */
namespace BELROREN.Search.Library.Search
{
    public enum SortOrderTypes
    {
        Ascending,
        Descending
    }

}
