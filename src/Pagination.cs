using System;
using System.Collections.Generic;
using System.Linq;

namespace Draveza.ClassLib
{
    public static class Pagination
    {
        public class Page
        {
            public string Text { get; set; }
            public string Value { get; set; }
            public bool Selected { get; set; }
            public bool Disabled { get; set; }
        }

        /// <summary>
        /// Page is 1-based. 25 rows with size 10 give PageCount 3, because the quotient is rounded
        /// up.
        /// </summary>
        public static PagedResult<T> GetPaged<T>(this IQueryable<T> query, int page, int pageSize) where T : class
        {
            var result = new PagedResult<T>();
            result.CurrentPage = page;
            result.PageSize = pageSize;
            // The count runs as its own query before Skip/Take fetches the page.
            result.RowCount = query.Count();
            var pageCount = (double)((decimal)result.RowCount).SafeDivision(pageSize);
            result.PageCount = (int)Math.Ceiling(pageCount);
            var skip = (page - 1) * pageSize;
            result.Results = query.Skip(skip).Take(pageSize).ToList();
            return result;
        }

        /// <summary>
        /// Same paging over an in-memory list.
        /// </summary>
        public static PagedResult<T> GetPaged<T>(this List<T> query, int page, int pageSize) where T : class
        {
            var result = new PagedResult<T>();
            result.CurrentPage = page;
            result.PageSize = pageSize;
            result.RowCount = query.Count;
            var pageCount = (double)((decimal)result.RowCount).SafeDivision(pageSize);
            result.PageCount = (int)Math.Ceiling(pageCount);
            var skip = (page - 1) * pageSize;
            result.Results = query.Skip(skip).Take(pageSize).ToList();
            return result;
        }

        public static List<Page> PopulatePager(int recordCount, int currentPage, int pageSize)
        {
            var pages = new List<Page>();

            int startIndex, endIndex;
            // At most five numbered page links are shown at a time.
            var pagerSpan = 5;

            //first we need to find out how many pages we have based on the page size (pagesize)
            var dblPageCount = (double)(recordCount / Convert.ToDecimal(pageSize));
            // pageSize must be nonzero, because decimal division by zero throws.
            var pageCount = (int)Math.Ceiling(dblPageCount);

            //four cases exist:
            //  i.  less pages than the paging span (total page count is less than or equal to pagerspan)
            //  ii.  more pages than the paging span
            //       and you are at the beginning of your paging (currentPage + pagerspan - 1 <= pagerspan)
            //  iii.  more pages than the paging span
            //       and you are at the end of your paging (currentpage >= pagecount - holespan)
            //  iv.  more pages that the paging span
            //       and your somewhere in the middle of your page span

            //we'll start off assuming we're at CASE i above
            startIndex = (currentPage > 1 && currentPage + pagerSpan - 1 < pagerSpan) ? currentPage : 1;

            //next we'll determine which paging CASE applies 
            if (currentPage > pagerSpan % 2)
            {
                // When currentPage is above 1, the window ends two pages past it, or at 5 on page
                // 2. Page 1 ends at 5 through the else branch.
                if (currentPage == 2)
                {
                    endIndex = pagerSpan;
                }
                else
                {
                    endIndex = currentPage + 2;
                }
            }
            else
            {
                endIndex = (pagerSpan - currentPage) + 1;
            }

            // This slides the start so the window is five wide. For page 7 the end is 9 and the
            // start becomes 5, giving pages 5 to 9.
            if (endIndex - (pagerSpan - 1) > startIndex)
            {
                startIndex = endIndex - (pagerSpan - 1);
            }

            // This clamps to the last page and pulls the start back. With 8 pages and current page
            // 7, the result is pages 4 to 8. With zero records the end is 0 and no numbers are
            // emitted.
            if (endIndex > pageCount)
            {
                endIndex = pageCount;
                startIndex = ((endIndex - pagerSpan) + 1) > 0 ? (endIndex - pagerSpan) + 1 : 1;
            }

            //now build the list of pager numbers that will show up on the pager for the user to click on
            if (pageCount > pagerSpan)
            {
                // First/previous arrows appear only when there are more than five pages. On page 1
                // they are still added, marked Disabled.
                if (currentPage > 1)
                {
                    pages.Add(new Page() { Text = "<i class='fa fa-angle-double-left nav_angle_icon'></i>", Value = "1" });
                }
                else
                    pages.Add(new Page() { Text = "<i class='fa fa-angle-double-left nav_angle_icon'></i>", Value = "1", Disabled = true });

                if (currentPage > 1)
                {
                    pages.Add(new Page() { Text = "<i class='fa fa-angle-left nav_angle_icon'></i>", Value = (currentPage - 1).ToString() });
                }
                else
                    pages.Add(new Page() { Text = "<i class='fa fa-angle-left nav_angle_icon'></i>", Value = (currentPage - 1).ToString(), Disabled = true });
            }
            for (var page = startIndex; page <= endIndex; page++)
            {
                pages.Add(new Page() { Text = page.ToString(), Value = page.ToString(), Selected = page == currentPage });
            }

            if (pageCount > pagerSpan)
            {
                // Next/last arrows are disabled on the final page.
                if (currentPage < pageCount)
                {
                    pages.Add(new Page() { Text = "<i class='fa fa-angle-right nav_angle_icon'></i>", Value = (currentPage + 1).ToString() });
                }
                else
                    pages.Add(new Page() { Text = "<i class='fa fa-angle-right nav_angle_icon'></i>", Value = (currentPage + 1).ToString(), Disabled = true });

                if (currentPage != pageCount)
                {
                    pages.Add(new Page() { Text = "<i class='fa fa-angle-double-right nav_angle_icon'></i>", Value = pageCount.ToString() });
                }
                else
                    pages.Add(new Page() { Text = "<i class='fa fa-angle-double-right nav_angle_icon'></i>", Value = pageCount.ToString(), Disabled = true });
            }

            return pages;
        }
    }
}
