using System.Threading.Tasks;
using BraroVan.Models;
using BraroVan.Services;

namespace BraroVan.DataServices
{
    /// <summary>
    /// Session invites and session end on the web API, with the wire convention of
    /// Services.DataService (POST {base}api/{MemberName}, the SessionRequestObject as the body).
    /// </summary>
    public class DataServiceSession : IDataServiceSession
    {
        public DataServiceSession()
        {
        }

        public Task<SessionRequestObject> SendSessionInviteRequest(SessionRequestObject obj) => WebApiClient.PostAsync<SessionRequestObject>(obj);
        public Task<GenObj> UpdateInviteRequestRecieved(SessionRequestObject obj) => WebApiClient.PostAsync<GenObj>(obj);
        public Task<GenObj> DeclineInviteRequest(SessionRequestObject obj) => WebApiClient.PostAsync<GenObj>(obj);
        public Task<GenObj> AcceptInviteRequest(SessionRequestObject obj) => WebApiClient.PostAsync<GenObj>(obj);
        public Task<SessionRequestObject> EndSession(SessionRequestObject obj) => WebApiClient.PostAsync<SessionRequestObject>(obj);
        public Task<SessionRequestObject> EndSessionAndSendNotification(SessionRequestObject obj) => WebApiClient.PostAsync<SessionRequestObject>(obj);
    }
}
