/*
 * Wraps the MSC web api for managed callers (async methods returning result objects) and native
 * callers (blocking wrappers returning int codes). Each call checks the address, lazily creates a
 * shared HttpClient and is refused while _disableApiAccess is set. That flag comes from
 * TestBranelorApiAvailable, a bounded TCP connect that, while the host is unreachable, rearms a
 * single-shot timer with a growing interval. Failures become BranelorApiError values, go to
 * listeners through SendMsg and for most endpoints trigger a new test. SetParameter supplies the
 * address, device and certificate policy, and one shared SignalR studio hub connection serves the
 * WhatsApp and WebRTC invitations users.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json;

using GarvidexTools;

namespace BrineRix
{
    /// <summary>
    /// Implementation of the MSC Web API interface for both managed and native environments
    /// </summary>
    public class BranelorApiInterfaceClass : IDisposable, IBranelorApiInterfaceClass
    {
        /// <summary>
        /// Base address of the web api; while it is blank no api call is made. It is also the host
        /// whose certificates the custom validation callback accepts, and changing it through
        /// SetParameter or CreateHttpClient(string) drops the HttpClient.
        /// </summary>
        protected string _sBranelorApiAddress;
        /// <summary>
        /// Encryption version sent as an int with every generated-client call and used to pick how
        /// answers are decrypted; the constructor sets VERSION_1.
        /// </summary>
        protected EncryptionVersion _encoder;
        /// <summary>
        /// Device name sent with most requests and handed to the hub connection;
        /// WebRtcInvitationsChanged does nothing while it is empty.
        /// </summary>
        protected string _deviceName;
        /// <summary>
        /// Web api version text last read from the api info. Empty means unknown, and
        /// IsWebApiVersionAtLeastAsync then fetches it before it evaluates a version gate.
        /// </summary>
        protected string _webApiVersion;
        /// <summary>
        /// When true, CreateHttpClientInstance builds a handler that accepts any server certificate
        /// and widens the allowed TLS protocol set.
        /// </summary>
        protected bool _acceptInsecureCertificates;
        /// <summary>
        /// Key handed to AesCryptoBox for VERSION_1 encryption and decryption.
        /// </summary>
        protected string _encryptionKey;
        // The video CTI is only enabled when the 'video' module is available
        protected bool _enableVideo;
        /// <summary>
        /// Zero-based studio index; -1 means none, which makes Studio report 0.
        /// </summary>
        protected int _studioIndex;
        /// <summary>
        /// Shared HttpClient; null until created, and replaced or dropped under _httpClientLock
        /// whenever the address or certificate policy changes.
        /// </summary>
        protected HttpClient _httpClient;
        /// <summary>
        /// Guards creation, replacement and disposal of _httpClient.
        /// </summary>
        private readonly object _httpClientLock = new object();
        /// <summary>
        /// Guards the studio hub connection and the per-user hub studios.
        /// </summary>
        private readonly object _branelorHubsLock = new object();
        /// <summary>
        /// Single-shot retry timer (AutoReset is false). Each tick re-tests the api, and the test
        /// rearms the timer while the host stays unreachable, so only one retry is ever pending.
        /// </summary>
        protected System.Timers.Timer _reconnectApiTimer;
        /// <summary>
        /// Index into ReconnectIntervalsMs for the next retry. It is capped at the last entry and
        /// reset to 0 when the api is reachable or the address or certificate setting changes.
        /// </summary>
        private int _reconnectAttempt;
        /// <summary>
        /// True while the api counts as unreachable, and every api method refuses to call it then.
        /// It starts true, so nothing goes out until a test succeeds.
        /// </summary>
        protected bool _disableApiAccess;
        // Set on dispose; System.Timers.Timer survives Stop() ticks already queued
        // on the thread pool, so timer-driven modules must observe this flag.
        private volatile bool _disposed;
        /// <summary>Version of the web api zone configuration payload, see <see cref="BranelorZoneConfigurationInfo"/></summary>
        public const int ZoneConfigurationSchemaVersion = 1;
        /// <summary>Minimum web api version for the zone configuration and the DECT-to-line call audio info</summary>
        public const int ZoneConfigurationMinWebApiMajor = 1;
        /// <summary>
        /// Both version gates compare numerically against major 1, minor 40, so a reported 1.4
        /// counts as lower than 1.40.
        /// </summary>
        public const int ZoneConfigurationMinWebApiMinor = 40;
        public const int CallAudioInfoMinWebApiMajor = 1;
        public const int CallAudioInfoMinWebApiMinor = 40;
        /// <summary>
        /// Lazily created shared hub connection; both hub users ride on it.
        /// </summary>
        private BranelorHubConnection _studioHub;
        /// <summary>
        /// Studio the WhatsApp hub user listens to, 0 when stopped. Volatile because hub callbacks
        /// read it on other threads outside _branelorHubsLock.
        /// </summary>
        private volatile int _whatsAppHubStudio;
        /// <summary>
        /// Studio the WebRTC invitations hub user listens to, 0 when stopped; hub callbacks read it
        /// the same way as _whatsAppHubStudio.
        /// </summary>
        private volatile int _webRtcInvitationsHubStudio;
        /// <summary>
        /// Hub route given to the connection, shared by both hub users.
        /// </summary>
        private const string StudioHubPath = "studioHub";

        /* IBranelorApiInterfaceClass */
        public string WebApiVersion { get { return _webApiVersion; } }
        public bool IsEnableVideo { get { return _enableVideo; } }
        /// <summary>
        /// One-based view of _studioIndex: index 2 reads as studio 3, the unset index -1 reads as
        /// 0, and setting studio 3 stores index 2.
        /// </summary>
        public int Studio { get { return _studioIndex + 1; } set { _studioIndex = value - 1; } }
        public bool IsApiAccessEnabled { get { return !_disableApiAccess; } }
        /// <summary>
        /// Feature flags from the api info. Null means unknown, and GetApiInfo resets all three to
        /// null when the info cannot be read.
        /// </summary>
        public bool? TeamsEnabled { get; set; }
        public bool? WebRtcEnabled { get; set; }
        public bool? WhatsAppEnabled { get; set; }

        /// <summary>
        /// Payload of SendMsgHandler: message type, message code, auxiliary code and text. Types
        /// used in this class are 1 for errors, 10 for info, 129 for api state, 132 for the
        /// WhatsApp hub and 133 for the WebRTC invitations hub.
        /// </summary>
        public class SendMsgEventArgs : EventArgs
        {
            public int MsgType { get; private set; }
            public int Msg { get; private set; }
            public uint Code { get; private set; }
            public string Message { get; private set; }

            public SendMsgEventArgs(int nMsgType, int nMsg, uint uCode, string strMessage)
            {
                MsgType = nMsgType;
                Msg = nMsg;
                Code = uCode;
                Message = strMessage;
            }
        }

        public delegate void SendMsgEventHandler(object sender, SendMsgEventArgs e);
        /// <summary>
        /// Private backing event exposed through the explicit add and remove accessors of
        /// SendMsgHandler; SendMsg reads it to raise messages.
        /// </summary>
        private event SendMsgEventHandler _SendMsgHandler;
        public event SendMsgEventHandler SendMsgHandler { add { _SendMsgHandler += value; } remove { _SendMsgHandler -= value; } }

        /// <summary>
        /// Retry interval of the background api poll while the BRANELOR web api is unavailable.
        /// </summary>
        /// <remarks>
        /// The client never gives up retrying. The retry backs off: the first retry waits 5s, then the
        /// interval doubles with each failed attempt up to 90s. A changed address or certificate setting
        /// in SetParameter() resets the backoff.
        /// </remarks>
        private static readonly int[] ReconnectIntervalsMs = { 5000, 10000, 20000, 40000, 90000 };
        /// <summary>
        /// Timeout for establishing the tcp connection to the BRANELOR web api. The connect time does not scale
        /// with the HttpClient timeout, so the connect attempt is bounded separately and a hanging
        /// connect is aborted.
        /// </summary>
        private static readonly TimeSpan BranelorConnectTimeout = TimeSpan.FromSeconds( 5 );

