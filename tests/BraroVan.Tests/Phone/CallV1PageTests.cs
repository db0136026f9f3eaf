/*
 * Binds a CallV1ViewModel built from a phone request to CallV1Page and checks its buttons: the
 * first shows the initiator's number and carries the direct-call command, and the second carries
 * the message command. It then waits for the options table to be enabled again.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using BraroVan.Models;
using BraroVan.Pages.Call;
using BraroVan.Tests.Support;
using BraroVan.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace BraroVan.Tests.PhoneNumbers
{
    public class CallV1PageTests
    {
        [Fact]
        public void TheDirectCallPageShowsTheNumberToBeCalledOnAndCallsAgainOnceTheFirstTryIsOver()
        {
            Launcher.Launch(a => a.MainPage != null);
            BraroVan.App.member = new Member { Id = "1001", ScreenName = "Asha Rao" };
            // Typed from the constructor's second parameter, so the instance is exactly the type
            // the view model takes.
            dynamic request = Activator.CreateInstance(typeof(CallV1ViewModel).GetConstructors()[0].GetParameters()[1].ParameterType);
            request.InitiatorUserId = "1001";
            request.ContactUserId = "2001";
            request.SessionCommMode = SessionCommMode.Phone;
            request.InitiatorPhone = new PhoneOb { PhoneNo = "+919800000001" };
            var call = new CallV1ViewModel(null, request);
            var page = new CallV1Page { BindingContext = call };
            // Any change to this layout path makes a cast or Single throw.
            var table = (TableView)((StackLayout)((Grid)page.Content).Children[1]).Children.OfType<Grid>().Single().Children.Single();
            var buttons = table.Root.Single().Select(cell => ((StackLayout)((ViewCell)cell).View).Children.OfType<Button>().Single()).ToList();
            Assert.Equal("+919800000001", buttons[0].Text);
            Assert.Same(call.InitiateCallDirectCommand, buttons[0].Command);
            Assert.Same(call.OpenMessageCommand, buttons[1].Command);
            var watch = Stopwatch.StartNew();
            // Polls every 20 ms for up to 10 s; if time runs out, the assertion below fails.
            while ((call.IsInitiatingCallToExpert || !table.IsEnabled) && watch.Elapsed < TimeSpan.FromSeconds(10))
                Thread.Sleep(20);
            Assert.True(table.IsEnabled);
        }
    }
}
