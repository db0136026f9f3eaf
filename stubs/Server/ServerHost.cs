// Stand-in for the vendor's web API server: the ASP.NET Core host. It serves the app's wire convention
// (POST {base}api/{MemberName} with Newtonsoft JSON, POST {base}token for the OAuth2 web-API token), the
// images the app downloads, the app site's About pages (files under pages/) and the password-reset page its
// e-mails link to, on the loopback address only.
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Logging;
using BraroVan.Server.Routes;

namespace BraroVan.Server
{
    public static class ServerHost
    {
        #region Settings

        /// <summary>
        /// The address the server listens on when neither --urls nor BRAROVAN_SERVER_URL says otherwise.
        /// </summary>
        public const string DefaultUrl = "http://127.0.0.1:5080";

        public const string UrlVariable = "BRAROVAN_SERVER_URL";

        public const string SeedVariable = "BRAROVAN_SERVER_SEED";

        /// <summary>
        /// --urls URL (or --urls=URL) on the command line, else BRAROVAN_SERVER_URL, else DefaultUrl.
        /// </summary>
        public static string UrlFromSettings(string[] args)
        {
            for (int i = 0; args != null && i < args.Length; i++)
            {
                if (args[i] == "--urls" && i + 1 < args.Length)
                {
                    return args[i + 1];
                }
                if (args[i].StartsWith("--urls="))
                {
                    return args[i].Substring("--urls=".Length);
                }
            }
            string url = Environment.GetEnvironmentVariable(UrlVariable);
            return string.IsNullOrWhiteSpace(url) ? DefaultUrl : url.Trim();
        }

        #endregion

        #region Host

        /// <summary>
        /// Builds the server on url (loopback only; port 0 picks a free port, see BoundUrl) with the store
        /// seeded from seedPath (default: BRAROVAN_SERVER_SEED, else seed.json beside the assembly).
        /// Start it with Run/StartAsync, stop it with StopAsync; the Store is a service of the app.
        /// </summary>
        public static WebApplication Build(string url, string seedPath = null)
        {
            Uri uri = new Uri(url);
            if (!uri.IsLoopback)
            {
                throw new ArgumentException("The web API stand-in listens on the loopback address only, not on " + url);
            }
            if (string.IsNullOrEmpty(seedPath))
            {
                seedPath = Environment.GetEnvironmentVariable(SeedVariable);
            }
            if (string.IsNullOrEmpty(seedPath))
            {
                seedPath = Path.Combine(AppContext.BaseDirectory, "seed.json");
            }

            Store store = Store.Load(seedPath);
            ApiRoutes routes = new ApiRoutes();
            AccountRoutes.Register(routes);
            MessengerRoutes.Register(routes);
            CatalogueRoutes.Register(routes);
            BillingRoutes.Register(routes);
            MailBoxRoutes.Register(routes);
            BrowseRoutes.Register(routes);
            CommerceRoutes.Register(routes);
            ExpertSettingsRoutes.Register(routes);
            PhoneRoutes.Register(routes);
            SessionRoutes.Register(routes);
            TelephonyRoutes.Register(routes);
            QuestionRoutes.Register(routes);
            BillRoutes.Register(routes);

            WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = new string[0],
                ContentRootPath = AppContext.BaseDirectory
            });
            builder.Logging.ClearProviders();
            builder.Logging.AddSimpleConsole();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url);
            builder.Services.AddSingleton(store);
            builder.Services.AddSingleton(routes);

            WebApplication app = builder.Build();
            app.MapMethods("/", new[] { "GET", "HEAD" }, () => "BraroVan web API stand-in");
            app.MapPost("/api/{name}", http => routes.Dispatch(http, store));
            app.MapPost("/token", http => TokenEndpoint.Handle(http, store));
            app.MapGet("/images/{name}", http => CatalogueRoutes.ServeImage(http, store));
            app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(Path.Combine(AppContext.BaseDirectory, "pages")), RequestPath = "/pages" });
            app.MapGet("/account/resetpassword", http => PasswordResetPage.Show(http, store));
            app.MapPost("/account/resetpassword", http => PasswordResetPage.Submit(http, store));
            GatewayPage.Map(app, store);
            SignalREndpoint.Map(app, store);
            SessionRoutes.MapPushFetch(app, store);
            app.MapFallback(http =>
            {
                Log.Line("[404] " + http.Request.Method + " " + http.Request.Path + http.Request.QueryString);
                http.Response.StatusCode = StatusCodes.Status404NotFound;
                return System.Threading.Tasks.Task.CompletedTask;
            });
            app.Lifetime.ApplicationStarted.Register(() => Log.Line("[server] web API stand-in listening on " + BoundUrl(app)
                + " (" + store.Accounts.Count + " members, seed " + seedPath + ")"));
            return app;
        }

        /// <summary>
        /// The address the started server really listens on (with the port Kestrel chose for port 0),
        /// ending in "/".
        /// </summary>
        public static string BoundUrl(WebApplication app)
        {
            IServerAddressesFeature addresses = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>();
            string url = addresses?.Addresses.FirstOrDefault() ?? app.Urls.FirstOrDefault();
            return url == null ? null : url.TrimEnd('/') + "/";
        }

        #endregion
    }
}
