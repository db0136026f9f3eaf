/*
 * Code-behind for a XAML page whose tap handler picks the selected tab by the tapped StackLayout's
 * ClassId and sets matching flags on ViewModel. Phone, Chat and Email form one group where exactly
 * one flag ends up true; ChatCCPM and ChatCCPC form a separate pair.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartOrderItemPage : CartOrderItemPageXaml
    {
        public CartOrderItemPage()
        {
            InitializeComponent();
        }

        public void OnTabItemClicked(Object sender, EventArgs e)
        {
            // The cast throws if the sender is anything other than a StackLayout.
            var senderElement = (StackLayout)sender;
            // ClassId matching is exact and case-sensitive; an unmatched id leaves every flag
            // unchanged.
            if (senderElement.ClassId == "Phone")
            {
                ViewModel.IsTabPhoneSelected = true;
                ViewModel.IsTabChatSelected = false;
                ViewModel.IsTabEmailSelected = false;

            }
            else if (senderElement.ClassId == "Chat")
            {
                ViewModel.IsTabPhoneSelected = false;
                ViewModel.IsTabChatSelected = true;
                ViewModel.IsTabEmailSelected = false;
            }
            else if (senderElement.ClassId == "Email")
            {
                ViewModel.IsTabPhoneSelected = false;
                ViewModel.IsTabChatSelected = false;
                ViewModel.IsTabEmailSelected = true;
            }
            else if (senderElement.ClassId == "ChatCCPM")
            {
                // Choosing a chat sub-tab leaves the Phone/Chat/Email flags as they were.
                ViewModel.IsChatCCPMSelected = true;
                ViewModel.IsChatCCPCSelected = false;
            }
            else if (senderElement.ClassId == "ChatCCPC")
            {
                ViewModel.IsChatCCPMSelected = false;
                ViewModel.IsChatCCPCSelected = true;
            }
        }
    }
}
