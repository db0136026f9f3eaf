/*
 * Exposes the signed-in member to a profile page and offers a command that opens the profile
 * editor. The member is read from App.member once, at construction. The edit command pushes
 * EditProfilePage onto the Detail navigation of the app's master-detail main page. That page is
 * bound to a new EditProfileViewModel sharing this view model's Navigation.
 */
using BraroVan.classes;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Pages.SignInN;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using System;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    public class MyProfileViewModel : BaseViewModel
    {
        private Member catalogMember;
        public string Name
        {
            get
            {
                return "My Profile";
            }
        }

        public Member CatalogMember
        {
            get
            {
                return catalogMember;
            }
            set
            {
                catalogMember = value;
                OnPropertyChanged("CatalogMember");
            }
        }

        public MyProfileViewModel() : base(null, null)
        {
            Title = "My Profile";
            // Copies the reference held in App.member at construction time. If App.member is
            // reassigned later, CatalogMember keeps pointing to the earlier object until it is set
            // again.
            this.CatalogMember = App.member;
        }

        Command editProfileCommand;
        public Command EditProfileCommand
        {

            // Created on first access and reused on every later access.
            get { return editProfileCommand ?? (editProfileCommand = new Command<object>(ExecuteEditProfileCommand)); }
        }
        async void ExecuteEditProfileCommand(object parameter)
        {
            // The IsBusy guard drops repeated taps while a push is in progress, so only one editor
            // page is pushed at a time.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            EditProfileCommand.ChangeCanExecute();


            try
            {
                // If MainPage is not a MasterDetailPage, page is null and the next statement
                // throws. The catch absorbs that, leaving the user on the current page.
                var page = Xamarin.Forms.Application.Current.MainPage as Xamarin.Forms.MasterDetailPage;
                await page.Detail.Navigation
                                .PushAsync(new EditProfilePage { BindingContext = new EditProfileViewModel(null) { Navigation = Navigation } });


            }
            catch (Exception ex)
            {
                string message = ex.Message.ToString();
            }
            finally
            {
                // Clearing IsBusy in finally lets the command run again whether or not the push
                // succeeded.
                IsBusy = false;

                EditProfileCommand.ChangeCanExecute();
            }
        }


        /// <summary>
        /// Performs the same push as the command, but without the busy guard or exception handling.
        /// </summary>
        async void RedirectToEditProfilePage()
        {
            var page = Xamarin.Forms.Application.Current.MainPage as Xamarin.Forms.MasterDetailPage;
            await page.Detail.Navigation
                            .PushAsync(new EditProfilePage { BindingContext = new EditProfileViewModel(null) { Navigation = Navigation } });
        }


    }
}
