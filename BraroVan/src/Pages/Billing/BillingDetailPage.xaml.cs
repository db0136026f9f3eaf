/*
 * Displays a billing record and lets the user open the chat transcript for it, building the
 * transcript page's view model from this page's inherited view model.
 */
using BraroVan.Pages.Chat;
using BraroVan.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Billing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillingDetailPage : BillingDetailPageXaml
    {
        public BillingDetailPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// RefId goes through Convert.ToInt64, so a non-numeric value throws here. The same
        /// Navigation is handed to the new view model, and the target member passed is null when
        /// there are no member details.
        /// </summary>
        void OnViewChatTranscriptClicked(object sender, EventArgs e)
        {
            // CatalogTargetMemberDetails is set only when an admin acts for a member.
            Navigation.PushAsync(new ChatTranscriptPage
            {
                BindingContext = new ChatTranscriptViewModel(Navigation, Convert.ToInt64(ViewModel.RefId), ViewModel.BillingAccount,
                 ViewModel.CatalogTargetMemberDetails?.TargetMember)
                {
                    CatalogTargetMemberDetails = ViewModel.CatalogTargetMemberDetails,
                    Navigation = Navigation
                }
            });
        }
    }
}
