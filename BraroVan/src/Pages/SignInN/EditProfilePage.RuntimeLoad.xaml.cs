/*
 * Builds the edit-profile page's view at runtime by loading its XAML into this instance and then
 * finding each named control. Each control is stored in a field so code-behind can reach the
 * email, phone, name, date-of-birth and gender inputs, their underline boxes, and the save and
 * cancel buttons. The class also exposes a one-way bindable boolean, EnableBackButtonOverride.
 */
namespace BraroVan.Pages.SignInN
{
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	
	public partial class EditProfilePage : global::BraroVan.Pages.SignInN.EditProfilePageXaml
	{
		    /// <summary>
		    /// Registered as a bool that defaults to false with one-way binding, so a bound source
		    /// value flows to the page but changes made on the page don't flow back.
		    /// </summary>
		    public static readonly BindableProperty EnableBackButtonOverrideProperty = BindableProperty.Create(
		        "EnableBackButtonOverride",
		        typeof(bool),
		        typeof(EditProfilePage),
		        default(bool),
		        BindingMode.OneWay);

		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private void __InitComponentRuntime() {
			// Must run before the lookups below, because FindByName can only find names after the
			// XAML has been loaded and its name scope attached to this page.
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(EditProfilePage));
			// Each lookup is typed to the stated control class, and a name absent from the XAML
			// leaves its field null.
			this.stkContainer = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "stkContainer");
			this.txtEmail = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::XLabs.Forms.Controls.BorderlessEntry>(this, "txtEmail");
			this.bvEmail = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.BoxView>(this, "bvEmail");
			this.txtPhoneNo = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::XLabs.Forms.Controls.BorderlessEntry>(this, "txtPhoneNo");
			this.bvPhoneNo = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.BoxView>(this, "bvPhoneNo");
			this.txtFirstName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::XLabs.Forms.Controls.BorderlessEntry>(this, "txtFirstName");
			this.txtLastName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::XLabs.Forms.Controls.BorderlessEntry>(this, "txtLastName");
			this.bvFirstName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.BoxView>(this, "bvFirstName");
			this.bvLastName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.BoxView>(this, "bvLastName");
			this.pkDOB = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::XLabs.Forms.Controls.NullableDatePicker>(this, "pkDOB");
			this.bvDOB = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.BoxView>(this, "bvDOB");
			this.pkGender = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::XLabs.Forms.Controls.ExtendedPicker>(this, "pkGender");
			this.btnSaveChanges = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>(this, "btnSaveChanges");
			this.btnCancelChanges = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>(this, "btnCancelChanges");
		}
	}
}
