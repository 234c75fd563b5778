/*
 * Checks that PaginatedList clamps the requested page into range. With 25 items at 10 a page, page
 * 7 becomes the last page, 2, holding 21 to 25. Page -3 becomes page 0, and an empty source gives
 * page 0 with no items and no next page.
 */
using System.Linq;
using Dalrovio.Helpers;
using Xunit;

namespace Dalrovio.Tests
{
    public class PaginatedListTests
    {
        [Fact]
        public void PagesAreClampedToTheListing()
        {
            var items = Enumerable.Range(1, 25).AsQueryable();

            var beyond = new PaginatedList<int>(items, 7, 10);
            Assert.Equal(2, beyond.PageIndex);
            Assert.Equal(new[] { 21, 22, 23, 24, 25 }, beyond);
            Assert.True(beyond.HasPreviousPage);
            Assert.False(beyond.HasNextPage);

            var before = new PaginatedList<int>(items, -3, 10);
            Assert.Equal(0, before.PageIndex);
            Assert.Equal(10, before.Count);
            Assert.False(before.HasPreviousPage);
            Assert.True(before.HasNextPage);

            var empty = new PaginatedList<int>(Enumerable.Empty<int>().AsQueryable(), 3, 10);
            Assert.Equal(0, empty.PageIndex);
            Assert.Empty(empty);
            Assert.False(empty.HasNextPage);
        }
    }
}
