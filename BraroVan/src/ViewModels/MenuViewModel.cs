/*
 * Backs the side menu. On construction it sets a greeting name from the signed-in member, copies
 * the admin flag and app version, and marks expert users. SetScreenName can be called again to
 * refresh the greeting after the member changes.
 */
using BraroVan.ViewModels.Base;
using BraroVan.Menu;
using BraroVan.Models;
using Xamarin.Forms;
using BraroVan.Pages;
using BraroVan.Services;
using BraroVan.Statics;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.AspNet.SignalR.Client.Transports;
using BraroVan.ViewModels.Experts;
using BraroVan.Helpers;

namespace BraroVan.ViewModels
{
	public class MenuViewModel : Base.BaseViewModel
	{
		#region MEMBERS
		string screenName;
		MenuType menuType;
		string currentVersion;
		bool isUserTypeExpert;
		#region PUBLIC PROPERTIES
		/// <summary>
		/// Gets the Name property
		/// </summary>
		public string Name
		{
			get
			{
				return "SideMenu";
			}
		}
		public string ScreenName
		{
			get
			{
				return screenName;
			}
			set
			{
				screenName = value;
				OnPropertyChanged();
			}
		}
		public MenuType MenuType
		{
			get
			{
				return menuType;
			}
			set
			{
				menuType = value;
				OnPropertyChanged();
			}
		}
		public string CurrentVersion
		{
			get
			{
				return currentVersion;
			}
			set
			{
				currentVersion = value;
				OnPropertyChanged();
			}
		}
		public bool IsUserTypeExpert
		{
			get
			{
				return isUserTypeExpert;
			}
			set
			{
				isUserTypeExpert = value;
				OnPropertyChanged();
			}
		}

		#endregion
		#endregion
		#region CONSTRUCTOR
		public MenuViewModel()
		{
			SetScreenName();
			IsAppForAdmin = AppObject.IsAppForAdmin;
			CurrentVersion = App.CurrentVersion;
			// Either source can mark the user as expert: UserType "2" on AppObject.member or on
			// App.member sets the flag. Nothing here clears it, so it stays false only when
			// neither source matches.
			if (AppObject.member != null
						&& AppObject.member.UserType != null
		 				&& AppObject.member.UserType == "2")
			{
				IsUserTypeExpert = true;
			}
			if (App.member != null
									&& App.member.UserType != null
					 				&& App.member.UserType == "2")
			{
				IsUserTypeExpert = true;
			}
		}
		#endregion
		#region UTILITY METHODS
		public void SetScreenName()
		{
			// A null member, or one with an empty Id, counts as not signed in and shows "Guest".
			// Otherwise FirstName wins over ScreenName: FirstName "" with ScreenName "moon7" gives
			// "moon7", and both empty falls back to "Guest".
			if (App.member != null && App.member.Id != "")
			{
				if (App.member.FirstName != "")
				{
					ScreenName = App.member.FirstName;
				}
				else if (App.member.ScreenName != "")
				{
					ScreenName = App.member.ScreenName;
				}
				else
				{
					ScreenName = "Guest";
				}
			}
			else
			{
				ScreenName = "Guest";
			}
		}
		#endregion
		#region ON MENU ITEM CLICK COMMAND
		private Command onMenuItemClickCommand;
		public Command OnMenuItemClickCommand
		{
			get
			{
				// Created lazily on first read and then cached, so the ChangeCanExecute calls
				// below reach the same instance the view binds to.
				return onMenuItemClickCommand ?? (onMenuItemClickCommand = new Command(ExecuteOnMenuItemClickCommand));
			}
		}
		private async void ExecuteOnMenuItemClickCommand()
		{
			// IsBusy drops a second click while one is still being handled, and the finally block
			// clears it even if the body throws.
			if (IsBusy)
				return;
			IsBusy = true;
			OnMenuItemClickCommand.ChangeCanExecute();
			try
			{
			}
			finally
			{
				IsBusy = false;
				OnMenuItemClickCommand.ChangeCanExecute();
			}
		}
		#endregion
	}
}
