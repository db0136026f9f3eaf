/*
 * Builds a page frame with a 50-unit coloured title bar above the page's own content, and declares
 * plain data holders used by App. The holders are the service base URLs for each server
 * environment, in-app balance state, a keyed store of session requests, verified e-mail and OTP
 * phone records, and menu entries. The bar's title, close-icon visibility and close command all
 * bind through the templated page's BindingContext. A page using the frame therefore has to expose
 * Title, IsIconCloseVisible and OnCloseButtonClickCommand on its view model.
 */
using System;
using BraroVan.Models;
using BraroVan.Views;
using BraroVan.Services;
using Xamarin.Forms;
using BraroVan.Helpers;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Newtonsoft.Json;
using MzNotificationsModels;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms.Xaml;

namespace BraroVan
{
	public partial class App : Application
	{
		/// <summary>
		/// AddPageTemplates registers this under "ModalPageTemplate". The factory runs each time a
		/// page applies the template, so every page gets a new view tree. The Resources lookups
		/// also happen then, and they throw KeyNotFoundException if "SiteThemeColor" or
		/// "FontAwesome" is missing.
		/// </summary>
		private ControlTemplate CreatePageHeaderTemplate()
		{
			return new ControlTemplate(() =>
			{
				var rootGrid = new Grid
				{
					RowSpacing = 0,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				// Row 0 is the fixed 50-unit bar; row 1 takes all the remaining height for the
				// page content.
				rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
				rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

				var headerGrid = new Grid
				{
					BackgroundColor = (Color)Resources["SiteThemeColor"],
					HeightRequest = 50,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
				Grid.SetRow(headerGrid, 0);

				var headerStack = new StackLayout
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Orientation = StackOrientation.Horizontal
				};

				// The title side uses StartAndExpand and the close side uses EndAndExpand, so the
				// horizontal stack pushes them to opposite edges of the bar.
				var titleStack = new StackLayout
				{
					HorizontalOptions = LayoutOptions.StartAndExpand
				};
				var titleGrid = new Grid
				{
					BackgroundColor = Color.Transparent,
					HeightRequest = 50,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				var titleLabel = new Label
				{
					HorizontalOptions = LayoutOptions.Start,
					LineBreakMode = LineBreakMode.TailTruncation,
					Margin = new Thickness(20, 0, 0, 0),
					TextColor = Color.White,
					VerticalOptions = LayoutOptions.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				// TemplateBinding resolves against the page that uses the template, so this shows
				// that page's BindingContext.Title rather than the page's own Title property.
				titleLabel.SetBinding(Label.TextProperty, new TemplateBinding("BindingContext.Title"));
				titleGrid.Children.Add(titleLabel);
				titleStack.Children.Add(titleGrid);
				headerStack.Children.Add(titleStack);

				var closeStack = new StackLayout
				{
					HeightRequest = 50,
					HorizontalOptions = LayoutOptions.EndAndExpand
				};
				var closeGrid = new Grid
				{
					BackgroundColor = Color.Transparent,
					HeightRequest = 50,
					VerticalOptions = LayoutOptions.Center,
					WidthRequest = 50,
					HorizontalOptions = LayoutOptions.End
				};
				// The close area, including its tap target, shows only while the view model's
				// IsIconCloseVisible is true.
				closeGrid.SetBinding(VisualElement.IsVisibleProperty, new TemplateBinding("BindingContext.IsIconCloseVisible"));
				var closeTap = new TapGestureRecognizer
				{
					CommandParameter = "CloseButtonClick",
					NumberOfTapsRequired = 1
				};
				// A single tap runs the view model's OnCloseButtonClickCommand with the string
				// "CloseButtonClick" as its parameter.
				closeTap.SetBinding(TapGestureRecognizer.CommandProperty, new TemplateBinding("BindingContext.OnCloseButtonClickCommand"));
				closeGrid.GestureRecognizers.Add(closeTap);
				var closeLabel = new Label
				{
					HorizontalOptions = LayoutOptions.Center,
					Style = (Style)Resources["FontAwesome"],
					Text = FontAwesome.FATimes,
					TextColor = Color.White,
					VerticalOptions = LayoutOptions.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				closeGrid.Children.Add(closeLabel);
				closeStack.Children.Add(closeGrid);
				headerStack.Children.Add(closeStack);

				headerGrid.Children.Add(headerStack);
				rootGrid.Children.Add(headerGrid);

				var contentPresenter = new ContentPresenter
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				// The ContentPresenter in row 1 is where the page's own Content is placed, under
				// the bar.
				Grid.SetRow(contentPresenter, 1);
				rootGrid.Children.Add(contentPresenter);

				return rootGrid;
			});
		}
	}

	/// <summary>
	/// One entry of App.VerifiedEmailsList. AddVerifiedEmailInListNew adds entries, and both the
	/// sign-in and logout resets clear the list.
	/// </summary>
	public class VerifiedEmail
	{
		public string EmailAddress { get; set; }
		public Int64 EmailToVerifyId { get; set; }
	}

	/// <summary>
	/// Entries of App.VerifiedPhonesList and App.PhonesWhereOTPIsSent. The sign-in reset clears
	/// both lists; the logout reset clears only the first.
	/// </summary>
	public class OTPPhone
	{
		public string PhoneNoWoC { get; set; }
		public string CountryCode { get; set; }
	}

	/// <summary>
	/// Each App URL class carries the same five fields with the values for one server environment.
	/// Because the names match, code that reads one set reads the same field names from any other.
	/// </summary>
	public class AppUrl
	{
		public string webApiUrlExtended = "https://api.service.example/api/";
		public string webApiUrl = "https://api.service.example/";
		public string connectionSignalRUrl = "https://realtime.service.example";
		public string wpiNotificationEmailParent = "http://notify-parent.service.example/";
		public string wpiNotificationEmailChild = "http://notify-child.service.example/";
	}
	public class AppUrlDevelopment
	{
		public string webApiUrl = @"http://10.0.2.2:52715/";
		public string webApiUrlExtended = "http://10.0.2.2:52715/api/";
		public string connectionSignalRUrl = @"http://10.0.2.2:52972";
		public string wpiNotificationEmailParent = "http://10.0.2.2:50697/";
		public string wpiNotificationEmailChild = "http://notify-child.service.example/";
	}
	public class AppUrlDevelopmentOnWebServer
	{
		public string webApiUrlExtended = "http://api-dev.service.example/api/";
		public string webApiUrl = "http://api-dev.service.example/";
		public string connectionSignalRUrl = @"http://realtime-dev.service.example";
		public string wpiNotificationEmailParent = "http://notify-parent.service.example/";
		public string wpiNotificationEmailChild = "http://notify-child.service.example/";
	}
	public class AppUrlProductionTestOnRealDB
	{
		public string webApiUrlExtended = "https://api-ptr.service.example/api/";
		public string webApiUrl = "https://api-ptr.service.example/";
		public string connectionSignalRUrl = @"https://realtime.service.example";
		public string wpiNotificationEmailParent = "http://notify-parent.service.example/";
		public string wpiNotificationEmailChild = "http://notify-child.service.example/";
	}
	public class AppURLProductionSecured
	{
		public string webApiUrlExtended = "https://secure-api.service.example/api/";
		public string webApiUrl = "https://secure-api.service.example/";
		public string connectionSignalRUrl = @"https://realtime.service.example";
		public string wpiNotificationEmailParent = "http://notify-parent.service.example/";
		public string wpiNotificationEmailChild = "http://notify-child.service.example/";
	}
	public class AppURLProductionTestSecuredOnDevDB
	{
		public string webApiUrlExtended = "https://secure-api-dev.service.example/api/";
		public string webApiUrl = "https://secure-api-dev.service.example/";
		public string connectionSignalRUrl = @"https://realtime-dev.service.example";
		public string wpiNotificationEmailParent = "http://notify-parent.service.example/";
		public string wpiNotificationEmailChild = "http://notify-child.service.example/";
	}
	public class AppURLProductionTestSecuredOnRealDB
	{
		public string webApiUrlExtended = "https://secure-api-real.service.example/api/";
		public string webApiUrl = "https://secure-api-real.service.example/";
		public string connectionSignalRUrl = @"https://realtime.service.example";
		public string wpiNotificationEmailParent = "http://notify-parent.service.example/";
		public string wpiNotificationEmailChild = "http://notify-child.service.example/";
	}

	/// <summary>
	/// The balance and rate fields start at decimal.MinValue, not zero, so a zero stored later is
	/// distinct from the starting value.
	/// </summary>
	public class AppObjectInApp
	{
		public bool IsClientBalanceUpdated = false;
		public decimal ClientBalanceINR = decimal.MinValue;
		public string MessengerId = null;
		public decimal ExchangeRateUSDToINRSingle = decimal.MinValue;
		public decimal DollarLoad = decimal.MinValue;
	}
	public class Queue
	{
		/// <summary>
		/// Keys compare ordinally and case-insensitively, so "AB12" and "ab12" name the same
		/// session request. The concurrent dictionary lets several threads add and read entries
		/// without outside locks.
		/// </summary>
		public ConcurrentDictionary<string, SessionRequestObject> SessionRequestObjects = new ConcurrentDictionary<string, SessionRequestObject>(StringComparer.OrdinalIgnoreCase);
	}
	public class MenuItem
	{
		public string MenuItemText { get; set; }
		public string MenuImage { get; set; }
		public Type PageType { get; set; }
	}
}
