/*
 * Abstract page type that derives from ModelBoundContentPage using SignInNViewModel, for
 * subclasses to extend.
 */
using BraroVan.ViewModels;

namespace BraroVan.Pages.SignInN
{
    public abstract class SignInNPageXaml : Base.ModelBoundContentPage<SignInNViewModel>
    {
        /// <summary>
        /// Protected and empty, so only derived pages call it.
        /// </summary>
        protected SignInNPageXaml()
        {

        }
    }
}
