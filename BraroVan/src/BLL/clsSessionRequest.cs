/*
 * Reports session invite events to the server through DataServiceSession: a receipt when an invite
 * arrives, and a decline. Both change the given or parsed SessionRequestObject before posting it,
 * ignore the server's reply and swallow exceptions raised during the post.
 */
using Newtonsoft.Json;
using BraroVan.AppModels;
using BraroVan.DataServices;
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.Statics;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BraroVan.BLL
{
    public class clsSessionRequest
    {
        readonly DataServiceSession _DataService;

        public clsSessionRequest()
        {
            _DataService = new DataServiceSession();
        }

        /// <summary>
        /// Null input is ignored; the object is marked Recieved with the receive-notify action in
        /// place, so the caller's instance shows the change.
        /// </summary>
        public async Task SendIncomingRequestReceiptToServer(SessionRequestObject sro)
        {
            if (sro == null) { return; }

            try
            {
                sro.InviteRequestStatus = SessionInviteRequestStatus.Recieved;
                sro.SessionRequestObjectActionType = SessionRequestObjectActionType.InviteRequestRecieveNotify;
                if (_DataService != null)
                {
                    GenObj res = await _DataService.UpdateInviteRequestRecieved(sro);
                }
            }
            catch (Exception e)
            {
                string s = e.Message.ToString();
            }
        }

        public async Task DeclineInviteRequest(string srojson)
        {
            if (srojson.StartsWith("@sessd:"))
            {
                string lookfor = "@sessd:";
                string strrev2 = srojson.Substring(lookfor.Length);
                srojson = strrev2;
            }
            SessionRequestObject sro = new SessionRequestObject();
            sro = JsonConvert.DeserializeObject<SessionRequestObject>(srojson);
            if (sro == null) { return; }

            try
            {
                sro.SessionRequestResponse = SessionRequestResponseStatus.Decline;

                sro.SessionRequestObjectActionType = SessionRequestObjectActionType.Decline;

                GenObj res_DeclineInvite = await _DataService.DeclineInviteRequest(sro);
            }
            catch (Exception e)
            {
                string s = e.Message.ToString();
            }
        }
    }
}
