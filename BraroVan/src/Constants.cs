namespace BraroVan
{
    public static class Constants
    {
        /// <summary>
        /// Nonzero limits the search to categories; 0 searches every item type.
        /// </summary>
        public const int WEB_SEARCH_ONLY_CATEGORY = 1;
    }
}
