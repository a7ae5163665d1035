// Stand-in for the BRANELOR web api server, which drives a phone system, video hubs, Teams and WhatsApp
// and is not rebuilt here: it serves the routes of the generated client and the SignalR hub 'studioHub',
// computing each answer from its input, its settings (branelorserver.json) and its in-memory state.
// Start: dotnet run --project stubs/BranelorServer -- --urls http://127.0.0.1:5080
using System;
using System.Collections.Generic;
using System.Linq;
using BrineRix;
using BrineRix.Branelor;
using GarvidexTools;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;

namespace BranelorServer
{
    public static class BranelorServerApp
    {
        public static void Main( string[] args )
        {
            Create( args, BranelorServerSettings.Load() ).Run();
        }

        /// <summary>
        /// Builds the stand-in on the settings given; the state is the service <see cref="BranelorServerState"/>.
        /// </summary>
        public static WebApplication Create( string[] args, BranelorServerSettings settings )
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder( args );
            var state = new BranelorServerState { Settings = settings };
            builder.Services.AddSingleton( state );
            builder.Services.AddSignalR();
            WebApplication app = builder.Build();
            app.MapHub<StudioHub>( "/studioHub" );

            // Where encVersion is 1 the JSON text goes encrypted, as a JSON string
            IResult Answer( int? encVersion, object value, int statusCode = 200 )
            {
                string json = JsonConvert.SerializeObject( value );
                if ( encVersion == (int) EncryptionVersion.VERSION_1 )
                {
                    json = JsonConvert.SerializeObject( new AesCryptoBox( settings.EncryptionKey ).CryptString( json ) );
                }
                return Results.Content( json, "application/json", null, statusCode );
            }
            IResult Refuse( int? encVersion, int code, string message )
            {
                return Answer( encVersion, new { Code = code, Message = message }, StatusCodes.Status400BadRequest );
            }
            StudioSettings StudioOf( int? studio )
            {
                return settings.Studios.GetValueOrDefault( studio ?? 0 ) ?? new StudioSettings();
            }
            IEnumerable<TeamsMeeting> Meetings()
            {
                return settings.TeamsMeetings.Select( m => new TeamsMeeting
                {
                    Id = m.Id,
                    Name = m.Name,
                    Start = new DateTimeOffset( DateTime.Today ).AddDays( m.StartInDays ),
                    Participants = m.Participants
                } );
            }
            object NdiAnswer( int? studio )
            {
                lock ( state )
                {
                    return new
                    {
                        Studio = studio,
                        OutputDevice = state.NdiOutputs.GetValueOrDefault( studio ?? 0 ),
                        Channels = StudioOf( studio ).NdiChannels,
                        SelectedChannel = state.NdiSelectedChannels.GetValueOrDefault( studio ?? 0 )
                    };
                }
            }

            app.MapGet( "AzureAD/Account/SignIn/{scheme}", ( string scheme ) =>
                scheme == "ms-teams" ? Results.Ok() : Refuse( null, 1, "Unknown scheme " + scheme ) );
            app.MapGet( "AzureAD/Account/SignOut/{scheme}", ( string scheme ) =>
                scheme == "ms-teams" ? Results.Ok() : Refuse( null, 1, "Unknown scheme " + scheme ) );
            app.MapPost( "teams/calling", ( string id ) =>
                settings.Studios.Values.Any( s => s.MsTeamsInfo.IsConfigured ) ? Results.Ok() : Refuse( null, 3, "No studio has Teams set up" ) );

