/*
 * Builds the older availability page by hand on the main looper and toggles its chat and phone
 * switches one at a time. After each change, the test waits for the view model to finish and for
 * the server's store to reflect it. This shows that turning chat off leaves phone on, and that
 * phone can then be turned off as well.
 */
using System.Linq;
using System.Threading.Tasks;
using BraroVan.Pages;
using BraroVan.Server;
using BraroVan.Tests.Support;
using BraroVan.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms;
using Xunit;
using static BraroVan.Tests.Support.InProcess;

namespace BraroVan.Tests.Settings
{
    /// <summary>
    /// The older availability page (its row in the settings hub is hidden), in this process.
    /// </summary>
    public class OlderAvailabilityTests
    {
        [Fact]
        public async Task EachSwitchOfTheOlderPageTurnsOffItsOwnService()
        {
            await using var phone = await Phone.StartAsync();
            var store = phone.Server.Services.GetRequiredService<Store>();
            using (UseServerOf(phone))
            {
                // Launching brings up the app and its main looper; the returned app itself is not
                // needed here.
                Launcher.Launch(a => (a.MainPage as NavigationPage)?.CurrentPage is IntroShowPage);
                // Declared outside the lambda so the main-looper code can hand them back to the
                // test thread.
                AvailabilityStatusViewModel availability = null;
                Switch[] switches = null;
                OnMain(() =>
                {
                    BraroVan.App.member = store.Find(2001).ToMember();
                    availability = new AvailabilityStatusViewModel();
                    var page = new AvailabilityStatusPage { BindingContext = availability };
                    // Relies on the page layout: the grid holds one stack of frames, and each
                    // frame's stack holds one switch. Cast throws if any child is not a Frame.
                    switches = ((Grid)page.Content).Children.OfType<StackLayout>().Single().Children.Cast<Frame>()
                        .Select(f => ((StackLayout)f.Content).Children.OfType<Switch>().Single()).ToArray();
                });
                // Waits for the page's first load to finish with chat shown as available, so the
                // toggle below is a real change.
                Until(() => !availability.IsBusy && availability.IsAvailableForChat);
                OnMain(() => switches.Single(s => s.ClassId == "swChat").IsToggled = false);
                // Both conditions are needed: the view model must be idle and the store must
                // already show the change.
                Until(() => !availability.IsBusy && !store.SeedExpertOf(2001).AvailableForChat);
                // Chat going off must not change phone.
                Assert.True(store.SeedExpertOf(2001).AvailableForPhone);
                OnMain(() => switches.Single(s => s.ClassId == "swPhone").IsToggled = false);
                Until(() => !availability.IsBusy && !store.SeedExpertOf(2001).AvailableForPhone);
                Assert.False(availability.IsAvailableForPhone);
                Assert.False(store.SeedExpertOf(2001).AvailableForChat);
            }
        }
    }
}
