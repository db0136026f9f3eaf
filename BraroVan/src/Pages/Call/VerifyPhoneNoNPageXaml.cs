using BraroVan.Pages.Base;
using BraroVan.ViewModels;

namespace BraroVan.Pages.Call
{
    /// <summary>
    /// Non-generic base closing ModelBoundContentPage over VerifyPhoneNoNViewModel, so the XAML
    /// partial class derives from a plain type.
    /// </summary>
    public abstract class VerifyPhoneNoNPageXaml : ModelBoundContentPage<VerifyPhoneNoNViewModel>
    {
    }
}
