/*
 * Pairs a list of items of any type T with a separate Total integer.
 */
using System.Collections.Generic;

namespace MobileCommon
{
    public class PagedListViewModel<T>
    {
        public List<T> PagedList { get; set; }
        public int Total { get; set; }
    }
}
