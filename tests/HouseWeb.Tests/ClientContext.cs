using Bunit;
using HouseWeb.Client.Services;
using HouseWeb.Server;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;

namespace HouseWeb.Tests;

/// <summary>
/// The stand-in server, run in-process once for every test that talks to it.
/// </summary>
public class ServerFixture : WebApplicationFactory<SearchIndex>
{
}

[CollectionDefinition(nameof(ServerFixture))]
public class ServerCollection : ICollectionFixture<ServerFixture>
{
}

/// <summary>
/// A bUnit context holding the client's real stores and services, joined as Program.cs joins
/// them, over an HttpClient to the in-process server, with its content loaded.
/// </summary>
[Collection(nameof(ServerFixture))]
public abstract class ClientContext : BunitContext
{
    protected static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    protected ClientContext(ServerFixture server)
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddSingleton(server.CreateClient());
        Services.AddHouseWebClient();
        Services.RefreshContentAsync().GetAwaiter().GetResult();
    }

    protected NavigationManager Navigation => Services.GetRequiredService<NavigationManager>();

    protected T Service<T>() where T : notnull => Services.GetRequiredService<T>();
}
