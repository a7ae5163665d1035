/*
 * Hosts the server app in-process on the loopback address for xUnit tests and builds client
 * objects that point at it, recording every message each client raises. InitializeAsync starts on
 * port 0, and Address is read back from App.Urls once the app is running. State is resolved from
 * the app's service container on each access. MessageLog collects messages under a lock and wakes
 * waiters with Monitor pulses, so WaitFor blocks until a matching message arrives or its deadline
 * passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BranelorServer;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace BrineRix.Tests
{
    /// <summary>
    /// The server stand-in hosted in-process on 127.0.0.1.
    /// </summary>
    public sealed class BranelorServerFixture : IAsyncLifetime
    {
        public WebApplication App { get; private set; }
        public string Address { get; private set; }
        /// <summary>
        /// Resolved on every access, so it needs App, which only exists once StartAsync has run.
        /// </summary>
        public BranelorServerState State { get { return App.Services.GetRequiredService<BranelorServerState>(); } }

        public Task InitializeAsync()
        {
            // Port 0 lets the operating system pick a free port, so several fixtures can run side
            // by side.
            return StartAsync( BranelorServerSettings.Load(), 0 );
        }

        public async Task StartAsync( BranelorServerSettings settings, int port )
        {
            // Each call replaces App, and the Warning log level keeps request logging out of the
            // test output.
            App = BranelorServerApp.Create( new[] { "--urls", "http://127.0.0.1:" + port, "--Logging:LogLevel:Default=Warning" }, settings );
            await App.StartAsync();
            // With port 0 the real port is only known after start, so Address is read from the
            // bound URLs; Connect and the tests depend on it.
            Address = App.Urls.First();
        }

        public Task DisposeAsync()
        {
            return App.DisposeAsync().AsTask();
        }

        /// <summary>
        /// A caller of the library set to this server, device name and studio 1, with its messages logged.
        /// </summary>
        public BranelorApiInterfaceClass Connect( string deviceName, out MessageLog log )
        {
            var api = new BranelorApiInterfaceClass();
            log = new MessageLog();
            // The handler is attached before SetParameter, so any message raised during setup is
            // logged too.
            api.SendMsgHandler += log.Add;
            api.SetParameter( Address, deviceName, false );
            api.Studio = 1;
            return api;
        }
    }

    /// <summary>
    /// The SendMsgHandler messages of a caller; waits on them with a timeout.
    /// </summary>
    public sealed class MessageLog
    {
        /// <summary>
        /// Written by the client's event callbacks and read by the test thread, so every access
        /// locks it; it is also the monitor object for Wait and PulseAll.
        /// </summary>
        private readonly List<BranelorApiInterfaceClass.SendMsgEventArgs> _messages = new List<BranelorApiInterfaceClass.SendMsgEventArgs>();

        public void Add( object sender, BranelorApiInterfaceClass.SendMsgEventArgs e )
        {
            lock ( _messages )
            {
                _messages.Add( e );
                // Wakes every WaitFor blocked on this list so it scans again with the new message
                // included.
                Monitor.PulseAll( _messages );
            }
        }

        public void Clear()
        {
            lock ( _messages )
            {
                _messages.Clear();
            }
        }

        /// <summary>
        /// Messages are never removed when matched, so an older match satisfies a later wait; tests
        /// call Clear to ignore earlier messages. On timeout the test fails with every logged
        /// message in the form type/msg/code text.
        /// </summary>
        public BranelorApiInterfaceClass.SendMsgEventArgs WaitFor( int msgType, int msg, Func<BranelorApiInterfaceClass.SendMsgEventArgs, bool> match, int timeoutSeconds = 15 )
        {
            DateTime deadline = DateTime.UtcNow.AddSeconds( timeoutSeconds );
            lock ( _messages )
            {
                while ( true )
                {
                    var found = _messages.FirstOrDefault( m => m.MsgType == msgType && m.Msg == msg && match( m ) );
                    if ( found != null )
                    {
                        return found;
                    }
                    TimeSpan left = deadline - DateTime.UtcNow;
                    if ( left <= TimeSpan.Zero )
                    {
                        Assert.Fail( string.Format( "No message {0}/{1} within {2}s; got: {3}", msgType, msg, timeoutSeconds,
                                                    string.Join( " | ", _messages.Select( m => m.MsgType + "/" + m.Msg + "/" + m.Code + " " + m.Message ) ) ) );
                    }
                    // Wait releases the lock so Add can run, and returns on a pulse or once the
                    // remaining time is over. The loop then scans again and rechecks the deadline;
                    // Assert.Fail throws, which ends the loop.
                    Monitor.Wait( _messages, left );
                }
            }
        }
    }
}
