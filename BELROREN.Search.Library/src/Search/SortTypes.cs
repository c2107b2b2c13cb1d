namespace BELROREN.Search.Library.Search
{
    /// <summary>
    /// Document sorts by index order, Score by relevance, and Field by the value named in
    /// Sort.Field.
    /// </summary>
    public enum SortTypes
    {
        Document,
        Score,
        Field,
        // Another name for Field; a date field sorts by its own type.
        Date = Field
    }
}
