namespace BrineRix
{
    /// <summary>
    /// Encoding of the web api answers, sent as 'encVersion'.
    /// </summary>
    public enum EncryptionVersion
    {
        /// <summary>Plain JSON text</summary>
        VERSION_0 = 0,
        /// <summary>AES encrypted base64url strings</summary>
        VERSION_1 = 1
    }
}