/* ////////////////////////////////////////////////////////////////////////
   // Constructor
   //////////////////////////////////////////////////////////////////////// */
        public BranelorApiInterfaceClass()
        {
            // Defaults are VERSION_1 encryption, no address, no device, video off and api access
            // disabled, so no request goes out until a test passes.
            _encoder = EncryptionVersion.VERSION_1;
            _encryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";
            _deviceName = "";
            _webApiVersion = "";
            _acceptInsecureCertificates = false;
            _disableApiAccess = true;
            _enableVideo = false;
            _httpClient = null;
            // The timer is created stopped and single-shot; OnTestBranelorApiEvent runs on a
            // thread-pool thread each time it elapses.
            _reconnectApiTimer = new System.Timers.Timer();
            _reconnectApiTimer.Interval = ReconnectIntervalsMs[0];
            _reconnectApiTimer.Enabled = false;
            _reconnectApiTimer.AutoReset = false;
            _reconnectApiTimer.Elapsed += OnTestBranelorApiEvent;
            _sBranelorApiAddress = "";
            _studioIndex = -1;
        }

        /// <summary>
        /// Timer tick: re-tests the current address without forcing a state message, so a 129
        /// message only goes out when reachability flipped. TestBranelorApiAvailable rearms the
        /// timer itself while the host is still down.
        /// </summary>
        private void OnTestBranelorApiEvent( Object source, ElapsedEventArgs e )
        {
            TestBranelorApiAvailable( false );
        }

        /// <summary>Finalizer: marks the instance as disposed when the owner forgot to dispose.</summary>
        ~BranelorApiInterfaceClass()
        {
            Dispose( false );
        }

        /// <summary>
        /// Idempotent: the first call sets _disposed, which makes SendMsg silent and
        /// BranelorHubStart refuse. Only the explicit Dispose (disposing true) stops the timer and
        /// the hub; the finalizer path only sets the flag, as other managed objects may already be
        /// finalized then.
        /// </summary>
        protected virtual void Dispose( bool disposing )
        {
            if ( _disposed )
            {
                return;
            }
            _disposed = true;
            if ( disposing )
            {
                // The timer is stopped so no new retry is scheduled; a tick already queued can
                // still run, and its messages are dropped because _disposed is already set.
                _reconnectApiTimer.Stop();
                // Hubs are closed with notify false, so no state messages go out during disposal.
                StopAllBranelorHubs( false );
            }
            // Deliberately no _httpClient.Dispose() here: the HttpClient is disposed
            // individually whenever the api address changes.
        }

        /// <summary>
        /// Public dispose. GC.SuppressFinalize is not called, so the finalizer still runs later but
        /// returns at once because _disposed is set.
        /// </summary>
        public void Dispose()
        {
            Dispose( true );
        }

        /// <summary>
        /// Builds the "(member/line)" prefix used in error texts. The compiler fills the caller
        /// attributes, so a call inside SetSqlServerParameterAsync yields that method's name and
        /// the calling line.
        /// </summary>
        private string GetMethodInfo( [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
                                      [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
                                      [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0 )
        {
            return string.Format("({0}/{1})", memberName, sourceLineNumber );
        }

        /// <summary>
        /// Formats an exception for the log as "(member/line) [Type] message -&gt; inner message".
        /// It falls back to the full ToString() when the message is blank and appends the inner
        /// message only when that has text.
        /// </summary>
        private string FormatExceptionForLog(Exception ex, [System.Runtime.CompilerServices.CallerMemberName] string memberName = "", [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0)
        {
            string details = ex.Message;
            if (string.IsNullOrWhiteSpace(details))
                details = ex.ToString();
            if (ex.InnerException != null && !string.IsNullOrWhiteSpace(ex.InnerException.Message))
                details += " -> " + ex.InnerException.Message;

            return string.Format("({0}/{1}) [{2}] {3}", memberName, lineNumber, ex.GetType().Name, details);
        }

        /// <summary>
        /// Shared pre-check of the WhatsApp endpoints, in the same order as the other api methods:
        /// address, then client, then access flag. The order matters: EnsureHttpClient may create
        /// and test a client, and the access flag read afterwards reflects that test. On failure it
        /// fills result.Error, sends a type 1 message tagged with the caller's name and returns
        /// false.
        /// </summary>
        private bool TryPrepareApiCall( BranelorStringSearchResult result, [System.Runtime.CompilerServices.CallerMemberName] string memberName = "" )
        {
            if ( string.IsNullOrWhiteSpace( _sBranelorApiAddress ) )
            {
                result.Error = BranelorApiError.NoApiAddressAvailable;
                SendMsg( 1, (int) result.Error, 0, string.Format("({0}) No MSC Api address available", memberName ) );
                return false;
            }

            EnsureHttpClient();
            if ( _httpClient == null )
            {
                result.Error = BranelorApiError.NoHttpClientAvailable;
                SendMsg( 1, (int) result.Error, 0, string.Format( "({0}) No MSC http client available", memberName ) );
                return false;
            }

            if ( _disableApiAccess )
            {
                result.Error = BranelorApiError.BranelorApiAccessDisabled;
                SendMsg( 1, (int) result.Error, 0, string.Format( "({0}) MSC API access disabled ({1})", memberName, _sBranelorApiAddress ) );
                return false;
            }

            return true;
        }


/* ////////////////////////////////////////////////////////////////////////
   // Internal helper methods
   //////////////////////////////////////////////////////////////////////// */
        /// <summary>
        /// Ensures a wired-up HttpClient, recreating it whenever the configured BRANELOR web api address changed.
        /// </summary>
        /// <returns>True when a wired-up HttpClient is available for the current api address</returns>
        protected bool CreateHttpClient( string branelorApiAddress )
        {
            // Fast path: the same non-empty address with an existing client needs nothing, and no
            // availability test is made.
            if ( !string.IsNullOrEmpty( branelorApiAddress ) &&
                 _sBranelorApiAddress == branelorApiAddress &&
                 _httpClient != null )
            {
                return true;
            }
            // Otherwise the old client is dropped, a pending retry stopped, and the version and
            // backoff reset, because they belonged to the previous address.
            lock ( _httpClientLock )
            {
                if ( _httpClient != null )
                {
                    if ( _reconnectApiTimer.Enabled )
                    {
                        _reconnectApiTimer.Stop();
                    }
                    _httpClient.Dispose();
                }
                _httpClient = null;
                _sBranelorApiAddress = branelorApiAddress;
                _webApiVersion = "";
                _reconnectAttempt = 0;
            }
            // Builds the client for the new address and tests it; an empty address leaves no
            // client and returns false.
            return CreateHttpClient();
        }

        /// <summary>
        /// Rebuilds the client for the current address and returns true only when one was created
        /// and the TCP test reached the host. The test runs outside the lock because it can block
        /// for up to BranelorConnectTimeout.
        /// </summary>
        protected bool CreateHttpClient()
        {
            lock ( _httpClientLock )
            {
                CreateHttpClientInstance();
            }
            return _httpClient != null && TestBranelorApiAvailable( _sBranelorApiAddress, false );
        }

        /// <summary>
        /// Creates the wired-up HttpClient if it is missing, e.g. because the BRANELOR web api address
        /// only became valid after client creation. Used at the start of every web api call.
        /// A newly created client is tested for availability once.
        /// </summary>
        protected void EnsureHttpClient()
        {
            // The test is deferred until the lock is released, so concurrent callers are not held
            // for the connect timeout, and only the thread that actually created the client runs
            // it.
            bool bNeedTest = false;
            lock ( _httpClientLock )
            {
                if ( _httpClient == null )
                {
                    CreateHttpClientInstance();
                    bNeedTest = _httpClient != null;
                }
            }
            if ( bNeedTest )
            {
                TestBranelorApiAvailable( _sBranelorApiAddress, false );
            }
        }

        /// <summary>
        /// (Re)creates the wired-up HttpClient for the current api address.
        /// Caller has to hold _httpClientLock.
        /// </summary>
        private void CreateHttpClientInstance()
        {
            // Any existing client is disposed and a pending retry stopped first; the test made
            // afterwards by the caller decides whether the timer is armed again.
            if ( _httpClient != null )
            {
                if ( _reconnectApiTimer.Enabled )
                {
                    _reconnectApiTimer.Stop();
                }
                _httpClient.Dispose();
            }
            _httpClient = null;
            // Step marker appended to the error message below, so a failure report shows how far
            // creation got; a throw while setting the certificate callback leaves 4, and the text
            // ends in ":4".
            int nErrorStuff = 0;

            try
            {
                nErrorStuff = 1;
                // With a blank address the client stays null, and callers then report
                // NoHttpClientAvailable.
                if ( !string.IsNullOrWhiteSpace( _sBranelorApiAddress ) )
                {
                    nErrorStuff = 2;
                    if ( _acceptInsecureCertificates )
                    {
                        // This version of making the call allows the tls 1.0+1.1+1.2 to work
                        // Do not replace with the .NET Framework version 4.7.1 callback option
                        nErrorStuff = 3;
                        var httpClientHandler = new HttpClientHandler();
                        nErrorStuff = 4;
                        // This handler accepts every server certificate, which is how the
                        // insecure-certificate setting takes effect for HttpClient requests.
                        httpClientHandler.ServerCertificateCustomValidationCallback = HttpClientHandler.DangerousAcceptAnyServerCertificateValidator;
                        nErrorStuff = 5;
                        // TLS versions are listed oldest first, so the fallback below drops the
                        // oldest one each time a combination is rejected.
                        var collectionSslProtocols = new List<SslProtocols>();
                        collectionSslProtocols.Add( SslProtocols.Tls );
                        collectionSslProtocols.Add( SslProtocols.Tls11 );
                        collectionSslProtocols.Add( SslProtocols.Tls12 );
                        collectionSslProtocols.Add( SslProtocols.Tls13 ); // see https://learn.microsoft.com/en-us/dotnet/fundamentals/runtime-libraries/system-security-authentication-sslprotocols
                        // Starts from the empty set and ORs in every listed version.
                        SslProtocols allowedProtocolsForTls = SslProtocols.None;
                        foreach ( SslProtocols p in collectionSslProtocols )
                            allowedProtocolsForTls = allowedProtocolsForTls | p;
                        // Tries the union and, on NotSupportedException, drops the oldest version
                        // and tries again; if Tls|Tls11|Tls12|Tls13 is rejected, Tls11|Tls12|Tls13
                        // is tried next. The loop ends after a successful set, which clears the
                        // union to None, or when the list is empty, leaving the handler default.
                        while ( allowedProtocolsForTls != SslProtocols.None )
                        {
                            try
                            {
                                httpClientHandler.SslProtocols = allowedProtocolsForTls;
                                allowedProtocolsForTls = SslProtocols.None;
                            }
                            catch ( System.NotSupportedException )
                            {
                                collectionSslProtocols.RemoveAt( 0 );
                                allowedProtocolsForTls = SslProtocols.None;
                                foreach ( SslProtocols p in collectionSslProtocols )
                                    allowedProtocolsForTls = allowedProtocolsForTls | p;
                            }
                        }
                        nErrorStuff = 6;
                        // This version is needed for HTTP port 80
                        ServicePointManager.Expect100Continue = true;
                        // SystemDefault has the value zero, so ORing the versions into it gives
                        // exactly those versions, and the loop below uses it as its stop marker,
                        // as None is used above.
                        SecurityProtocolType allowedProtocolsForSsl = SecurityProtocolType.SystemDefault;
                        Uri branelorApiUri;
                        // Host of the configured address, captured now for the callback. It is
                        // null when the address is not absolute, and then the callback accepts
                        // only certificates without errors.
                        string branelorApiHost = Uri.TryCreate( _sBranelorApiAddress, UriKind.Absolute, out branelorApiUri ) ? branelorApiUri.Host : null;
                        // Process-wide ServicePointManager callback for HttpWebRequest-based
                        // connections. Assigning it replaces any callback installed earlier in the
                        // process, and each client creation with insecure certificates installs it
                        // again with the current host.
                        ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) =>
                        {
                            if ( sslPolicyErrors == SslPolicyErrors.None )
                            {
                                return true;
                            }
                            // Only connections to the BRANELOR web api host accept its own certificates
                            var request = sender as HttpWebRequest;
                            return branelorApiHost != null &&
                                   request != null &&
                                   request.RequestUri != null &&
                                   string.Equals( request.RequestUri.Host, branelorApiHost, StringComparison.OrdinalIgnoreCase );
                        };
                        // Same oldest-first fallback as for the handler, applied to the
                        // process-wide SecurityProtocol.
                        var collectionSecurityProtocolTypes = new List<SecurityProtocolType>();
                        collectionSecurityProtocolTypes.Add( SecurityProtocolType.Tls );
                        collectionSecurityProtocolTypes.Add( SecurityProtocolType.Tls11 );
                        collectionSecurityProtocolTypes.Add( SecurityProtocolType.Tls12 );
                        collectionSecurityProtocolTypes.Add( SecurityProtocolType.Tls13 ); // see https://learn.microsoft.com/en-us/dotnet/fundamentals/runtime-libraries/system-security-authentication-sslprotocols
                        foreach ( SecurityProtocolType p in collectionSecurityProtocolTypes )
                            allowedProtocolsForSsl = allowedProtocolsForSsl | p;
                        while ( allowedProtocolsForSsl != SecurityProtocolType.SystemDefault )
                        {
                            try
                            {
                                ServicePointManager.SecurityProtocol = allowedProtocolsForSsl;
                                allowedProtocolsForSsl = SecurityProtocolType.SystemDefault;
                            }
                            catch ( System.NotSupportedException )
                            {
                                collectionSecurityProtocolTypes.RemoveAt( 0 );
                                allowedProtocolsForSsl = SecurityProtocolType.SystemDefault;
                                foreach ( SecurityProtocolType p in collectionSecurityProtocolTypes )
                                    allowedProtocolsForSsl = allowedProtocolsForSsl | p;
                            }
                        }
                        nErrorStuff = 7;
                        // The client takes the handler, and disposing the client also disposes the
                        // handler.
                        _httpClient = new HttpClient( httpClientHandler );
                        nErrorStuff = 8;
                    }
                    else
                    {
                        nErrorStuff = 9;
                        // Default client without custom certificate or protocol handling.
                        _httpClient = new HttpClient();
                        nErrorStuff = 10;
                    }
                    nErrorStuff = 11;
                    // Each request made through this client is cancelled after 15 seconds.
                    _httpClient.Timeout = new TimeSpan( 0, 0, 15 ); // 15s timeout
                    nErrorStuff = 12;
                }
            }
            catch ( Exception e )
            {
                // Reports the full exception with the step marker as type 1, code -25, and leaves
                // _httpClient null so that callers see NoHttpClientAvailable.
                string strMessage = e.ToString();
                strMessage = strMessage + ":" + nErrorStuff.ToString();
                SendMsg( 1, -25, 0, strMessage ?? "HttpClientCreationError" );
                if ( _httpClient != null )
                {
                    _httpClient.Dispose();
                }
                _httpClient = null;
            }
        }

        /// <summary>
        /// Tests whether the configured BRANELOR Api address is reachable.
        /// </summary>
        /// <param name="isForceApiStateMsg">true if 'API state changed' message shall be sent, even when the API information appears unchanged</param>
        /// <returns>true if test was successful</returns>
        public bool TestBranelorApiAvailable( bool isForceApiStateMsg )
        {
            // Public entry that tests the configured address; the retry timer and the error paths
            // of the api methods call it.
            return TestBranelorApiAvailable( _sBranelorApiAddress, isForceApiStateMsg );
        }

        protected bool TestBranelorApiAvailable( string branelorApiAddress, bool isForceApiStateMsg )
        {
            // Stays false for a blank address, so an unset address always counts as unreachable
            // and disables access.
            bool bIsBranelorApiAvailable = false;
            string strMessage = branelorApiAddress;
            Uri uriHome;
            if ( !string.IsNullOrWhiteSpace( branelorApiAddress ) )
            {
                try
                {
                    uriHome = new Uri( _sBranelorApiAddress );
                    // Host and port text used in every message below; host srv on the default
                    // https port gives "srv:443".
                    strMessage = string.Format( "{0}:{1}", uriHome.DnsSafeHost, uriHome.Port );
                    System.Net.Sockets.TcpClient tc = new TcpClient();
                    // Bounded connect: an unreachable IP can hang for tens of seconds. The connect time
                    // does not scale with the HttpClient timeout, so a hanging connect attempt is aborted.
                    Task connectTask = tc.ConnectAsync( uriHome.DnsSafeHost, uriHome.Port );
                    connectTask.ContinueWith( t =>
                    {
                        // Observe the task's exception edge and release the client whenever
                        // the connect attempt was aborted and completes eventually.
                        var observed = t.Exception;
                        tc.Dispose();
                    }, TaskScheduler.Default );
                    // Wait returns false on timeout while the attempt keeps running in the
                    // background, and the continuation above disposes the client once it ends.
                    bIsBranelorApiAvailable = connectTask.Wait( BranelorConnectTimeout );
                    if ( !bIsBranelorApiAvailable )
                    {
                        // A timeout is reported with code -23, like every other reachability
                        // failure here, as in "MSC Api connect timeout (srv:443, 5s)".
                        SendMsg( 1, -23, 0,
                                   string.Format( "MSC Api connect timeout ({0}, {1}s)", strMessage,
                                                  (int)BranelorConnectTimeout.TotalSeconds ) );
                    }
                }
                catch ( SocketException )
                {
                    // Socket errors thrown outside Task.Wait land here; the text names host and
                    // port.
                    SendMsg( 1, -23, 0, "MSC Api not reachable (" + strMessage + ")" );
                }
                catch ( HttpRequestException httpEx )
                {
                    if ( httpEx.InnerException != null )
                    {
                        string strMsg = "MSC Api not reachable (" + strMessage + ", " + httpEx.InnerException.Message + ")";
                        SendMsg( 1, -23, 0, strMsg );
                    }
                    else
                    {
                        SendMsg( 1, -23, 0, "MSC Api not reachable (" + strMessage + ", HttpRequestException)" );
                    }
                }
                catch ( ArgumentNullException )
                {
                    // Argument errors from the connect call count as unreachable as well.
                    SendMsg( 1, -23, 0, "MSC Api not reachable (" + strMessage + ", ArgumentNullException)" );
                }
                catch ( ArgumentOutOfRangeException )
                {
                    SendMsg( 1, -23, 0, "MSC Api not reachable (" + strMessage + ", ArgumentOutOfRangeException)" );
                }
                catch ( Exception undefErr )
                {
                    // Failures inside Task.Wait() arrive as AggregateException,
                    // the base exception carries the actual cause
                    var cause = undefErr is AggregateException ? undefErr.GetBaseException() : undefErr;
                    // Example text: "MSC Api not reachable (srv:443, SocketException: ...)".
                    SendMsg( 1, -23, 0,
                               string.Format( "MSC Api not reachable ({0}, {1}: {2})",
                                              strMessage, cause.GetType().Name, cause.Message ) );
                }
            }

            // Check if changed since last test
            bool bDisableApiAccess = !bIsBranelorApiAvailable;
            // A type 129 state message goes out when forced or when reachability flipped; repeated
            // equal results stay silent, so the retry timer does not flood listeners.
            if ( isForceApiStateMsg || _disableApiAccess != bDisableApiAccess )
            {
                // Remember the current state
                _disableApiAccess = bDisableApiAccess;
                // The access flag was cleared just above; this order is needed because GetApiInfo
                // and GetStudioInfo go through api methods that refuse to run while access is
                // disabled.
                if ( bIsBranelorApiAvailable )
                {
                    // Check if version change
                    string strResult = "";
                    // On good api info the feature flags and version are refreshed before the 129
                    // message, and the studio query then sends the Teams and WhatsApp access
                    // message for the current studio.
                    if ( GetApiInfo( ref strResult ) == 1 )
                    {
                        SendMsg( 129,
                                 0,
                                 (uint) ( bIsBranelorApiAvailable ? 1 : 0 ),
                                          bIsBranelorApiAvailable ? "BRANELOR Api enabled" : "BRANELOR Api disabled" );
                        bool isTeamsAccess = false;
                        bool isWhatsAppAccess = false;
                        GetStudioInfo( Studio, true, ref isTeamsAccess, ref isWhatsAppAccess, ref strResult );
                    }
                    else
                    {
                        SendMsg( 129,
                                 0,
                                 (uint) ( bIsBranelorApiAvailable ? 1 : 0 ),
                                          bIsBranelorApiAvailable ? "BRANELOR Api enabled" : "BRANELOR Api disabled" );
                    }
                }
                else
                {
                    SendMsg( 129,
                             0,
                             (uint) ( bIsBranelorApiAvailable ? 1 : 0 ),
                                      bIsBranelorApiAvailable ? "BRANELOR Api enabled" : "BRANELOR Api disabled" );
                }
            }
            // Also stored when nothing changed, which keeps the flag equal to the latest test.
            _disableApiAccess = bDisableApiAccess;

            // Create a periodically check if web server available
            if ( !string.IsNullOrWhiteSpace( branelorApiAddress ) && _disableApiAccess )
            {
                // Keeps retrying until the api is reachable; the retry interval backs off so a
                // long-lasting unreachable host does not add a steady connect-timeout load.
                if ( !_reconnectApiTimer.Enabled )
                {
                    // Only a stopped timer is armed, so tests triggered by failing api calls while
                    // a retry is pending neither shorten nor stack the wait.
                    ArmReconnectTimer();
                }
            }
            else
            {
                // Reachable (or no address configured): fall back to the initial retry interval.
                _reconnectAttempt = 0;
                // Stopping here also cancels a retry left pending from an earlier failure.
                if ( _reconnectApiTimer.Enabled )
                {
                    _reconnectApiTimer.Stop();
                }
            }
            return bIsBranelorApiAvailable;
        }

        /// <summary>
        /// Arms the reconnect timer for its next (single-shot) retry using the current backoff interval,
        /// then records the next, longer interval for a possible further retry.
        /// </summary>
        private void ArmReconnectTimer()
        {
            // Worked sequence: attempts 0 to 4 wait 5s, 10s, 20s, 40s and 90s. The counter stops
            // at 4, so every later retry waits 90s until a success or an address change resets it.
            int intervalIndex = Math.Min( _reconnectAttempt, ReconnectIntervalsMs.Length - 1 );
            _reconnectApiTimer.Interval = ReconnectIntervalsMs[intervalIndex];
            if ( _reconnectAttempt < ReconnectIntervalsMs.Length - 1 )
            {
                _reconnectAttempt++;
            }
            // Start on the single-shot timer schedules exactly one more Elapsed event.
            _reconnectApiTimer.Start();
        }

        /// <summary>Sends a message to the bound debug listener</summary>
        /// <param name="nMsgType">Message type</param>
        /// <param name="nMsg">Message code</param>
        /// <param name="uCode">Auxiliary code, e.g. an error code of the MSC web api</param>
        /// <param name="strMessage">Human readable description</param>
        public virtual void SendMsg( int nMsgType, int nMsg, uint uCode, string strMessage )
        {
            // Silent after dispose, because timer ticks and hub callbacks can still arrive then.
            if ( _disposed )
            {
                return;
            }
            // Handlers run synchronously on the calling thread, which may be a timer, hub or
            // thread-pool thread.
            if ( _SendMsgHandler != null )
            {
                _SendMsgHandler( this, new SendMsgEventArgs( nMsgType, nMsg, uCode, strMessage ) );
            }
        }
        /// <summary>
        /// Overload that prefixes the debug step marker, so step 6 with text "boom" sends "6:boom".
        /// </summary>
        public virtual void SendMsg( int nMsgType, int nMsg, uint uCode, int nExceptionDebugStuff, string strMessage )
        {
            if ( _disposed )
            {
                return;
            }
            if (_SendMsgHandler != null)
            {
                _SendMsgHandler( this, new SendMsgEventArgs(nMsgType, nMsg, uCode, nExceptionDebugStuff.ToString() + ":" + strMessage) );
            }
        }

        /// <summary>
        /// VERSION_0 returns the text unchanged, VERSION_1 runs it through AesCryptoBox with
        /// _encryptionKey, and any other version yields an empty string.
        /// </summary>
        private string EncryptResult( EncryptionVersion encVersion, string str )
        {
            string strResult = "";

            if ( encVersion == EncryptionVersion.VERSION_0 )
            {
                strResult = str;
            }
            else if ( encVersion == EncryptionVersion.VERSION_1 )
            {
                AesCryptoBox cryptoBox = new AesCryptoBox(_encryptionKey);
                strResult = cryptoBox.CryptString( str );
            }
            return strResult;
        }

        /// <summary>
        /// Inverse of EncryptResult for answers: VERSION_0 passes through, VERSION_1 is decrypted,
        /// and any other version gives an empty string.
        /// </summary>
        private string DecryptResult( EncryptionVersion encVersion, string str )
        {
            string strResult = "";

            if ( encVersion == EncryptionVersion.VERSION_0 )
            {
                strResult = str;
            }
            else if ( encVersion == EncryptionVersion.VERSION_1 )
            {
                AesCryptoBox cryptoBox = new AesCryptoBox( _encryptionKey );
                if ( str != null && str.Length > 0 )
                {
                    // Answers may arrive as a JSON string literal. When the first character is a
                    // double quote, the first and last characters are cut, so a quoted value such
                    // as "abc" with its quotes becomes abc before decryption.
                    if ( str[0] == '"' )
                    {
                        str = str.Substring( 1, str.Length - 2 );
                    }
                }
                // A null input and a null decryption result both end up as an empty string.
                strResult = cryptoBox.DecryptString( str ?? "" ) ?? "";
            }
            return strResult;
        }

        /// <summary>
        /// Sets call parameter for BRANELOR internal use
        /// </summary>
        /// <param name="branelorApiAddress">The BRANELOR Api address</param>
        /// <param name="deviceName">The device name to identify the device with the BRANELOR Api</param>
        /// <param name="acceptInsecureCertificates">true if insecure certificates shall be accepted</param>
        public void SetParameter( string branelorApiAddress, string deviceName, bool acceptInsecureCertificates )
        {
            // Only a non-empty address that differs counts as new. An empty address still
            // overwrites the stored one but keeps the current client.
            bool bNewApiAddress = ( !string.IsNullOrEmpty( branelorApiAddress ) && !_sBranelorApiAddress.Equals( branelorApiAddress ) );
            _deviceName = deviceName;
            _sBranelorApiAddress = branelorApiAddress;
            _acceptInsecureCertificates = acceptInsecureCertificates;
            // Studio goes back to unset (Studio 0) and video to off; the list overload or the
            // Studio setter sets them again.
            _studioIndex = -1;
            _enableVideo = false;
            // A new address drops the client; the EnsureHttpClient call at the start of the next
            // api call builds and tests a new one.
            if ( bNewApiAddress )
            {
                // Due to API could be changed, restart client and observe some while later again
                lock ( _httpClientLock )
                {
                    if ( _httpClient != null )
                    {
                        _httpClient.Dispose();
                    }
                    _httpClient = null;
                }
            }
            // A running hub connection follows a changed address, device or certificate setting.
            RestartBranelorHubsIfParameterChanged();
        }

        /// <summary>
        /// Sets call parameter for both internal use and external applications
        /// </summary>
        /// <param name="nType">The parameter message type</param>
        /// <param name="Parameters">List of parameter</param>
        /// <param name="studioIndex">The index of the studio</param>
        /// <param name="isConfigDialogIndex">true if function is triggered by configuration dialog</param>
        /// <param name="isVideoAssemblyAvailable">true if video assembly is available</param>
        /// <param name="isTeamsAccess">true if Microsoft teams is configured and available</param>
        /// <param name="isWhatsAppAccess">true if WhatsApp is configured and available</param>
        public void SetParameter( int nType, ref List<string> Parameters, int studioIndex, bool isConfigDialogIndex, bool isVideoAssemblyAvailable,
                                  ref bool isTeamsAccess, ref bool isWhatsAppAccess )
        {
            // Parameters layout: [0] address, [1] device name, [2] insecure-certificate flag, [3]
            // video flag. Missing or non-numeric flags count as 0, so {address, device, "1",
            // "abc"} accepts insecure certificates and leaves video off.
            int nCount = Parameters.Count;
            bool acceptInsecureCertificates = false;
            bool enableVideo = false;
            int intResult;

            // Teams access starts as true and only changes when the studio query below runs.
            isTeamsAccess = true;
            if ( nCount > 2 && int.TryParse( Parameters[2], out intResult ) )
            {
                // Value of '0' rejects insecure certificates
                acceptInsecureCertificates = ( intResult != 0 );
            }
            if ( nCount > 3 && int.TryParse( Parameters[3], out intResult ) )
            {
                // Value of '0' disables the video
                enableVideo = ( intResult != 0 );
            }
            // The studio index is taken for every nType, while address, device and video are
            // applied only for type 4.
            _studioIndex = studioIndex;
            if ( nType == 4 )
            {
                _deviceName = ( nCount > 1 ? Parameters[1] : "" );
                // Video is only on when the video assembly exists, the call does not come from the
                // configuration dialog and flag [3] is non-zero.
                _enableVideo = ( !isVideoAssemblyAvailable || isConfigDialogIndex ) ? false : enableVideo;

                string mscApiAddress = ( nCount > 0 ? Parameters[0] : "" );
                // Any textual difference of the address or a changed certificate setting counts as
                // new.
                bool isNewAddressOrCertificates = mscApiAddress.CompareTo( _sBranelorApiAddress ) != 0 ||
                                                  _acceptInsecureCertificates != acceptInsecureCertificates;
                // An api that is currently disabled is reconfigured even with unchanged settings,
                // so the next call starts with a fresh client and test.
                if ( isNewAddressOrCertificates || _disableApiAccess )
                {
                    // Use this new MSC Api address
                    _sBranelorApiAddress = mscApiAddress;
                    _acceptInsecureCertificates = acceptInsecureCertificates;

                    // The backoff is reset only for real changes; a repeat with identical settings
                    // keeps the current retry interval.
                    if ( isNewAddressOrCertificates )
                    {
                        _reconnectAttempt = 0;
                        if ( _reconnectApiTimer.Enabled )
                        {
                            _reconnectApiTimer.Stop();
                        }
                    }

                    // Due to API could be changed, restart client and observe some while later again
                    lock ( _httpClientLock )
                    {
                        if ( _httpClient != null )
                        {
                            _httpClient.Dispose();
                        }
                        _httpClient = null;
                    }
                }
            }
            RestartBranelorHubsIfParameterChanged();

            // After a client drop above this is null, so the studio query only runs when the
            // existing client was kept; it fills the ref access flags and sends the 129 access
            // message.
            if ( _httpClient != null )
            {
                string strResult = "";

                GetStudioInfo( Studio, true, ref isTeamsAccess, ref isWhatsAppAccess, ref strResult );
            }
        }

        /// <summary>
        /// Sets SQL server parameter in BRANELOR
        /// </summary>
        /// <param name="studioIndex">The index of the studio</param>
        /// <param name="dataSource">SQL data source</param>
        /// <param name="database">SQL database</param>
        /// <param name="user">SQL database user</param>
        /// <param name="password">SQL database user password</param>
        /// <param name="customProperty">SQL custom property</param>
        public async Task<BranelorIntAndStringSearchResult> SetSqlServerParameterAsync( int studioIndex,
                                                                                   string dataSource,
                                                                                   string database,
                                                                                   string user,
                                                                                   string password,
                                                                                   string customProperty )
        {
            // Step marker sent as an "n:" prefix with the error messages below, showing how far
            // the method got.
            int nExceptionDebugStuff = 0;
            BranelorIntAndStringSearchResult result = new BranelorIntAndStringSearchResult();

            // Same three guards as the other api methods: address, client (created and tested on
            // demand), access flag, each with its own error value and message.
            if ( string.IsNullOrWhiteSpace( _sBranelorApiAddress ) )
            {
                result.Error = BranelorApiError.NoApiAddressAvailable;
                SendMsg( 1, (int) result.Error, 0, nExceptionDebugStuff, "No MSC Api address available" );
                return result;
            }
            nExceptionDebugStuff = 1;
            EnsureHttpClient();
            nExceptionDebugStuff = 2;
            if ( _httpClient == null )
            {
                result.Error = BranelorApiError.NoHttpClientAvailable;
                SendMsg( 1, (int) result.Error, 0, nExceptionDebugStuff, "No MSC http client available" );
                return result;
            }
            nExceptionDebugStuff = 3;
            if ( _disableApiAccess )
            {
                result.Error = BranelorApiError.BranelorApiAccessDisabled;
                SendMsg( 1, (int) result.Error, 0, nExceptionDebugStuff, "MSC API access disabled" );
                return result;
            }
            nExceptionDebugStuff = 4;
            // Zero-based index to one-based studio number; unlike the search methods, a negative
            // index does not fall back to Studio here.
            int nStudio = studioIndex + 1;
            try
            {
                BrineRix.Branelor.BranelorClient wc = new BrineRix.Branelor.BranelorClient( _sBranelorApiAddress, _httpClient );
                nExceptionDebugStuff = 5;
                var sqlParameter = new BrineRix.Branelor.HybridDatabaseConnectionInfoModel
                {
                    DeviceName = _deviceName,
                    Studio = nStudio,
                    SqlServer = dataSource,
                    SqlDatabase = database,
                    SqlUser = user,
                    SqlPassword = password
                };
                nExceptionDebugStuff = 6;
                // The encryption version is sent with the request, and DecryptResult reverses it
                // on the answer.
                BrineRix.Branelor.BranelorResponse<string> res = await wc.ApiSetdatabaseconnectionAsync( (int)_encoder, sqlParameter );
                nExceptionDebugStuff = 7;
                result.Error = BranelorApiError.Success;
                result.ResultCode = 1;
                result.ResultMessage = DecryptResult( _encoder, res.Result );
                nExceptionDebugStuff = 8;
                // The log text shows device, studio, server, database and user, with the password
                // replaced by three asterisks.
                string strMessage = string.Format( "SetDatabaseConnection: {0}, Studio {1}, {2}, {3}, {4}, {5}",
                                                   sqlParameter.DeviceName,
                                                   sqlParameter.Studio,
                                                   sqlParameter.SqlServer,
                                                   sqlParameter.SqlDatabase,
                                                   sqlParameter.SqlUser,
                                                   "***" );
                SendMsg( 10, 0, 0, strMessage );
            }
            catch ( BrineRix.Branelor.BranelorApiException apiEx )
            {
                // In case when API throw an exception - we must handle this
                result.Error = BranelorApiError.BranelorApiException;
                // The error body is decrypted, then its Code and Message are pulled out; both stay
                // 0 and empty when the body does not match the expected form.
                ParseMscApiExceptionResponse( DecryptResult( _encoder, apiEx.Response ), out int code, out var message );
                result.ResultCode = code;
                result.ResultMessage = message;
                SendMsg( 1, (int) result.Error, (uint) code, nExceptionDebugStuff, message );

                // An api error re-tests reachability, which can disable access and start the retry
                // timer; the discard drops only the returned bool.
                _ = TestBranelorApiAvailable( false );
            }
            catch ( JsonException jsonEx )
            {
                // JSON errors are reported but, unlike api errors, do not re-test reachability.
                result.Error = BranelorApiError.BranelorJsonException;
                result.ResultCode = jsonEx.HResult;
                result.ResultMessage = jsonEx.Message;
                SendMsg( 1, (int) result.Error, (uint) jsonEx.HResult, nExceptionDebugStuff, GetMethodInfo() + jsonEx.Message );
            }
            catch ( HttpRequestException httpEx )
            {
                result.Error = BranelorApiError.BranelorHttpException;
                // HTTP errors leave ResultCode and ResultMessage at their defaults and do not
                // re-test reachability.
                if ( httpEx.InnerException != null )
                {
                    string strMessage = GetMethodInfo() + httpEx.Message + " " + httpEx.InnerException.Message;
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, nExceptionDebugStuff, strMessage );
                }
                else
                {
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, nExceptionDebugStuff, GetMethodInfo() + httpEx.Message );
                }
            }
            catch ( Exception err )
            {
                // Any other error, such as a cancelled request, re-tests reachability.
                result.Error = BranelorApiError.BranelorApiFail;
                result.ResultCode = err.HResult;
                result.ResultMessage = err.Message;

                SendMsg( 1, (int) result.Error, (uint) err.HResult, nExceptionDebugStuff, err.Message );

                _ = TestBranelorApiAvailable( false );
            }
            return result;
        }


        /// <summary>
        /// Sets SQL Server parameter in BRANELOR
        /// </summary>
        /// <param name="studioIndex">The index of the studio</param>
        /// <param name="dataSource">SQL data source</param>
        /// <param name="database">SQL database</param>
        /// <param name="user">SQL database user</param>
        /// <param name="password">SQL database user password</param>
        /// <param name="customProperty">SQL custom property</param>
        public int SetSqlServerParameter( int studioIndex,
                                          string dataSource,
                                          string database,
                                          string user,
                                          string password,
                                          string customProperty )
        {
            // Fire and forget, the result is reported through SendMsg
            _ = Task.Run( () => SetSqlServerParameterAsync( studioIndex,
                                                            dataSource,
                                                            database,
                                                            user,
                                                            password,
                                                            customProperty ) );
            // Always 1 because the request has only been queued; the outcome reaches listeners
            // only through SendMsg.
            return 1;
        }

        /// <summary>
        /// Stores the 'webApiVersion' from an MSC 'api/info' answer, if present
        /// </summary>
        private void StoreWebApiVersion( string apiInfoJson )
        {
            // Blank input keeps the stored version.
            if ( string.IsNullOrWhiteSpace( apiInfoJson ) )
            {
                return;
            }
            // Parse errors are swallowed, so a malformed answer also keeps the stored version.
            try
            {
                ApiInfo info = JsonConvert.DeserializeObject<ApiInfo>( apiInfoJson );
                if ( info != null && !string.IsNullOrWhiteSpace( info.WebApiVersion ) )
                {
                    _webApiVersion = info.WebApiVersion;
                }
            }
            catch ( JsonException )
            {
            }
            catch ( Exception )
            {
            }
        }

        /// <summary>
        /// Parses 'vMajor.Minor[.Patch]' (leading 'v' optional) into its numeric components
        /// </summary>
        internal static bool TryParseWebApiVersion( string version, out int major, out int minor )
        {
            // Examples: "v1.40.2" gives 1 and 40, "V2.3" gives 2 and 3, "1" fails for lacking a
            // minor, and "1.4a" fails with both reset to 0. NumberStyles.None rejects signs and
            // spaces, so "1. 40" fails too.
            major = 0;
            minor = 0;
            if ( string.IsNullOrWhiteSpace( version ) )
            {
                return false;
            }
            string v = version.Trim();
            // The leading v is optional and matched ignoring case; only the first two
            // dot-separated parts are read.
            if ( v.StartsWith( "v", StringComparison.OrdinalIgnoreCase ) )
            {
                v = v.Substring( 1 );
            }
            string[] parts = v.Split( '.' );
            if ( parts.Length < 2 )
            {
                return false;
            }
            if ( !int.TryParse( parts[0], NumberStyles.None, CultureInfo.InvariantCulture, out major ) ||
                 !int.TryParse( parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out minor ) )
            {
                major = 0;
                minor = 0;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the BRANELOR web api version, retrieving 'webApiVersion' from the api info on demand
        /// </summary>
        private async Task<bool> IsWebApiVersionAtLeastAsync( int minMajor, int minMinor )
        {
            // The version is only fetched while unknown; once stored, it serves later gates until
            // CreateHttpClient(string) clears it.
            if ( string.IsNullOrWhiteSpace( _webApiVersion ) )
            {
                BranelorIntAndStringSearchResult info = await GetApiInfoAsync();
                if ( info.Error == BranelorApiError.Success )
                {
                    StoreWebApiVersion( info.ResultMessage );
                }
            }
            if ( !TryParseWebApiVersion( _webApiVersion, out int major, out int minor ) )
            {
                return false;
            }
            // Numeric comparison against 1.40: version 1.4 (minor 4) is too low, 1.40 and 1.41
            // pass, and 2.0 passes on the major alone. An unreadable or still unknown version
            // always fails the gate.
            return major > minMajor || ( major == minMajor && minor >= minMinor );
        }

        /// <summary>
        /// Copies each caller line field by field into the generated client's model; a null list
        /// yields an empty list rather than null.
        /// </summary>
        private static List<BrineRix.Branelor.HybridCallerLineInfoModel> ToCallerLineModels( List<BranelorCallerLineInfo> callerLines )
        {
            var list = new List<BrineRix.Branelor.HybridCallerLineInfoModel>();
            foreach ( BranelorCallerLineInfo line in callerLines ?? new List<BranelorCallerLineInfo>() )
            {
                list.Add( new BrineRix.Branelor.HybridCallerLineInfoModel
                {
                    Line = line.Line,
                    Label = line.Label,
                    Teams = line.Teams,
                    WebRtc = line.WebRtc,
                    WhatsApp = line.WhatsApp,
                    Video = line.Video
                } );
            }
            return list;
        }

        /// <summary>
        /// Stable version of this hybrid client (AssemblyVersion), forwarded as SourceVersion
        /// </summary>
        private static string GetSourceVersion()
        {
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            return ( version != null ? version.ToString() : "" );
        }

        /// <summary>
        /// Sets the consolidated zone configuration in BRANELOR
        /// </summary>
        /// <param name="zoneConfiguration">The zone configuration, see <see cref="BranelorZoneConfigurationInfo"/></param>
        public async Task<BranelorIntAndStringSearchResult> SetZoneConfigurationAsync( BranelorZoneConfigurationInfo zoneConfiguration )
        {
            int nExceptionDebugStuff = 0;
            BranelorIntAndStringSearchResult result = new BranelorIntAndStringSearchResult();

            if ( string.IsNullOrWhiteSpace( _sBranelorApiAddress ) )
            {
                result.Error = BranelorApiError.NoApiAddressAvailable;
                SendMsg( 1, (int) result.Error, 0, nExceptionDebugStuff, "No MSC Api address available" );
                return result;
            }
            nExceptionDebugStuff = 1;
            EnsureHttpClient();
            nExceptionDebugStuff = 2;
            if ( _httpClient == null )
            {
                result.Error = BranelorApiError.NoHttpClientAvailable;
                SendMsg( 1, (int) result.Error, 0, nExceptionDebugStuff, "No MSC http client available" );
                return result;
            }
            nExceptionDebugStuff = 3;
            if ( _disableApiAccess )
            {
                result.Error = BranelorApiError.BranelorApiAccessDisabled;
                SendMsg( 1, (int) result.Error, 0, nExceptionDebugStuff, "MSC API access disabled" );
                return result;
            }
            nExceptionDebugStuff = 4;
            // A null configuration fails without a message to listeners; only the result carries
            // the text.
            if ( zoneConfiguration == null )
            {
                result.Error = BranelorApiError.BranelorApiFail;
                result.ResultMessage = "No zone configuration available";
                return result;
            }
            // Version gate before the payload is built; it may itself issue an api info request
            // when the version is still unknown.
            if ( !await IsWebApiVersionAtLeastAsync( ZoneConfigurationMinWebApiMajor, ZoneConfigurationMinWebApiMinor ) )
            {
                result.Error = BranelorApiError.BranelorWebApiVersionTooLow;
                // The minor is printed with three digits, so the text reads v1.040 for major 1,
                // minor 40.
                result.ResultMessage = string.Format( "Zone configuration needs BRANELOR web api v{0}.{1:D3}",
                                                      ZoneConfigurationMinWebApiMajor,
                                                      ZoneConfigurationMinWebApiMinor );
                SendMsg( 1, (int) result.Error, 0, nExceptionDebugStuff,
                         result.ResultMessage + string.Format( ", collaboration services report \"{0}\"", _webApiVersion ) );
                return result;
            }
            try
            {
                BrineRix.Branelor.BranelorClient wc = new BrineRix.Branelor.BranelorClient( _sBranelorApiAddress, _httpClient );
                nExceptionDebugStuff = 5;
                // Besides the zone data, the payload carries the schema version, the device, this
                // library's version and the current UTC time.
                var body = new BrineRix.Branelor.HybridZoneConfigurationInfoModel
                {
                    SchemaVersion = ZoneConfigurationSchemaVersion,
                    DeviceName = _deviceName,
                    SourceVersion = GetSourceVersion(),
                    TimestampUtc = DateTimeOffset.UtcNow,
                    ZoneId = zoneConfiguration.ZoneId,
                    ZoneName = zoneConfiguration.ZoneName,
                    Studios = new List<BrineRix.Branelor.HybridStudioConfigurationInfoModel>(),
                    UnassignedCallerLines = ToCallerLineModels( zoneConfiguration.UnassignedCallerLines )
                };
                // A null studio list is sent as an empty list.
                foreach ( BranelorStudioConfigurationInfo studio in zoneConfiguration.Studios ?? new List<BranelorStudioConfigurationInfo>() )
                {
                    body.Studios.Add( new BrineRix.Branelor.HybridStudioConfigurationInfoModel
                    {
                        Studio = studio.Studio,
                        Name = studio.Name,
                        CallerLines = ToCallerLineModels( studio.CallerLines )
                    } );
                }
                nExceptionDebugStuff = 6;
                // The answer body is not read; success only sets code 1 and leaves ResultMessage
                // at its default.
                await wc.ApiSetzoneconfigurationAsync( (int)_encoder, body );
                nExceptionDebugStuff = 7;
                result.Error = BranelorApiError.Success;
                result.ResultCode = 1;
            }
            catch ( BrineRix.Branelor.BranelorApiException apiEx )
            {
                result.Error = BranelorApiError.BranelorApiException;
                ParseMscApiExceptionResponse( DecryptResult( _encoder, apiEx.Response ), out int code, out var message );
                result.ResultCode = code;
                result.ResultMessage = message;
                SendMsg( 1, (int) result.Error, (uint) code, nExceptionDebugStuff, message );

                _ = TestBranelorApiAvailable( false );
            }
            catch ( JsonException jsonEx )
            {
                // JSON errors are neither sent through SendMsg nor followed by a reachability test
                // here.
                result.Error = BranelorApiError.BranelorJsonException;
                result.ResultCode = jsonEx.HResult;
                result.ResultMessage = jsonEx.Message;
            }
            catch ( HttpRequestException httpEx )
            {
                result.Error = BranelorApiError.BranelorHttpException;
                if ( httpEx.InnerException != null )
                {
                    string strMessage = GetMethodInfo() + httpEx.Message + " " + httpEx.InnerException.Message;
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, nExceptionDebugStuff, strMessage );
                }
                else
                {
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, nExceptionDebugStuff, GetMethodInfo() + httpEx.Message );
                }
            }
            catch ( Exception err )
            {
                result.Error = BranelorApiError.BranelorApiFail;
                result.ResultCode = err.HResult;
                result.ResultMessage = err.Message;

                SendMsg( 1, (int) result.Error, (uint) err.HResult, nExceptionDebugStuff, err.Message );

                _ = TestBranelorApiAvailable( false );
            }
            return result;
        }


        /// <summary>
        /// Sets the consolidated zone configuration in BRANELOR
        /// </summary>
        /// <param name="jsonZoneConfiguration">JSON encoded <see cref="BranelorZoneConfigurationInfo"/></param>
        /// <param name="errorMessage">Human readable error message</param>
        /// <returns>1 on success, otherwise a negative error code or the BRANELOR error code - 100</returns>
        public int SetZoneConfiguration( string jsonZoneConfiguration, ref string errorMessage )
        {
            BranelorZoneConfigurationInfo zoneConfiguration;

            errorMessage = "";
            try
            {
                // A JSON text of just null yields a null configuration, which the async call
                // rejects as BranelorApiFail.
                zoneConfiguration = JsonConvert.DeserializeObject<BranelorZoneConfigurationInfo>( jsonZoneConfiguration );
            }
            catch ( JsonException jsonEx )
            {
                errorMessage = jsonEx.Message;
                SendMsg( 1, -10, (uint) jsonEx.HResult, GetMethodInfo() + jsonEx.Message );
                // -10 is this wrapper's own code for unreadable input and is returned before any
                // network activity.
                return -10;
            }
            // Blocks the calling thread until the async call has finished.
            BranelorIntAndStringSearchResult res = SetZoneConfigurationAsync( zoneConfiguration ).Result;
            errorMessage = res.ResultMessage;
            int retVal = (int) res.Error;
            // Return mapping shared with the other wrappers: Success gives 1, an api error gives
            // its Code minus 100 (Code 729 gives 629), and any other error gives the numeric
            // BranelorApiError value.
            if ( res.Error == BranelorApiError.BranelorApiException )
            {
                retVal = res.ResultCode - 100;
            }
            else if ( res.Error == BranelorApiError.Success )
            {
                retVal = 1;
            }
            return retVal;
        }


        /// <summary>
        /// Parse MSC api exception. Specified and expected format is { "Code": 729, "Message": "here is the error message", ... }
        /// </summary>
        protected bool ParseMscApiExceptionResponse( string apiResponse, out int code, out string message )
        {
            // The search runs on a lower-cased copy, but the message is cut from the original
            // text, so its case survives.
            string apiResponseLower = apiResponse.ToLower();
            const string sectionStartTag = "code";
            const string sectionStopTag = ",";
            var bCodeFound = false;
            var bMessageFound = false;
            code = 0;
            message = "";

            // Code: the first occurrence of "code", which must not be at position 0, then the next
            // colon, then the next comma; the text between colon and comma is parsed. For {"Code":
            // 729, "Message": "x"} the slice is " 729", which int.TryParse accepts with its
            // leading space, giving 729. A Code with no comma after it leaves code 0.
            int startOfInfoIndex = apiResponseLower.IndexOf( sectionStartTag );
            if ( startOfInfoIndex > 0 )
            {
                int colonIndex = apiResponseLower.IndexOf( ':', startOfInfoIndex );
                if ( colonIndex > startOfInfoIndex )
                {
                    int endOfInfoIndex = apiResponseLower.IndexOf( sectionStopTag[0], colonIndex );
                    if ( endOfInfoIndex > colonIndex )
                    {
                        if ( !int.TryParse( apiResponseLower.Substring( colonIndex + 1, endOfInfoIndex - colonIndex - 1 ), out code ) )
                        {
                            code = 0;
                        }
                        else
                        {
                            bCodeFound = true;
                        }
                    }
                }
            }

            // Extracting message from exception. Case insensitive
            var messageToken = "\"message\"";
            // Message: the quoted key "message", then the next two double quotes; the text between
            // them is returned, so a message holding an escaped quote is cut at that quote.
            int messageStartIndex = apiResponseLower.IndexOf( messageToken );
            if ( messageStartIndex > 0 )
            {
                int quoteStartIndex = apiResponseLower.IndexOf( '"', messageStartIndex + messageToken.Length );
                if ( quoteStartIndex > messageStartIndex )
                {
                    int quoteStopIndex = apiResponseLower.IndexOf( '"', quoteStartIndex + 1 );
                    if ( quoteStopIndex > quoteStartIndex )
                    {
                        message = apiResponse.Substring( quoteStartIndex + 1, quoteStopIndex - quoteStartIndex - 1 );
                        bMessageFound = true;
                    }
                }
            }
            // True only when both were found; callers ignore it and use the 0 and empty defaults.
            return bCodeFound && bMessageFound;
        }

        /// <summary>
        /// Additional information concerning the MSC Api, like MSC Api version
        /// </summary>
        public async Task<BranelorIntAndStringSearchResult> GetApiInfoAsync()
        {
            BranelorIntAndStringSearchResult result = new BranelorIntAndStringSearchResult();
            if ( string.IsNullOrWhiteSpace( _sBranelorApiAddress ) )
            {
                result.Error = BranelorApiError.NoApiAddressAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC Api address available" );
                return result;
            }

            EnsureHttpClient();
            if (_httpClient == null)
            {
                result.Error = BranelorApiError.NoHttpClientAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC http client available" );
                return result;
            }
            // While access is disabled the call is refused outright; it only resumes after a test,
            // from the timer or a new client, finds the host reachable.
            if ( _disableApiAccess )
            {
                result.Error = BranelorApiError.BranelorApiAccessDisabled;
                SendMsg( 1, (int) result.Error, 0, "MSC API access disabled" );
                return result;
            }
            try
            {
                BrineRix.Branelor.BranelorClient wc = new BrineRix.Branelor.BranelorClient( _sBranelorApiAddress, _httpClient );
                // Requests the api info with the current encryption version; the decrypted JSON is
                // returned unparsed in ResultMessage.
                BrineRix.Branelor.BranelorResponse<string> res = await wc.ApiInfoAsync( (int)_encoder );
                result.Error = BranelorApiError.Success;
                result.ResultCode = 1;
                result.ResultMessage = DecryptResult( _encoder, res.Result );
            }
            catch ( BrineRix.Branelor.BranelorApiException apiEx )
            {
                // In case when API throw an exception - we must handle this
                result.Error = BranelorApiError.BranelorApiException;
                ParseMscApiExceptionResponse( DecryptResult( _encoder, apiEx.Response ), out int code, out var message );
                result.ResultCode = code;
                result.ResultMessage = message;
                SendMsg( 1, (int) result.Error, (uint) code, message );

                // When this runs inside TestBranelorApiAvailable, the access flag was already
                // updated there, so the nested test either finds no change or finds the host
                // unreachable and never calls GetApiInfo again.
                _ = TestBranelorApiAvailable( false );
            }
            catch ( HttpRequestException httpEx )
            {
                result.Error = BranelorApiError.BranelorHttpException;
                if ( httpEx.InnerException != null )
                {
                    string strMessage = GetMethodInfo() + httpEx.Message + " " + httpEx.InnerException.Message;
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, strMessage );
                }
                else
                {
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, GetMethodInfo() + httpEx.Message );
                }
            }
            catch ( Exception err )
            {
                result.Error = BranelorApiError.BranelorApiFail;
                result.ResultCode = err.HResult;
                result.ResultMessage = err.Message;

                SendMsg( 1, (int) result.Error, (uint) err.HResult, err.Message );

                _ = TestBranelorApiAvailable( false );
            }
            return result;
        }
        /// <param name="jsonResult">(out) JSON set when result is good</param>
        /// <returns>1 on success, otherwise BRANELOR error code - 100 or a negative error code</returns>
        public int GetApiInfo( ref string jsonResult )
        {
            // Blocks until the async call has finished; jsonResult is only written on success, so
            // the caller's value survives errors.
            BranelorIntAndStringSearchResult res = GetApiInfoAsync().Result;
            int retVal = (int) res.Error;
            if ( res.Error == BranelorApiError.BranelorApiException )
            {
                retVal = res.ResultCode - 100;
            }
            else if ( res.Error == BranelorApiError.Success )
            {
                retVal = 1;
                jsonResult = res.ResultMessage;
            }

            if ( retVal == 1 )
            {
                try
                {
                    // On success the JSON feeds the three nullable feature flags and the version;
                    // a blank version in the answer keeps the stored one.
                    ApiInfo results = JsonConvert.DeserializeObject<ApiInfo>( jsonResult );
                    if ( results != null )
                    {
                        TeamsEnabled = results.TeamsEnabled;
                        WebRtcEnabled = results.WebRtcEnabled;
                        WhatsAppEnabled = results.WhatsAppEnabled;
                        if ( !string.IsNullOrWhiteSpace( results.WebApiVersion ) )
                        {
                            _webApiVersion = results.WebApiVersion;
                        }
                    }
                }
                catch ( JsonException )
                {
                    // Unreadable info, like any failed call, leaves all three flags null, which
                    // GetStudioInfo treats as unknown.
                    TeamsEnabled = null;
                    WebRtcEnabled = null;
                    WhatsAppEnabled = null;
                }
                catch ( Exception )
                {
                    TeamsEnabled = null;
                    WebRtcEnabled = null;
                    WhatsAppEnabled = null;
                }
            }
            else
            {
                TeamsEnabled = null;
                WebRtcEnabled = null;
                WhatsAppEnabled = null;
            }
            return retVal;
        }

        /// <summary>
        /// Get additional information concerning the MSC Api in a specific studio, like MS Teams and WhatsApp access
        /// </summary>
        /// <param name="studio">The studio number</param>
        public async Task<BranelorIntAndStringSearchResult> GetStudioInfoAsync( int studio )
        {
            BranelorIntAndStringSearchResult result = new BranelorIntAndStringSearchResult();
            if ( string.IsNullOrWhiteSpace( _sBranelorApiAddress ) )
            {
                result.Error = BranelorApiError.NoApiAddressAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC Api address available" );
                return result;
            }

            EnsureHttpClient();
            if ( _httpClient == null )
            {
                result.Error = BranelorApiError.NoHttpClientAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC http client available" );
                return result;
            }
            if ( _disableApiAccess )
            {
                result.Error = BranelorApiError.BranelorApiAccessDisabled;
                SendMsg( 1, (int) result.Error, 0, "MSC API access disabled" );
                return result;
            }
            try
            {
                BrineRix.Branelor.BranelorClient wc = new BrineRix.Branelor.BranelorClient( _sBranelorApiAddress, _httpClient );
                // Queries the given one-based studio for this device; the decrypted JSON is read
                // by GetStudioInfo.
                BrineRix.Branelor.BranelorResponse<string> res = await wc.ApiStudioinfoAsync( (int)_encoder, _deviceName, studio );
                result.Error = BranelorApiError.Success;
                result.ResultCode = 1;
                result.ResultMessage = DecryptResult( _encoder, res.Result );
            }
            catch ( BrineRix.Branelor.BranelorApiException apiEx )
            {
                // In case when API throw an exception - we must handle this
                result.Error = BranelorApiError.BranelorApiException;
                ParseMscApiExceptionResponse( DecryptResult( _encoder, apiEx.Response ), out int code, out var message );
                result.ResultCode = code;
                result.ResultMessage = message;
                SendMsg( 1, (int) result.Error, (uint) code, message );

                // An api error re-tests reachability; as with GetApiInfoAsync, a test nested in
                // TestBranelorApiAvailable cannot lead back into this query.
                _ = TestBranelorApiAvailable( false );
            }
            catch ( HttpRequestException httpEx )
            {
                result.Error = BranelorApiError.BranelorHttpException;
                if ( httpEx.InnerException != null )
                {
                    string strMessage = GetMethodInfo() + httpEx.Message + " " + httpEx.InnerException.Message;
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, strMessage );
                }
                else
                {
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, GetMethodInfo() + httpEx.Message );
                }
            }
            catch ( Exception err )
            {
                result.Error = BranelorApiError.BranelorApiFail;
                result.ResultCode = err.HResult;
                result.ResultMessage = err.Message;

                SendMsg( 1, (int) result.Error, (uint) err.HResult, err.Message );

                _ = TestBranelorApiAvailable( false );
            }
            return result;
        }
        /// <param name="isTriggerApiStateMsg">true if Api state message shall be triggered</param>
        /// <param name="isTeamsAccess">(out) retrieved MS Teams access</param>
        /// <param name="isWhatsAppAccess">(out) retrieved WhatsApp access</param>
        /// <param name="jsonResult">(out) JSON set when result is good</param>
        /// <returns>1 on success, otherwise BRANELOR error code - 100 or a negative error code</returns>
        public int GetStudioInfo( int studio, bool isTriggerApiStateMsg, ref bool isTeamsAccess, ref bool isWhatsAppAccess, ref string jsonResult )
        {
            // Blocks on the async call; only a successful call writes jsonResult.
            BranelorIntAndStringSearchResult res = GetStudioInfoAsync( studio ).Result;
            int retVal = (int) res.Error;
            if ( res.Error == BranelorApiError.BranelorApiException )
            {
                retVal = res.ResultCode - 100;
            }
            else if ( res.Error == BranelorApiError.Success )
            {
                retVal = 1;
                jsonResult = res.ResultMessage;
            }

            // Without the trigger only the code and JSON are returned, and the ref access flags
            // are left untouched.
            if ( isTriggerApiStateMsg )
            {
                // Initial value when no StudioInfo nor ApiInfo available
                isTeamsAccess = false;
                isWhatsAppAccess = false;
                if ( retVal == 1 )
                {
                    try
                    {
                        WebApiStudioInfo results = JsonConvert.DeserializeObject<WebApiStudioInfo>( jsonResult );
                        if ( results != null && results.MsTeamsInfo != null )
                        {
                            isTeamsAccess = results.MsTeamsInfo.IsAvailable;
                            bool isTeamsConfigured = results.MsTeamsInfo.IsConfigured;
                            // Flag bits of the 129 message: Teams configured is 1, plus 2 when
                            // available (3); WhatsApp configured is 4, plus 8 when available (12).
                            // Teams configured but unavailable with WhatsApp available gives 1|12
                            // = 13 and "No Teams access, WhatsApp access available".
                            var teamsFlags = (uint) ( isTeamsConfigured ? ( isTeamsAccess ? 3 : 1 ) : 0 );
                            isWhatsAppAccess = results.WhatsAppInfo.IsAvailable;
                            bool isWhatsAppConfigured = results.WhatsAppInfo.IsConfigured;
                            var whatsAppFlags = (uint) ( isWhatsAppConfigured ? ( isWhatsAppAccess ? 12 : 4 ) : 0 );
                            var strTeamsAccess = isTeamsConfigured ? isTeamsAccess ? "Teams access available" : "No Teams access" : "Teams access not configured";
                            var strWhatsAppAccess = isWhatsAppConfigured ? isWhatsAppAccess ? "WhatsApp access available" : "No WhatsApp access" : "WhatsApp access not configured";
                            var strMessage = strTeamsAccess + ", " + strWhatsAppAccess;
                            SendMsg( 129, 1, teamsFlags | whatsAppFlags, strMessage );
                        }
                    }
                    catch ( JsonException )
                    {
                        // Possible backward compatibility with older MSC Api version pre 3.50.0.0 with old response formatting
                        try
                        {
                            // Older answer shape without WhatsApp data: Teams is read as above,
                            // and WhatsApp is reported as not configured with flag bits 0.
                            WebApiStudioInfoDeprecated results = JsonConvert.DeserializeObject<WebApiStudioInfoDeprecated>( jsonResult );
                            if ( results != null && results.MsTeamsInfo != null )
                            {
                                isTeamsAccess = results.MsTeamsInfo.IsAvailable;
                                bool isTeamsConfigured = results.MsTeamsInfo.IsConfigured;
                                var teamsFlags = (uint) ( isTeamsConfigured ? ( isTeamsAccess ? 3 : 1 ) : 0 );
                                isWhatsAppAccess = false;
                                bool isWhatsAppConfigured = false;
                                uint whatsAppFlags = 0;
                                var strTeamsAccess = isTeamsConfigured ? isTeamsAccess ? "Teams access available" : "No Teams access" : "Teams access not configured";
                                var strWhatsAppAccess = isWhatsAppConfigured ? isWhatsAppAccess ? "WhatsApp access available" : "No WhatsApp access" : "WhatsApp access not configured";
                                var strMessage = strTeamsAccess + ", " + strWhatsAppAccess;
                                SendMsg( 129, 1, teamsFlags | whatsAppFlags, strMessage );
                            }
                        }
                        catch ( JsonException )
                        {
                            // Try instead same old way with never changed 'webApiVersion' value
                            if ( TeamsEnabled.HasValue )
                            {
                                // Last fallback, the Teams flag from the api info: true sends flag
                                // bits 1, false sends 0.
                                isTeamsAccess = (bool) TeamsEnabled;
                                var flags = (uint) ( TeamsEnabled.Value ? 1 : 0 );
                                SendMsg( 129, 1, flags, isTeamsAccess ? "Teams access available" : "No Teams access" );
                            }
                            else
                            {
                                isTeamsAccess = true; // May support e.g. TEAMS if not available because WEB_API_MAJOR < 1 || WEB_API_MINOR < 22
                                // An unknown Teams state is reported with flag bits 1, the same as
                                // an available one.
                                SendMsg( 129, 1, 1, "Teams access unknown." );
                            }
                        }
                        catch ( Exception )
                        {
                            // Try instead same old way with never changed 'webApiVersion' value
                            if ( TeamsEnabled.HasValue )
                            {
                                isTeamsAccess = (bool) TeamsEnabled;
                                var flags = (uint) ( TeamsEnabled.Value ? 1 : 0 );
                                SendMsg( 129, 1, flags, isTeamsAccess ? "Teams access available" : "No Teams access" );
                            }
                            else
                            {
                                isTeamsAccess = true; // May support e.g. TEAMS if not available because WEB_API_MAJOR < 1 || WEB_API_MINOR < 22
                                SendMsg( 129, 1, 1, "Teams access unknown." );
                            }
                        }
                    }
                    catch ( Exception )
                    {
                        // Try instead same old way with never changed 'webApiVersion' value
                        if ( TeamsEnabled.HasValue )
                        {
                            isTeamsAccess = (bool) TeamsEnabled;
                            var flags = (uint) ( TeamsEnabled.Value ? 1 : 0 );
                            SendMsg( 129, 1, flags, isTeamsAccess ? "Teams access available" : "No Teams access" );
                        }
                        else
                        {
                            isTeamsAccess = true; // May support e.g. TEAMS if not available because WEB_API_MAJOR < 1 || WEB_API_MINOR < 22
                            SendMsg( 129, 1, 1, "Teams access unknown." );
                        }
                    }
                }
                else if ( TeamsEnabled.HasValue )
                {
                    // A failed studio query falls back to the api info's Teams flag in the same
                    // way as an unreadable answer.
                    isTeamsAccess = (bool) TeamsEnabled;
                    var flags = (uint) ( TeamsEnabled.Value ? 1 : 0 );
                    SendMsg( 129, 1, flags, isTeamsAccess ? "Teams access available" : "No Teams access" );
                }
                else
                {
                    isTeamsAccess = true; // May support e.g. TEAMS if not available because WEB_API_MAJOR < 1 || WEB_API_MINOR < 22
                    SendMsg( 129, 1, 1, "Teams access unknown." );
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns the call audio hints of a line id, see <see cref="BranelorCallAudioInfo"/>
        /// Minimum MSC web api version: 1.40
        /// </summary>
        /// <param name="lineIndex">The line id to query, a negative or unknown number searches for any DECT line</param>
        public async Task<BranelorIntAndStringSearchResult> GetCallAudioInfoAsync( int lineIndex )
        {
            BranelorIntAndStringSearchResult result = new BranelorIntAndStringSearchResult();
            if ( string.IsNullOrWhiteSpace( _sBranelorApiAddress ) )
            {
                result.Error = BranelorApiError.NoApiAddressAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC Api address available" );
                return result;
            }

            EnsureHttpClient();
            if ( _httpClient == null )
            {
                result.Error = BranelorApiError.NoHttpClientAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC http client available" );
                return result;
            }
            if ( _disableApiAccess )
            {
                result.Error = BranelorApiError.BranelorApiAccessDisabled;
                SendMsg( 1, (int) result.Error, 0, "MSC API access disabled" );
                return result;
            }
            if ( !await IsWebApiVersionAtLeastAsync( CallAudioInfoMinWebApiMajor, CallAudioInfoMinWebApiMinor ) )
            {
                // '/callaudioinfo' is only available since web api 1.40
                result.Error = BranelorApiError.BranelorWebApiVersionTooLow;
                // Unlike the zone configuration gate, this one sends no message; the text is only
                // in the result.
                result.ResultMessage = string.Format( "Call audio info needs BRANELOR web api v{0}.{1:D3}",
                                                      CallAudioInfoMinWebApiMajor,
                                                      CallAudioInfoMinWebApiMinor );
                return result;
            }
            var nLine = lineIndex + 1;
            try
            {
                BrineRix.Branelor.BranelorClient wc = new BrineRix.Branelor.BranelorClient( _sBranelorApiAddress, _httpClient );
                // Argument order of this endpoint differs: device, line, then encryption version.
                BrineRix.Branelor.BranelorResponse<string> res = await wc.ApiCallaudioinfoAsync( _deviceName, nLine, (int)_encoder );
                result.Error = BranelorApiError.Success;
                result.ResultCode = 1;
                result.ResultMessage = DecryptResult( _encoder, res.Result );
            }
            catch ( BrineRix.Branelor.BranelorApiException apiEx )
            {
                // In case when API throw an exception - we must handle this
                result.Error = BranelorApiError.BranelorApiException;
                ParseMscApiExceptionResponse( DecryptResult( _encoder, apiEx.Response ), out int code, out var message );
                result.ResultCode = code;
                result.ResultMessage = message;
                SendMsg( 1, (int) result.Error, (uint) code, message );

                _ = TestBranelorApiAvailable( false );
            }
            catch ( HttpRequestException httpEx )
            {
                result.Error = BranelorApiError.BranelorHttpException;
                if ( httpEx.InnerException != null )
                {
                    string strMessage = GetMethodInfo() + httpEx.Message + " " + httpEx.InnerException.Message;
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, strMessage );
                }
                else
                {
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, GetMethodInfo() + httpEx.Message );
                }
            }
            catch ( Exception err )
            {
                result.Error = BranelorApiError.BranelorApiFail;
                result.ResultCode = err.HResult;
                result.ResultMessage = err.Message;

                SendMsg( 1, (int) result.Error, (uint) err.HResult, err.Message );

                _ = TestBranelorApiAvailable( false );
            }
            return result;
        }

        /// <summary>
        /// Returns the call audio hints of a line id, see <see cref="BranelorCallAudioInfo"/>
        /// Minimum MSC web api version: 1.40
        /// </summary>
        /// <param name="lineIndex">The line id to query, a negative or unknown number searches for any DECT line</param>
        /// <param name="jsonResult">(out) JSON set when result is good</param>
        /// <returns>1 on success, otherwise BRANELOR error code - 100 or a negative error code</returns>
        public int GetCallAudioInfo( int lineIndex, ref string jsonResult )
        {
            // Cleared first, so any failure returns an empty string rather than the caller's old
            // value.
            jsonResult = "";
            BranelorIntAndStringSearchResult result = GetCallAudioInfoAsync( lineIndex ).Result;
            int retVal = (int) result.Error;
            if ( result.Error == BranelorApiError.BranelorApiException )
            {
                retVal = result.ResultCode - 100;
            }
            else if ( result.Error == BranelorApiError.Success )
            {
                retVal = 1;
                jsonResult = result.ResultMessage;
            }
            return retVal;
        }

        /// <summary>
        /// Searches users in MS Teams
        /// </summary>
        /// <param name="studioIndex">The index of the studio</param>
        /// <param name="searchMode">The search mode</param>
        /// <param name="search">The search string, search mode dependent</param>
        /// <param name="externOrg">The extern organization id, valid in case when externOrg != null</param>
        /// <returns>Result on success or negative error code</returns>
        public async Task<BranelorStringSearchResult> JsonUserSearchAsync( int accountIndex, int studioIndex, int searchMode, string search, string externOrg )
        {
            // Fixed upper bound on the number of records the search asks for.
            var maxRecords = 100;
            BranelorStringSearchResult result = new BranelorStringSearchResult();
            if ( string.IsNullOrWhiteSpace( _sBranelorApiAddress ) )
            {
                result.Error = BranelorApiError.NoApiAddressAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC Api address available" );
                return result;
            }
            // Blank organisation ids are sent as null.
            if ( string.IsNullOrWhiteSpace( externOrg ) )
            {
                externOrg = null;
            }

            EnsureHttpClient();
            if ( _httpClient == null )
            {
                result.Error = BranelorApiError.NoHttpClientAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC http client available" );
                return result;
            }
            if ( _disableApiAccess )
            {
                result.Error = BranelorApiError.BranelorApiAccessDisabled;
                SendMsg( 1, (int) result.Error, 0, "MSC API access disabled" );
                return result;
            }
            int nStudio;
            int nAccount = 0; // account is obsolete, always default value
            // A negative index picks the current Studio: index -1 with Studio 3 searches studio 3,
            // while index 0 searches studio 1.
            if ( studioIndex < 0 )
            {
                nStudio = Studio;
            }
            else
            {
                nStudio = studioIndex + 1;
            }
            try
            {
                BrineRix.Branelor.BranelorClient wc = new BrineRix.Branelor.BranelorClient( _sBranelorApiAddress, _httpClient );
                BrineRix.Branelor.BranelorResponse<string> res = await wc.ApiTeamsUsersearchAsync( _deviceName, nAccount, nStudio, (int)_encoder, searchMode, search, externOrg, maxRecords );
                result.Error = BranelorApiError.Success;
                // Search results use ResultCode 0 for success, whereas the int-and-string results
                // use 1; the wrappers map both to 1.
                result.ResultCode = 0;
                result.ResultMessage = DecryptResult( _encoder, res.Result );
            }
            catch ( BrineRix.Branelor.BranelorApiException ex )
            {
                result.Error = BranelorApiError.BranelorApiException;
                ParseMscApiExceptionResponse( DecryptResult( _encoder, ex.Response ), out int code, out var message );
                result.ResultCode = code;
                result.ResultMessage = message;
                SendMsg( 1, (int) result.Error, (uint) code, message );

                _ = TestBranelorApiAvailable( false );
            }
            catch ( HttpRequestException httpEx )
            {
                result.Error = BranelorApiError.BranelorHttpException;
                if ( httpEx.InnerException != null )
                {
                    string strMessage = GetMethodInfo() + httpEx.Message + " " + httpEx.InnerException.Message;
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, strMessage );
                }
                else
                {
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, GetMethodInfo() + httpEx.Message );
                }
            }
            catch ( Exception err )
            {
                // On this path only Error is set; code and message keep their defaults.
                result.Error = BranelorApiError.BranelorApiFail;
                SendMsg( 1, (int) result.Error, (uint) err.HResult, err.Message );

                _ = TestBranelorApiAvailable( false );
            }
            return result;
        }

        /// <summary>
        /// Searches a WhatsApp user by a phone number
        /// </summary>
        /// <param name="lineIndex">The index of the line</param>
        /// <param name="studioIndex">The index of the studio</param>
        /// <param name="phoneNumber">The phone number to search for</param>
        /// <returns>Result on success or negative error code</returns>
        public async Task<BranelorStringSearchResult> JsonWhatsAppUserSearchAsync( int lineIndex, int studioIndex, string phoneNumber )
        {
            BranelorStringSearchResult result = new BranelorStringSearchResult();
            if ( string.IsNullOrWhiteSpace( _sBranelorApiAddress ) )
            {
                result.Error = BranelorApiError.NoApiAddressAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC Api address available" );
                return result;
            }

            EnsureHttpClient();
            if ( _httpClient == null )
            {
                result.Error = BranelorApiError.NoHttpClientAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC http client available" );
                return result;
            }
            if ( _disableApiAccess )
            {
                result.Error = BranelorApiError.BranelorApiAccessDisabled;
                SendMsg( 1, (int) result.Error, 0, "MSC API access disabled" );
                return result;
            }
            int nStudio;
            if ( studioIndex < 0 )
            {
                nStudio = Studio;
            }
            else
            {
                nStudio = studioIndex + 1;
            }
            try
            {
                BrineRix.Branelor.BranelorClient wc = new BrineRix.Branelor.BranelorClient( _sBranelorApiAddress, _httpClient );
                // Looks up the phone number in the chosen studio for this device; the answer is
                // decrypted like the other endpoints.
                BrineRix.Branelor.BranelorResponse<string> res = await wc.ApiWhatsappUsersearchAsync( _deviceName, nStudio, (int)_encoder, phoneNumber );
                result.Error = BranelorApiError.Success;
                result.ResultCode = 0;
                result.ResultMessage = DecryptResult( _encoder, res.Result );
            }
            catch ( BrineRix.Branelor.BranelorApiException apiEx )
            {
                result.Error = BranelorApiError.BranelorApiException;
                ParseMscApiExceptionResponse( DecryptResult( _encoder, apiEx.Response ), out int code, out var message );
                result.ResultCode = code;
                result.ResultMessage = message;
                SendMsg( 1, (int) result.Error, (uint) code, message );

                _ = TestBranelorApiAvailable( false );
            }
            catch ( HttpRequestException httpEx )
            {
                result.Error = BranelorApiError.BranelorHttpException;
                if ( httpEx.InnerException != null )
                {
                    string strMessage = GetMethodInfo() + httpEx.Message + " " + httpEx.InnerException.Message;
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, strMessage );
                }
                else
                {
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, GetMethodInfo() + httpEx.Message );
                }
            }
            catch ( Exception err )
            {
                result.Error = BranelorApiError.BranelorApiFail;
                SendMsg( 1, (int) result.Error, (uint) err.HResult, err.Message );

                _ = TestBranelorApiAvailable( false );
            }
            return result;
        }

        /// <summary>
        /// Searches users in MS Teams
        /// </summary>
        /// <param name="studioIndex">The index of the studio</param>
        /// <param name="searchMode">The search mode</param>
        /// <param name="search">The search string, search mode dependent</param>
        /// <param name="externOrg">The extern organization id, valid in case when externOrg != null</param>
        /// <param name="searchResult">(out) The JSON based search result</param>
        /// <returns>Result of user search</returns>
        public int UserSearch( int accountIndex, int studioIndex, int searchMode, string search, string externOrg, ref string searchResult )
        {
            // searchResult is copied from ResultMessage on every outcome, so on errors it holds
            // the parsed api message or whatever the result holds by default.
            BranelorStringSearchResult res = JsonUserSearchAsync( accountIndex, studioIndex, searchMode, search, externOrg ).Result;
            searchResult = res.ResultMessage;
            int retVal = (int) res.Error;
            if ( res.Error == BranelorApiError.BranelorApiException )
            {
                searchResult = res.ResultMessage;
                retVal = res.ResultCode - 100;
            }
            else if ( res.Error == BranelorApiError.Success )
            {
                retVal = 1;
            }
            return retVal;
        }

        /// <summary>
        /// Searches a WhatsApp user by a phone number
        /// </summary>
        /// <param name="lineIndex">The index of the line</param>
        /// <param name="studioIndex">The index of the studio</param>
        /// <param name="phoneNumber">The phone number to search for</param>
        /// <param name="searchResult">(out) The JSON based search result</param>
        /// <returns>Result of user search</returns>
        public int WhatsAppUserSearch( int lineIndex, int studioIndex, string phoneNumber, ref string searchResult )
        {
            BranelorStringSearchResult res = JsonWhatsAppUserSearchAsync( lineIndex, studioIndex, phoneNumber ).Result;
            searchResult = res.ResultMessage;
            int retVal = (int) res.Error;
            if ( res.Error == BranelorApiError.BranelorApiException )
            {
                searchResult = res.ResultMessage;
                retVal = res.ResultCode - 100;
            }
            else if ( res.Error == BranelorApiError.Success )
            {
                retVal = 1;
            }
            return retVal;
        }

        /// <summary>
        /// Searches meetings
        /// </summary>
        /// <param name="studioIndex">The index of the studio</param>
        /// <param name="dateFilter">The date filter of the search</param>
        /// <returns>Result on success or negative error code</returns>
        public async Task<BranelorStringSearchResult> JsonMeetingsSearchAsync( int accountIndex, int studioIndex, int dateFilter )
        {
            var maxRecords = 100;
            // An empty next-link asks for the first page of results.
            string nextLinkUri = "";
            BranelorStringSearchResult result = new BranelorStringSearchResult();
            if ( string.IsNullOrWhiteSpace( _sBranelorApiAddress ) )
            {
                result.Error = BranelorApiError.NoApiAddressAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC Api address available" );
                return result;
            }

            EnsureHttpClient();
            if ( _httpClient == null )
            {
                result.Error = BranelorApiError.NoHttpClientAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC http client available" );
                return result;
            }
            if ( _disableApiAccess )
            {
                result.Error = BranelorApiError.BranelorApiAccessDisabled;
                SendMsg( 1, (int) result.Error, 0, "MSC API access disabled" );
                return result;
            }
            int nStudio;
            int nAccount = 0; // account is obsolete, always default value
            if ( studioIndex < 0 )
            {
                nStudio = Studio;
            }
            else
            {
                nStudio = studioIndex + 1;
            }
            try
            {
                BrineRix.Branelor.BranelorClient wc = new BrineRix.Branelor.BranelorClient( _sBranelorApiAddress, _httpClient );
                // Meetings matching dateFilter, at most maxRecords per request; account is always
                // sent as 0.
                BrineRix.Branelor.BranelorResponse<string> res = await wc.ApiTeamsMeetingsAsync( _deviceName, nAccount, nStudio, (int)_encoder, dateFilter, nextLinkUri, maxRecords );
                result.Error = BranelorApiError.Success;
                result.ResultCode = 0;
                result.ResultMessage = DecryptResult( _encoder, res.Result );
            }
            catch ( BrineRix.Branelor.BranelorApiException apiEx )
            {
                // In case when API throw an exception - we must handle this
                result.Error = BranelorApiError.BranelorApiException;
                ParseMscApiExceptionResponse( DecryptResult( _encoder, apiEx.Response ), out int code, out var message );
                result.ResultCode = code;
                result.ResultMessage = message;
                SendMsg( 1, (int) result.Error, (uint) code, message );

                _ = TestBranelorApiAvailable( false );
            }
            catch ( HttpRequestException httpEx )
            {
                result.Error = BranelorApiError.BranelorHttpException;
                if ( httpEx.InnerException != null )
                {
                    string strMessage = GetMethodInfo() + httpEx.Message + " " + httpEx.InnerException.Message;
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, strMessage );
                }
                else
                {
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, GetMethodInfo() + httpEx.Message );
                }
            }
            catch ( Exception err )
            {
                result.Error = BranelorApiError.BranelorApiFail;
                result.ResultCode = err.HResult;
                result.ResultMessage = err.Message;

                SendMsg( 1, (int) result.Error, (uint) err.HResult, err.Message );

                _ = TestBranelorApiAvailable( false );
            }
            return result;
        }
        /// <summary>
        /// Blocking wrapper with the same copy-and-map behaviour as UserSearch.
        /// </summary>
        public int MeetingsSearchJson( int accountIndex, int studioIndex, int dateFilter, ref string searchResult )
        {
            BranelorStringSearchResult res = JsonMeetingsSearchAsync( accountIndex, studioIndex, dateFilter ).Result;
            searchResult = res.ResultMessage;
            int retVal = (int) res.Error;
            if ( res.Error == BranelorApiError.BranelorApiException )
            {
                searchResult = res.ResultMessage;
                retVal = res.ResultCode - 100;
            }
            else if ( res.Error == BranelorApiError.Success )
            {
                retVal = 1;
            }
            return retVal;
        }

        /// <summary>
        /// Searches a meeting with a dedicated meeting id
        /// </summary>
        /// <param name="meetingId">The meeting id</param>
        /// <returns>Result on success or negative error code</returns>
        public async Task<BranelorStringSearchResult> JsonMeetingSearchAsync( int accountIndex, int studioIndex, string meetingId )
        {
            BranelorStringSearchResult result = new BranelorStringSearchResult();
            if ( string.IsNullOrWhiteSpace( _sBranelorApiAddress ) )
            {
                result.Error = BranelorApiError.NoApiAddressAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC Api address available" );
                return result;
            }

            EnsureHttpClient();
            if ( _httpClient == null )
            {
                result.Error = BranelorApiError.NoHttpClientAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC http client available" );
                return result;
            }
            if ( _disableApiAccess )
            {
                result.Error = BranelorApiError.BranelorApiAccessDisabled;
                SendMsg( 1, (int) result.Error, 0, "MSC API access disabled" );
                return result;
            }
            int nStudio;
            int nAccount = 0; // account is obsolete, always default value
            if ( studioIndex < 0 )
            {
                nStudio = Studio;
            }
            else
            {
                nStudio = studioIndex + 1;
            }
            try
            {
                BrineRix.Branelor.BranelorClient wc = new BrineRix.Branelor.BranelorClient( _sBranelorApiAddress, _httpClient );
                // Looks up one meeting by its id; the account is sent as 0 like the other
                // searches.
                BrineRix.Branelor.BranelorResponse<string> res = await wc.ApiTeamsMeetingAsync( _deviceName, nAccount, nStudio, (int)_encoder, meetingId );
                result.Error = BranelorApiError.Success;
                result.ResultCode = 0;
                result.ResultMessage = DecryptResult( _encoder, res.Result );
            }
            catch ( BrineRix.Branelor.BranelorApiException apiEx )
            {
                // In case when API throw an exception - we must handle this
                result.Error = BranelorApiError.BranelorApiException;
                ParseMscApiExceptionResponse( DecryptResult( _encoder, apiEx.Response ), out int code, out var message );
                result.ResultCode = code;
                result.ResultMessage = message;
                SendMsg( 1, (int) result.Error, (uint) code, message );

                _ = TestBranelorApiAvailable( false );
            }
            catch ( HttpRequestException httpEx )
            {
                result.Error = BranelorApiError.BranelorHttpException;
                if ( httpEx.InnerException != null )
                {
                    string strMessage = GetMethodInfo() + httpEx.Message + " " + httpEx.InnerException.Message;
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, strMessage );
                }
                else
                {
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, GetMethodInfo() + httpEx.Message );
                }
            }
            catch ( Exception err )
            {
                result.Error = BranelorApiError.BranelorApiFail;
                result.ResultCode = err.HResult;
                result.ResultMessage = err.Message;

                SendMsg( 1, (int) result.Error, (uint) err.HResult, err.Message );

                _ = TestBranelorApiAvailable( false );
            }
            return result;
        }
        /// <summary>
        /// Blocking wrapper with the same copy-and-map behaviour as UserSearch.
        /// </summary>
        public int MeetingSearchJson( int accountIndex, int studioIndex, string meetingId, ref string searchResult )
        {
            BranelorStringSearchResult res = JsonMeetingSearchAsync( accountIndex, studioIndex, meetingId ).Result;
            searchResult = res.ResultMessage;
            int retVal = (int) res.Error;
            if ( res.Error == BranelorApiError.BranelorApiException )
            {
                searchResult = res.ResultMessage;
                retVal = res.ResultCode - 100;
            }
            else if ( res.Error == BranelorApiError.Success )
            {
                retVal = 1;
            }
            return retVal;
        }

        /// <summary>
        /// Joins a meeting
        /// </summary>
        /// <param name="meetingId">The meeting id</param>
        /// <param name="accountIndex">The account id</param>
        /// <param name="studioIndex">The index of the studio</param>
        /// <returns>Result on success or negative error code</returns>
        public async Task<BranelorIntAndStringSearchResult> JoinMeetingAsync( string meetingId, int accountIndex, int studioIndex )
        {
            BranelorIntAndStringSearchResult result = new BranelorIntAndStringSearchResult();
            if ( string.IsNullOrWhiteSpace( _sBranelorApiAddress ) )
            {
                result.Error = BranelorApiError.NoApiAddressAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC Api address available" );
                return result;
            }

            EnsureHttpClient();
            if ( _httpClient == null )
            {
                result.Error = BranelorApiError.NoHttpClientAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC http client available" );
                return result;
            }
            if ( _disableApiAccess )
            {
                result.Error = BranelorApiError.BranelorApiAccessDisabled;
                SendMsg( 1, (int) result.Error, 0, "MSC API access disabled" );
                return result;
            }
            int nStudio;
            // Here the account index becomes a one-based number, while the searches above always
            // send 0.
            int nAccount = accountIndex + 1;
            if ( studioIndex < 0 )
            {
                nStudio = Studio;
            }
            else
            {
                nStudio = studioIndex + 1;
            }
            try
            {
                BrineRix.Branelor.BranelorClient wc = new BrineRix.Branelor.BranelorClient( _sBranelorApiAddress, _httpClient );
                // The join has no answer body; success only sets code 1.
                await wc.ApiTeamsMeetingsJoinAsync( _deviceName, nAccount, nStudio, (int)_encoder, meetingId );
                result.Error = BranelorApiError.Success;
                result.ResultCode = 1;
            }
            catch ( BrineRix.Branelor.BranelorApiException apiEx )
            {
                // In case when API throw an exception - we must handle this
                result.Error = BranelorApiError.BranelorApiException;
                ParseMscApiExceptionResponse( DecryptResult( _encoder, apiEx.Response ), out int code, out var message );
                result.ResultCode = code;
                result.ResultMessage = message;
                SendMsg( 1, (int) result.Error, (uint) code, message );

                _ = TestBranelorApiAvailable( false );
            }
            catch ( HttpRequestException httpEx )
            {
                result.Error = BranelorApiError.BranelorHttpException;
                if ( httpEx.InnerException != null )
                {
                    string strMessage = GetMethodInfo() + httpEx.Message + " " + httpEx.InnerException.Message;
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, strMessage );
                }
                else
                {
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, GetMethodInfo() + httpEx.Message );
                }
            }
            catch ( Exception err )
            {
                result.Error = BranelorApiError.BranelorApiFail;
                result.ResultCode = err.HResult;
                result.ResultMessage = err.Message;

                SendMsg( 1, (int) result.Error, (uint) err.HResult, err.Message );

                _ = TestBranelorApiAvailable( false );
            }
            return result;
        }
        /// <summary>
        /// errorMessage is only written for api errors; other failures leave the caller's value.
        /// </summary>
        public int JoinMeeting( string meetingId, int accountIndex, int studioIndex, ref string errorMessage )
        {
            BranelorIntAndStringSearchResult res = JoinMeetingAsync( meetingId, accountIndex, studioIndex ).Result;
            int retVal = (int) res.Error;
            if ( res.Error == BranelorApiError.BranelorApiException )
            {
                errorMessage = res.ResultMessage;
                retVal = res.ResultCode - 100;
            }
            else if ( res.Error == BranelorApiError.Success )
            {
                retVal = 1;
            }
            return retVal;
        }


        /// <summary>
        /// Sets the NDI transmitting device to being a NDI output device
        /// </summary>
        /// <param name="accountIndex">The account id</param>
        /// <param name="studioIndex">The index of the studio</param>
        /// <returns>Result on success or negative error code</returns>
        public async Task<BranelorIntAndStringSearchResult> SetNdiOutputAsync( int accountIndex, int studioIndex )
        {
            BranelorIntAndStringSearchResult result = new BranelorIntAndStringSearchResult();
            if ( string.IsNullOrWhiteSpace( _sBranelorApiAddress ) )
            {
                result.Error = BranelorApiError.NoApiAddressAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC Api address available" );
                return result;
            }

            EnsureHttpClient();
            if ( _httpClient == null )
            {
                result.Error = BranelorApiError.NoHttpClientAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC http client available" );
                return result;
            }
            if ( _disableApiAccess )
            {
                result.Error = BranelorApiError.BranelorApiAccessDisabled;
                SendMsg( 1, (int) result.Error, 0, "MSC API access disabled" );
                return result;
            }
            int nStudio;
            int nAccount = accountIndex + 1;
            if ( studioIndex < 0 )
            {
                nStudio = Studio;
            }
            else
            {
                nStudio = studioIndex + 1;
            }
            try
            {
                BrineRix.Branelor.BranelorClient wc = new BrineRix.Branelor.BranelorClient( _sBranelorApiAddress, _httpClient );
                // Marks this device as NDI output for the studio; as with the join, no answer body
                // is read.
                await wc.ApiSetndioutputAsync( _deviceName, nAccount, nStudio, (int)_encoder );
                result.Error = BranelorApiError.Success;
                result.ResultCode = 1;
            }
            catch ( BrineRix.Branelor.BranelorApiException apiEx )
            {
                // In case when API throw an exception - we must handle this
                result.Error = BranelorApiError.BranelorApiException;
                ParseMscApiExceptionResponse( DecryptResult( _encoder, apiEx.Response ), out int code, out var message );
                result.ResultCode = code;
                result.ResultMessage = message;
                SendMsg( 1, (int) result.Error, (uint) code, message );

                _ = TestBranelorApiAvailable( false );
            }
            catch ( HttpRequestException httpEx )
            {
                result.Error = BranelorApiError.BranelorHttpException;
                if ( httpEx.InnerException != null )
                {
                    string strMessage = GetMethodInfo() + httpEx.Message + " " + httpEx.InnerException.Message;
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, strMessage );
                }
                else
                {
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, GetMethodInfo() + httpEx.Message );
                }
            }
            catch ( Exception err )
            {
                result.Error = BranelorApiError.BranelorApiFail;
                result.ResultCode = err.HResult;
                result.ResultMessage = err.Message;

                SendMsg( 1, (int) result.Error, (uint) err.HResult, err.Message );

                _ = TestBranelorApiAvailable( false );
            }
            return result;
        }
        /// <summary>
        /// errorMessage is only written for api errors, as in JoinMeeting.
        /// </summary>
        public int SetNdiOutput( int accountIndex, int studioIndex, ref string errorMessage )
        {
            BranelorIntAndStringSearchResult res = SetNdiOutputAsync( accountIndex, studioIndex ).Result;
            int retVal = (int) res.Error;
            if ( res.Error == BranelorApiError.BranelorApiException )
            {
                errorMessage = res.ResultMessage;
                retVal = res.ResultCode - 100;
            }
            else if ( res.Error == BranelorApiError.Success )
            {
                retVal = 1;
            }
            return retVal;
        }

        /// <summary>
        /// Gets the NDI output channels of a studio
        /// </summary>
        /// <param name="studioIndex">The index of the studio</param>
        /// <returns>Json result in case of success, otherwise an error result</returns>
        public async Task<BranelorIntAndStringSearchResult> GetNDIOutputChannelsAsync( int studioIndex )
        {
            BranelorIntAndStringSearchResult result = new BranelorIntAndStringSearchResult();
            if ( string.IsNullOrWhiteSpace( _sBranelorApiAddress ) )
            {
                result.Error = BranelorApiError.NoApiAddressAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC Api address available" );
                return result;
            }

            EnsureHttpClient();
            if ( _httpClient == null )
            {
                result.Error = BranelorApiError.NoHttpClientAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC http client available" );
                return result;
            }
            if ( _disableApiAccess )
            {
                result.Error = BranelorApiError.BranelorApiAccessDisabled;
                SendMsg( 1, (int) result.Error, 0, "MSC API access disabled" );
                return result;
            }
            int nStudio;
            if ( studioIndex < 0 )
            {
                nStudio = Studio;
            }
            else
            {
                nStudio = studioIndex + 1;
            }
            try
            {
                BrineRix.Branelor.BranelorClient wc = new BrineRix.Branelor.BranelorClient( _sBranelorApiAddress, _httpClient );
                // Returns the decrypted channel list JSON of the studio.
                BrineRix.Branelor.BranelorResponse<string> res = await wc.ApiGetndioutputchannelsAsync( _deviceName, nStudio, (int)_encoder );
                result.Error = BranelorApiError.Success;
                result.ResultCode = 1;
                result.ResultMessage = DecryptResult( _encoder, res.Result );
            }
            catch ( BrineRix.Branelor.BranelorApiException apiEx )
            {
                // In case when API throw an exception - we must handle this
                result.Error = BranelorApiError.BranelorApiException;
                ParseMscApiExceptionResponse( DecryptResult( _encoder, apiEx.Response ), out int code, out var message );
                result.ResultCode = code;
                result.ResultMessage = message;
                SendMsg( 1, (int) result.Error, (uint) code, message );

                _ = TestBranelorApiAvailable( false );
            }
            catch ( HttpRequestException httpEx )
            {
                result.Error = BranelorApiError.BranelorHttpException;
                if ( httpEx.InnerException != null )
                {
                    string strMessage = GetMethodInfo() + httpEx.Message + " " + httpEx.InnerException.Message;
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, strMessage );
                }
                else
                {
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, GetMethodInfo() + httpEx.Message );
                }
            }
            catch ( Exception err )
            {
                result.Error = BranelorApiError.BranelorApiFail;
                result.ResultCode = err.HResult;
                result.ResultMessage = err.Message;

                SendMsg( 1, (int) result.Error, (uint) err.HResult, err.Message );

                _ = TestBranelorApiAvailable( false );
            }
            return result;
        }
        /// <summary>
        /// jsonResult is only written on success.
        /// </summary>
        public int GetNDIOutputChannels( int studioIndex, ref string jsonResult )
        {
            BranelorIntAndStringSearchResult res = GetNDIOutputChannelsAsync( studioIndex ).Result;
            int retVal = (int) res.Error;
            if ( res.Error == BranelorApiError.BranelorApiException )
            {
                retVal = res.ResultCode - 100;
            }
            else if ( res.Error == BranelorApiError.Success )
            {
                retVal = 1;
                jsonResult = res.ResultMessage;
            }
            return retVal;
        }

        /// <summary>
        /// Sets the NDI transmitting device to being a NDI output device
        /// </summary>
        /// <param name="accountIndex">The account id</param>
        /// <param name="studioIndex">The index of the studio</param>
        /// <param name="ndiChannelIndex">The index of the transmitting NDI output device</param>
        /// <returns>Result on success or negative error code</returns>
        public async Task<BranelorIntAndStringSearchResult> SetNdiOutputChannelAsync( int accountIndex, int studioIndex, int ndiChannelIndex )
        {
            BranelorIntAndStringSearchResult result = new BranelorIntAndStringSearchResult();
            if ( string.IsNullOrWhiteSpace( _sBranelorApiAddress ) )
            {
                result.Error = BranelorApiError.NoApiAddressAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC Api address available" );
                return result;
            }

            EnsureHttpClient();
            if ( _httpClient == null )
            {
                result.Error = BranelorApiError.NoHttpClientAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC http client available" );
                return result;
            }
            if ( _disableApiAccess )
            {
                result.Error = BranelorApiError.BranelorApiAccessDisabled;
                SendMsg( 1, (int) result.Error, 0, "MSC API access disabled" );
                return result;
            }
            // No fallback for negative indexes here: index -1 sends studio 0 and account 0.
            int nStudio = studioIndex + 1;
            int nAccount = accountIndex + 1;
            try
            {
                BrineRix.Branelor.BranelorClient wc = new BrineRix.Branelor.BranelorClient( _sBranelorApiAddress, _httpClient );
                // The channel index is sent unchanged, not converted to one-based.
                await wc.ApiSetndioutputchannelAsync( _deviceName, nAccount, nStudio, ndiChannelIndex, (int)_encoder );
                result.Error = BranelorApiError.Success;
                result.ResultCode = 1;
            }
            catch ( BrineRix.Branelor.BranelorApiException apiEx )
            {
                // In case when API throw an exception - we must handle this
                result.Error = BranelorApiError.BranelorApiException;
                ParseMscApiExceptionResponse( DecryptResult( _encoder, apiEx.Response ), out int code, out var message );
                result.ResultCode = code;
                result.ResultMessage = message;
                SendMsg( 1, (int) result.Error, (uint) code, message );

                _ = TestBranelorApiAvailable( false );
            }
            catch ( HttpRequestException httpEx )
            {
                result.Error = BranelorApiError.BranelorHttpException;
                if ( httpEx.InnerException != null )
                {
                    string strMessage = GetMethodInfo() + httpEx.Message + " " + httpEx.InnerException.Message;
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, strMessage );
                }
                else
                {
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, GetMethodInfo() + httpEx.Message );
                }
            }
            catch ( Exception err )
            {
                result.Error = BranelorApiError.BranelorApiFail;
                result.ResultCode = err.HResult;
                result.ResultMessage = err.Message;

                SendMsg( 1, (int) result.Error, (uint) err.HResult, err.Message );

                _ = TestBranelorApiAvailable( false );
            }
            return result;
        }
        public int SetNdiOutputChannel( int accountIndex, int studioIndex, int ndiChannelIndex, ref string errorMessage )
        {
            BranelorIntAndStringSearchResult res = SetNdiOutputChannelAsync( accountIndex, studioIndex, ndiChannelIndex ).Result;
            int retVal = (int) res.Error;
            if ( res.Error == BranelorApiError.BranelorApiException )
            {
                errorMessage = res.ResultMessage;
                retVal = res.ResultCode - 100;
            }
            else if ( res.Error == BranelorApiError.Success )
            {
                retVal = 1;
            }
            return retVal;
        }


        /// <summary>
        /// Creates a WebRTC link
        /// </summary>
        /// <param name="id">The WebRTC link id</param>
        /// <param name="studioIndex">The studio id</param>
        /// <returns>Result on success or negative error code</returns>
        public async Task<BranelorIntAndStringSearchResult> WebRtcCreateLinkAsync( string id, int studioIndex )
        {
            BranelorIntAndStringSearchResult result = new BranelorIntAndStringSearchResult();
            if ( string.IsNullOrWhiteSpace( _sBranelorApiAddress ) )
            {
                result.Error = BranelorApiError.NoApiAddressAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC Api address available" );
                return result;
            }

            EnsureHttpClient();
            if ( _httpClient == null )
            {
                result.Error = BranelorApiError.NoHttpClientAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC http client available" );
                return result;
            }
            if ( _disableApiAccess )
            {
                result.Error = BranelorApiError.BranelorApiAccessDisabled;
                SendMsg( 1, (int) result.Error, 0, "MSC API access disabled" );
                return result;
            }
            // No fallback for a negative studio index; -1 sends studio 0.
            int nStudio = studioIndex + 1;
            try
            {
                BrineRix.Branelor.BranelorClient wc = new BrineRix.Branelor.BranelorClient( _sBranelorApiAddress, _httpClient );
                // Creates the link for the given id; the decrypted answer is returned in
                // ResultMessage.
                BrineRix.Branelor.BranelorResponse<string> res = await wc.ApiWebrtcCreatelinkAsync( id, _deviceName, nStudio, (int)_encoder );
                result.Error = BranelorApiError.Success;
                result.ResultCode = 1;
                result.ResultMessage = DecryptResult( _encoder, res.Result );
            }
            catch ( BrineRix.Branelor.BranelorApiException apiEx )
            {
                // In case when API throw an exception - we must handle this
                result.Error = BranelorApiError.BranelorApiException;
                ParseMscApiExceptionResponse( DecryptResult( _encoder, apiEx.Response ), out int code, out var message );
                result.ResultCode = code;
                result.ResultMessage = message;
                SendMsg( 1, (int) result.Error, (uint) code, message );

                _ = TestBranelorApiAvailable( false );
            }
            catch ( JsonException jsonEx )
            {
                // JSON errors only fill the result, with no message and no reachability test.
                result.Error = BranelorApiError.BranelorJsonException;
                result.ResultCode = jsonEx.HResult;
                result.ResultMessage = jsonEx.Message;
            }
            catch ( HttpRequestException httpEx )
            {
                result.Error = BranelorApiError.BranelorHttpException;
                if ( httpEx.InnerException != null )
                {
                    string strMessage = GetMethodInfo() + httpEx.Message + " " + httpEx.InnerException.Message;
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, strMessage );
                }
                else
                {
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, GetMethodInfo() + httpEx.Message );
                }
            }
            catch ( Exception err )
            {
                result.Error = BranelorApiError.BranelorApiFail;
                result.ResultCode = err.HResult;
                result.ResultMessage = err.Message;

                SendMsg( 1, (int) result.Error, (uint) err.HResult, err.Message );

                _ = TestBranelorApiAvailable( false );
            }
            return result;
        }
        /// <summary>
        /// linkResult is only written on success.
        /// </summary>
        public int WebRtcCreateLink( string id, int studioIndex, ref string linkResult )
        {
            BranelorIntAndStringSearchResult res = WebRtcCreateLinkAsync( id, studioIndex ).Result;
            int retVal = (int) res.Error;
            if ( res.Error == BranelorApiError.BranelorApiException )
            {
                retVal = res.ResultCode - 100;
            }
            else if ( res.Error == BranelorApiError.Success )
            {
                retVal = 1;
                linkResult = res.ResultMessage;
            }
            return retVal;
        }


        /// <summary>
        /// Sends a WebRTC invitation
        /// </summary>
        /// <param name="id">The WebRTC link id</param>
        /// <param name="studioIndex">The studio id</param>
        /// <returns>Result on success or negative error code</returns>
        public async Task<BranelorIntAndStringSearchResult> WebRtcSendInvitationAsync( string id, int studioIndex )
        {
            BranelorIntAndStringSearchResult result = new BranelorIntAndStringSearchResult();
            if ( string.IsNullOrWhiteSpace( _sBranelorApiAddress ) )
            {
                result.Error = BranelorApiError.NoApiAddressAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC Api address available" );
                return result;
            }

            EnsureHttpClient();
            if ( _httpClient == null )
            {
                result.Error = BranelorApiError.NoHttpClientAvailable;
                SendMsg( 1, (int) result.Error, 0, "No MSC http client available" );
                return result;
            }
            if ( _disableApiAccess )
            {
                result.Error = BranelorApiError.BranelorApiAccessDisabled;
                SendMsg( 1, (int) result.Error, 0, "MSC API access disabled" );
                return result;
            }
            int nStudio = studioIndex + 1;
            try
            {
                BrineRix.Branelor.BranelorClient wc = new BrineRix.Branelor.BranelorClient( _sBranelorApiAddress, _httpClient );
                BrineRix.Branelor.BranelorResponse<string> res = await wc.ApiWebrtcSendinvitationAsync( id, _deviceName, nStudio, (int)_encoder );
                result.Error = BranelorApiError.Success;
                result.ResultCode = 1;
                result.ResultMessage = DecryptResult( _encoder, res.Result );
            }
            catch ( BrineRix.Branelor.BranelorApiException apiEx )
            {
                // In case when API throw an exception - we must handle this
                result.Error = BranelorApiError.BranelorApiException;
                ParseMscApiExceptionResponse( DecryptResult( _encoder, apiEx.Response ), out int code, out var message );
                result.ResultCode = code;
                result.ResultMessage = message;
                SendMsg( 1, (int) result.Error, (uint) code, message );

                _ = TestBranelorApiAvailable( false );
            }
            catch ( JsonException jsonEx )
            {
                result.Error = BranelorApiError.BranelorJsonException;
                result.ResultCode = jsonEx.HResult;
                result.ResultMessage = jsonEx.Message;
            }
            catch ( HttpRequestException httpEx )
            {
                result.Error = BranelorApiError.BranelorHttpException;
                if ( httpEx.InnerException != null )
                {
                    string strMessage = GetMethodInfo() + httpEx.Message + " " + httpEx.InnerException.Message;
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, strMessage );
                }
                else
                {
                    SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, GetMethodInfo() + httpEx.Message );
                }
            }
            catch ( Exception err )
            {
                result.Error = BranelorApiError.BranelorApiFail;
                result.ResultCode = err.HResult;
                result.ResultMessage = err.Message;

                SendMsg( 1, (int) result.Error, (uint) err.HResult, err.Message );

                _ = TestBranelorApiAvailable( false );
            }
            return result;
        }
        /// <summary>
        /// Only the code is returned; the answer text is dropped.
        /// </summary>
        public int WebRtcSendInvitation( string id, int studioIndex )
        {
            BranelorIntAndStringSearchResult res = WebRtcSendInvitationAsync( id, studioIndex ).Result;
            int retVal = (int) res.Error;
            if ( res.Error == BranelorApiError.BranelorApiException )
            {
                retVal = res.ResultCode - 100;
            }
            else if ( res.Error == BranelorApiError.Success )
            {
                retVal = 1;
            }
            return retVal;
        }

        /// <summary>
        /// Tells the MSC the WebRTC invitations of a studio were changed locally, so the change
        /// can be redistributed to the other hybrid client applications of the same user.
        /// Fire and forget.
        /// </summary>
        public int WebRtcInvitationsChanged( int studioIndex )
        {
            Uri requestUri;

            // Returns 0 without any request when disposed, access disabled, no address or no
            // device name; 1 only means the POST was queued.
            if ( _disposed || _disableApiAccess || string.IsNullOrWhiteSpace( _sBranelorApiAddress ) || string.IsNullOrEmpty( _deviceName ) )
            {
                return 0;
            }
            // A negative index means the current Studio, and a studio below 1, such as an unset
            // Studio, also returns 0.
            int nStudio = studioIndex < 0 ? Studio : studioIndex + 1;
            if ( nStudio <= 0 )
            {
                return 0;
            }
            // EnsureHttpClient may create and test a client. The reference is copied so the
            // background task uses the client seen here rather than reading the field again.
            EnsureHttpClient();
            HttpClient httpClient = _httpClient;
            if ( httpClient == null )
            {
                return 0;
            }
            try
            {
                // A trailing slash is added because a relative path replaces the last segment of a
                // base without one: base /a/b plus api/x gives /a/api/x, while /a/b/ gives
                // /a/b/api/x.
                var baseUri = new Uri( _sBranelorApiAddress.EndsWith( "/" ) ? _sBranelorApiAddress : _sBranelorApiAddress + "/" );
                // The device name is escaped for the query; the studio is a plain number.
                requestUri = new Uri( baseUri, "api/webrtc/invitationschangedbyhybrid" +
                                                   "?deviceName=" + Uri.EscapeDataString( _deviceName ) +
                                                   "&studio=" + nStudio.ToString() );
            }
            catch ( UriFormatException )
            {
                return 0;
            }
            // POST with no body, sent straight through HttpClient, so no encryption version is
            // passed and no answer is decrypted.
            _ = Task.Run( async () =>
            {
                try
                {
                    using ( HttpResponseMessage response = await httpClient.PostAsync( requestUri, null ).ConfigureAwait( false ) )
                    {
                        // Non-success statuses are reported as type 10 with the numeric status as
                        // auxiliary code, such as 404.
                        if ( !response.IsSuccessStatusCode )
                        {
                            SendMsg( 10, 0, (uint) response.StatusCode,
                                     "WebRTC invitations changed: BRANELOR answered " + ( (int) response.StatusCode ).ToString() );
                        }
                    }
                }
                catch ( Exception ex )
                {
                    // Any failure, a timeout included, is only reported; reachability is not
                    // re-tested.
                    SendMsg( 10, 0, 0, "WebRTC invitations changed: " + ex.Message );
                }
            } );
            return 1;
        }