            app.MapGet( "api/info", ( int? encVersion ) =>
            {
                ApiInfo info = settings.ApiInfo;
                return Answer( encVersion, new ApiInfo
                {
                    Version = info.Version,
                    PbxVersion = info.PbxVersion,
                    VideoHubVersion = info.VideoHubVersion,
                    WebApiVersion = info.WebApiVersion,
                    TeamsEnabled = settings.Studios.Values.Any( s => s.MsTeamsInfo.IsConfigured ),
                    WebRtcEnabled = settings.Studios.Values.Any( s => s.WebRtcEnabled ),
                    WhatsAppEnabled = settings.Studios.Values.Any( s => s.WhatsAppInfo.IsConfigured )
                } );
            } );
            app.MapGet( "api/studioinfo", ( int? encVersion, string deviceName, int? studio ) =>
            {
                // -1: each block of the first studio that has it configured
                List<StudioSettings> studios = studio == -1 ? settings.Studios.Values.ToList() : new List<StudioSettings> { StudioOf( studio ) };
                var info = new WebApiStudioInfo();
                info.MsTeamsInfo = studios.Select( s => s.MsTeamsInfo ).FirstOrDefault( b => b.IsConfigured ) ?? info.MsTeamsInfo;
                info.WhatsAppInfo = studios.Select( s => s.WhatsAppInfo ).FirstOrDefault( b => b.IsConfigured ) ?? info.WhatsAppInfo;
                info.EmailSenderInfo = studios.Select( s => s.EmailSenderInfo ).FirstOrDefault( b => b.IsConfigured ) ?? info.EmailSenderInfo;
                info.NdiInfo = studios.Select( s => s.NdiInfo ).FirstOrDefault( b => b.IsConfigured ) ?? info.NdiInfo;
                return Answer( encVersion, info );
            } );
            app.MapGet( "api/callaudioinfo", ( string deviceName, int? accountIndex, int? encVersion ) =>
            {
                HybridZoneConfigurationInfoModel zone;
                lock ( state )
                {
                    zone = state.ZoneConfigurations.GetValueOrDefault( deviceName ?? "" );
                }
                if ( zone == null )
                {
                    return Refuse( encVersion, 3, "No zone configuration for device " + deviceName );
                }
                List<HybridCallerLineInfoModel> lines = zone.Studios.SelectMany( s => s.CallerLines ).Concat( zone.UnassignedCallerLines ).ToList();
                if ( lines.Count == 0 )
                {
                    return Refuse( encVersion, 2, "No caller line in the zone configuration" );
                }
                return Answer( encVersion, lines.FirstOrDefault( l => l.Line == accountIndex ) ?? lines[0] );
            } );
            app.MapPost( "api/setdatabaseconnection", ( int? encVersion, [FromBody] HybridDatabaseConnectionInfoModel body ) =>
            {
                if ( string.IsNullOrWhiteSpace( body.SqlServer ) || string.IsNullOrWhiteSpace( body.SqlDatabase ) )
                {
                    return Refuse( encVersion, 1, "SQL server and database name needed" );
                }
                lock ( state )
                {
                    state.DatabaseConnections[body.DeviceName ?? ""] = body;
                }
                return Answer( encVersion, body );
            } );
            app.MapPost( "api/setzoneconfiguration", ( int? encVersion, [FromBody] HybridZoneConfigurationInfoModel body ) =>
            {
                if ( body.SchemaVersion != BranelorApiInterfaceClass.ZoneConfigurationSchemaVersion )
                {
                    return Refuse( encVersion, 1, "Unsupported schema version " + body.SchemaVersion );
                }
                lock ( state )
                {
                    state.ZoneConfigurations[body.DeviceName ?? ""] = body;
                }
                return Answer( encVersion, body );
            } );

            app.MapPost( "api/setndioutput", ( string deviceName, int? accountIndex, int? studio, int? encVersion ) =>
            {
                lock ( state )
                {
                    state.NdiOutputs[studio ?? 0] = deviceName;
                }
                return Answer( encVersion, NdiAnswer( studio ) );
            } );
            app.MapGet( "api/getndioutputchannels", ( string deviceName, int? studio, int? encVersion ) =>
                Answer( encVersion, NdiAnswer( studio ) ) );
            app.MapPost( "api/setndioutputchannel", ( string deviceName, int? accountIndex, int? studio, int? ndiChannelIndex, int? encVersion ) =>
            {
                int index = ndiChannelIndex ?? -1;
                if ( index < 0 || index >= StudioOf( studio ).NdiChannels.Count )
                {
                    return Refuse( encVersion, 2, "NDI channel " + index + " out of range" );
                }
                lock ( state )
                {
                    state.NdiSelectedChannels[studio ?? 0] = index;
                }
                return Answer( encVersion, NdiAnswer( studio ) );
            } );

