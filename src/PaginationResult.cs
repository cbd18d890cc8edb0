namespace Draveza.ClassLib
{
    /// <summary>
    /// Wraps one page of results with a Summary of the same type.
    /// </summary>
    public class PaginationResult<T> where T : class
    {
        public PagedResult<T> Page { get; set; }
        public T Summary { get; set; }
    }
}
