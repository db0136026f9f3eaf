/*
 * Code-behind for a chat transcript list that scrolls on request and loads more messages. While
 * the page is visible it handles the view model's scroll requests, jumping either to the last item
 * or to an item by index. When the last row comes into view, and the view model allows it, it asks
 * the view model to load new transcript data.
 */
using BraroVan.ViewModels;
using BraroVan.Enums;
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Chat
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatTranscriptPage : ChatTranscriptPageXaml
    {
        readonly object Lock = new object();
        public ChatTranscriptPage()
        {
            InitializeComponent();
            lvChat.ItemSelected += (sender, e) =>
            {
                // Clearing the selection keeps tapped rows from staying highlighted; the resulting
                // null selection re-enters this handler harmlessly.
                lvChat.SelectedItem = null;
            };

            lvChat.ItemAppearing += (InfiniteListView_ItemAppearing);

        }

        protected async override void OnAppearing()
        {
            // Unsubscribing before subscribing stops repeated appearances from stacking duplicate
            // handlers, which would scroll once per extra subscription.
            ViewModel.GoToLastItemEvent -= GoToLastItem;
            ViewModel.GoToLastItemEvent += GoToLastItem;
            ViewModel.GoToSpecificItemEvent -= GoToSpecificItem;
            ViewModel.GoToSpecificItemEvent += GoToSpecificItem;
        }
        protected async override void OnDisappearing()
        {
            ViewModel.GoToLastItemEvent -= GoToLastItem;
            ViewModel.GoToSpecificItemEvent -= GoToSpecificItem;
        }

        public void GoToLastItem()
        {
            try
            {
                // Last() throws on an empty source; the empty catch turns that into a no-op.
                var itemToScrollTo = lvChat.ItemsSource.Cast<object>().Last();
                lvChat.ScrollTo(itemToScrollTo, ScrollToPosition.End, true);
            }
            catch (Exception e)
            {
            }
        }

        public void GoToSpecificItem(int itemindex)
        {
            try
            {

                // The scroll is posted to the main thread, so the request can come from any
                // thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // An index outside ChatMsgs throws here and is swallowed, so nothing
                        // scrolls.
                        lvChat.ScrollTo(ViewModel.ChatMsgs[itemindex], ScrollToPosition.Center, false);
                    }
                    catch (Exception ex) { }
                });

            }
            catch (Exception e) { };
        }

        private void InfiniteListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {

            try
            {
                //ThreadSafe
                lock (Lock)
                {
                    if (ViewModel == null)
                        return;

                    if (!ViewModel.ActivateScrollChange)
                        return;

                    // Requiring one scroll to the end first keeps the initial display of the last
                    // row from triggering a load.
                    if (!ViewModel.IsScrolledToLastItemOnce)
                        return;

                    var arry = (sender as ListView).ItemsSource as IList;
                    if (arry != null)
                    {
                        // This is a reference comparison, so only the final element triggers a
                        // load: with 20 messages, only arry[19] appearing does.
                        if (e.Item == arry[arry.Count - 1])
                        {
                            ViewModel.LoadChatTranscriptCommand.Execute(LoadMBdataType.New);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
