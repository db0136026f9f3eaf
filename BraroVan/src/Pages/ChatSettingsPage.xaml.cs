/*
 * Chat settings page that loads its compiled XAML on construction and derives from
 * ModelBoundContentPage through a non-generic base.
 */
using BraroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatSettingsPage : ChatSettingsPageXaml
    {
        public ChatSettingsPage()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// Closes the generic base over ChatSettingsViewModel, so the partial page inherits through a
    /// type without type arguments.
    /// </summary>
    public abstract class ChatSettingsPageXaml : Base.ModelBoundContentPage<ChatSettingsViewModel>
    {
    }
}
