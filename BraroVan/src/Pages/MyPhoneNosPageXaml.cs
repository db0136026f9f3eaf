/*
 * Binds the phone numbers page to its view model through a generic model-bound base page.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels;

namespace BraroVan.Pages
{
	public partial class MyPhoneNosPage : MyPhoneNosPagePageXaml
    {
        public MyPhoneNosPage() : base()
        {
			InitializeComponent();
        }
    }

	public abstract class MyPhoneNosPagePageXaml : ModelBoundContentPage<MyPhoneNosViewModel> {

    }
}
