using BraroVan.Resources.Localization;
using BraroVan.ViewModels;
using Xamarin.Forms;
using BraroVan.Pages.Base;
using Xamarin.Forms.Xaml;
using BraroVan.Delegates;
using FFImageLoading.Forms;
using BraroVan.Models;
using BraroVan.Controls;
using BraroVan.ServicesCommon;
using BraroVan.Utils;
using CalvefenDataAPI.Models;
using BraroVan.Services;

namespace BraroVan.Pages
{
    public abstract class ThreadMessagesPageXaml : ModelBoundContentPage<ThreadMessagesViewModel>
    {
    }

}