            app.MapGet( "api/teams/usersearch", ( string deviceName, int? accountIndex, int? studio, int? encVersion, int? searchMode, string searchString, string externOrg, int? maxRecords ) =>
            {
                // searchMode: 1 UPN, 2 display name, 3 either
                string search = searchString ?? "";
                return Answer( encVersion, settings.TeamsUsers
                    .Where( u => ( ( searchMode & 1 ) != 0 && u.UserPrincipalName.Contains( search, StringComparison.OrdinalIgnoreCase ) ) ||
                                 ( ( searchMode & 2 ) != 0 && u.DisplayName.Contains( search, StringComparison.OrdinalIgnoreCase ) ) )
                    .Where( u => string.IsNullOrEmpty( externOrg ) || u.UserPrincipalName.EndsWith( "@" + externOrg, StringComparison.OrdinalIgnoreCase ) )
                    .Take( maxRecords ?? int.MaxValue ) );
            } );
            app.MapGet( "api/whatsapp/usersearch", ( string deviceName, int? studio, int? encVersion, string phoneNumber ) =>
                Answer( encVersion, settings.WhatsAppContacts.Where( c => Digits( c.Number ).Contains( Digits( phoneNumber ) ) ) ) );
            app.MapGet( "api/teams/meetings", ( string deviceName, int? accountIndex, int? studio, int? encVersion, int? dateFilter, string searchStr, int? maxRecords ) =>
            {
                // dateFilter: 0 all, 1 today, 2 today and the next 7 days, 3 today and the next month
                DateTime today = DateTime.Today;
                DateTime until = dateFilter == 1 ? today.AddDays( 1 ) : dateFilter == 2 ? today.AddDays( 8 ) : today.AddMonths( 1 ).AddDays( 1 );
                string search = searchStr ?? "";
                MsTeamsStudioInfo teams = StudioOf( studio ).MsTeamsInfo;
                return Answer( encVersion, new TeamsMeetingInfo
                {
                    User = settings.TeamsUsers.FirstOrDefault( u => string.Equals( u.UserPrincipalName, teams.EmailAddress, StringComparison.OrdinalIgnoreCase ) )
                           ?? new TeamsUser { DisplayName = teams.BotName, UserPrincipalName = teams.EmailAddress },
                    Meetings = Meetings()
                        .Where( m => !( dateFilter >= 1 && dateFilter <= 3 ) || ( m.Start >= today && m.Start < until ) )
                        .Where( m => m.Name.Contains( search, StringComparison.OrdinalIgnoreCase ) ||
                                     m.Participants.Any( p => p.DisplayName.Contains( search, StringComparison.OrdinalIgnoreCase ) ||
                                                              p.UserPrincipalName.Contains( search, StringComparison.OrdinalIgnoreCase ) ) )
                        .Take( maxRecords ?? int.MaxValue )
                        .ToList()
                } );
            } );
            app.MapGet( "api/teams/meeting", ( string deviceName, int? accountIndex, int? studio, int? encVersion, string meetingId ) =>
            {
                TeamsMeeting meeting = Meetings().FirstOrDefault( m => m.Id == meetingId );
                return meeting == null ? Refuse( encVersion, 2, "Unknown meeting " + meetingId ) : Answer( encVersion, meeting );
            } );
            app.MapPost( "api/teams/meetings/join", ( string deviceName, int? accountIndex, int? studio, int? encVersion, string meetingId ) =>
            {
                TeamsMeeting meeting = Meetings().FirstOrDefault( m => m.Id == meetingId );
                if ( meeting == null )
                {
                    return Refuse( encVersion, 2, "Unknown meeting " + meetingId );
                }
                lock ( state )
                {
                    state.JoinedMeetings[studio ?? 0] = meetingId;
                }
                return Answer( encVersion, new { Studio = studio, Meeting = meeting } );
            } );

