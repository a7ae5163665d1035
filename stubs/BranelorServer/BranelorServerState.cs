// Stand-in for the BRANELOR web api server: its settings (branelorserver.json) and its in-memory state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using BrineRix;
using BrineRix.Branelor;
using Microsoft.AspNetCore.SignalR;
using Newtonsoft.Json;

namespace BranelorServer
{
    /// <summary>
    /// The data of the stand-in, read from branelorserver.json beside it.
    /// </summary>
    public class BranelorServerSettings
    {
        public string EncryptionKey { get; set; } = "";
        public ApiInfo ApiInfo { get; set; } = new ApiInfo();
        public Dictionary<int, StudioSettings> Studios { get; set; } = new Dictionary<int, StudioSettings>();
        public List<TeamsUser> TeamsUsers { get; set; } = new List<TeamsUser>();
        public List<MeetingSettings> TeamsMeetings { get; set; } = new List<MeetingSettings>();
        public List<WhatsAppContact> WhatsAppContacts { get; set; } = new List<WhatsAppContact>();

        public static BranelorServerSettings Load()
        {
            return JsonConvert.DeserializeObject<BranelorServerSettings>( File.ReadAllText( Path.Combine( AppContext.BaseDirectory, "branelorserver.json" ) ) );
        }
    }

    /// <summary>
    /// A studio's channel blocks, whether it offers WebRTC, and its NDI channels.
    /// </summary>
    public class StudioSettings : WebApiStudioInfo
    {
        public bool WebRtcEnabled { get; set; }
        public List<string> NdiChannels { get; set; } = new List<string>();
    }

    /// <summary>
    /// A Teams meeting; its start is given as days from today.
    /// </summary>
    public class MeetingSettings
    {
        public string Id { get; set; } = "";
        public string Name { get; set; } = "";
        public double StartInDays { get; set; }
        public List<TeamsUser> Participants { get; set; } = new List<TeamsUser>();
    }

    public class WhatsAppContact
    {
        public string Number { get; set; } = "";
        public string Name { get; set; } = "";
        public bool CallingAllowed { get; set; }
        public bool Favourite { get; set; }
    }

    public class WhatsAppMessage
    {
        public string Id { get; set; } = "";
        public int Studio { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string Type { get; set; }
        public string Text { get; set; }
        public string ReplyToMessageId { get; set; }
        public DateTimeOffset Time { get; set; }
        public bool Read { get; set; }
        public bool Noted { get; set; }
    }

    public class WhatsAppCall
    {
        public string CallId { get; set; } = "";
        public int Studio { get; set; }
        public string Number { get; set; } = "";
        public string State { get; set; } = "";
    }

    /// <summary>
    /// What the devices have set; lock the state while reading or changing it.
    /// </summary>
    public class BranelorServerState
    {
        public BranelorServerSettings Settings { get; set; }
        public Dictionary<string, HybridDatabaseConnectionInfoModel> DatabaseConnections { get; } = new Dictionary<string, HybridDatabaseConnectionInfoModel>();
        public Dictionary<string, HybridZoneConfigurationInfoModel> ZoneConfigurations { get; } = new Dictionary<string, HybridZoneConfigurationInfoModel>();
        public Dictionary<int, string> NdiOutputs { get; } = new Dictionary<int, string>();
        public Dictionary<int, int> NdiSelectedChannels { get; } = new Dictionary<int, int>();
        public Dictionary<int, string> JoinedMeetings { get; } = new Dictionary<int, string>();
        public Dictionary<string, string> WebRtcLinks { get; } = new Dictionary<string, string>();
        public HashSet<string> WebRtcInvitations { get; } = new HashSet<string>();
        public List<WhatsAppMessage> WhatsAppMessages { get; } = new List<WhatsAppMessage>();
        public Dictionary<string, WhatsAppCall> WhatsAppCalls { get; } = new Dictionary<string, WhatsAppCall>();
    }

    /// <summary>
    /// The studioHub: a device joins the groups of its studios to get their messages.
    /// </summary>
    public class StudioHub : Hub
    {
        public static string GroupOf( int studio )
        {
            return "studio-" + studio;
        }

        public Task JoinStudioGroup( string deviceName, int studio )
        {
            return Groups.AddToGroupAsync( Context.ConnectionId, GroupOf( studio ) );
        }

        public Task LeaveStudioGroup( string deviceName, int studio )
        {
            return Groups.RemoveFromGroupAsync( Context.ConnectionId, GroupOf( studio ) );
        }
    }
}
