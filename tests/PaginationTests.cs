/*
 * Tests GetPaged on a list and on an IQueryable over the same 23 rows, and checks the page items
 * that PopulatePager builds for the first, a middle and the last page.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Draveza.ClassLib.Tests
{
    public class PaginationTests
    {
        private static readonly List<string> Rows = Enumerable.Range(1, 23).Select(x => x.ToString()).ToList();

        private static PagedResult<string> GetPaged(bool Queryable, int page, int pageSize)
        {
            // Both overloads run against the same data, so each Theory case checks that they
            // agree.
            return Queryable ? Rows.AsQueryable().GetPaged(page, pageSize) : Rows.GetPaged(page, pageSize);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void GetPagedCutsTheRowsOfAPage(bool Queryable)
        {
            // 23 rows at 10 a page give 3 pages; page 2 starts at index 10 and holds rows 11 to
            // 20.
            var middle = GetPaged(Queryable, 2, 10);
            Assert.Equal(23, middle.RowCount);
            Assert.Equal(3, middle.PageCount);
            Assert.Equal(Rows.GetRange(10, 10), middle.Results);
            Assert.Equal(11, middle.FirstRowOnPage);
            Assert.Equal(20, middle.LastRowOnPage);

            var last = GetPaged(Queryable, 3, 10);
            Assert.Equal(new[] { "21", "22", "23" }, last.Results);
            Assert.Equal(21, last.FirstRowOnPage);
            Assert.Equal(23, last.LastRowOnPage);

            // A page size of 0 gives 0 pages and no rows instead of a division by zero.
            var noSize = GetPaged(Queryable, 1, 0);
            Assert.Equal(0, noSize.PageCount);
            Assert.Empty(noSize.Results);
        }

        /// <summary>
        /// Writes each item's value, with * when it is selected and - when it is disabled.
        /// </summary>
        private static string Show(List<Pagination.Page> pages)
        {
            return string.Join(" ", pages.Select(x => x.Value + (x.Selected ? "*" : "") + (x.Disabled ? "-" : "")));
        }

        [Fact]
        public void PopulatePagerShowsFivePagesAndArrowsOnlyWhenThereAreMore()
        {
            var first = Pagination.PopulatePager(100, 1, 10);
            // The items are: first-page arrow, previous, five page numbers, next and last-page
            // arrow. On page 1 the first arrow and previous (value 0) are disabled.
            Assert.Equal("1- 0- 1* 2 3 4 5 2 10", Show(first));
            Assert.Contains("fa-angle-double-left", first[0].Text);
            Assert.Equal("3", first[4].Text);
            Assert.Contains("fa-angle-double-right", first[8].Text);
            // Page 6 is centred in the window 4 to 8, with previous 5 and next 7.
            Assert.Equal("1 5 4 5 6* 7 8 7 10", Show(Pagination.PopulatePager(100, 6, 10)));
            Assert.Equal("1 9 6 7 8 9 10* 11- 10-", Show(Pagination.PopulatePager(100, 10, 10)));
            // With only 3 pages, no arrows are added.
            Assert.Equal("1 2* 3", Show(Pagination.PopulatePager(25, 2, 10)));
        }
    }
}
