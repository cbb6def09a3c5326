// Stands in for the app's backend host: the HTTP API under /api that the app's services call and the web
// pages the app loads (/maps, /checkout), served by Kestrel on loopback. Start it in-process with Start.
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace ObneRia.Backend;

public sealed class BackendHost : IDisposable
{
    readonly WebApplication app;

    BackendHost(WebApplication app, string url)
    {
        this.app = app;
        Url = url;
    }

    /// <summary>The address it listens on, e.g. http://127.0.0.1:5080.</summary>
    public string Url { get; }

    /// <summary>
    /// Listens on 127.0.0.1 at the port of url (port 0 takes a free one) with data from the Data folder
    /// beside this assembly and an empty store; returns once it accepts requests.
    /// </summary>
    public static BackendHost Start(string url)
    {
        var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
        builder.WebHost.UseUrls($"http://127.0.0.1:{new Uri(url).Port}");
        builder.Logging.ClearProviders();
        var app = builder.Build();
        var dataDir = Path.Combine(Path.GetDirectoryName(typeof(BackendHost).Assembly.Location), "Data");
        new Api(Catalog.Load(dataDir), new Store()).Map(app);
        app.StartAsync().GetAwaiter().GetResult();
        var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        return new BackendHost(app, address);
    }

    public void WaitForShutdown() => app.WaitForShutdown();

    public void Dispose()
    {
        app.StopAsync().GetAwaiter().GetResult();
        app.DisposeAsync().AsTask().GetAwaiter().GetResult();
    }
}
