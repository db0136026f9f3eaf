/*
 * Sets up the navigation bar when the page is built, and offers methods that remove sign-in,
 * sign-up and email-verification pages from the navigation stack. Both constructors call Init, so
 * the styling applies however the page is created. Each removal method catches and discards every
 * exception, so callers get no signal when a page is not removed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BraroVan.Pages;
using Xamarin.Forms;

namespace BraroVan
{
    public class CRMNavigationPage : NavigationPage
    {
        public CRMNavigationPage(Page root) : base(root)
        {
            Init();
        }
        public CRMNavigationPage(): base()
        {
            Init();
        }
        /// <summary>
        /// UWP gets a fixed bar colour. Other platforms hide the back button, and for site "1" the
        /// bar colour ends up as the SiteThemeColor application resource, the last value assigned.
        /// </summary>
        void Init()
        {
            if (Device.RuntimePlatform == "UWP")
            {
                BarBackgroundColor = Color.FromHex("8a5692");
                BarTextColor = Color.White;
            }
            else
            {
                NavigationPage.SetHasBackButton(this, false);
                if (BraroVan.App.SiteId == "1")
                {
                    BarBackgroundColor = Color.FromHex("0187e0");
                    BarTextColor = Color.White;
                    BarBackgroundColor = Color.FromHex("007db1");
                    BarTextColor = Color.White;
                    BarBackgroundColor = Color.FromHex("038caa");
                    BarTextColor = Color.White;
                    BarBackgroundColor = Color.FromHex("037daa");
                    BarTextColor = Color.White;
                    BarBackgroundColor = (Color)Application.Current.Resources["SiteThemeColor"];
                }
            }
        }

		public async Task RemoveVerifyEmailPagesBelowTop()
		{
			try
			{
				IReadOnlyList<Page> allPages = this.Navigation.NavigationStack;

				var count = allPages.Count;

				if (count > 2)
				{
					// Walks down from the page just below the top to index 1, so the root and the
					// visible top page are never removed. For example, with four pages it checks
					// indices 2 and 1.
					for (int i = count - 2; i >= 1; i--)
					{
						if (allPages[i] is VerifyEmailPage page)
						{
							try { this.Navigation.RemovePage(page); }
							catch (Exception) { }
						}
					}
				}
			}
			catch (Exception)
			{

			}
		}

		public async Task RemoveSignUpPagesIfExist()
		{
			try
			{
				// Checks every page in the stack, including the root and the top page.
				foreach (var p in this.Navigation.NavigationStack)
				{
					if (p is Pages.SignInN.SignUpNPage)
					{
						try { this.Navigation.RemovePage(p); }
						catch (Exception) { }
					}
				}

			}
			catch (Exception)
			{

			}
		}

		public async Task RemoveSignInPagesIfExist()
		{
			try
			{
				foreach (var p in this.Navigation.NavigationStack)
				{
					if (p is Pages.SignInN.SignInNPage)
					{
						try { this.Navigation.RemovePage(p); }
						catch (Exception) { }
					}
				}

			}
			catch (Exception)
			{

			}
		}
	}
}
