// Stand-in for the game's web server: hosts the sign-in service stand-in (SignInService.cs) and the
// licence server stand-in (LicenceServer.cs) on 127.0.0.1, with accounts kept in memory.
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.Logging;

namespace GamesServer
{
    public static class StandInServer
    {
        /// <summary>Builds and starts the server (does not block), serving the accounts given.
        /// "http://127.0.0.1:0" binds a free port; read the real one with Address(app).</summary>
        public static WebApplication Start(string url, Accounts accounts)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions());
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url);

            var app = builder.Build();
            SignInService.Map(app, accounts);
            LicenceServer.Map(app);
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        /// <summary>The address the server really listens on, e.g. "http://127.0.0.1:5080".</summary>
        public static string Address(WebApplication app)
        {
            var feature = ((IApplicationBuilder)app).ServerFeatures.Get<IServerAddressesFeature>();
            return feature.Addresses.First();
        }
    }
}
