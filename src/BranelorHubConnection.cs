/*
 * Keeps one SignalR hub connection open for a device and keeps its server-side studio group
 * membership matched to a sorted, de-duplicated list of studio ids. Start either reconciles groups
 * on the running hub when only the studios changed, or stops the current hub, builds a new one and
 * launches a background connect loop. Every state change is reported through the sendState
 * callback. _lock guards the hub, token and connection parameters, while the _groupsLock semaphore
 * runs group syncs one at a time. Each group sync first checks that its hub is still the current
 * one, so a sync for a replaced hub does nothing.
 */
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace BrineRix {
    /// <summary>
    /// A SignalR connection dedicated to ONE hub path, with its own reconnection loop and its own
    /// lifetime. It keeps the device joined to the groups of the mapped studios and reports its
    /// state changes.
    /// </summary>
    internal sealed class BranelorHubConnection {
        // Delays of the first automatic reconnection attempts; later attempts wait 30 seconds.
        private static readonly TimeSpan[] FirstDelays = {
            TimeSpan.Zero,
            TimeSpan.FromSeconds( 2 ),
            TimeSpan.FromSeconds( 10 )
        };

        /// <summary>
        /// Resolved against the address in Build; a path without a leading slash is appended to the
        /// address path.
        /// </summary>
        private readonly string _hubPath;
        private readonly string _name;
        private readonly Action<HubConnection> _registerHandlers;
        private readonly Action<FenlevelWhatsAppHubState, string> _sendState;
        /// <summary>
        /// Called once for each studio newly joined after a successful sync; it may be null, since
        /// it is invoked with ?.
        /// </summary>
        private readonly Action<int> _joined;
        private readonly Func<Exception, string> _formatException;

        /// <summary>
        /// Guards _hub, _cts, _address, _deviceName, _acceptInsecure and _studios; no await can run
        /// while it is held.
        /// </summary>
        private readonly object _lock = new object();
        private HubConnection _hub;
        private CancellationTokenSource _cts;
        private string _address;
        private string _deviceName;
        private bool _acceptInsecure;
        /// <summary>
        /// Once set by Start, the array is sorted ascending without duplicates, so SequenceEqual
        /// can detect a change; it is only ever replaced here, never modified in place.
        /// </summary>
        private int[] _studios = new int[0];

        /// <summary>
        /// Studios this instance counts as joined on the current connection; read and written only
        /// while _groupsLock is held.
        /// </summary>
        private readonly HashSet<int> _joinedStudios = new HashSet<int>();
        private readonly SemaphoreSlim _groupsLock = new SemaphoreSlim( 1, 1 );

        public BranelorHubConnection(
            string hubPath,
            string name,
            Action<HubConnection> registerHandlers,
            Action<FenlevelWhatsAppHubState, string> sendState,
            Action<int> joined,
            Func<Exception, string> formatException ) {

            _hubPath = hubPath;
            _name = name;
            _registerHandlers = registerHandlers;
            _sendState = sendState;
            _joined = joined;
            _formatException = formatException;
        }

        public string Name
        {
            get { return _name; }
        }

        public int[] Studios
        {
            get
            {
                lock( _lock ) {
                    return _studios;
                }
            }
        }

        /// <summary>
        /// True from a successful Build until Stop, whatever the connection state.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                lock( _lock ) {
                    return null != _hub;
                }
            }
        }

        // Started and currently connected.
        public bool IsConnected
        {
            get
            {
                lock( _lock ) {
                    return null != _hub
                        && HubConnectionState.Connected == _hub.State;
                }
            }
        }

        /// <summary>
        /// True when nothing is running, since any parameters can then be started, or when all
        /// three values match ordinally; the studios are not compared.
        /// </summary>
        public bool HasParameters(
            string address,
            string deviceName,
            bool acceptInsecure ) {

            lock( _lock ) {
                return null == _hub
                    || ( string.Equals( _address, address, StringComparison.Ordinal )
                        && string.Equals( _deviceName, deviceName, StringComparison.Ordinal )
                        && _acceptInsecure == acceptInsecure );
            }
        }

        /// <summary>
        /// Returns false only when building the hub throws; that failure is reported as FAILED.
        /// </summary>
        public bool Start(
            string address,
            string deviceName,
            bool acceptInsecure,
            IEnumerable<int> studios ) {

            // For example, studios {5, 2, 5} become [2, 5].
            int[] orderedStudios = studios
                .Distinct()
                .OrderBy( s => s )
                .ToArray();

            // Set only when the running hub's studios changed, so the group sync can be started
            // after the lock is released.
            HubConnection runningHub = null;

            lock( _lock ) {
                if ( null != _hub
                        && string.Equals( _address, address, StringComparison.Ordinal )
                        && string.Equals( _deviceName, deviceName, StringComparison.Ordinal )
                        && _acceptInsecure == acceptInsecure ) {

                    // The request may actually update the studios: then the groups are
                    // reconciled against the mapped ones, the connection is not re-launched.
                    if ( !_studios.SequenceEqual( orderedStudios ) ) {
                        _studios = orderedStudios;
                        runningHub = _hub;
                    }
                } else {
                    // Reports STOPPED only if a hub existed before the new one is built.
                    StopLocked( true );

                    _address = address;
                    _deviceName = deviceName;
                    _acceptInsecure = acceptInsecure;
                    _studios = orderedStudios;

                    // Each hub gets a fresh token; the Closed handler and the connect loop capture
                    // it, so Stop cancels both.
                    _cts = new CancellationTokenSource();

                    CancellationToken token = _cts.Token;

                    try {
                        _hub = Build( token );
                    } catch ( Exception ex ) {
                        // Leaves the instance not running, so IsRunning is false and the next
                        // Start tries Build again.
                        _hub = null;

                        _cts.Dispose();
                        _cts = null;

                        _sendState( FenlevelWhatsAppHubState.FAILED, _formatException( ex ) );

                        return false;
                    }

                    HubConnection hub = _hub;

                    // Connecting runs in the background, so Start returns without waiting for the
                    // server.
                    Task.Run( () => ConnectAsync( hub, token ) );
                }
            }

            // A hub that is not connected yet is skipped: the connect loop or the Reconnected
            // handler reads _studios later and joins the new set.
            if ( null != runningHub
                    && HubConnectionState.Connected == runningHub.State ) {

                // With false, false the known joined set is kept and CONNECTED is not reported;
                // for example, joined {2, 5} and new [5, 7] leave 2 and join 7.
                Task.Run( () => SyncStudioGroupsAsync(
                    runningHub, false, false ) );
            }

            return true;
        }

        // Stops the connection: cancels the token and disposes the hub in the background.
        // The STOPPED state is reported only when notify is set.
        public void Stop( bool notify ) {
            lock( _lock ) {
                StopLocked( notify );
            }
        }

        /// <summary>
        /// The caller must hold _lock.
        /// </summary>
        private void StopLocked( bool notify ) {
            if ( null != _cts ) {
                _cts.Cancel();
                _cts.Dispose();
                _cts = null;
            }

            if ( null != _hub ) {
                HubConnection hub = _hub;

                // Cleared first, so any group sync starting afterwards sees a different hub and
                // returns at once.
                _hub = null;

                // Disposal runs in the background, so the caller does not wait for the hub to
                // close while holding _lock.
                Task.Run( async () => {
                    try {
                        await hub
                            .DisposeAsync()
                            .ConfigureAwait( false );
                    } catch ( Exception ) {
                        // Disposal failures are ignored.
                    }
                } );

                if ( notify ) {
                    _sendState.Invoke( FenlevelWhatsAppHubState.STOPPED, _name + " stopped" );
                }
            }
        }

        private HubConnection Build( CancellationToken token ) {
            Uri hubUri = new Uri( new Uri( _address.EndsWith( "/" ) ? _address : _address + "/" ), _hubPath );

            // Copied into a local so that the options callback uses the value that applied when
            // this hub was built.
            bool acceptInsecureCertificates = _acceptInsecure;

            HubConnection hub = new HubConnectionBuilder()
                .WithUrl( hubUri, opts => {
                    opts.CloseTimeout = TimeSpan.FromSeconds( 2 );

                    if ( acceptInsecureCertificates ) {
                        // Only when insecure certificates are accepted: the server certificate
                        // is not validated.
                        opts.HttpMessageHandlerFactory = handler => {
                            if ( handler is HttpClientHandler httpClientHandler ) {
                                httpClientHandler.ServerCertificateCustomValidationCallback = (
                                    HttpRequestMessage sender,
                                    X509Certificate2 certificate,
                                    X509Chain chain,
                                    System.Net.Security.SslPolicyErrors sslPolicyErrors ) => true;
                            }

                            return handler;
                        };
                    }
                } )
                .WithAutomaticReconnect( new BranelorHubRetryPolicy() )
                .Build();

            _registerHandlers( hub );

            hub.Reconnecting += error => {
                // The exception text is reported when there is one; otherwise a fixed message is
                // sent.
                _sendState.Invoke( FenlevelWhatsAppHubState.RECONNECTING,
                    null != error ? _formatException( error ) : _name + " reconnecting" );

                return Task.CompletedTask;
            };

            // An automatic reconnect is treated as a new connection: the joined set is cleared,
            // every studio is joined again and CONNECTED is reported.
            hub.Reconnected += async connectionId => {
                await SyncStudioGroupsAsync( hub, true, true ).ConfigureAwait( false );
            };

            hub.Closed += error => {
                // After Stop the token is already cancelled, so a closing it causes is neither
                // reported nor restarted.
                if ( token.IsCancellationRequested ) {
                    return Task.CompletedTask;
                }

                _sendState.Invoke( FenlevelWhatsAppHubState.RECONNECTING,
                    null != error ? _formatException( error ) : _name + " closed by server" );

                // A closing that was not requested: after a short pause the start loop
                // takes over again.
                Task.Run( async () => {
                    // Cancelling the token during the pause ends this restart without calling
                    // StartAsync.
                    try {
                        await Task
                            .Delay( TimeSpan.FromSeconds( 2 ), token )
                            .ConfigureAwait( false );
                    } catch ( OperationCanceledException ) {
                        return;
                    }

                    // StartAsync is called again on the same hub object with the same token.
                    await ConnectAsync( hub, token ).ConfigureAwait( false );
                } );

                return Task.CompletedTask;
            };

            return hub;
        }

        // Start + groups. If the start fails, retry every 30 seconds until there is success
        // or the token is cancelled.
        private async Task ConnectAsync( HubConnection hub, CancellationToken token ) {
            // The loop ends on success, on cancellation or when the hub is disposed.
            while ( !token.IsCancellationRequested ) {
                try {
                    _sendState.Invoke( FenlevelWhatsAppHubState.CONNECTING, _name + " connecting" );

                    await hub
                        .StartAsync( token )
                        .ConfigureAwait( false );

                    // Giving the server time to settle the connection before the
                    // requests of groups.
                    await Task
                        .Delay( 500, token )
                        .ConfigureAwait( false );

                    await SyncStudioGroupsAsync( hub, true, true ).ConfigureAwait( false );

                    return;
                } catch ( OperationCanceledException ) {
                    return;
                } catch ( ObjectDisposedException ) {
                    return;
                } catch ( Exception ex ) {
                    // Other start failures are reported and retried after 30 seconds; the
                    // automatic reconnect policy does not cover a first start that fails.
                    _sendState.Invoke( FenlevelWhatsAppHubState.FAILED, _formatException( ex ) );
                }

                try {
                    await Task
                        .Delay( TimeSpan.FromSeconds( 30 ), token )
                        .ConfigureAwait( false );
                } catch ( OperationCanceledException ) {
                    return;
                }
            }
        }

        // Reconciles the groups joined on the server (LeaveStudioGroup/JoinStudioGroup) with the
        // studios mapped: removes the ones that are no longer mapped and joins the ones that
        // are missing.
        private async Task SyncStudioGroupsAsync( HubConnection hub, bool newConnection, bool reportConnected ) {
            // Collected here so that the joined callbacks run only after the semaphore is
            // released.
            List<int> newlyJoined = new List<int>();

            await _groupsLock
                .WaitAsync()
                .ConfigureAwait( false );

            int[] studios;

            try {
                string deviceName;

                lock( _lock ) {
                    // The finally block still releases the semaphore on this early return.
                    if ( !ReferenceEquals( _hub, hub ) ) {
                        return;
                    }

                    // Snapshot of _studios and _deviceName, so the group calls use one consistent
                    // set even if Start replaces _studios meanwhile.
                    studios = _studios;
                    deviceName = _deviceName;
                }

                if ( newConnection ) {
                    _joinedStudios.Clear();
                }

                // ToList copies the lazy Except result, because removing from _joinedStudios while
                // it is enumerated would throw.
                foreach ( int studio in _joinedStudios.Except( studios ).ToList() ) {
                    await hub
                        .InvokeAsync( "LeaveStudioGroup", deviceName, studio )
                        .ConfigureAwait( false );

                    _joinedStudios.Remove( studio );
                }

                // For example, joined {5} and studios [2, 5, 7] send JoinStudioGroup for 2 and 7
                // only.
                foreach ( int studio in studios ) {
                    if ( _joinedStudios.Contains( studio ) ) {
                        continue;
                    }

                    await hub
                        .InvokeAsync( "JoinStudioGroup", deviceName, studio )
                        .ConfigureAwait( false );

                    // A studio is added only after its invoke succeeds, so after a failure the set
                    // lists only confirmed joins and a later sync retries the rest.
                    _joinedStudios.Add( studio );
                    newlyJoined.Add( studio );
                }
            } catch ( Exception ex ) {
                // After a failure neither CONNECTED nor any joined callback is sent, even for
                // studios joined before the failure.
                _sendState.Invoke( FenlevelWhatsAppHubState.FAILED, _formatException( ex ) );

                return;
            } finally {
                _groupsLock.Release();
            }

            if ( reportConnected ) {
                _sendState.Invoke( FenlevelWhatsAppHubState.CONNECTED,
                    string.Format( "{0} connected (studio {1})", _name, string.Join( ", ", studios ) ) );
            }

            // Runs outside the semaphore, so a callback that triggers another sync cannot block on
            // _groupsLock.
            foreach ( int studio in newlyJoined ) {
                _joined?.Invoke( studio );
            }
        }

        /// <summary>
        /// PreviousRetryCount 0, 1 and 2 give 0, 2 and 10 seconds, and every later attempt waits 30
        /// seconds; null is never returned, so automatic reconnection keeps trying.
        /// </summary>
        private class BranelorHubRetryPolicy : IRetryPolicy {
            public TimeSpan? NextRetryDelay( RetryContext retryContext ) {
                if ( retryContext.PreviousRetryCount < FirstDelays.Length ) {
                    return FirstDelays[ retryContext.PreviousRetryCount ];
                }

                return TimeSpan.FromSeconds( 30 );
            }
        }
    }
}
