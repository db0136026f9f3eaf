/*
 * Drives the admin build of the app, started inside the test process, against the phone's server.
 * A member from the server's store is signed in on the main looper, then the menu row for the web
 * page is tapped. The test checks that the page opens on the user-notifications address with
 * exactly a Back and a Refresh button. The static admin flag is shared by the whole process, so it
 * is reset once the test ends.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BraroVan.Pages;
using BraroVan.Pages.WebBrowser;
using BraroVan.Server;
using BraroVan.Statics;
using BraroVan.Tests.Support;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms;
using Xunit;
using static BraroVan.Tests.Support.InProcess;

namespace BraroVan.Tests.Settings
{
    /// <summary>
    /// The admin build's menu (AppObject.IsAppForAdmin), in this process.
    /// </summary>
    public class AdminWebViewTests
    {
        [Fact]
        public async Task TheAdminMenuOpensTheUserNotificationsWebView()
        {
            await using var phone = await Phone.StartAsync();
            var store = phone.Server.Services.GetRequiredService<Store>();
            // Set before launching so the app starts as the admin build. It is cleared in the
            // finally block so a failing assert cannot leave later tests running as admin.
            AppObject.IsAppForAdmin = true;
            try
            {
                // Until this block is disposed, the app's API address points at this phone's
                // server; disposing points it away again.
                using (UseServerOf(phone))
                {
                    var app = Launcher.Launch(a => (a.MainPage as NavigationPage)?.CurrentPage is IntroShowPage);
                    OnMain(() =>
                    {
                        // Runs on the main looper because it changes the app's pages; OnMain also
                        // waits 300 ms for the navigation it starts to settle.
                        BraroVan.App.member = store.Find(1001).ToMember();
                        BraroVan.App.GoToRootSolo();
                    });
                    var menu = (MenuPage)((MasterDetailPage)app.MainPage).Master;
                    var item = Descendants(menu).OfType<StackLayout>().Single(s => s.ClassId == "WebViewPage");
                    // Visibility is checked on the row that contains the item, not on the item
                    // itself.
                    Assert.True(((StackLayout)item.Parent).IsVisible);
                    OnMain(() => item.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(item));
                    // Polls every 50 ms; after 20 s it fails and lists the errors the main looper
                    // has caught.
                    Until(() => ((MasterDetailPage)app.MainPage).Detail.Navigation.NavigationStack.LastOrDefault() is WebViewPage);
                    var page = (WebViewPage)((MasterDetailPage)app.MainPage).Detail.Navigation.NavigationStack.Last();
                    var web = Descendants(page).OfType<WebView>().Single();
                    Assert.Contains("usernotifications.aspx", ((UrlWebViewSource)web.Source).Url);
                    // Sequence equality checks both order and count, so a third button or a
                    // swapped order fails.
                    Assert.Equal(new[] { "Back", "Refresh" }, Descendants(page).OfType<Button>().Select(b => b.Text));
                }
            }
            finally
            {
                AppObject.IsAppForAdmin = false;
            }
        }

        /// <summary>
        /// Walks the logical tree depth first, parent before children: for a page holding a grid
        /// with a web view and a stack of two buttons, it yields the grid, the web view, the stack,
        /// and then both buttons.
        /// </summary>
        static IEnumerable<Element> Descendants(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(c => new[] { c }.Concat(Descendants(c)));
    }
}
