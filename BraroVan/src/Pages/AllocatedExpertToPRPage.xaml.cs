/*
 * Turns a tap on a tab header into selection flags on the view model, keeping Phone, Chat and
 * Email mutually exclusive and, separately, the two chat sub-tabs.
 */
using BraroVan.Helpers;
using BraroVan.Services;
using BraroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AllocatedExpertToPRPage : AllocatedExpertToPRPageXaml
	{
		public AllocatedExpertToPRPage()
		{
			InitializeComponent();
		}

		public void OnTabItemClicked(object sender, System.EventArgs e)
		{
			// The cast throws if this handler is attached to anything other than a StackLayout.
			StackLayout senderStack = (StackLayout)sender;

			// ClassId comparisons are case-sensitive, and an unmatched id leaves every flag
			// unchanged.
			if (senderStack.ClassId == "Phone")
			{
				ViewModel.IsTabPhoneSelected = true;
				ViewModel.IsTabChatSelected = false;
				ViewModel.IsTabEmailSelected = false;

			}
			else if (senderStack.ClassId == "Chat")
			{
				ViewModel.IsTabPhoneSelected = false;
				ViewModel.IsTabChatSelected = true;
				ViewModel.IsTabEmailSelected = false;
			}
			else if (senderStack.ClassId == "Email")
			{
				ViewModel.IsTabPhoneSelected = false;
				ViewModel.IsTabChatSelected = false;
				ViewModel.IsTabEmailSelected = true;
			}
			else if (senderStack.ClassId == "ChatCCPM")
			{
				// The chat sub-tabs only switch their own pair and leave the Phone, Chat and Email
				// flags as they were.
				ViewModel.IsChatCCPMSelected = true;
				ViewModel.IsChatCCPCSelected = false;
			}
			else if (senderStack.ClassId == "ChatCCPC")
			{
				ViewModel.IsChatCCPMSelected = false;
				ViewModel.IsChatCCPCSelected = true;
			}
		}
	}
}
