/*
 * Declares the asynchronous session-invite calls, each taking a SessionRequestObject. Sending an
 * invite and both ways of ending a session return a SessionRequestObject, while marking an invite
 * received, declining and accepting return a GenObj.
 */
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.Statics;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BraroVan.DataServices
{
    public interface IDataServiceSession
    {
        Task<SessionRequestObject> SendSessionInviteRequest(SessionRequestObject obj);
        Task<GenObj> UpdateInviteRequestRecieved(SessionRequestObject obj);
        Task<GenObj> DeclineInviteRequest(SessionRequestObject obj);
        Task<GenObj> AcceptInviteRequest(SessionRequestObject obj);
        Task<SessionRequestObject> EndSession(SessionRequestObject obj);
        Task<SessionRequestObject> EndSessionAndSendNotification(SessionRequestObject obj);
    }
}
