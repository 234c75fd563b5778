/*
 * Holds one page of a query's results as a list, plus the numbers a pager needs. The constructor
 * counts the source, clamps the requested zero-based index into range and copies one page. The
 * source is therefore queried twice: once for the count and once for the Skip/Take page.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrovio.Helpers
{
    public class PaginatedList<T> : List<T>
    {
        public int PageIndex { get; private set; }
        public int PageSize { get; private set; }
        public int TotalCount { get; private set; }
        public int TotalPages { get; private set; }

        public PaginatedList(IQueryable<T> source, int pageIndex, int pageSize)
        {
            PageSize = pageSize;
            TotalCount = source.Count();
            // Rounds up, so 25 items at 10 per page give 3 pages. An empty source gives 0 pages.
            TotalPages = (int)Math.Ceiling(TotalCount / (double)PageSize);

            // Out-of-range indexes are clamped: -1 becomes 0 and 7 becomes 2 for three pages. With
            // zero pages, Max keeps the index at 0 and the list stays empty.
            if (pageIndex < 0)
                PageIndex = 0;
            else if (pageIndex >= TotalPages)
                PageIndex = Math.Max(TotalPages - 1, 0);
            else
                PageIndex = pageIndex;

            this.AddRange(source.Skip(PageIndex * PageSize).Take(PageSize));

        }

        public bool HasPreviousPage
        {
            get
            {
                return (PageIndex > 0);
            }
        }

        public bool HasNextPage
        {
            get
            {
                // True only if another page exists after this one. On index 2 of 3 pages, 3 < 3 is
                // false.
                return (PageIndex + 1 < TotalPages);
            }
        }
    }
}
