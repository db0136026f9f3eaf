/*
 * Defines the two kinds of expert profile menu entry and a bindable menu item whose IsSelected
 * raises change notification; new items default to Profile.
 */
namespace BraroVan.ViewModels
{
	public enum ExpertProfileMenuType
	{
		Profile,
		Readings
	}
	public class ExpertProfileMenuItem : ViewModels.Base.BaseViewModel
	{
		public ExpertProfileMenuItem(): base(null,null)
		{
			ExpertProfileMenuType = ExpertProfileMenuType.Profile;
		}
		public ExpertProfileMenuType ExpertProfileMenuType { get; set; }
		public string MenuTitle { get; set; }
		bool isSelected;
		public bool IsSelected
		{
			get { return isSelected; }
			set { isSelected = value; OnPropertyChanged("IsSelected"); }
		}
	}
}
