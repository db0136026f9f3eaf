/*
 * Code-behind for a page that lists experts. When the last visible item appears it asks the view
 * model to load more, and it tracks scroll direction from item indexes to slide a panel off and
 * back on screen. Tapping an item pushes a detail page, tapping a tab switches the communication
 * mode and reloads the list, and the view model's back event pops the page only while the page is
 * shown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections;
using BraroVan.Models;
using BraroVan.ViewModels;
using BraroVan.ViewModels.Experts;
using BraroVan.Views;
using BraroVan.Views.Experts;

namespace BraroVan.Pages.Experts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpertListAPage : ExpertListAPageXaml
    {
        #region Properties & Commands

        public Action CustomBackButtonAction { get; set; }

        public bool EnableBackButtonOverride
        {
            get { return (bool)GetValue(EnableBackButtonOverrideProperty); }
            set { SetValue(EnableBackButtonOverrideProperty, value); }
        }
        
        /// <summary>
        /// Bindable backing store for EnableBackButtonOverride, defaulting to false.
        /// </summary>
        public static readonly BindableProperty EnableBackButtonOverrideProperty = BindableProperty.Create("EnableBackButtonOverride", typeof(bool), typeof(ExpertListAPage), false);

        #endregion

        #region Fields

        bool IsNavigationBarVisible = true;
        /// <summary>
        /// Records whether stkFreeMin is on screen, so the hide and show animations each start only
        /// when the state actually changes.
        /// </summary>
        bool IsFreeMinVisible = true;
        /// <summary>
        /// Index of the item that appeared most recently. Comparing the next index with it gives
        /// the scroll direction.
        /// </summary>
        int prevItemIndex;
        bool scrollDown;
        bool scrollUp;

        #endregion

        public ExpertListAPage() : base()
        {
            InitializeComponent();

            // Removing before adding keeps exactly one subscription to ItemAppearing.
            this.fab.ItemAppearing -= InfiniteListView_ItemAppearingNew;
            this.fab.ItemAppearing += InfiniteListView_ItemAppearingNew;

            if (EnableBackButtonOverride)
            {
                CustomBackButtonAction = new Action(async () =>
                {
                    this.Navigation.PopAsync(false);
                });
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Remove-then-add keeps a single subscription across repeated appearances.
            // OnDisappearing removes it, so a hidden page never reacts to the event.
            this.ViewModel.OnBackButtonClicked -= OnBackButtonClicked;
            this.ViewModel.OnBackButtonClicked += OnBackButtonClicked;
        }

        protected override void OnDisappearing()
        {
            this.ViewModel.OnBackButtonClicked -= OnBackButtonClicked;
            base.OnDisappearing();
        }

        private async void OnBackButtonClicked()
        {
            this.Navigation.PopAsync(false);
        }

        //Tap Event Handlers
        private async void ExpertItemTapped(object sender, ItemTappedEventArgs e)
        {
            var expert = (Expert)e.Item;
            
            // The detail page gets a fresh view model for the tapped expert, carrying this page's
            // Navigation, and is pushed without animation.
            await Navigation.PushAsync(new ExpertDetailPage
            {
                BindingContext = new ExpertDetailViewModel(Navigation, expert)
                {
                    Navigation = this.Navigation
                }
            },false);
        }

        private void InfiniteListView_ItemAppearingOld(object sender, ItemVisibilityEventArgs e)
        {
            var collection = (sender as ListView).ItemsSource as IList;
            if (collection == null) return;

            if (e.Item == collection[collection.Count - 1])
            {
                this.ViewModel.LoadExpertsCommand.Execute(LoadDataTypeLocal.More);
            }
        }

        private async void InfiniteListView_ItemAppearingNew(object sender, ItemVisibilityEventArgs e)
        {
            // Neither helper contains an await, so both run to completion synchronously in this
            // order: first the load-more check, then the scroll tracking.
            InfiniteListView_ItemAppearing(sender, e);
            CaptureScrollEvent_OnItemAppearing(sender, e);
        }

        private async Task InfiniteListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var collection = (sender as ListView).ItemsSource as IList;
            if (collection == null) return;

            // Matches by reference against the final element. With 20 loaded items, the item at
            // index 19 appearing triggers a request for more.
            if (e.Item == collection[collection.Count - 1])
            {
                this.ViewModel.LoadExpertsCommand.Execute(LoadDataTypeLocal.More);
            }
        }

        private async Task CaptureScrollEvent_OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if ((sender as ListView).ItemsSource is IList == false)
            {
                return;
            }
            
            // With prevItemIndex 5, index 6 sets scrollDown and index 4 sets scrollUp. An equal
            // index keeps the previous direction.
            int currentItemIndex = e.ItemIndex;
            if (currentItemIndex > prevItemIndex)
            {
                scrollDown = true;
                scrollUp = false;
            }
            else if (currentItemIndex < prevItemIndex)
            {
                scrollDown = false;
                scrollUp = true;
            }
            prevItemIndex = currentItemIndex;

            // Hiding waits until scrolling down past index 3, so the first item that can trigger
            // it is index 4. Scrolling up shows the panel at any index, but only if it is hidden.
            if (scrollDown && currentItemIndex > 3)
            {
                if (IsFreeMinVisible)
                    HideVisiblityOfFreeMin();
            }
            else if (scrollUp && IsFreeMinVisible == false)
            {
                ShowVisiblityOfFreeMin();
            }
        }

        async void HideVisiblityOfFreeMin()
        {
            // The flag is set before the 500 ms animation starts, so further appearing events
            // during the slide do not start a second hide.
            IsFreeMinVisible = false;
            // Moves the panel 100 units down from its layout position; ShowVisiblityOfFreeMin
            // moves it back to offset 0.
            await stkFreeMin.TranslateTo(0, 100, 500, Easing.SinIn);
        }

        async void ShowVisiblityOfFreeMin()
        {
            IsFreeMinVisible = true;
            await stkFreeMin.TranslateTo(0, 0, 500, Easing.SinIn);
        }

        //Tab button
        public void OnTabItemClicked(object sender, EventArgs e)
        {
            // The tapped StackLayout's ClassId selects the mode by matching an enum member name. A
            // ClassId that matches none leaves everything unchanged.
            var stackLayout = (StackLayout)sender;
            
            if (stackLayout.ClassId== nameof(SessionCommMode.Chat))
            {
                this.ViewModel.IsChatTabSelected = true;
                this.ViewModel.IsCallTabSelected = false;
                this.ViewModel.IsEmailTabSelected = false;

                this.ViewModel.ShowExpertsForCommMode = SessionCommMode.Chat;
                
                // Items are removed one at a time from the end, so each remaining index stays
                // valid. The list is then reloaded for the newly selected mode.
                for (int i = this.ViewModel.Experts.Count - 1; i >= 0; i--)
                {
                    this.ViewModel.Experts.RemoveAt(i);
                }

                this.ViewModel.LoadExpertsOnload();
            }
            else if (stackLayout.ClassId == nameof(SessionCommMode.Call))
            {
                this.ViewModel.IsChatTabSelected = false;
                this.ViewModel.IsCallTabSelected = true;
                this.ViewModel.IsEmailTabSelected = false;
                this.ViewModel.ShowExpertsForCommMode = SessionCommMode.Call;

                // Same clear-and-reload sequence as the Chat branch, here for Call.
                for (int i = this.ViewModel.Experts.Count - 1; i >= 0; i--)
                {
                    this.ViewModel.Experts.RemoveAt(i);
                }

                this.ViewModel.LoadExpertsOnload();
            }
            else if (stackLayout.ClassId == nameof(SessionCommMode.Email))
            {
                this.ViewModel.IsChatTabSelected = false;
                this.ViewModel.IsCallTabSelected = false;
                this.ViewModel.IsEmailTabSelected = true;
                this.ViewModel.ShowExpertsForCommMode = SessionCommMode.Email;

                // Same clear-and-reload sequence, here for Email.
                for (int i = this.ViewModel.Experts.Count - 1; i >= 0; i--)
                {
                    this.ViewModel.Experts.RemoveAt(i);
                }

                this.ViewModel.LoadExpertsOnload();
            }
            
        }
    }
}
