/*
 * Support page whose buttons pass mailto and tel URIs to Device.OpenUri, so the device's own mail
 * or phone app handles the contact.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Helpers;
using Microsoft.AspNet.SignalR.Client;

namespace BraroVan.Pages.Support
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsPage : ContactUsPageXaml
    {
        public ContactUsPage()
        {
            InitializeComponent();
        }
        async void OnEmailButtonClick(object sender, EventArgs e)
        {
            var button = (Button)sender;
            // The platform picks the mail app to open; this handler sends nothing itself.
            Device.OpenUri(new Uri("mailto:customercare@support.example"));
        }

        async void OnPhoneIndiaButtonClick(object sender, EventArgs e)
        {
            var button = (Button)sender;
            // The tel scheme hands the number to the phone dialer.
            Device.OpenUri(new Uri("tel:+911005550100"));
        }
    }
}
