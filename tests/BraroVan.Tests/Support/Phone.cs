using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BraroVan.Server;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace BraroVan.Tests.Support
{
    /// <summary>
    /// The program as a person runs it: the server stand-in on a loopback port of its own, and the device stand-in
    /// (stubs/Device, which starts MainActivity) as a separate process fed with commands.
    /// </summary>
    public sealed class Phone : IAsyncDisposable
    {
        public WebApplication Server { get; }
        public string DataFolder { get; } = Path.Combine(Path.GetTempPath(), "brarovan-phone-" + Guid.NewGuid().ToString("N"));

        readonly bool ownsServer;

        Phone(WebApplication server, bool ownsServer = true)
        {
            Server = server;
            this.ownsServer = ownsServer;
        }

        public static async Task<Phone> StartAsync()
        {
            var server = ServerHost.Build("http://127.0.0.1:0");
            await server.StartAsync();
            return new Phone(server);
        }

        /// <summary>A second phone (its own data folder) on the same server, e.g. the expert's beside the client's.</summary>
        public Phone Another() => new Phone(Server, false);

        /// <summary>
        /// Starts the phone, feeds it the commands (one a line) and returns all it printed. A command given as a
        /// function is sent once it answers non-null (e.g. a code the server has just "sent"; see SentTo).
        /// </summary>
        public string Run(params object[] commands) => RunWith("", commands);

        /// <summary>Run, with the device's start options (e.g. "--deepLinkParam 0").</summary>
        public string RunWith(string options, params object[] commands)
        {
            var here = AppContext.BaseDirectory;
            var root = here;
            while (!File.Exists(Path.Combine(root, "BraroVan.sln")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            var configuration = new DirectoryInfo(here).Parent.Name;
            var device = Path.Combine(root, "stubs", "Device", "bin", configuration, "net10.0", "Device.dll");
            var start = new ProcessStartInfo("dotnet", "\"" + device + "\" " + options)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            start.Environment["DEVICE_DATA_DIR"] = DataFolder;
            start.Environment["BRAROVAN_API_URL"] = ServerHost.BoundUrl(Server).TrimEnd('/') + "/";
            using (var process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                var errors = process.StandardError.ReadToEndAsync();
                foreach (var command in commands)
                    process.StandardInput.WriteLine(command as string ?? WaitFor((Func<string>)command));
                process.StandardInput.Close();
                if (!process.WaitForExit(180000))
                    process.Kill();
                return output.Result + errors.Result;
            }
        }

        /// <summary>Run on a thread of its own, so that two phones (a client and an expert) go on side by side.</summary>
        public Task<string> RunAsync(params object[] commands) => Task.Run(() => Run(commands));

        /// <summary>A command sent once the server's store shows <paramref name="done"/> (see Run).</summary>
        public Func<string> When(Func<Store, bool> done, string command)
        {
            var store = Server.Services.GetRequiredService<Store>();
            return () =>
            {
                lock (store.Gate)
                    return done(store) ? command : null;
            };
        }

        /// <summary>The code (OTP, reset-link code) of the newest message the server sent to the address; null if none.</summary>
        public string SentTo(string to)
        {
            var store = Server.Services.GetRequiredService<Store>();
            lock (store.Gate)
                return store.Outbox.LastOrDefault(m => m.To == to)?.Code;
        }

        static string WaitFor(Func<string> command)
        {
            for (int i = 0; i < 600; i++)
            {
                var line = command();
                if (line != null)
                    return line;
                Thread.Sleep(100);
            }
            return "show";
        }

        public async ValueTask DisposeAsync()
        {
            if (!ownsServer)
                return;
            await Server.StopAsync();
            await Server.DisposeAsync();
        }
    }
}
