/*
 * An event handler that moves the chat session one step along. A closed session leaves the page, a
 * running one is ended, and an ended one is closed. It first records on SessionRequestObject the
 * end or close mode that applies.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Models;

namespace BraroVan.Pages.Chat
{    
    public partial class ChatPage : ChatPageXaml
    {
        async void OnClosed(object sender, EventArgs e)
        {
            try
            {
                if (ViewModel.SessionRequestObject.IsSessionClosed)
                {
                    ViewModel.ClosePage();
                    return;
                }

                if (!ViewModel.SessionRequestObject.IsSessionEnded)
                {
                    ViewModel.SessionRequestObject.SessionEndMode = SessionEndMode.ExpertDiscRule;
                    ViewModel.EndChat();
                }
                else if (ViewModel.SessionRequestObject.IsSessionEnded)
                {

                    ViewModel.SessionRequestObject.SessionCloseMode = SessionCloseMode.ExpertExtendNoConfirm;
                    ViewModel.CloseSession();
                }
            }
            catch (Exception ex)
            {
                // Errors are written to debug output and also shown to the user in an alert.
                System.Diagnostics.Debug.WriteLine(ex);
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

    }
}
