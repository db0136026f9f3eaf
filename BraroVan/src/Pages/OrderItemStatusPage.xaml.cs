/*
 * Defines the order item status page, whose code-behind only loads its compiled XAML and inherits
 * a base page typed to OrderItemStatusViewModel.
 */
using BraroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderItemStatusPage : OrderItemStatusPageXaml
    {
        public OrderItemStatusPage()
        {
            // Builds the controls declared in the XAML, so it must run before they are used.
            InitializeComponent();
        }
    }

    /// <summary>
    /// Fixes the generic base to OrderItemStatusViewModel, giving the page a non-generic type to
    /// inherit.
    /// </summary>
    public abstract class OrderItemStatusPageXaml : BraroVan.Pages.Base.ModelBoundContentPage<OrderItemStatusViewModel>
    {
        protected OrderItemStatusPageXaml()
        {
        }
    }
}
