using System;
using Xamarin.Forms;
using BraroVan.Models;

namespace BraroVan.Pages.Chat
{
    /// <summary>
    /// The handlers ChatPage.xaml names, and the end of the session a push message asks for.
    /// </summary>
    public partial class ChatPage : ChatPageXaml
    {
        #region UI event handlers

        /// <summary>
        /// Hang up / End Chat: after a confirmation the session is ended, and then closed (the
        /// view model closes a session ended from the popup straight away) and the page left.
        /// </summary>
        async void EndChat_Click(object sender, EventArgs e)
        {
            try
            {
                if (ViewModel.SessionRequestObject.IsSessionEnded)
                {
                    return;
                }

                bool answer = await DisplayAlert("End Chat", "Are you sure you want to end this chat?", "Yes", "No");
                if (!answer)
                {
                    return;
                }

                ViewModel.SessionRequestObject.SessionEndMode = SessionEndMode.InitiatedFromPopup;
                ViewModel.ShouldCloseScreen = true;
                ViewModel.EndChat();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Close: a closed session leaves the page; an ended one is closed first, then left.
        /// </summary>
        void CloseScreen_Click(object sender, EventArgs e)
        {
            try
            {
                if (ViewModel.SessionRequestObject.IsSessionClosed)
                {
                    ViewModel.ClosePage();
                    return;
                }

                ViewModel.ShouldCloseScreen = true;
                ViewModel.CloseSession();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The expert gives the client some extra free time.
        /// </summary>
        void Extend_Click(object sender, EventArgs e)
        {
            try
            {
                ViewModel.ExtendDurationCommand.Execute(null);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The expert gives no extra free time.
        /// </summary>
        void DoNotExtend_Click(object sender, EventArgs e)
        {
            try
            {
                ViewModel.DoNotExtendDurationCommand.Execute(null);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sends the typed message and, once it is sent, clears the box; an empty message is not
        /// sent.
        /// </summary>
        async void SendChatMessage_Click(object sender, EventArgs e)
        {
            try
            {
                string message = txtMessage.Text;
                if (string.IsNullOrWhiteSpace(message))
                {
                    return;
                }

                if (await ViewModel.SendChatMessage(message.Trim()))
                {
                    txtMessage.Text = "";
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Called by App

        /// <summary>
        /// A push message said this session was ended (by the initiator or by the server): a
        /// session still running is ended, an ended one is closed, a closed one leaves the page.
        /// Other sessions are left alone.
        /// </summary>
        public void EndChatSessionAsPerFcmNotification(SessionRequestObject sro)
        {
            if (sro == null || ViewModel == null || ViewModel.SessionRequestObject == null)
            {
                return;
            }
            if (ViewModel.SessionRequestObject.SessionId != sro.SessionId)
            {
                return;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (ViewModel.SessionRequestObject.IsSessionClosed)
                    {
                        ViewModel.ClosePage();
                    }
                    else if (!ViewModel.SessionRequestObject.IsSessionEnded)
                    {
                        ViewModel.EndChat();
                    }
                    else
                    {
                        ViewModel.CloseSession();
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        #endregion
    }
}
