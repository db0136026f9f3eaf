/*
 * Declares an abstract settings page that fixes ModelBoundContentPage to SettingsViewModel, with
 * warnings about static fields in generic types and undisposed objects turned off.
 */
#pragma warning disable RECS0108 // Warns about static fields in generic types
#pragma warning disable CC0022 // Should dispose object
namespace BraroVan.Pages
{
    using System.Diagnostics.CodeAnalysis;

    using BraroVan.ViewModels;
    using Models;
    using BraroVan.Pages.Base;

    public abstract class SettingsPageXaml : ModelBoundContentPage<SettingsViewModel>
    {
        /// <summary>
        /// Protected and empty, so only derived pages can construct it, and it runs nothing beyond
        /// the base constructor.
        /// </summary>
        protected SettingsPageXaml()
        {

        }
    }
}
