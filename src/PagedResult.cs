/*
 * Holds page metadata and the rows of one page. Pages are 1-based: for CurrentPage 3, PageSize 10
 * and RowCount 25, FirstRowOnPage is 21 and LastRowOnPage is min(30, 25) = 25.
 */
using System.Collections.Generic;

namespace Draveza.ClassLib
{
    public abstract class PagedResultBase
    {
        public int CurrentPage { get; set; }
        public int PageCount { get; set; }
        public int PageSize { get; set; }
        public int RowCount { get; set; }

        public int FirstRowOnPage
        {
            get { return (CurrentPage - 1) * PageSize + 1; }
        }

        public int LastRowOnPage
        {
            get { return System.Math.Min(CurrentPage * PageSize, RowCount); }
        }
    }

    public class PagedResult<T> : PagedResultBase where T : class
    {
        public IList<T> Results { get; set; }

        public PagedResult()
        {
            Results = new List<T>();
        }
    }
}
