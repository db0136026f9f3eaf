/*
 * Code-behind for the pending client orders page that switches between two tabs. A tapped tab
 * row's ClassId decides which of the view model's two selection flags is set; the other is
 * cleared, so exactly one tab stays selected.
 */
using BraroVan.Models;
using BraroVan.Views.Billing;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;


namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class MyClientOrdersPendingPage : MyClientOrdersPendingPageXaml
    {
        public MyClientOrdersPendingPage()
        {
            InitializeComponent();
        }

        public void OnTabItemClicked(object sender, EventArgs e)
        {
            // The cast throws if the handler is attached to anything other than a StackLayout.
            StackLayout tabRow = (StackLayout)sender;
            if (tabRow.ClassId == "Tab1")
            {
                // Taps are ignored while the view model is busy, leaving the current tab
                // unchanged.
                if (ViewModel.IsBusy)
                    return;

                ViewModel.IsTab1Selected = true;
                ViewModel.IsTab2Selected = false;
            }
            else if (tabRow.ClassId == "Tab2")
            {
                if (ViewModel.IsBusy)
                    return;

                ViewModel.IsTab1Selected = false;
                ViewModel.IsTab2Selected = true;
            }
           
        }
    }
}
