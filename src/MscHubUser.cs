using System;

namespace BrineRix
{
    /// <summary>
    /// Users of the shared studio hub connection.
    /// </summary>
    [Flags]
    public enum MscHubUser
    {
        NONE = 0,
        WHATSAPP = 1,
        WEBRTC_INVITATIONS = 2,
        ALL = WHATSAPP | WEBRTC_INVITATIONS
    }
}
