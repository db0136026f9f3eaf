/*
 * Launch the app as the launcher activity does and check that its first page is the intro page.
 */
using BraroVan.Pages;
using BraroVan.Tests.Support;
using Xamarin.Forms;
using Xunit;

namespace BraroVan.Tests.Droid
{
    public class StartTests
    {
        [Fact]
        public void TheLauncherActivityStartsTheAppOnTheIntroPage()
        {
            // The lambda tells Launch when the app counts as started: a navigation page whose
            // current page is the intro page.
            var app = Launcher.Launch(a => (a.MainPage as NavigationPage)?.CurrentPage is IntroShowPage);
            var shown = (app?.MainPage as NavigationPage)?.CurrentPage;
            // On failure the message gives the page that was shown and the launcher's errors.
            Assert.True(shown is IntroShowPage, "shown: " + shown + "; errors: " + string.Join(" | ", Launcher.Errors));
        }
    }
}
