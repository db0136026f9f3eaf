/*
 * Selects the web API target: production, secured or local variants, some of them tested against
 * development or real databases.
 */
namespace BraroVan
{
    public enum UseWebApiUrl
    {
        Production,
        ProductionTestOnDevDB,
        ProductionTestOnRealDB,
        ProductionSecured,
        ProductionSecuredTestOnDevDB,
        ProductionSecuredTestOnRealDB,
        Local,
        LocalSecured
    }
}
