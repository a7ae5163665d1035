/*
 * Checks the failure answers of BranelorApiInterfaceClass: calls made before any address is set, a
 * malformed zone JSON, refusals returned by the server, an address where nothing listens, and a
 * server reporting a web api version that is too old. Most tests use the shared class fixture. The
 * last two start their own BranelorServerFixture to choose the port or the settings, and dispose
 * it in a finally block so its listener is released even when an assert fails.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using BranelorServer;
using Xunit;

namespace BrineRix.Tests
{
    /// <summary>
    /// The rules and error paths that every job rests on.
    /// </summary>
    public class ErrorPathTests : IClassFixture<BranelorServerFixture>
    {
        private readonly BranelorServerFixture _server;

        public ErrorPathTests( BranelorServerFixture server )
        {
            _server = server;
        }

        [Fact]
        public void CallsWithoutApiAddressAnswerNoApiAddressAvailable()
        {
            // SetParameter is never called here, so both calls have no address. Each returns
            // NoApiAddressAvailable, and a message with that code is raised.
            using ( var api = new BranelorApiInterfaceClass() )
            {
                var messages = new List<BranelorApiInterfaceClass.SendMsgEventArgs>();
                api.SendMsgHandler += ( sender, e ) => messages.Add( e );
                string json = "";

                Assert.Equal( (int) BranelorApiError.NoApiAddressAvailable, api.GetApiInfo( ref json ) );
                Assert.Equal( (int) BranelorApiError.NoApiAddressAvailable, api.BranelorHubStart( 0, (int) MscHubUser.ALL ) );
                Assert.Contains( messages, m => m.Msg == (int) BranelorApiError.NoApiAddressAvailable && m.Message.Contains( "No MSC Api address available" ) );
                Assert.False( api.IsApiAccessEnabled );
            }
        }

        [Fact]
        public void SetZoneConfigurationOnBrokenJsonAnswersMinus10()
        {
            using ( var api = new BranelorApiInterfaceClass() )
            {
                string error = "";

                // The JSON breaks off after a property name, and the call returns -10 with an
                // error text. The client has no address, so this answer is given locally.
                Assert.Equal( -10, api.SetZoneConfiguration( "{ \"ZoneId\": ", ref error ) );
                Assert.False( string.IsNullOrEmpty( error ) );
            }
        }

        [Fact]
        public void ServerRefusalsBecomeTheirCodeMinus100WithTheirMessage()
        {
            using ( var api = _server.Connect( "dev-refused", out MessageLog log ) )
            {
                string error = "";
                string json = "";

                // Encrypted answer (encVersion 1)
                Assert.Equal( 2 - 100, api.JoinMeeting( "m-404", 0, 0, ref error ) );
                Assert.Equal( "Unknown meeting m-404", error );
                // The same refusal is also raised as a type 1 message, with Msg
                // BranelorApiException and the unshifted server code in Code.
                log.WaitFor( 1, (int) BranelorApiError.BranelorApiException, m => m.Code == 2 && m.Message == "Unknown meeting m-404" );

                // Plain answer of the WhatsApp routes
                Assert.Equal( 3 - 100, api.WhatsAppPlaceOutboundCall( 0, "+49 171 7654321", ref json ) );
                Assert.Equal( "No permission to call +49 171 7654321", json );
            }
        }

        [Fact]
        public async Task UnreachableAddressDisablesAccessUntilTheServerIsUp()
        {
            // The listener is bound to port 0 only to learn a free port and is stopped straight
            // away, so that port is expected to be unused until the fixture below starts on it.
            var listener = new TcpListener( IPAddress.Loopback, 0 );
            listener.Start();
            int port = ( (IPEndPoint) listener.LocalEndpoint ).Port;
            listener.Stop();
            var server = new BranelorServerFixture();

            using ( var api = new BranelorApiInterfaceClass() )
            {
                var log = new MessageLog();
                api.SendMsgHandler += log.Add;
                api.SetParameter( "http://127.0.0.1:" + port, "dev-down", false );
                string json = "";

                // With nothing listening, the call returns BranelorApiAccessDisabled and raises
                // message -23.
                Assert.Equal( (int) BranelorApiError.BranelorApiAccessDisabled, api.GetApiInfo( ref json ) );
                log.WaitFor( 1, -23, m => m.Message.StartsWith( "MSC Api not reachable" ) );
                Assert.False( api.IsApiAccessEnabled );

                await server.StartAsync( BranelorServerSettings.Load(), port );
                try
                {
                    // No further client call is made, yet the test expects access to come back by
                    // itself once the server is up; the longer 30-second timeout allows for that.
                    log.WaitFor( 129, 0, m => m.Code == 1 && m.Message == "BRANELOR Api enabled", 30 );
                    Assert.True( api.IsApiAccessEnabled );
                }
                finally
                {
                    await server.DisposeAsync();
                }
            }
        }

        [Fact]
        public async Task WebApiBelow140RefusesZoneConfigurationAndCallAudioInfo()
        {
            var settings = BranelorServerSettings.Load();
            // A version below v1.040 makes the client refuse zone configuration and call audio
            // info, as the error text below states.
            settings.ApiInfo.WebApiVersion = "v1.39.9";
            var server = new BranelorServerFixture();
            await server.StartAsync( settings, 0 );

            try
            {
                using ( var api = server.Connect( "dev-old", out _ ) )
                {
                    string error = "";
                    string json = "";

                    Assert.Equal( (int) BranelorApiError.BranelorWebApiVersionTooLow, api.SetZoneConfiguration( JobTests.ZoneJson, ref error ) );
                    Assert.Equal( "Zone configuration needs BRANELOR web api v1.040", error );
                    Assert.Equal( (int) BranelorApiError.BranelorWebApiVersionTooLow, api.GetCallAudioInfo( 0, ref json ) );
                    // Nothing was stored on the server, so the refused zone configuration never
                    // arrived there.
                    Assert.Empty( server.State.ZoneConfigurations );
                }
            }
            finally
            {
                await server.DisposeAsync();
            }
        }
    }
}
