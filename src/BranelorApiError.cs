namespace BrineRix
{
    /// <summary>
    /// Error of a web api call; the native wrappers return it as a negative error code, 1 stands for success.
    /// </summary>
    public enum BranelorApiError
    {
        Success = 0,
        NoApiAddressAvailable = -21,
        NoHttpClientAvailable = -22,
        BranelorApiAccessDisabled = -24,
        BranelorApiException = -26,
        BranelorJsonException = -27,
        BranelorHttpException = -28,
        BranelorApiFail = -29,
        BranelorWebApiVersionTooLow = -30
    }
}
