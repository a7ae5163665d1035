// Example: a device's software talking to a BRANELOR web api through BranelorApiInterfaceClass.
// Usage: dotnet run --project examples/BranelorExample -- [server address, default http://127.0.0.1:5080]
using System;
using System.Threading.Tasks;
using BrineRix;

string address = args.Length > 0 ? args[0] : "http://127.0.0.1:5080";
// Completed from the event handler below, so the main flow can await the hub's connection and its
// first message; TrySetResult keeps the first result and ignores later events instead of throwing.
var hubConnected = new TaskCompletionSource<bool>();
var hubMessage = new TaskCompletionSource<string>();

using ( var api = new BranelorApiInterfaceClass() )
{
    api.SendMsgHandler += ( sender, e ) =>
    {
        Console.WriteLine( "SendMsg {0}/{1}/{2}: {3}", e.MsgType, e.Msg, e.Code, e.Message );
        // MsgType 132 with Msg 0 carries the hub state in Code. Only CONNECTED (2) ends the wait
        // below.
        if ( e.MsgType == 132 && e.Msg == 0 && e.Code == (uint) FenlevelWhatsAppHubState.CONNECTED )
        {
            hubConnected.TrySetResult( true );
        }
        if ( e.MsgType == 132 && e.Msg == 1 )
        {
            hubMessage.TrySetResult( e.Message );
        }
    };

    api.SetParameter( address, "example-device", false );
    api.Studio = 1;

    string apiInfo = "";
    Console.WriteLine( "GetApiInfo: {0} {1}", api.GetApiInfo( ref apiInfo ), apiInfo );

    string studioInfo = "";
    bool isTeamsAccess = false;
    bool isWhatsAppAccess = false;
    Console.WriteLine( "GetStudioInfo: {0} {1}", api.GetStudioInfo( api.Studio, true, ref isTeamsAccess, ref isWhatsAppAccess, ref studioInfo ), studioInfo );

    Console.WriteLine( "WhatsAppHubStart: {0}", api.WhatsAppHubStart( -1 ) );
    // Waits at most 10 s for the connected state, then goes on to send even if the state never
    // came.
    await Task.WhenAny( hubConnected.Task, Task.Delay( 10000 ) );

    string sent = "";
    Console.WriteLine( "WhatsAppSendMessage: {0} {1}", api.WhatsAppSendMessage( -1, "+49 170 1234567", "text", "Hello from the example", null, ref sent ), sent );
    // WhenAny returns the task that finished first, so comparing it with hubMessage.Task tells a
    // received message apart from the 10 s timeout; Result then does not block.
    if ( await Task.WhenAny( hubMessage.Task, Task.Delay( 10000 ) ) == hubMessage.Task )
    {
        Console.WriteLine( "Hub message: {0}", hubMessage.Task.Result );
    }
    else
    {
        Console.WriteLine( "No hub message within 10s" );
    }

    api.WhatsAppHubStop();
}
