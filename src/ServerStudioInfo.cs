/*
 * Plain data classes describing server API versions, feature flags and per-channel studio
 * settings. WebApiStudioInfo groups one Teams, WhatsApp, email-sender and NDI section. Every
 * nested section and all strings but WhatsAppNumber are initialized, so a new object holds empty
 * values rather than nulls.
 */
namespace BrineRix
{
    public class MsTeamsStudioInfo
    {
        public bool IsConfigured { get; set; }
        public bool IsAvailable { get; set; }
        public string BotName { get; set; } = string.Empty;
        public string EmailAddress { get; set; } = string.Empty;
    }

    public class WhatsAppStudioInfo
    {
        public bool IsConfigured { get; set; }
        public bool IsAvailable { get; set; }
        public bool IsCallingEnabled { get; set; }
        /// <summary>
        /// Unlike the other strings here, it has no initializer and stays null until set.
        /// </summary>
        public string WhatsAppNumber { get; set; }
    }

    public class EmailSenderStudioInfo
    {
        public bool IsConfigured { get; set; }
        public string EmailAddress { get; set; } = string.Empty;
    }

    public class NdiStudioInfo
    {
        public bool IsConfigured { get; set; }
        public string SenderName { get; set; } = string.Empty;
    }

    /// <summary>
    /// Version strings start empty and the three enable flags start false.
    /// </summary>
    public class ApiInfo
    {
        public string Version { get; set; } = string.Empty;
        public string PbxVersion { get; set; } = string.Empty;
        public string VideoHubVersion { get; set; } = string.Empty;
        public string WebApiVersion { get; set; } = string.Empty;
        public bool TeamsEnabled { get; set; }
        public bool WebRtcEnabled { get; set; }
        public bool WhatsAppEnabled { get; set; }
    }

    public class WebApiStudioInfo
    {
        public MsTeamsStudioInfo MsTeamsInfo { get; set; } = new MsTeamsStudioInfo();
        public WhatsAppStudioInfo WhatsAppInfo { get; set; } = new WhatsAppStudioInfo();
        public EmailSenderStudioInfo EmailSenderInfo { get; set; } = new EmailSenderStudioInfo();
        public NdiStudioInfo NdiInfo { get; set; } = new NdiStudioInfo();
    }

    /// <summary>
    /// Same shape as WebApiStudioInfo without the WhatsApp section, so this type carries no
    /// WhatsApp settings.
    /// </summary>
    public class WebApiStudioInfoDeprecated
    {
        public MsTeamsStudioInfo MsTeamsInfo { get; set; } = new MsTeamsStudioInfo();
        public EmailSenderStudioInfo EmailSenderInfo { get; set; } = new EmailSenderStudioInfo();
        public NdiStudioInfo NdiInfo { get; set; } = new NdiStudioInfo();
    }
}
