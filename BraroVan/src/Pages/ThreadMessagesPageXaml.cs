/*
 * A non-generic base that closes ModelBoundContentPage over ThreadMessagesViewModel, so a page can
 * derive from a plain type.
 */
using BraroVan.ViewModels;
using Xamarin.Forms;
using BraroVan.Pages.Base;
using Xamarin.Forms.Xaml;
using BraroVan.Models;
using BraroVan.Controls;
using BraroVan.Services;

namespace BraroVan.Pages
{
    public abstract class ThreadMessagesPageXaml : ModelBoundContentPage<ThreadMessagesViewModel>
    {
    }

}
