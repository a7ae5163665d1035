/*
 * Exercises each job of BranelorApiInterfaceClass against the in-process server from the shared
 * fixture. The jobs covered are connecting, parameters, api and studio info, database and zone
 * settings, user and meeting searches, NDI output, WebRTC links, WhatsApp messages and calls, hub
 * start and stop, and the BranelorClient class. Each test connects under its own device name, so
 * server state keyed by device name does not collide between tests that share one server. Calls
 * return 1 on success and hand results back as JSON in a ref string. Notifications that arrive
 * asynchronously are awaited through MessageLog, and server state is read under a lock on the
 * state object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BrineRix.Branelor;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BrineRix.Tests
{
    /// <summary>
    /// One test per job of BranelorApiInterfaceClass, against the server stand-in.
    /// </summary>
    public class JobTests : IClassFixture<BranelorServerFixture>
    {
        private readonly BranelorServerFixture _server;

        public JobTests( BranelorServerFixture server )
        {
            _server = server;
        }

        [Fact]
        public void FirstCallConnectsAndReportsTheStudioAccess()
        {
            using ( var api = _server.Connect( "dev-connect", out MessageLog log ) )
            {
                string json = "";

                Assert.Equal( 1, api.GetApiInfo( ref json ) );
                // The first call raises two type 129 messages: Msg 0 reports the api as enabled,
                // and Msg 1 summarises studio access, where Code 15 comes with both Teams and
                // WhatsApp access available.
                log.WaitFor( 129, 0, m => m.Code == 1 && m.Message == "BRANELOR Api enabled" );
                log.WaitFor( 129, 1, m => m.Code == 15 && m.Message == "Teams access available, WhatsApp access available" );
                Assert.True( api.IsApiAccessEnabled );
            }
        }

        [Fact]
        public void SetParameterFromAListSetsDeviceCertificatesAndVideo()
        {
            using ( var api = new BranelorApiInterfaceClass() )
            {
                // The list holds the address and device name followed by two "1" values, and its
                // count of 4 is passed explicitly. Together with the other arguments this must
                // yield video enabled and studio 2, as asserted below.
                var parameters = new List<string> { _server.Address, "dev-list", "1", "1" };
                bool isTeamsAccess = false;
                bool isWhatsAppAccess = false;
                string error = "";

                api.SetParameter( 4, ref parameters, 1, false, true, ref isTeamsAccess, ref isWhatsAppAccess );

                Assert.True( api.IsEnableVideo );
                Assert.Equal( 2, api.Studio );
                Assert.Equal( 1, api.SetNdiOutput( 0, -1, ref error ) );
                Assert.True( api.IsApiAccessEnabled );
                lock ( _server.State )
                {
                    // The NDI output is stored under studio 2 with the device name from the list,
                    // which shows that SetParameter took the studio and the device name from these
                    // arguments.
                    Assert.Equal( "dev-list", _server.State.NdiOutputs[2] );
                }
            }
        }

        [Fact]
        public void GetApiInfoGivesVersionAndEnabledChannels()
        {
            using ( var api = _server.Connect( "dev-info", out _ ) )
            {
                string json = "";

                Assert.Equal( 1, api.GetApiInfo( ref json ) );
                // The version inside the returned JSON is a different value from WebApiVersion;
                // each comes from the server's settings.
                Assert.Equal( "3.62.0.0", JsonConvert.DeserializeObject<ApiInfo>( json ).Version );
                Assert.Equal( "v1.42.0", api.WebApiVersion );
                Assert.True( api.TeamsEnabled );
                Assert.True( api.WebRtcEnabled );
                Assert.True( api.WhatsAppEnabled );
            }
        }

        [Fact]
        public void GetStudioInfoGivesTheAccessOfConfiguredAndUnconfiguredStudios()
        {
            using ( var api = _server.Connect( "dev-studio", out MessageLog log ) )
            {
                string json = "";
                bool isTeamsAccess = true;
                bool isWhatsAppAccess = true;

                // Studio 2 is configured without access, so both ref flags are set to false even
                // though they start as true, and the Msg 1 text says so with Code 1.
                Assert.Equal( 1, api.GetStudioInfo( 2, true, ref isTeamsAccess, ref isWhatsAppAccess, ref json ) );
                Assert.False( isTeamsAccess );
                Assert.False( isWhatsAppAccess );
                log.WaitFor( 129, 1, m => m.Code == 1 && m.Message == "No Teams access, WhatsApp access not configured" );

                // Studio 7 is not configured: its NDI info reports IsConfigured as false, and the
                // access message comes with Code 0.
                Assert.Equal( 1, api.GetStudioInfo( 7, true, ref isTeamsAccess, ref isWhatsAppAccess, ref json ) );
                Assert.False( JsonConvert.DeserializeObject<WebApiStudioInfo>( json ).NdiInfo.IsConfigured );
                log.WaitFor( 129, 1, m => m.Code == 0 && m.Message == "Teams access not configured, WhatsApp access not configured" );
            }
        }

        [Fact]
        public void SetSqlServerParameterReachesTheServer()
        {
            using ( var api = _server.Connect( "dev-sql", out MessageLog log ) )
            {
                Assert.Equal( 1, api.SetSqlServerParameter( 0, "sql01", "branelor", "sa", "secret", "" ) );

                // The password is shown as *** in the message, but the server keeps the full value
                // together with studio 1, which Connect set.
                log.WaitFor( 10, 0, m => m.Message == "SetDatabaseConnection: dev-sql, Studio 1, sql01, branelor, sa, ***" );
                lock ( _server.State )
                {
                    var kept = _server.State.DatabaseConnections["dev-sql"];
                    Assert.Equal( new[] { "sql01", "branelor", "sa", "secret" }, new[] { kept.SqlServer, kept.SqlDatabase, kept.SqlUser, kept.SqlPassword } );
                    Assert.Equal( 1, kept.Studio );
                }
            }
        }

        internal const string ZoneJson = "{ \"ZoneName\": \"North\", \"ZoneId\": 4, \"Studios\": [ { \"Studio\": 1, \"Name\": \"One\", \"CallerLines\": " +
                                        "[ { \"Line\": 1, \"Label\": \"Caller 1\", \"Teams\": true } ] } ], \"UnassignedCallerLines\": [ { \"Line\": 5, \"Label\": \"Spare\", \"WhatsApp\": true } ] }";

        [Fact]
        public void SetZoneConfigurationFromJsonReachesTheServer()
        {
            using ( var api = _server.Connect( "dev-zone", out _ ) )
            {
                string error = "";

                Assert.Equal( 1, api.SetZoneConfiguration( ZoneJson, ref error ) );
                lock ( _server.State )
                {
                    var kept = _server.State.ZoneConfigurations["dev-zone"];
                    // ZoneJson has no SchemaVersion, so the value 1 was added between the client
                    // and the server.
                    Assert.Equal( 1, kept.SchemaVersion );
                    Assert.Equal( 4, kept.ZoneId );
                    Assert.Equal( "Caller 1", kept.Studios.Single().CallerLines.Single().Label );
                    Assert.True( kept.UnassignedCallerLines.Single().WhatsApp );
                }
            }
        }

        [Fact]
        public async Task GetCallAudioInfoAfterAZoneConfiguration()
        {
            using ( var api = _server.Connect( "dev-audio", out _ ) )
            {
                var zone = JsonConvert.DeserializeObject<BranelorZoneConfigurationInfo>( ZoneJson );
                // The async variant takes the typed zone object and reports its outcome in the
                // Error field of the result.
                Assert.Equal( BranelorApiError.Success, ( await api.SetZoneConfigurationAsync( zone ) ).Error );
                string json = "";

                Assert.Equal( 1, api.GetCallAudioInfo( 4, ref json ) );
                Assert.Equal( "Spare", JObject.Parse( json )["label"].ToString() );
                Assert.Equal( 1, api.GetCallAudioInfo( -1, ref json ) );
                Assert.Equal( "Caller 1", JObject.Parse( json )["label"].ToString() );
            }
        }

        [Fact]
        public void UserSearchesFindTeamsUsersAndWhatsAppContacts()
        {
            using ( var api = _server.Connect( "dev-users", out _ ) )
            {
                string result = "";

                Assert.Equal( 1, api.UserSearch( 0, 0, 2, "AN", "branelor.test", ref result ) );
                // The search text "AN" matches two users, and the order u-2 then u-3 is part of
                // the expectation.
                Assert.Equal( new[] { "u-2", "u-3" }, JsonConvert.DeserializeObject<List<TeamsUser>>( result ).Select( u => u.Id ) );

                // The number is written with spaces and brackets and still finds the contact, so
                // formatting differences in numbers are tolerated.
                Assert.Equal( 1, api.WhatsAppUserSearch( 0, 0, "+49 (170) 1234567", ref result ) );
                Assert.Equal( "Listener Lena", JArray.Parse( result ).Single()["Name"].ToString() );
            }
        }

        [Fact]
        public void MeetingsAreSearchedFoundAndJoined()
        {
            using ( var api = _server.Connect( "dev-meetings", out _ ) )
            {
                string result = "";
                string error = "";

                Assert.Equal( 1, api.MeetingsSearchJson( 0, 0, 2, ref result ) );
                var info = JsonConvert.DeserializeObject<TeamsMeetingInfo>( result );
                Assert.Equal( "u-1", info.User.Id );
                // The meeting list for the user holds only m-1 and m-2, but m-3 can still be found
                // and joined by its id.
                Assert.Equal( new[] { "m-1", "m-2" }, info.Meetings.Select( m => m.Id ) );

                Assert.Equal( 1, api.MeetingSearchJson( 0, 0, "m-3", ref result ) );
                Assert.Equal( "Guest interview", JsonConvert.DeserializeObject<TeamsMeeting>( result ).Name );

                Assert.Equal( 1, api.JoinMeeting( "m-3", 0, 0, ref error ) );
                lock ( _server.State )
                {
                    // Joined meetings are kept per studio, and the key 1 is the studio set by
                    // Connect.
                    Assert.Equal( "m-3", _server.State.JoinedMeetings[1] );
                }
            }
        }

        [Fact]
        public void NdiOutputAndItsChannels()
        {
            using ( var api = _server.Connect( "dev-ndi", out _ ) )
            {
                string error = "";
                string json = "";

                Assert.Equal( 1, api.SetNdiOutput( 0, 0, ref error ) );
                Assert.Equal( 1, api.SetNdiOutputChannel( 0, 0, 2, ref error ) );
                Assert.Equal( 1, api.GetNDIOutputChannels( 0, ref json ) );

                JObject channels = JObject.Parse( json );
                Assert.Equal( "dev-ndi", channels["OutputDevice"].ToString() );
                // After channel 2 is selected, the channel list holds 3 entries, SelectedChannel
                // is 2, and OutputDevice is this client's device name.
                Assert.Equal( 3, channels["Channels"].Count() );
                Assert.Equal( 2, (int) channels["SelectedChannel"] );
            }
        }

        [Fact]
        public void WebRtcLinkInvitationAndChangesReachingAnotherInstance()
        {
            using ( var api = _server.Connect( "dev-webrtc", out _ ) )
            using ( var other = _server.Connect( "dev-webrtc-2", out MessageLog otherLog ) )
            {
                string link = "";

                Assert.Equal( 1, api.WebRtcCreateLink( "guest-7", 0, ref link ) );
                // The link is built as server address + /webrtc/ + studio + / + guest id.
                Assert.Equal( _server.Address + "/webrtc/1/guest-7", JObject.Parse( link )["Link"].ToString() );
                Assert.Equal( 1, api.WebRtcSendInvitation( "guest-7", 0 ) );

                // A second instance subscribes to WebRTC invitations to show that changes made by
                // the first one reach other clients.
                Assert.Equal( 1, other.BranelorHubStart( 0, (int) MscHubUser.WEBRTC_INVITATIONS ) );
                otherLog.WaitFor( 133, 0, m => m.Code == (uint) FenlevelWhatsAppHubState.CONNECTED );
                // Joining the studio group triggers the initial check
                otherLog.WaitFor( 133, 1, m => m.Code == 1 );
                // WaitFor also matches messages logged earlier, so the initial check is cleared
                // here; otherwise the wait below would pass without any change being signalled.
                otherLog.Clear();

                Assert.Equal( 1, api.WebRtcInvitationsChanged( 0 ) );
                otherLog.WaitFor( 133, 1, m => m.Code == 1 );
            }
        }

        [Fact]
        public void WhatsAppMessagesAreSentPagedSearchedMarkedAndDeleted()
        {
            using ( var api = _server.Connect( "dev-whatsapp", out MessageLog log ) )
            {
                string json = "";
                Assert.Equal( 1, api.WhatsAppHubStart( 0 ) );
                log.WaitFor( 132, 0, m => m.Code == (uint) FenlevelWhatsAppHubState.CONNECTED );

                Assert.Equal( 1, api.WhatsAppSendMessage( 0, "+49 170 1234567", "text", "Hello Lena", null, ref json ) );
                // The new message's id is read from the response and must appear, along with the
                // text, in the type 132 Msg 1 notification.
                string id = JObject.Parse( json )["Id"].ToString();
                log.WaitFor( 132, 1, m => m.Code == 1 && m.Message.Contains( id ) && m.Message.Contains( "Hello Lena" ) );
                // The second message passes the first message's id as its extra argument.
                Assert.Equal( 1, api.WhatsAppSendMessage( 0, "+49 171 7654321", "text", "Hello Max", id, ref json ) );

                Assert.Equal( 1, api.WhatsAppGetMessagesSearch( 0, 2, 1, "hello", "+49 170 1234567,+49 171 7654321", ref json ) );
                // Both texts contain "hello", but only the first message is expected for these
                // arguments.
                Assert.Equal( "Hello Lena", JObject.Parse( json )["Messages"].Single()["Text"].ToString() );
                // The compact form of the number finds the message sent to the spaced form.
                Assert.Equal( 1, api.WhatsAppGetContactMessagesPaged( 0, "+491701234567", 1, 5, ref json ) );
                Assert.Equal( id, JObject.Parse( json )["Messages"].Single()["Id"].ToString() );

                Assert.Equal( 1, api.WhatsAppMarkContactRead( 0, "+491701234567", ref json ) );
                Assert.True( (bool) JArray.Parse( json ).Single()["Read"] );
                Assert.Equal( 1, api.WhatsAppSetMessageNoted( 0, id, true, ref json ) );
                Assert.True( (bool) JObject.Parse( json )["Noted"] );
                Assert.Equal( 1, api.WhatsAppSetContactFavourite( 0, "+491701234567", true, ref json ) );
                Assert.True( (bool) JObject.Parse( json )["Favourite"] );

                Assert.Equal( 1, api.WhatsAppDeleteContactMessages( 0, "+491701234567", ref json ) );
                Assert.Equal( 1, api.WhatsAppGetContactMessages( 0, "+491701234567", ref json ) );
                // After the delete, the contact's message list is empty, with Total 0.
                Assert.Equal( 0, (int) JObject.Parse( json )["Total"] );
                api.WhatsAppHubStop();
            }
        }

        [Fact]
        public void WhatsAppCallsArePermittedPlacedAndActedOn()
        {
            using ( var api = _server.Connect( "dev-calls", out _ ) )
            {
                string json = "";

                Assert.Equal( 1, api.WhatsAppGetCallPermission( 0, "+491701234567", ref json ) );
                // The permission check, the placed call and the action form a chain: the CallId
                // from the placed call is passed to the action, and the State in the answer echoes
                // the action.
                Assert.True( (bool) JObject.Parse( json )["Permission"] );
                Assert.Equal( 1, api.WhatsAppPlaceOutboundCall( 0, "+491701234567", ref json ) );
                string callId = JObject.Parse( json )["CallId"].ToString();

                Assert.Equal( 1, api.WhatsAppCallAction( 0, callId, "terminate", ref json ) );
                Assert.Equal( "terminate", JObject.Parse( json )["State"].ToString() );
            }
        }

        [Fact]
        public void HubUsersStartAndStopIndependently()
        {
            using ( var api = _server.Connect( "dev-hub", out MessageLog log ) )
            {
                Assert.Equal( 1, api.BranelorHubStart( 0, (int) MscHubUser.ALL ) );
                // With ALL, both hub users report CONNECTED: type 132 for the WhatsApp hub and
                // type 133 for WebRTC invitations.
                log.WaitFor( 132, 0, m => m.Code == (uint) FenlevelWhatsAppHubState.CONNECTED );
                log.WaitFor( 133, 0, m => m.Code == (uint) FenlevelWhatsAppHubState.CONNECTED );
                Assert.True( api.IsWhatsAppHubConnected );

                api.BranelorHubStop( (int) MscHubUser.WEBRTC_INVITATIONS );
                log.WaitFor( 133, 0, m => m.Code == (uint) FenlevelWhatsAppHubState.STOPPED );
                // Stopping the invitation user alone leaves the WhatsApp hub connected; only
                // WhatsAppHubStop clears IsWhatsAppHubConnected.
                Assert.True( api.IsWhatsAppHubConnected );

                api.WhatsAppHubStop();
                log.WaitFor( 132, 0, m => m.Code == (uint) FenlevelWhatsAppHubState.STOPPED );
                Assert.False( api.IsWhatsAppHubConnected );
            }
        }

        [Fact]
        public async Task GeneratedClientSignsInAndOutAndCallsTeams()
        {
            using ( var httpClient = new HttpClient() )
            {
                var client = new BranelorClient( _server.Address, httpClient );

                // Sign-in and sign-out are accepted for "ms-teams". Any other provider name throws
                // BranelorApiException carrying status 400 instead of returning a response.
                Assert.Equal( 200, ( await client.AzureADAccountSignInAsync( "ms-teams" ) ).StatusCode );
                Assert.Equal( 200, ( await client.AzureADAccountSignOutAsync( "ms-teams" ) ).StatusCode );
                var refused = await Assert.ThrowsAsync<BranelorApiException>( () => client.AzureADAccountSignInAsync( "other" ) );
                Assert.Equal( 400, refused.StatusCode );

                // The Teams call response wraps the raw HttpResponseMessage, so success is read
                // from its status code.
                BranelorResponse<HttpResponseMessage> call = await client.TeamsCallingAsync( "caller-1" );
                Assert.True( call.Result.IsSuccessStatusCode );
            }
        }
    }
}
