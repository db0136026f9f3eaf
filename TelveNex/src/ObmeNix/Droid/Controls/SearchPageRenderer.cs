/*
 * Puts a search view into the activity's toolbar for a SearchPage and feeds what the user types
 * back to the page. The first attachment sets the toolbar title, inflates the toolbar menu and
 * wires query handlers on the menu's search item. Typing updates SearchText, and submitting also
 * runs SearchCommand. Disposal unhooks the handlers and removes the search item from the toolbar.
 */
using Android.Content;
using Android.Runtime;
using AndroidX.AppCompat.Widget;
using BraroVan.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using SearchView = AndroidX.AppCompat.Widget.SearchView;
using XToolbar = AndroidX.AppCompat.Widget.Toolbar;
using Resource = TelveNex.Droid.Resource;

[assembly: ExportRenderer(typeof(SearchPage), typeof(ObmeNix.Droid.Controls.SearchPageRenderer))]

namespace ObmeNix.Droid.Controls
{
	public class SearchPageRenderer : PageRenderer
	{
		SearchView _searchView;

		public SearchPageRenderer(Context context) : base(context)
		{
		}

		/// <summary>
		/// Looks the toolbar up on the current activity on each call, so the result is null if that
		/// activity has no view with this id.
		/// </summary>
		private XToolbar GetToolbar() 
			=> Xamarin.Essentials.Platform.CurrentActivity.FindViewById<XToolbar>(Resource.Id.toolbar);

		protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
		{
			base.OnElementChanged(e);

			// Continues only when a page is attached for the first time, so the menu is not
			// inflated again on later changes.
			if (e?.NewElement == null || e.OldElement != null)
				return;

			AddSearchToToolBar();
		}

		protected override void Dispose(bool disposing)
		{
			if (_searchView != null)
			{
				_searchView.QueryTextChange -= searchView_QueryTextChange;
				_searchView.QueryTextSubmit -= searchView_QueryTextSubmit;
			}

			var toolbar = GetToolbar();

			toolbar?.Menu?.RemoveItem(Resource.Id.search);

			base.Dispose(disposing);
		}

		private void AddSearchToToolBar()
		{
			var toolbar = GetToolbar();

			if (toolbar == null || Element == null)
				return;

			toolbar.Title = Element.Title;

			toolbar.InflateMenu(Resource.Menu.toolbar_menu);

			_searchView = toolbar.Menu
				?.FindItem(Resource.Id.search)
				?.ActionView
				?.JavaCast<SearchView>();

			if (_searchView == null)
				return;

			_searchView.QueryTextChange += searchView_QueryTextChange;
			_searchView.QueryTextSubmit += searchView_QueryTextSubmit;

			_searchView.QueryHint = (Element as SearchPage)?.SearchPlaceHolderText;

			_searchView.ImeOptions = (int) Android.Views.InputMethods.ImeAction.Search;

			_searchView.InputType = (int) Android.Text.InputTypes.TextVariationFilter;

			// Lets the expanded search view take the full toolbar width.
			_searchView.MaxWidth = int.MaxValue;
		}

		public virtual void searchView_QueryTextSubmit(object sender, SearchView.QueryTextSubmitEventArgs e)
		{
			if (e == null)
				return;

			var element = Element as SearchPage;

			if (element == null)
				return;

			_searchView.ClearFocus();

			element.SearchText = e.NewText;

			element.SearchCommand?.Execute(e.NewText);

			// Marking the event handled tells the search view that the submit was consumed.
			e.Handled = true;
		}

		void searchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
		{
			var element = Element as SearchPage;

			if (element == null)
				return;

			element.SearchText = e?.NewText;
		}
	}
}
