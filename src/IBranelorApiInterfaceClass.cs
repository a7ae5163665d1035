namespace BrineRix
{
    /// <summary>
    /// State of the BRANELOR web api interface, see <see cref="BranelorApiInterfaceClass"/>.
    /// </summary>
    public interface IBranelorApiInterfaceClass
    {
        string WebApiVersion { get; }
        bool IsEnableVideo { get; }
        int Studio { get; set; }
        bool IsApiAccessEnabled { get; }
        bool? TeamsEnabled { get; set; }
        bool? WebRtcEnabled { get; set; }
        bool? WhatsAppEnabled { get; set; }
    }
}
