using BraroVan.ViewModels.Splash;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Call
{
	/// <summary>
	/// VerifyPhoneNoNPage
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VerifyPhoneNoNPage : VerifyPhoneNoNPageXaml
	{
		/// <summary>
		/// Gets or sets the custom back button action.
		/// </summary>
		/// <value>
		/// The custom back button action.
		/// </value>
		public Action CustomBackButtonAction { get; set; }

		/// <summary>
		/// The enable back button override property
		/// </summary>
		public static readonly BindableProperty EnableBackButtonOverrideProperty =
			BindableProperty.Create(nameof(EnableBackButtonOverride), typeof(bool), typeof(VerifyPhoneNoNPage), false);

		/// <summary>
		/// Gets or sets a value indicating whether to enable back button override.
		/// </summary>
		/// <value>
		///   <c>true</c> if enable back button override; otherwise, <c>false</c>.
		/// </value>
		public bool EnableBackButtonOverride
		{
			get => (bool)GetValue(EnableBackButtonOverrideProperty);
			set => SetValue(EnableBackButtonOverrideProperty, value);
		}

		/// <summary>
		/// The previous text
		/// </summary>
		string previousText = "";

		/// <summary>
		/// Initializes a new instance of the <see cref="VerifyPhoneNoNPage"/> class.
		/// </summary>
		public VerifyPhoneNoNPage()
		{
			this.InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);

			EnableBackButtonOverride = true;
			if (EnableBackButtonOverride)
				CustomBackButtonAction = async () =>
				{

					OnBackButtonClicked();
				};

		}

		/// <summary>
		/// When overridden, allows application developers to customize behavior immediately prior to the <see cref="T:Xamarin.Forms.Page" /> becoming visible.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();
			ViewModel.OnBackButtonClicked -= OnBackButtonClicked;
			ViewModel.OnBackButtonClicked += OnBackButtonClicked;
		}

		/// <summary>
		/// When overridden, allows application developers to customize behavior as the <see cref="T:Xamarin.Forms.Page" /> disappears.
		/// </summary>
		protected override void OnDisappearing()
		{
			ViewModel.OnBackButtonClicked -= OnBackButtonClicked;
			base.OnDisappearing();
		}

		/// <summary>
		/// Called when [back button clicked].
		/// </summary>
		private async void OnBackButtonClicked()
		{
			if (ViewModel.IsEnterOTPPartVisible)
			{
				ViewModel.IsEnterPhoneNoPartVisible = true;
				ViewModel.IsShowPhoneNoPartVisible = false;
				ViewModel.IsEnterOTPPartVisible = false;
				ViewModel.IsConfirmOTPModePartVisible = false;
				ViewModel.SetTitle();
			}
			else if (ViewModel.IsConfirmOTPModePartVisible)
			{
				ViewModel.IsShowPhoneNoPartVisible = false;
				ViewModel.IsEnterOTPPartVisible = false;
				ViewModel.IsConfirmOTPModePartVisible = false;
				ViewModel.IsEnterPhoneNoPartVisible = true;
				ViewModel.SetTitle();
			}
			else if (ViewModel.IsShowPhoneNoPartVisible)
			{
				ViewModel.IsShowPhoneNoPartVisible = false;
				ViewModel.IsEnterOTPPartVisible = false;
				ViewModel.IsConfirmOTPModePartVisible = false;
				ViewModel.IsEnterPhoneNoPartVisible = true;
				ViewModel.SetTitle();
			}
			else
			{
				Navigation.PopAsync(false);
			}
		}

		/// <summary>
		/// Called when [country code label tapped].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnCountryCodeLabelTapped(object sender, EventArgs e)
		{
			pkISDCode.Focus();
		}

		/// <summary>
		/// Called when [extended picker selected index changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnExtendedPickerSelectedIndexChanged(object sender, EventArgs e)
		{
			var picker = (XLabs.Forms.Controls.ExtendedPicker)sender;
			var type = picker.ClassId;
			var index = picker.SelectedIndex;

			if ((index == -1))
				return;

			if (type == "pkISDCode")
			{
				ViewModel.SelectedCountry = (Country)picker.ItemsSource[index];
				ViewModel.CatalogPhone.Country.Code = ViewModel.SelectedCountry.Code;
				ViewModel.CatalogPhone.Country.ISO = ViewModel.SelectedCountry.ISO;
			}
		}

		/// <summary>
		/// Called when [text changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="TextChangedEventArgs"/> instance containing the event data.</param>
		private async void numericTB_TextChanged(object sender, TextChangedEventArgs e)
		{
			var entry = (Entry)sender;
			if (string.IsNullOrEmpty(((Entry)sender).Text))
			{
				previousText = "";
				if (entry.ClassId == "txtOTP")
				{
					ViewModel.VerificationCode = "";
				}
				return;
			}
			double a = 0;
			if (double.TryParse(((Entry)sender).Text, out a) && a >= 0)
			{
				var trimmedText = ((Entry)sender).Text.Trim();
				previousText = trimmedText;

				if (entry.ClassId == "txtOTP")
				{
					ViewModel.VerificationCode = previousText;
				}
				if (entry.ClassId == "txtMobileNo")
				{
					ViewModel.ErrorPhoneNo = "";
				}
			}
			else
			{
				((Entry)sender).Text = e.OldTextValue;
			}

		}
	}
}
