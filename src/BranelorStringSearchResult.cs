namespace BrineRix
{
    /// <summary>
    /// Pairs an optional error with a result code and a string result, e.g. JSON.
    /// </summary>
    public class BranelorStringSearchResult
    {
        public BranelorApiError Error { get; set; }
        public int ResultCode { get; set; }
        public string ResultMessage { get; set; }
    }
}