            app.MapPost( "api/webrtc/createlink", ( string id, string deviceName, int? studio, int? encVersion, HttpRequest request ) =>
            {
                string link = string.Format( "{0}://{1}/webrtc/{2}/{3}", request.Scheme, request.Host, studio, Uri.EscapeDataString( id ?? "" ) );
                lock ( state )
                {
                    state.WebRtcLinks[studio + "/" + id] = link;
                }
                return Answer( encVersion, new { Id = id, Studio = studio, Link = link } );
            } );
            app.MapPost( "api/webrtc/sendinvitation", ( string id, string deviceName, int? studio, int? encVersion ) =>
            {
                string link;
                lock ( state )
                {
                    link = state.WebRtcLinks.GetValueOrDefault( studio + "/" + id );
                    if ( link != null )
                    {
                        state.WebRtcInvitations.Add( studio + "/" + id );
                    }
                }
                return link == null ? Refuse( encVersion, 2, "No link created for " + id ) : Answer( encVersion, new { Id = id, Studio = studio, Link = link, InvitationSent = true } );
            } );
            app.MapPost( "api/webrtc/invitationschangedbyhybrid", async ( string deviceName, int studio, IHubContext<StudioHub> hub ) =>
            {
                await hub.Clients.Group( StudioHub.GroupOf( studio ) ).SendAsync( "OnWebRtcInvitationsChanged", studio );
                return Results.Ok();
            } );

            // WhatsApp: the studio's messages in memory, answered as plain JSON
            IEnumerable<WhatsAppMessage> MessagesOf( int? studio, string number )
            {
                return state.WhatsAppMessages.Where( m => m.Studio == studio && ( number == null || Digits( m.From ) == Digits( number ) || Digits( m.To ) == Digits( number ) ) );
            }
            IResult Page( IEnumerable<WhatsAppMessage> messages, int? page, int? pageSize )
            {
                List<WhatsAppMessage> newestFirst = messages.Reverse().ToList();
                int size = pageSize > 0 ? pageSize.Value : Math.Max( newestFirst.Count, 1 );
                int number = Math.Max( page ?? 1, 1 );
                return Answer( null, new { Page = number, PageSize = size, Total = newestFirst.Count, Messages = newestFirst.Skip( ( number - 1 ) * size ).Take( size ) } );
            }
            WhatsAppContact ContactOf( string number )
            {
                return settings.WhatsAppContacts.FirstOrDefault( c => Digits( c.Number ) == Digits( number ) );
            }