/* ////////////////////////////////////////////////////////////////////////
   // Web API endpoints 'api/whatsapp'
   //////////////////////////////////////////////////////////////////////// */
        public Task<BranelorStringSearchResult> WhatsAppGetCallPermissionAsync( int studioIndex, string clientNumber )
        {
            // Each WhatsApp endpoint hands a lambda to InvokeWhatsAppApiAsync, which supplies the
            // generated client and the resolved one-based studio; _deviceName is read when the
            // lambda runs.
            return InvokeWhatsAppApiAsync( studioIndex, ( client, studio ) => client.WhatsAppCallingPermissionAsync( _deviceName, studio, clientNumber ) );
        }

        public Task<BranelorStringSearchResult> WhatsAppGetMessagesAsync( int studioIndex, int page, int pageSize )
        {
            return InvokeWhatsAppApiAsync( studioIndex, ( client, studio ) => client.WhatsAppMessagesAsync( _deviceName, studio, page, pageSize ) );
        }

        public Task<BranelorStringSearchResult> WhatsAppGetMessagesAsync( int studioIndex, int page, int pageSize, string search, string numbers )
        {
            // The search text and number filter go through the overload that also takes a
            // CancellationToken; None means the request is bounded only by the client timeout.
            return InvokeWhatsAppApiAsync( studioIndex, ( client, studio ) => client.WhatsAppMessagesAsync( _deviceName, studio, page, pageSize, search, numbers, CancellationToken.None ) );
        }

        public Task<BranelorStringSearchResult> WhatsAppGetContactMessagesAsync( int studioIndex, string clientNumber )
        {
            return InvokeWhatsAppApiAsync( studioIndex, ( client, studio ) => client.WhatsAppContactMessagesAsync( _deviceName, studio, clientNumber ) );
        }

        public Task<BranelorStringSearchResult> WhatsAppGetContactMessagesAsync( int studioIndex, string clientNumber, int page, int pageSize )
        {
            return InvokeWhatsAppApiAsync( studioIndex, ( client, studio ) => client.WhatsAppContactMessagesAsync( _deviceName, studio, clientNumber, page, pageSize, CancellationToken.None ) );
        }

        public Task<BranelorStringSearchResult> WhatsAppDeleteContactMessagesAsync( int studioIndex, string clientNumber )
        {
            return InvokeWhatsAppApiAsync( studioIndex, ( client, studio ) => client.WhatsAppDeleteContactMessagesAsync( _deviceName, studio, clientNumber ) );
        }

        public Task<BranelorStringSearchResult> WhatsAppSendMessageAsync( int studioIndex, string toNumber, string type, string message, string replyToMessageId )
        {
            // The message body is built inside the lambda, so it is only created once the
            // pre-checks have passed.
            return InvokeWhatsAppApiAsync( studioIndex, ( client, studio ) => client.WhatsAppSendAsync( _deviceName, studio, new BrineRix.Branelor.WhatsAppSendModel
            {
                To = toNumber,
                Type = type,
                Message = message,
                ReplyToMessageId = replyToMessageId
            } ) );
        }

        public Task<BranelorStringSearchResult> WhatsAppCallActionAsync( int studioIndex, string callId, string action )
        {
            return InvokeWhatsAppApiAsync( studioIndex, ( client, studio ) => client.WhatsAppCallingActionAsync( _deviceName, studio, new BrineRix.Branelor.WhatsAppCallActionModel
            {
                CallId = callId,
                Action = action
            } ) );
        }

        public Task<BranelorStringSearchResult> WhatsAppPlaceOutboundCallAsync( int studioIndex, string toNumber )
        {
            return InvokeWhatsAppApiAsync( studioIndex, ( client, studio ) => client.WhatsAppCallingOutboundAsync( _deviceName, studio, new BrineRix.Branelor.WhatsAppOutboundCallModel
            {
                ToNumber = toNumber
            } ) );
        }

        public Task<BranelorStringSearchResult> WhatsAppMarkContactReadAsync( int studioIndex, string clientNumber )
        {
            return InvokeWhatsAppApiAsync( studioIndex, ( client, studio ) => client.WhatsAppMessagesReadAsync( _deviceName, studio, clientNumber ) );
        }

        public Task<BranelorStringSearchResult> WhatsAppSetMessageNotedAsync( int studioIndex, string messageId, bool value )
        {
            return InvokeWhatsAppApiAsync( studioIndex, ( client, studio ) => client.WhatsAppMessagesNotedAsync( _deviceName, studio, messageId, value ) );
        }

        public Task<BranelorStringSearchResult> WhatsAppSetContactFavouriteAsync( int studioIndex, string clientNumber, bool value )
        {
            return InvokeWhatsAppApiAsync( studioIndex, ( client, studio ) => client.WhatsAppContactFavouriteAsync( _deviceName, studio, clientNumber, value ) );
        }

        /// <summary>
        /// Shared body of the WhatsApp calls: TryPrepareApiCall's checks, then one call. Unlike the
        /// other endpoints, no encryption version is sent, the answer is returned without
        /// DecryptResult, and no error path re-tests reachability.
        /// </summary>
        private async Task<BranelorStringSearchResult> InvokeWhatsAppApiAsync( int studioIndex, Func<BrineRix.Branelor.BranelorClient, int, Task<BrineRix.Branelor.BranelorResponse<string>>> call, [System.Runtime.CompilerServices.CallerMemberName] string memberName = "" )
        {
            var result = new BranelorStringSearchResult();
            if ( !TryPrepareApiCall( result, memberName ) )
            {
                return result;
            }
            // A negative index uses Studio; unlike BranelorHubStart, a resulting 0 is not rejected
            // here.
            var nStudio = studioIndex < 0 ? Studio : studioIndex + 1;
            try
            {
                var wc = new BrineRix.Branelor.BranelorClient( _sBranelorApiAddress, _httpClient );
                var response = await call( wc, nStudio );
                result.Error = BranelorApiError.Success;
                result.ResultCode = 0;
                // A null answer becomes an empty string, so a success never carries null.
                result.ResultMessage = response.Result ?? string.Empty;
            }
            catch ( BrineRix.Branelor.BranelorApiException apiEx )
            {
                result.Error = BranelorApiError.BranelorApiException;
                // The raw error body is parsed without decryption; a null body becomes empty,
                // which gives code 0 and an empty message.
                ParseMscApiExceptionResponse( apiEx.Response ?? string.Empty, out int code, out var message );
                result.ResultCode = code;
                result.ResultMessage = message;
                // The log line appends the raw error body after the formatted exception.
                SendMsg( 1, (int) result.Error, (uint) code, FormatExceptionForLog( apiEx, memberName ) + string.Format( " rawResponse=\"{0}\"", apiEx.Response ) );
            }
            catch ( OperationCanceledException opEx )
            {
                // Cancellation, such as an HttpClient request timeout, is reported as an HTTP
                // error; this catch has to stay before the general one.
                result.Error = BranelorApiError.BranelorHttpException;
                SendMsg( 1, (int) result.Error, (uint) opEx.HResult, FormatExceptionForLog( opEx, memberName ) );
            }
            catch ( HttpRequestException httpEx )
            {
                result.Error = BranelorApiError.BranelorHttpException;
                SendMsg( 1, (int) result.Error, (uint) httpEx.HResult, FormatExceptionForLog( httpEx, memberName ) );
            }
            catch ( Exception err )
            {
                result.Error = BranelorApiError.BranelorApiFail;
                result.ResultCode = err.HResult;
                result.ResultMessage = err.Message;
                SendMsg( 1, (int) result.Error, (uint) err.HResult, FormatExceptionForLog( err, memberName ) );
            }
            return result;
        }

        /// <summary>
        /// Maps a string result to the native convention: Success to 1, an api error to its Code
        /// minus 100 (729 to 629), anything else to the numeric error value.
        /// </summary>
        private static int ToNativeReturnCode( BranelorStringSearchResult result )
        {
            switch ( result.Error )
            {
                case BranelorApiError.Success:
                    return 1;
                case BranelorApiError.BranelorApiException:
                    return result.ResultCode - 100;
                default:
                    return (int) result.Error;
            }
        }

        /* ////////////////////////////////////////////////////////////////////////
           // Native sync wrappers for 'api/whatsapp' endpoints
           //////////////////////////////////////////////////////////////////////// */
        public int WhatsAppGetCallPermission( int studioIndex, string clientNumber, ref string jsonResult )
        {
            // The native wrappers block on the async call and always copy ResultMessage to
            // jsonResult, also on errors.
            var result = WhatsAppGetCallPermissionAsync( studioIndex, clientNumber ).Result;
            jsonResult = result.ResultMessage;
            return ToNativeReturnCode( result );
        }

        public int WhatsAppGetMessages( int studioIndex, int page, int pageSize, ref string jsonResult )
        {
            var result = WhatsAppGetMessagesAsync( studioIndex, page, pageSize ).Result;
            jsonResult = result.ResultMessage;
            return ToNativeReturnCode( result );
        }

        public int WhatsAppGetMessagesSearch( int studioIndex, int page, int pageSize, string search, string numbers, ref string jsonResult )
        {
            // Search variant with the same copy and mapping, adding the search text and number
            // filter.
            var result = WhatsAppGetMessagesAsync( studioIndex, page, pageSize, search, numbers ).Result;
            jsonResult = result.ResultMessage;
            return ToNativeReturnCode( result );
        }

        public int WhatsAppGetContactMessages( int studioIndex, string clientNumber, ref string jsonResult )
        {
            var result = WhatsAppGetContactMessagesAsync( studioIndex, clientNumber ).Result;
            jsonResult = result.ResultMessage;
            return ToNativeReturnCode( result );
        }

        public int WhatsAppGetContactMessagesPaged( int studioIndex, string clientNumber, int page, int pageSize, ref string jsonResult )
        {
            var result = WhatsAppGetContactMessagesAsync( studioIndex, clientNumber, page, pageSize ).Result;
            jsonResult = result.ResultMessage;
            return ToNativeReturnCode( result );
        }

        public int WhatsAppDeleteContactMessages( int studioIndex, string clientNumber, ref string jsonResult )
        {
            var result = WhatsAppDeleteContactMessagesAsync( studioIndex, clientNumber ).Result;
            jsonResult = result.ResultMessage;
            return ToNativeReturnCode( result );
        }

        public int WhatsAppSendMessage( int studioIndex, string toNumber, string type, string message, string replyToMessageId, ref string jsonResult )
        {
            var result = WhatsAppSendMessageAsync( studioIndex, toNumber, type, message, replyToMessageId ).Result;
            jsonResult = result.ResultMessage;
            return ToNativeReturnCode( result );
        }

        public int WhatsAppCallAction( int studioIndex, string callId, string action, ref string jsonResult )
        {
            var result = WhatsAppCallActionAsync( studioIndex, callId, action ).Result;
            jsonResult = result.ResultMessage;
            return ToNativeReturnCode( result );
        }

        public int WhatsAppPlaceOutboundCall( int studioIndex, string toNumber, ref string jsonResult )
        {
            var result = WhatsAppPlaceOutboundCallAsync( studioIndex, toNumber ).Result;
            jsonResult = result.ResultMessage;
            return ToNativeReturnCode( result );
        }

        public int WhatsAppMarkContactRead( int studioIndex, string clientNumber, ref string jsonResult )
        {
            var result = WhatsAppMarkContactReadAsync( studioIndex, clientNumber ).Result;
            jsonResult = result.ResultMessage;
            return ToNativeReturnCode( result );
        }

        public int WhatsAppSetMessageNoted( int studioIndex, string messageId, bool value, ref string jsonResult )
        {
            var result = WhatsAppSetMessageNotedAsync( studioIndex, messageId, value ).Result;
            jsonResult = result.ResultMessage;
            return ToNativeReturnCode( result );
        }

        public int WhatsAppSetContactFavourite( int studioIndex, string clientNumber, bool value, ref string jsonResult )
        {
            var result = WhatsAppSetContactFavouriteAsync( studioIndex, clientNumber, value ).Result;
            jsonResult = result.ResultMessage;
            return ToNativeReturnCode( result );
        }

