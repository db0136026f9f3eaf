using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using BraroVan.Services;
using Microsoft.AspNet.SignalR.Client;

namespace BraroVan.Statics
{
    /// <summary>
    /// The app's one real-time channel: an ASP.NET SignalR 2 hub connection to
    /// AppObject.appUrl.connectionSignalRUrl (default path /signalr). Hub and methods (a server
    /// stand-in implements exactly these):
    /// <list type="bullet">
    /// <item>Hub proxy "ChatHub".</item>
    /// <item>Query string on connect: uid (user id), msngrid ("MsngrId-Guid" of this device, may be
    /// empty) and by (who asked to connect: "Timer", "ByService", "ChatService", ...). The hub maps
    /// the user to the connection and marks the user online.</item>
    /// <item>Header "Authorization: Bearer {access_token}" while the app holds a web-API token, and the
    /// cookies of SignalRCore.cookieContainer.</item>
    /// <item>Client to server: SendData(string data). The server relays data to the user it is meant
    /// for (the ToUserId of the SessionRequestObject in "@sessd:{json}" or "@invitereq:{json}").</item>
    /// <item>Server to client: ReceiveData(string data), raised here as OnDataReceived.</item>
    /// </list>
    /// OnConnectionStateChanged gets the new state in lower case ("connecting", "connected",
    /// "reconnecting", "disconnected"). RootPage takes incoming data and passes it through
    /// ChatService.HandleDataReceived to the call and chat screens registered here.
    /// </summary>
    public class SignalRCore
    {
        #region Constants

        public const string HubName = "ChatHub";
        public const string SendMethod = "SendData";
        public const string ReceiveMethod = "ReceiveData";

        #endregion

        #region Static members

        private static readonly Lazy<SignalRCore> current = new Lazy<SignalRCore>(() => new SignalRCore());

        /// <summary>
        /// The app's one connection.
        /// </summary>
        public static SignalRCore Current => current.Value;

        /// <summary>
        /// Cookies of the hub connection; null until a connection was started (sign-out stops the
        /// connection only when it is set, then clears it).
        /// </summary>
        public static CookieContainer cookieContainer;

        /// <summary>
        /// True while the hub holds the user online (set when the connection comes up, cleared
        /// when it goes down and on sign-out).
        /// </summary>
        public static bool IsOnlineStatusUserUpdated;

        #endregion

        #region Fields

        private readonly SemaphoreSlim connectLock = new SemaphoreSlim(1, 1);
        private HubConnection connection;
        private IHubProxy hubProxy;

        #endregion

        #region Events

        /// <summary>
        /// Every string the hub sends to this device.
        /// </summary>
        public event Action<string> OnDataReceived;

        public event Action<string> OnConnectionStateChanged;

        /// <summary>
        /// Data handed on by ChatService.HandleDataReceived to the open call screen.
        /// </summary>
        public event Action<string> OnCallDataReceived;

        /// <summary>
        /// Data handed on by ChatService.HandleDataReceived to the open chat screen.
        /// </summary>
        public event Action<string> OnChatDataReceived;

        #endregion

        private SignalRCore()
        {
        }

        #region State

        public bool IsConnected => connection != null && connection.State == ConnectionState.Connected;

        public bool IsConnectedOrConnecting => connection != null && connection.State != ConnectionState.Disconnected;

        #endregion

        #region Connection