            app.MapPost( "api/whatsapp/send", async ( string deviceId, int studio, [FromBody] WhatsAppSendModel body, IHubContext<StudioHub> hub ) =>
            {
                WhatsAppStudioInfo whatsApp = StudioOf( studio ).WhatsAppInfo;
                if ( !whatsApp.IsConfigured || string.IsNullOrWhiteSpace( body.To ) )
                {
                    return Refuse( null, 1, "WhatsApp not configured for studio " + studio + " or no recipient" );
                }
                var message = new WhatsAppMessage
                {
                    Id = Guid.NewGuid().ToString( "N" ),
                    Studio = studio,
                    From = whatsApp.WhatsAppNumber,
                    To = body.To,
                    Type = body.Type ?? "text",
                    Text = body.Message,
                    ReplyToMessageId = body.ReplyToMessageId,
                    Time = DateTimeOffset.UtcNow
                };
                lock ( state )
                {
                    state.WhatsAppMessages.Add( message );
                }
                await hub.Clients.Group( StudioHub.GroupOf( studio ) ).SendAsync( "OnNewWhatsAppMessage", studio, message );
                return Answer( null, message );
            } );
            app.MapGet( "api/whatsapp/messages", ( string deviceId, int? studio, int? page, int? pageSize, string search, string numbers ) =>
            {
                List<string> numberList = ( numbers ?? "" ).Split( ',', StringSplitOptions.RemoveEmptyEntries ).Select( Digits ).ToList();
                lock ( state )
                {
                    return Page( MessagesOf( studio, null )
                        .Where( m => string.IsNullOrEmpty( search ) || ( m.Text ?? "" ).Contains( search, StringComparison.OrdinalIgnoreCase ) )
                        .Where( m => numberList.Count == 0 || numberList.Contains( Digits( m.From ) ) || numberList.Contains( Digits( m.To ) ) ), page, pageSize );
                }
            } );
            app.MapGet( "api/whatsapp/contact/messages", ( string deviceId, int? studio, string clientNumber, int? page, int? pageSize ) =>
            {
                lock ( state )
                {
                    return Page( MessagesOf( studio, clientNumber ?? "" ), page, pageSize );
                }
            } );
            app.MapDelete( "api/whatsapp/contact/messages", ( string deviceId, int? studio, string clientNumber ) =>
            {
                lock ( state )
                {
                    var removed = MessagesOf( studio, clientNumber ?? "" ).ToList();
                    state.WhatsAppMessages.RemoveAll( removed.Contains );
                    return Answer( null, new { Number = clientNumber, Deleted = removed.Count } );
                }
            } );
            app.MapPost( "api/whatsapp/messages/read", ( string deviceId, int? studio, string clientNumber ) =>
            {
                lock ( state )
                {
                    var changed = MessagesOf( studio, clientNumber ?? "" ).Where( m => !m.Read ).ToList();
                    changed.ForEach( m => m.Read = true );
                    return Answer( null, changed );
                }
            } );
            app.MapPost( "api/whatsapp/messages/noted", ( string deviceId, int? studio, string messageId, bool? value ) =>
            {
                lock ( state )
                {
                    WhatsAppMessage message = MessagesOf( studio, null ).FirstOrDefault( m => m.Id == messageId );
                    if ( message == null )
                    {
                        return Refuse( null, 2, "Unknown message " + messageId );
                    }
                    message.Noted = value ?? true;
                    return Answer( null, message );
                }
            } );
            app.MapPost( "api/whatsapp/contact/favourite", ( string deviceId, int? studio, string clientNumber, bool? value ) =>
            {
                lock ( state )
                {
                    WhatsAppContact contact = ContactOf( clientNumber );
                    if ( contact == null )
                    {
                        return Refuse( null, 2, "Unknown contact " + clientNumber );
                    }
                    contact.Favourite = value ?? true;
                    return Answer( null, contact );
                }
            } );
            app.MapGet( "api/whatsapp/calling/permission", ( string deviceId, int? studio, string clientNumber ) =>
                Answer( null, new { Number = clientNumber, Permission = ContactOf( clientNumber )?.CallingAllowed == true } ) );
            app.MapPost( "api/whatsapp/calling/outbound", ( string deviceId, int? studio, [FromBody] WhatsAppOutboundCallModel body ) =>
            {
                if ( ContactOf( body.ToNumber )?.CallingAllowed != true )
                {
                    return Refuse( null, 3, "No permission to call " + body.ToNumber );
                }
                var call = new WhatsAppCall { CallId = Guid.NewGuid().ToString( "N" ), Studio = studio ?? 0, Number = body.ToNumber, State = "ringing" };
                lock ( state )
                {
                    state.WhatsAppCalls[call.CallId] = call;
                }
                return Answer( null, call );
            } );
            app.MapPost( "api/whatsapp/calling/action", ( string deviceId, int? studio, [FromBody] WhatsAppCallActionModel body ) =>
            {
                lock ( state )
                {
                    WhatsAppCall call = state.WhatsAppCalls.GetValueOrDefault( body.CallId ?? "" );
                    if ( call == null )
                    {
                        return Refuse( null, 2, "Unknown call " + body.CallId );
                    }
                    call.State = body.Action;
                    return Answer( null, call );
                }
            } );
            return app;
        }

        private static string Digits( string number )
        {
            return new string( ( number ?? "" ).Where( char.IsDigit ).ToArray() );
        }
    }
}
