/*
 * Code-behind for a message-thread page. While the page is visible it links view-model events to
 * page actions, and it shows or hides a toolbar button that opens a popup. When the first list row
 * appears, it asks the view model for older messages. It also limits an offer-price entry to
 * non-negative numbers with at most two decimal places. Handlers are attached in OnAppearing;
 * OnDisappearing detaches all of them except ClosePage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BraroVan.Models;
using BraroVan.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThreadMessagesPage : ThreadMessagesPageXaml
    {
        private ToolbarItem settingsButton;
        /// <summary>
        /// Last accepted entry text: a rejected edit reverts to it, and OfferPrice is always taken
        /// from it.
        /// </summary>
        private string previousText;
        /// <summary>
        /// Serializes ItemAppearing handling so only one appearance check runs at a time.
        /// </summary>
        readonly object Lock = new object();
        public ThreadMessagesPage()
        {
            InitializeComponent();
            // Built once so the Contains checks in the add and remove methods always compare this
            // same instance.
            settingsButton = new ToolbarItem
            {
                IconImageSource = "ellipsisSmall.png",
                Text = "Close",
                Priority = 0,
            };

            lvThreadMessages.ItemSelected += (sender, e) =>
            {
                // Selection is cleared at once so rows stay unselected; taps are handled by
                // lvThreadMessages_ItemTapped.
                lvThreadMessages.SelectedItem = null;
            };

            lvThreadMessages.ItemAppearing += InfiniteListView_ItemAppearing;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Removing before adding leaves exactly one subscription, however many times the page
            // reappears.
            this.ViewModel.OnHandleScrollViewerScroll -= ScrollThreadMessagesScrollViewer;
            this.ViewModel.OnHandleScrollViewerScroll += ScrollThreadMessagesScrollViewer;
            this.ViewModel.OnMailBoxSettingsActionClick -= OnMailBoxSettingsActionClick;
            this.ViewModel.OnMailBoxSettingsActionClick += OnMailBoxSettingsActionClick;
            this.ViewModel.OnMakeOfferPriceNull -= MakeOfferPriceNull;
            this.ViewModel.OnMakeOfferPriceNull += MakeOfferPriceNull;
            this.ViewModel.ClosePageEvent -= ClosePage;
            this.ViewModel.ClosePageEvent += ClosePage;
            AddOrRemoveSettingsButton();

        }

        protected override void OnDisappearing()
        {
            this.ViewModel.OnHandleScrollViewerScroll -= ScrollThreadMessagesScrollViewer;
            this.ViewModel.OnMailBoxSettingsActionClick -= OnMailBoxSettingsActionClick;
            this.ViewModel.OnMakeOfferPriceNull -= MakeOfferPriceNull;
            base.OnDisappearing();
        }

        async void ClosePage()
        {
            // PopAsync is not awaited, so this returns before the navigation finishes.
            Navigation.PopAsync();
        }

        private async void AddSettingsButton()
        {
            // Clicked is attached only when the item is actually added, so repeat calls don't
            // stack handlers.
            if (this.ToolbarItems.Contains(settingsButton))
            {
                return;
            }

            this.ToolbarItems.Add(settingsButton);
            settingsButton.Clicked += onSettingsButtonClick;
        }

        private async void RemoveSettingsButton()
        {
            if (this.ToolbarItems.Contains(settingsButton))
            {
                this.ToolbarItems.Remove(settingsButton);
            }
        }

        private async void AddOrRemoveSettingsButton()
        {
            // Evaluated on every appearance, so the toolbar follows the current view-model flag.
            if (ViewModel.IsSettingsButtonReqd)
            {
                AddSettingsButton();
            }
            else
            {
                RemoveSettingsButton();
            }
        }

        private async void OnMailBoxSettingsActionClick(MailBoxAction mbaction)
        {
            switch (mbaction)
            {
                case MailBoxAction.Delete:
                    // Only Delete needs confirmation; on Cancel nothing is sent to the view model.
                    bool answer = await DisplayAlert("Confirm Delete", "Are you sure you want to delete this record"
                                                          , "Yes", "Cancel");
                    if (answer)
                    {
                        await ViewModel.TakeActionOnMailBox(mbaction, ViewModel.CatalogMessage.MailBoxId);
                    }
                    break;
                default:
                    await ViewModel.TakeActionOnMailBox(mbaction, ViewModel.CatalogMessage.MailBoxId);
                    break;
            }
            // Reset even when the delete was cancelled, so the popup always closes after a choice.
            this.ViewModel.IsPopUpOpen = false;
        }

        private async void onSettingsButtonClick(object sender, EventArgs e)
        {
            // This only opens the popup; OnMailBoxSettingsActionClick closes it.
            if (!ViewModel.IsPopUpOpen)
            {
                ViewModel.IsPopUpOpen = true;
            }
        }

        public async void ScrollThreadMessagesScrollViewer(string bottomtop)
        {
            try
            {
                // Only "bottom" scrolls; any other value is ignored.
                if (bottomtop == "bottom")
                {
                    // The count check avoids indexing at -1 on an empty thread.
                    if (ViewModel.ThreadMessages.Count > 0)
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            lvThreadMessages.ScrollTo(ViewModel.ThreadMessages[ViewModel.ThreadMessages.Count - 1], ScrollToPosition.End, false);
                        });

                }
            }
            catch (Exception ex)
            {

            }
        }

        private void InfiniteListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            try
            {
                lock (Lock)
                {
                    if (ViewModel == null)
                    {
                        return;
                    }
                    if (!ViewModel.ActivateScrollChange)
                        return;
                    var lv = sender as ListView;
                    var list = lv.ItemsSource as IList;

                    // The last-item check runs first, so in a one-message list that single row
                    // never triggers a load.
                    if (list == null || e.Item == list[list.Count - 1])
                        return;

                    if (list != null && e.Item == list[0])
                    {
                        // The top row appearing means the user reached the oldest loaded message,
                        // so earlier ones are requested.
                        ViewModel.LoadThreadMessagesCommand.Execute(Enums.LoadMBdataType.Old);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private async void OnShowOfferPriceTextBoxClicked(object sender, EventArgs args)
        {
            // Only UserType "2" or "expert" (any letter case) can toggle the price box.
            if (ViewModel.CurrentMember.UserType != null && ViewModel.CurrentMember.UserType != "")
            {
                if (ViewModel.CurrentMember.UserType == "2" || ViewModel.CurrentMember.UserType.ToLower() == "expert")
                {
                    ViewModel.ShowOfferPriceTextBox = !ViewModel.ShowOfferPriceTextBox;
                }
            }
        }


        private void numericTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(((Entry)sender).Text))
            {
                previousText = "";
            }
            else
            {
                double d;
                // Both parsers must succeed, so a value that fits a double but not a decimal is
                // rejected.
                bool isValid = double.TryParse(((Entry)sender).Text, out d) && decimal.TryParse(((Entry)sender).Text, out decimal _);
                string sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                // Counts digits after the culture's separator in the parsed number. For example,
                // "12.345" gives three digits and is reverted, while "12.34" is kept.
                if (isValid && Convert.ToString(d).Contains(sep) && Convert.ToString(d).Split(new[] { sep }, StringSplitOptions.None)[1].Length > 2)
                {
                    isValid = false;
                }
                // Negative values fall to the else branch, which restores the previous text.
                if (isValid == true && d >= 0)
                {
                    ((Entry)sender).Text = ((Entry)sender).Text.Trim();

                    previousText = ((Entry)sender).Text;
                }
                else
                {
                    ((Entry)sender).Text = previousText;

                }
            }
            // Reads previousText rather than the entry, so a rejected edit leaves OfferPrice at
            // the last accepted value; empty text gives null.
            if (previousText == null || previousText == "")
            {
                ViewModel.ComposeMessage.OfferPrice = null;
            }
            else
            {
                // Convert.ToDecimal uses the current culture, matching the separator checked
                // above.
                ViewModel.ComposeMessage.OfferPrice = Convert.ToDecimal(previousText.Trim());
            }
        }

        private void lvThreadMessages_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The tapped item is cast directly, so every list item must be an MBMessage.
            var mbmessage = (MBMessage)e.Item;
            ViewModel.ExecuteOnThreadMessageTapCommand(mbmessage);
        }

        private async void MakeOfferPriceNull()
        {
            // Empty text makes numericTB_TextChanged, if attached here, clear previousText and set
            // OfferPrice to null.
            numericTB.Text = "";
        }

    }
}
