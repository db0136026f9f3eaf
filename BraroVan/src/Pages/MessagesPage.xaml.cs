/*
 * Code-behind for a list of mailbox message threads. When the last row scrolls into view, it asks
 * the view model to load older threads. A messaging-centre subscription moves an incoming
 * message's thread to the top and scrolls there. Tapped rows go to the view model.
 */
using BraroVan.Enums;
using BraroVan.Models;
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagesPage : MessagesPageXaml
    {
        public MessagesPage()
        {
            InitializeComponent();

            // Removing before adding keeps exactly one handler attached to the list.
            lvThreads.ItemAppearing -= lvThreads_ItemAppearing;
            lvThreads.ItemAppearing += lvThreads_ItemAppearing;

            // Unsubscribing first leaves this instance with at most one subscription for the key.
            UnsubscribeMessagingCentre();
            SubscribeForMessagingCentre();
        }

        private async void lvThreads_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var items = (sender as ListView)?.ItemsSource as System.Collections.IList;
            // Only the final item in ItemsSource triggers paging; a source that is not an IList
            // loads nothing.
            if (items != null && e.Item == items[items.Count - 1])
            {
                ViewModel.LoadMBsByRecentMsgsCommand.Execute(LoadMBdataType.Old);
            }
        }

        protected async void SubscribeForMessagingCentre()
        {
            MessagingCenter.Subscribe<MessageCentreClass, object>(this, Convert.ToString(MessagingKeys.TakeMBThreadToTop),
                async (sender, obj) =>
            {
                TakeMBThreadToTop(obj);
                return;
            });
        }

        protected async void UnsubscribeMessagingCentre()
        {
            try
            {
                MessagingCenter.Unsubscribe<MessageCentreClass, object>(this, Convert.ToString(MessagingKeys.TakeMBThreadToTop));
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        private async void TakeMBThreadToTop(object inObj)
        {
            if (inObj is MBMessage)
            {
                MBMessage inMBMessage = (MBMessage)inObj;
                string mailboxid = inMBMessage.MailBoxId;

                // Matching by MailBoxId keeps one row per mailbox; with no match this is null,
                // Remove does nothing and the message is simply added at the top.
                var MBMsg = ViewModel.MBMessages.FirstOrDefault(i => i.MailBoxId == mailboxid);
                ViewModel.MBMessages.Remove(MBMsg);
                ViewModel.MBMessages.Insert(0, inMBMessage);
                // After a one-second wait, the list scrolls on the UI thread, without animation,
                // to the new first row.
                await Task.Delay(1000);
                Device.BeginInvokeOnMainThread(() =>
                {
                    lvThreads.ScrollTo(ViewModel.MBMessages[0], ScrollToPosition.Start, false);
                });
            }
        }

        private async void OnMailBoxThreadTapped(object sender, ItemTappedEventArgs e)
        {
            // The cast assumes every row item is an MBMessage.
            var MBMsg = (MBMessage)e.Item;
            ViewModel.ExecuteOnMailBoxSelectedCommand(MBMsg);
        }
    }

    /// <summary>
    /// Gives the page its typed ViewModel, a MessagesViewModel.
    /// </summary>
    public abstract class MessagesPageXaml : ModelBoundContentPage<MessagesViewModel>
    {
    }
}
