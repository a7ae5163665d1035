/*
 * Pairs an API error with a string list that starts empty.
 */
using System.Collections.Generic;

namespace BrineRix
{
    public class BranelorStringListSearchResult
    {
        public BranelorApiError Error { get; set; }
        public List<string> Result { get; set; } = new List<string>();
    }
}
