// Stand-in for the vendor's web API server process: starts ServerHost on the loopback address.
namespace BraroVan.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            ServerHost.Build(ServerHost.UrlFromSettings(args)).Run();
        }
    }
}
