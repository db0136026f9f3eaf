using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Pages.Call;
using BraroVan.Server;
using BraroVan.Tests.Support;
using BraroVan.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms;
using Xunit;
using static BraroVan.Tests.Support.InProcess;

namespace BraroVan.Tests.PhoneNumbers
{
    /// <summary>
    /// A client's call request as an expert's Call button starts it (SessionProviderPage for a phone session, as
    /// ExpertsAViewModel pushes it), in this process: the expert lists that hold the button come from another area.
    /// </summary>
    public class ConfirmPhoneNoTests
    {
        [Fact]
        public async Task ACallerAddsAndVerifiesANumberWithBackOnTheWayAndChoosesItToBeCalledOn()
        {
            await using var phone = await Phone.StartAsync();
            var store = phone.Server.Services.GetRequiredService<Store>();
            using (InProcess.UseServerOf(phone))
            {
                var app = Launcher.Launch(a => (a.MainPage as NavigationPage)?.CurrentPage is IntroShowPage);
                SessionProviderViewModel provider = null;
                OnMain(() =>
                {
                    BraroVan.App.member = store.Find(1001).ToMember();
                    BraroVan.App.GoToRootSolo();
                    var navigation = ((MasterDetailPage)app.MainPage).Detail.Navigation;
                    // SessionRequestObject is named by the server stand-in too: the app's is the view model's parameter.
                    dynamic request = Activator.CreateInstance(typeof(SessionProviderViewModel).GetConstructors()[0].GetParameters()[1].ParameterType);
                    request.InitiatorUserId = "1001";
                    request.ContactUserId = "2001";
                    request.SessionCommMode = SessionCommMode.Phone;
                    provider = new SessionProviderViewModel(navigation, request);
                    navigation.PushAsync(new SessionProviderPage { BindingContext = provider });
                });
                var confirm = WaitFor<ConfirmPhoneNoViewModel>(app, vm => !vm.IsBusy && vm.IsUserPhoneNosFetched);
                Assert.Equal("+919800000001", confirm.UserPhones.Single().PhoneNo);

                OnMain(() => confirm.UseDifferentNumberCommand.Execute(null));
                var verify = WaitFor<VerifyPhoneNoNViewModel>(app, vm => !vm.IsBusy);
                OnMain(() =>
                {
                    verify.CatalogPhone.PhoneNoWoC = "9876500088";
                    verify.ProceedAfterEnterPhoneNoCommand.Execute("1");
                });
                Assert.True(verify.IsConfirmOTPModePartVisible);
                OnMain(() => Android.App.ActivityThread.CurrentActivity.OnBackPressed());
                Assert.True(verify.IsEnterPhoneNoPartVisible);
                Assert.Contains(Stack(app), p => p is VerifyPhoneNoNPage);
                OnMain(() => verify.ProceedAfterEnterPhoneNoCommand.Execute("1"));
                OnMain(() => verify.SendOTPCommand.Execute("1"));
                Until(() => verify.IsEnterOTPPartVisible);
                OnMain(() =>
                {
                    verify.VerificationCode = phone.SentTo("+91 9876500088");
                    verify.VerifyOTPCommand.Execute(null);
                });

                var chosen = WaitFor<ConfirmPhoneNoViewModel>(app, vm => vm != confirm && !vm.IsBusy && vm.UserPhones.Count == 2);
                Assert.DoesNotContain(Stack(app), p => p is VerifyPhoneNoNPage);
                Assert.True(store.Find(1001).CallPhones.Single(p => p.PhoneNoWoC == "9876500088").IsVerified);
                OnMain(() => chosen.OnPhoneNoSelectedCommand.Execute(chosen.UserPhones.Single(p => p.PhoneNoWoC == "9876500088")));
                Until(() => provider.SessionRequestObject.InitiatorPhone?.PhoneNo == "+919876500088");
                Until(() => !Stack(app).Any(p => p is ConfirmPhoneNoPage));
            }
        }

        static Page[] Stack(Application app) => ((MasterDetailPage)app.MainPage).Detail.Navigation.NavigationStack.ToArray();

        /// <summary>The view model of the page on top of the detail stack once it is a T that holds.</summary>
        static T WaitFor<T>(Application app, Func<T, bool> holds) where T : class
        {
            T found = null;
            Until(() => app.MainPage is MasterDetailPage && (found = Stack(app).LastOrDefault()?.BindingContext as T) != null && holds(found));
            return found;
        }
    }
}