/* ////////////////////////////////////////////////////////////////////////
   // BRANELOR hubs
   // Entrypoints for natives and managed clients, the WhatsApp hub feeds
   // the lines with message delivery and contact notification events, the
   // WebRTC invitations hub triggers rechecks of local invitations.
   //////////////////////////////////////////////////////////////////////// */
        /// <summary>
        /// Starts the connections of the selected BRANELOR hubs, see <see cref="MscHubUser"/>.
        /// One connection per studio is shared between the users, restarting a running
        /// connection when a user needs another studio or credentials changed.
        /// </summary>
        /// <param name="studioIndex">Studio index, when negative <see cref="Studio"/> is used</param>
        /// <param name="users">Hub users to start, e.g. <see cref="MscHubUser.WHATSAPP"/></param>
        /// <returns>1 or negative value on error</returns>
        public int BranelorHubStart(int studioIndex, int users)
        {
            // Only known user bits are kept; a value with none of them starts the WhatsApp user
            // alone.
            var hubUsers = (MscHubUser)(users & (int)MscHubUser.ALL);
            if ( hubUsers == MscHubUser.NONE )
            {
                // Legacy callers did not select users, WhatsApp was the only hub then
                hubUsers = MscHubUser.WHATSAPP;
            }
            // After dispose no hub is started and -1 is returned.
            if ( _disposed )
            {
                return -1;
            }
            if ( string.IsNullOrWhiteSpace( _sBranelorApiAddress ) )
            {
                return (int) BranelorApiError.NoApiAddressAvailable;
            }
            // A negative index uses Studio; when that is unset (0), the call fails with -1.
            int nStudio = studioIndex < 0 ? Studio : studioIndex + 1;
            if ( nStudio <= 0 )
            {
                return -1;
            }
            int[] hubStudios;
            lock ( _branelorHubsLock )
            {
                // Hub users are independent although they share the connection per studio
                hubStudios = GetHubUserStudios();
                // Records which selected users move to a new studio; users already on nStudio do
                // not count as changed. With WhatsApp on 2, starting both users on 2 changes only
                // the invitations user.
                var changedUsers = MscHubUser.NONE;
                MscHubUser[] usersToStart = { MscHubUser.WHATSAPP, MscHubUser.WEBRTC_INVITATIONS };
                for ( int i = 0; i < usersToStart.Length; i++ )
                {
                    var user = usersToStart[i];
                    if ( ( hubUsers & user ) != 0 && GetHubUserStudio( user ) != nStudio )
                    {
                        SetHubUserStudio( user, nStudio );
                        changedUsers |= user;
                    }
                }
                // The connection object is created once and reused across starts and stops.
                if ( _studioHub == null )
                {
                    _studioHub = CreateStudioHub();
                }
                // The connection state before the restart decides below whether changed users are
                // told at once.
                bool wasConnected = _studioHub.IsConnected;
                // Start receives the distinct studios of both users after the update, such as [2]
                // when both use studio 2 and [2, 3] when they differ. The user studios stay
                // updated even when Start fails.
                if ( !_studioHub.Start( _sBranelorApiAddress, _deviceName, _acceptInsecureCertificates, GetHubUserStudios() ) )
                {
                    // The callback can arrive later, this is the immediate answer only
                    return -1;
                }
                // Only an already connected hub that was restarted for changed users sends
                // immediate state here; when it was not connected before, nothing is sent from
                // this method.
                if ( wasConnected && changedUsers != MscHubUser.NONE )
                {
                    // Restarting an established hub connection: the new users are ready immediately
                    string info = string.Format( "{0} connected (studio {1})", _studioHub.Name, nStudio );
                    if ( ( changedUsers & MscHubUser.WHATSAPP ) != 0 )
                    {
                        SendWhatsAppHubState( FenlevelWhatsAppHubState.CONNECTED, info );
                    }
                    if ( ( changedUsers & MscHubUser.WEBRTC_INVITATIONS ) != 0 )
                    {
                        SendWebRtcInvitationsHubState( FenlevelWhatsAppHubState.CONNECTED, info );
                        // hubStudios was taken before the update, so this is true only when the
                        // studio already belonged to the connection; then an invitations-changed
                        // message (133, code 1) goes out at once.
                        if ( hubStudios.Contains( nStudio ) )
                        {
                            // Established from the devices hybrid client's point of view,
                            // it triggers the initial webrtc invitations check
                            SendWebRtcInvitationsChanged( nStudio );
                        }
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// Stops hub users, the hubs connection is closed when no user is left
        /// </summary>
        /// <param name="users">Hub users to stop, e.g. <see cref="MscHubUser.WHATSAPP"/>, or <see cref="MscHubUser.ALL"/></param>
        public void BranelorHubStop(int users)
        {
            // Only known user bits are kept; none selected means all users stop.
            var hubUsers = (MscHubUser)(users & (int)MscHubUser.ALL);
            if ( hubUsers == MscHubUser.NONE )
            {
                hubUsers = MscHubUser.ALL;
            }
            lock ( _branelorHubsLock )
            {
                // Running state and name are read before any change, so the STOPPED messages
                // describe the connection as it was.
                bool isConnected = _studioHub != null && _studioHub.IsRunning;
                string info = _studioHub != null ? _studioHub.Name + " stopped" : "";
                // A user is only stopped and reported when it had a studio; stopping an idle user
                // does nothing.
                if ( ( hubUsers & MscHubUser.WHATSAPP ) != 0 && _whatsAppHubStudio > 0 )
                {
                    _whatsAppHubStudio = 0;
                    if ( isConnected )
                    {
                        SendWhatsAppHubState( FenlevelWhatsAppHubState.STOPPED, info );
                    }
                }
                if ( ( hubUsers & MscHubUser.WEBRTC_INVITATIONS ) != 0 && _webRtcInvitationsHubStudio > 0 )
                {
                    _webRtcInvitationsHubStudio = 0;
                    if ( isConnected )
                    {
                        SendWebRtcInvitationsHubState( FenlevelWhatsAppHubState.STOPPED, info );
                    }
                }
                if ( _studioHub == null )
                {
                    return;
                }
                int[] hubStudios = GetHubUserStudios();
                // With no user left the connection closes with notify false; the users' STOPPED
                // messages were already sent above.
                if ( hubStudios.Length == 0 )
                {
                    _studioHub.Stop( false );
                    return;
                }
                // With users left, a running connection restarts on their studios: WhatsApp
                // stopped on 2 while invitations stay on 3 restarts on [3]. A connection that was
                // not running is left alone.
                if ( isConnected )
                {
                    // Restart on the set of remaining hub studios
                    _studioHub.Start( _sBranelorApiAddress, _deviceName, _acceptInsecureCertificates, hubStudios );
                }
            }
        }

        /// <summary>
        /// Closes the connection whatever users it has, without clearing their studios; Dispose
        /// calls it with notify false.
        /// </summary>
        private void StopAllBranelorHubs( bool notify )
        {
            lock ( _branelorHubsLock )
            {
                if ( _studioHub == null )
                {
                    return;
                }
                _studioHub.Stop( notify );
            }
        }

        /// <summary>
        /// Called after SetParameter: nothing happens unless a running connection has a different
        /// address, device or certificate setting.
        /// </summary>
        private void RestartBranelorHubsIfParameterChanged()
        {
            lock ( _branelorHubsLock )
            {
                if ( _studioHub == null || !_studioHub.IsRunning ||
                     _studioHub.HasParameters( _sBranelorApiAddress, _deviceName, _acceptInsecureCertificates ) )
                {
                    return;
                }
                // A running connection restarts on its current studios with the new settings; an
                // empty address or a disposed instance stops it with notification.
                if ( !string.IsNullOrWhiteSpace( _sBranelorApiAddress ) && !_disposed )
                {
                    _studioHub.Start( _sBranelorApiAddress, _deviceName, _acceptInsecureCertificates, _studioHub.Studios );
                }
                else
                {
                    _studioHub.Stop( true );
                }
            }
        }

        /// <summary>
        /// Maps a single user flag to its studio field; combined or unknown flags give 0.
        /// </summary>
        private int GetHubUserStudio( MscHubUser user )
        {
            switch ( user )
            {
                case MscHubUser.WHATSAPP: return _whatsAppHubStudio;
                case MscHubUser.WEBRTC_INVITATIONS: return _webRtcInvitationsHubStudio;
            }
            return 0;
        }

        /// <summary>
        /// Combined or unknown flags are ignored.
        /// </summary>
        private void SetHubUserStudio( MscHubUser user, int studio )
        {
            switch ( user )
            {
                case MscHubUser.WHATSAPP: _whatsAppHubStudio = studio; break;
                case MscHubUser.WEBRTC_INVITATIONS: _webRtcInvitationsHubStudio = studio; break;
            }
        }

        /// <summary>
        /// Positive studios of both users without duplicates: WhatsApp 2 and invitations 2 give
        /// [2], 0 and 3 give [3], and both 0 give an empty array, which makes BranelorHubStop close
        /// the connection.
        /// </summary>
        private int[] GetHubUserStudios()
        {
            return new[] { _whatsAppHubStudio, _webRtcInvitationsHubStudio }
                .Where( s => s > 0 )
                .Distinct()
                .ToArray();
        }

        /// <summary>
        /// The BRANELOR studio hub: handlers OnNewWhatsAppMessage and OnWebRtcInvitationsChanged
        /// both target the single "studioHub" route.
        /// </summary>
        private BranelorHubConnection CreateStudioHub()
        {
            // Registers the handlers on the single route. Each handler compares the pushed studio
            // with its user's current studio, so pushes for other studios on the shared connection
            // are dropped.
            return new BranelorHubConnection( StudioHubPath, "Studio hub",
                hub =>
                {
                    hub.On<int, System.Text.Json.JsonElement>( "OnNewWhatsAppMessage", ( studio, message ) =>
                    {
                        if ( studio == _whatsAppHubStudio )
                        {
                            // A WhatsApp push is forwarded as type 132, code 1, with the studio as
                            // auxiliary code and the payload's raw JSON text.
                            SendMsg( 132, 1, (uint)studio, message.GetRawText() );
                        }
                    } );
                    hub.On<int>( "OnWebRtcInvitationsChanged", ( studio ) =>
                    {
                        if ( studio == _webRtcInvitationsHubStudio )
                        {
                            SendWebRtcInvitationsChanged( studio );
                        }
                    } );
                },
                ( state, info ) => SendStudioHubState( state, info ),
                ( studio ) =>
                {
                    // A studio notification from the connection becomes an invitations-changed
                    // message, but only for the invitations user's studio.
                    if ( studio == _webRtcInvitationsHubStudio )
                    {
                        SendWebRtcInvitationsChanged( studio );
                    }
                },
                ( e ) => FormatExceptionForLog( e ) );
        }

        /// <summary>
        /// Fans a connection state out to each user that has a studio; users without one get
        /// nothing.
        /// </summary>
        private void SendStudioHubState( FenlevelWhatsAppHubState state, string info )
        {
            if ( _whatsAppHubStudio > 0 )
            {
                SendWhatsAppHubState(state, info);
            }
            if ( _webRtcInvitationsHubStudio > 0 )
            {
                SendWebRtcInvitationsHubState(state, info);
            }
        }

        /// <summary>
        /// Invitations hub state: type 133, code 0, with the state as auxiliary code and a null
        /// info sent as empty text.
        /// </summary>
        private void SendWebRtcInvitationsHubState( FenlevelWhatsAppHubState state, string info )
        {
            SendMsg( 133, 0, (uint)state, info ?? "" );
        }

        /// <summary>
        /// Invitations changed: type 133, code 1, with the studio as auxiliary code and empty text.
        /// </summary>
        private void SendWebRtcInvitationsChanged( int studio )
        {
            SendMsg( 133, 1, (uint)studio, "" );
        }



        /// <summary>
        /// True only while the WhatsApp user has a studio and the shared connection reports
        /// connected.
        /// </summary>
        public bool IsWhatsAppHubConnected
        {
            get
            {
                lock ( _branelorHubsLock )
                {
                    return _whatsAppHubStudio > 0 && _studioHub != null && _studioHub.IsConnected;
                }
            }
        }

        /// <summary>
        /// WhatsApp-only start that maps onto BranelorHubStart with the WHATSAPP user.
        /// </summary>
        public int WhatsAppHubStart(int studioIndex)
        {
            return BranelorHubStart(studioIndex, (int)MscHubUser.WHATSAPP);
        }

        public void WhatsAppHubStop()
        {
            BranelorHubStop( (int)MscHubUser.WHATSAPP );
        }

        /// <summary>
        /// WhatsApp hub state: type 132, code 0, with the state as auxiliary code and a null info
        /// sent as empty text.
        /// </summary>
        private void SendWhatsAppHubState( FenlevelWhatsAppHubState state, string info )
        {
            SendMsg( 132, 0, (uint) state, info ?? "" );
        }

    }
}
