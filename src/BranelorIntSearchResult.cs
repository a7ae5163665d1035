/*
 * Pairs an API error with an integer result defaulting to zero.
 */
namespace BrineRix
{
    public class BranelorIntSearchResult
    {
        public BranelorApiError Error { get; set; }
        public int Result { get; set; }
    }
}
