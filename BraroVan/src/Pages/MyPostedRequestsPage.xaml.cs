/*
 * XAML-compiled page whose construction only loads its markup; the view-model binding comes from
 * the base.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BraroVan.Pages.Base;
using BraroVan.Models;
using BraroVan.ViewModels;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyPostedRequestsPage : MyPostedRequestsPageXaml
    {
        public MyPostedRequestsPage()
        {
            InitializeComponent();
        }
    }
    
    /// <summary>
    /// Closes the generic base over MyPostedRequestsViewModel, giving the page above a non-generic
    /// parent.
    /// </summary>
    public abstract class MyPostedRequestsPageXaml : ModelBoundContentPage<MyPostedRequestsViewModel>
    {
        
    }
}
