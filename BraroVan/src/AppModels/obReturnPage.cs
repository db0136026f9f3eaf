/*
 * Holds one ReturnPage value, which stays None until the code using it sets another.
 */
namespace BraroVan.AppModels
{
    public class obReturnPage
    {

        public obReturnPage()
        {
            // Set default/startup return page id
            ReturnPage = ReturnPage.None;
        }

        public ReturnPage ReturnPage
        {
            get;
            set;
        }
    }
}
