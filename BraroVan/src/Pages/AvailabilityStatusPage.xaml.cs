/*
 * Code-behind for a page whose switches report availability changes to the view model, packing the
 * new on/off state and which switch changed into one command argument.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Localization;
using ImageCircle.Forms.Plugin.Abstractions;

namespace BraroVan.Pages
{
	public abstract class AvailabilityStatusNPageXaml : ModelBoundContentPage<AvailabilityStatusNViewModel> { }

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AvailabilityStatusPage : AvailabilityStatusPageXaml
	{
		public AvailabilityStatusPage()
		{
			InitializeComponent();

		}

		void OnSwitchToggled(object sender, ToggledEventArgs e)
		{
			var send = (Switch)sender;
			// ClassId picks the numeric suffix; a switch with any other ClassId sends nothing.
			if(send.ClassId == "swChat")
			{
				// Turning swChat on sends "True_1"; turning swPhone off below sends "False_2".
				this.ViewModel.SetUserAvailabilityCommand.Execute(e.Value.ToString()+"_1");
			}
			else if (send.ClassId == "swPhone")
			{
				this.ViewModel.SetUserAvailabilityCommand.Execute(e.Value.ToString() + "_2");
			}

		}

	}

	public abstract class AvailabilityStatusPageXaml : ModelBoundContentPage<AvailabilityStatusViewModel> { }
}
