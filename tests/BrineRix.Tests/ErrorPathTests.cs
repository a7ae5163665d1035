using System.Collections.Generic;
using Xunit;

namespace BrineRix.Tests
{
    /// <summary>
    /// The rules and error paths that every job rests on.
    /// </summary>
    public class ErrorPathTests
    {
        [Fact]
        public void CallsWithoutApiAddressAnswerNoApiAddressAvailable()
        {
            using ( var api = new BranelorApiInterfaceClass() )
            {
                var messages = new List<BranelorApiInterfaceClass.SendMsgEventArgs>();
                api.SendMsgHandler += ( sender, e ) => messages.Add( e );
                string json = "";

                Assert.Equal( (int) BranelorApiError.NoApiAddressAvailable, api.GetApiInfo( ref json ) );
                Assert.Equal( -21, api.BranelorHubStart( 0, (int) MscHubUser.ALL ) );
                Assert.Contains( messages, m => m.Msg == -21 && m.Message.Contains( "No MSC Api address available" ) );
                Assert.False( api.IsApiAccessEnabled );
            }
        }

        [Fact]
        public void SetZoneConfigurationOnBrokenJsonAnswersMinus10()
        {
            using ( var api = new BranelorApiInterfaceClass() )
            {
                string error = "";

                Assert.Equal( -10, api.SetZoneConfiguration( "{ \"ZoneId\": ", ref error ) );
                Assert.False( string.IsNullOrEmpty( error ) );
            }
        }
    }
}
