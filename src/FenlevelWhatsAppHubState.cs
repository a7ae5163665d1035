namespace BrineRix
{
    /// <summary>
    /// State of a hub connection, reported as (uint) state with the messages 132 and 133.
    /// </summary>
    public enum FenlevelWhatsAppHubState
    {
        STOPPED = 0,
        CONNECTING = 1,
        CONNECTED = 2,
        RECONNECTING = 3,
        FAILED = 4
    }
}
