/*
 * Partial XAML view class that only builds its markup-declared content.
 */
using BraroVan.Converters;
using BraroVan.Models;
using BraroVan.ViewModels;

namespace BraroVan.Views.Billing
{
    public partial class NetBankingView : NonPersistentSelectedItemListView
    {
        public NetBankingView()
        {
            // Named markup elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
