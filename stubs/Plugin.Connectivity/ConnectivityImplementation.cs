// Stand-in for the platform implementation of Plugin.Connectivity (Xam.Plugin.Connectivity, not
// served here): reads this machine's network interfaces and opens real TCP connections.
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    public class ConnectivityImplementation : IConnectivity
    {
        readonly object handlersLock = new object();
        ConnectivityChangedEventHandler handlers;

        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();

        public async Task<bool> IsRemoteReachable(string host, TimeSpan timeout)
        {
            if (string.IsNullOrWhiteSpace(host))
            {
                throw new ArgumentNullException(nameof(host));
            }

            string hostName;
            int port = 80;
            if (Uri.TryCreate(host, UriKind.Absolute, out var uri) && !string.IsNullOrEmpty(uri.Host))
            {
                hostName = uri.Host;
                port = uri.Port > 0 ? uri.Port : port;
            }
            else
            {
                var parts = host.Split(':');
                hostName = parts[0];
                if (parts.Length > 1 && int.TryParse(parts[1], out var givenPort))
                {
                    port = givenPort;
                }
            }

            using (var client = new TcpClient())
            {
                try
                {
                    var connect = client.ConnectAsync(hostName, port);
                    var finished = await Task.WhenAny(connect, Task.Delay(timeout)).ConfigureAwait(false);
                    if (finished != connect)
                    {
                        return false;
                    }
                    await connect.ConfigureAwait(false);
                    return client.Connected;
                }
                catch (Exception)
                {
                    // Refused, unknown host or no route: not reachable.
                    return false;
                }
            }
        }

        /// <summary>
        /// The system is watched only while someone listens.
        /// </summary>
        public event ConnectivityChangedEventHandler ConnectivityChanged
        {
            add
            {
                lock (handlersLock)
                {
                    if (handlers == null)
                    {
                        NetworkChange.NetworkAvailabilityChanged += OnNetworkAvailabilityChanged;
                    }
                    handlers += value;
                }
            }
            remove
            {
                lock (handlersLock)
                {
                    handlers -= value;
                    if (handlers == null)
                    {
                        NetworkChange.NetworkAvailabilityChanged -= OnNetworkAvailabilityChanged;
                    }
                }
            }
        }

        void OnNetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            ConnectivityChangedEventHandler listeners;
            lock (handlersLock)
            {
                listeners = handlers;
            }
            listeners?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = e.IsAvailable });
        }
    }
}
