namespace BrineRix
{
    /// <summary>
    /// Pairs an optional error with a result code and a string result, e.g. JSON or an error message.
    /// </summary>
    public class BranelorIntAndStringSearchResult
    {
        public BranelorApiError Error { get; set; }
        public int ResultCode { get; set; }
        public string ResultMessage { get; set; }
    }
}
