/*
 * Root view model that adds only the fixed name "Root" to the base state.
 */
using BraroVan.Services;
using BraroVan.Statics;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;


namespace BraroVan.ViewModels
{
	public class MyRootViewModel : BaseViewModel
	{
		public string Name
		{
			get
			{
				return "Root";
			}
		}
		public MyRootViewModel():base()
		{
		}
	}
}
