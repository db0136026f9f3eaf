/*
 * Code-behind for a search page that expects its BindingContext to be a MySearchViewModel, for
 * both running a search and handling result taps. Tapping a result opens a page chosen by the
 * result's item type: a Category opens PujaDetailPage and an InnerCategory opens
 * SearchResultsByCategoryPage. Each pushed view model gets the search view model's own
 * CatalogTargetMemberDetails object, so both pages share that state.
 */
using Newtonsoft.Json;
using BraroVan.CustomRenderers;
using BraroVan.Models;
using BraroVan.ViewModels;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MzNotificationsModels;
using BraroVan.Views;

namespace BraroVan.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MySearchPage : SearchPage
	{
		public MySearchPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Hands the search to the view model; the cast throws if BindingContext is some other
		/// type.
		/// </summary>
		public async override void ExecuteSearchCommand(object obj)
		{
			((MySearchViewModel)this.BindingContext).ExecuteSearchCommand(obj);
		}

		/// <summary>
		/// Before navigating, this handler sets the target id, the item notification type and the
		/// email button flag on the shared details object, so the search view model sees those
		/// changes too.
		/// </summary>
		private async void OnListItemTappedUpto13082021(object sender, ItemTappedEventArgs e)
		{

			MySearchViewModel viewModel = (MySearchViewModel)this.BindingContext;

			obSearch item = (obSearch)e.Item;

			Item itm = new Item();
			itm.Id = item.SearchItem.Id;
			itm.Name = item.SearchItem.Name;

			// Convert.ToInt64 throws if the Id cannot be read as a 64-bit number.
			viewModel.CatalogTargetMemberDetails.TargetRefId = Convert.ToInt64(itm.Id);
			viewModel.CatalogTargetMemberDetails.TargetRefType = NotificationRefType.ItemNotification;
			viewModel.CatalogTargetMemberDetails.IsEmailNotificationButtonVisible = true;

			await Navigation.PushAsync(new BraroVan.Pages.Pujas.PujaDetailPage() { BindingContext = new PujaDetailViewModel(this.Navigation, itm) { CatalogTargetMemberDetails = viewModel.CatalogTargetMemberDetails, IsRedirectToAddEmailNotificationBtnVisible = true, Navigation = this.Navigation } }, false);


		}

		async void OnListItemTapped(object sender, ItemTappedEventArgs e)
		{
			obSearch item = (obSearch)e.Item;
			MySearchViewModel viewModel = (MySearchViewModel)this.BindingContext;

			// Result types other than Category and InnerCategory match no case, so the tap does
			// nothing.
			switch (item.SearchItem.ItemTypeId)
			{
				case SearchItemType.Category:
					// The detail view model takes an Item, so only the Id and Name of the search
					// result are copied over.
					Item itm = new Item();
					itm.Id = item.SearchItem.Id;
					itm.Name = item.SearchItem.Name;

					await Navigation.PushAsync(new BraroVan.Pages.Pujas.PujaDetailPage() { BindingContext = new PujaDetailViewModel(this.Navigation, itm) {CatalogTargetMemberDetails= viewModel.CatalogTargetMemberDetails, Navigation = this.Navigation } }, false);
					break;
				case SearchItemType.InnerCategory:
					// The false argument pushes the page without animation, as in the Category
					// case.
					await Navigation.PushAsync(new SearchResultsByCategoryPage() { BindingContext = new SearchResultsByCategoryViewModel(item.SearchItem) { CatalogTargetMemberDetails = viewModel.CatalogTargetMemberDetails, Navigation = this.Navigation } }, false);
					break;
			}

		}
	}
}
