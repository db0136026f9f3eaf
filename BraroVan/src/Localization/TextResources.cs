namespace BraroVan.Localization
{
    /// <summary>
    /// Display texts of the main tabs (English).
    /// </summary>
    public static class TextResources
    {
        public static string MainTabs_Experts => "Experts";

        public static string MainTabs_PujaCategoryList => "Pujas";

        public static string MainTabs_ClientBillingSummary => "My Account";

        public static string MainTabs_ExpertEarnings => "My Earnings";
    }
}
