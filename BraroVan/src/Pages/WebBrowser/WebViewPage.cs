/*
 * Shows a cookie-aware web view on a fixed start address, under a status label and a bar with
 * back, refresh and cookie-count controls. Navigation events update the label, the cookie count
 * and isOnFirstPage, and hide the navigation bar while the start address is the target. The back
 * button walks web history before normal page navigation.
 */
using System;
using BraroVan.ViewModels;
using Xamarin.Forms;
using System.Net.Http;
using Cookies;

namespace BraroVan.Pages.WebBrowser
{
	public class WebViewPage : ContentPage
	{
		CookieWebView webView;
		/// <summary>
		/// Set once from GetUrl in the constructor. Navigating compares URLs to it exactly, so any
		/// redirect or changed query counts as leaving the start page.
		/// </summary>
		string localUrl;
		bool isOnFirstPage = true;

		public WebViewPage()
		{
			var _label = new Label { HorizontalOptions = LayoutOptions.Center, Text = "Loading...", };

			webView = new CookieWebView
			{
				Source = new UrlWebViewSource { Url = localUrl = GetUrl() },
				VerticalOptions = LayoutOptions.FillAndExpand
			};

			var refreshButton = new Button { Text = "Refresh", };
			// Assigning a new source object with the same URL makes the view load it again.
			refreshButton.Clicked += (sender, args) => webView.Source = new UrlWebViewSource { Url = ((UrlWebViewSource)webView.Source).Url };

			var backButton = new Button { Text = "Back", };
			backButton.Clicked += (sender, args) => OnBack(sender, args);

			var cookieCountText = new Label { Text = "0", };

			var buttonBar = new StackLayout { Orientation = StackOrientation.Horizontal };
			buttonBar.Children.Add(backButton);
			buttonBar.Children.Add(refreshButton);
			buttonBar.Children.Add(cookieCountText);

			webView.Navigated += (sender, args) =>
			{
				// Shows how many cookies the finished navigation reported.
				cookieCountText.Text = args.Cookies.Count.ToString();
				_label.Text = args.Url;
			};

			webView.Navigating += (sender, args) =>
			{
				_label.Text = args.Url;
				NavigationPage.SetHasNavigationBar(this, args.Url != localUrl);
				if (args.Url == localUrl)
				{
					isOnFirstPage = true;
					return;
				}
				isOnFirstPage = false;
			};

			var layout = new StackLayout { Orientation = StackOrientation.Vertical };
			layout.Children.Add(_label);
			layout.Children.Add(buttonBar);
			layout.Children.Add(webView);

			Content = layout;
		}

		void OnBack(object sender, EventArgs args)
		{
			webView.GoBack();
		}

		/// <summary>
		/// Returning true consumes the press, so the page stays open.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			if (webView.CanGoBack)
			{
				webView.GoBack();

				return true;
			}

			if (!isOnFirstPage && webView.CanGoBack)
			{
				webView.GoBack();
				return true;
			}

			// Reached only with no web history.
			return base.OnBackButtonPressed();

		}

		/// <summary>
		/// Fixed start address, also kept in localUrl for the first-page checks.
		/// </summary>
		string GetUrl() => "https://www.notifications.example/pages/usernotifications/usernotifications.aspx?smastr=empty";
	}
}