        /// <summary>
        /// Connects when not connected or connecting; answers whether the hub is connected
        /// afterwards. The user is App.member (or AppObject.member); when neither is known, as in a
        /// background service without the App, the most recent sign-in of the local database at
        /// dbPath is used. Without a signed-in user nothing is connected.
        /// </summary>
        public async Task<bool> CheckSignalRConnectionStatusOneStep(string dbPath, string caller)
        {
            await connectLock.WaitAsync();
            try
            {
                if (IsConnectedOrConnecting)
                {
                    return IsConnected;
                }

                string userId = App.member?.Id;
                if (string.IsNullOrEmpty(userId))
                {
                    userId = AppObject.member?.Id;
                }
                string messengerId = AppObject.MessengerId;
                if (!string.IsNullOrEmpty(dbPath) && (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(messengerId)))
                {
                    LocalDataBase localDataBase = new LocalDataBase(dbPath);
                    if (string.IsNullOrEmpty(userId))
                    {
                        Login login = await localDataBase.ReadMostRecentLogin();
                        if (login != null && login.UserId > 0 && !login.LogoutOn.HasValue)
                        {
                            userId = Convert.ToString(login.UserId);
                        }
                    }
                    if (string.IsNullOrEmpty(messengerId))
                    {
                        messengerId = await localDataBase.ReadMessengerIdAsString();
                    }
                }
                if (string.IsNullOrEmpty(userId) || userId == "0")
                {
                    return false;
                }

                Dictionary<string, string> query = new Dictionary<string, string>
                {
                    { "uid", userId },
                    { "msngrid", messengerId ?? "" },
                    { "by", caller ?? "" }
                };
                HubConnection hubConnection = new HubConnection(AppObject.appUrl.connectionSignalRUrl, query);
                if (cookieContainer == null)
                {
                    cookieContainer = new CookieContainer();
                }
                hubConnection.CookieContainer = cookieContainer;
                string accessToken = App.obWpiTokenResp?.AccessToken;
                if (!string.IsNullOrEmpty(accessToken))
                {
                    hubConnection.Headers["Authorization"] = "Bearer " + accessToken;
                }
                IHubProxy proxy = hubConnection.CreateHubProxy(HubName);
                proxy.On<string>(ReceiveMethod, data => OnDataReceived?.Invoke(data));
                hubConnection.StateChanged += HubConnectionStateChanged;

                DisposeConnection();
                connection = hubConnection;
                hubProxy = proxy;
                await hubConnection.Start();
                return IsConnected;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                return false;
            }
            finally
            {
                connectLock.Release();
            }
        }

        /// <summary>
        /// Closes the connection; true when there was one.
        /// </summary>
        public async Task<bool> Stop()
        {
            await connectLock.WaitAsync();
            try
            {
                if (connection == null)
                {
                    return false;
                }
                await Task.Run(() => connection.Stop());
                DisposeConnection();
                IsOnlineStatusUserUpdated = false;
                return true;
            }
            finally
            {
                connectLock.Release();
            }
        }

        /// <summary>
        /// Sends data to the hub; throws InvalidOperationException when not connected.
        /// </summary>
        public Task SendData(string data)
        {
            if (!IsConnected || hubProxy == null)
            {
                throw new InvalidOperationException("SignalR is not connected.");
            }
            return hubProxy.Invoke(SendMethod, data);
        }

        private void HubConnectionStateChanged(StateChange change)
        {
            if (change.NewState == ConnectionState.Connected)
            {
                IsOnlineStatusUserUpdated = true;
            }
            else if (change.NewState == ConnectionState.Disconnected)
            {
                IsOnlineStatusUserUpdated = false;
            }
            OnConnectionStateChanged?.Invoke(change.NewState.ToString().ToLower());
        }

        private void DisposeConnection()
        {
            if (connection == null)
            {
                return;
            }
            connection.StateChanged -= HubConnectionStateChanged;
            connection.Dispose();
            connection = null;
            hubProxy = null;
        }

        #endregion

        #region Screen handlers

        /// <summary>
        /// Passes the data to the open call and chat screens; each takes what belongs to its
        /// session.
        /// </summary>
        public void DispatchToScreens(string data)
        {
            if (data == null)
            {
                return;
            }
            OnCallDataReceived?.Invoke(data);
            OnChatDataReceived?.Invoke(data);
        }

        public void ClearAllCallDelegatesOfTheEventHandler()
        {
            OnCallDataReceived = null;
        }

        public void ClearAllChatDelegatesOfTheEventHandler()
        {
            OnChatDataReceived = null;
        }

        #endregion
    }
}
