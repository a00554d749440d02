/*
 * Starts the WebAssembly client: mounts App at #app, registers an HttpClient on the host's base
 * address and the client services, then refreshes content before running.
 */
using HouseWeb.Client;
using HouseWeb.Client.Services;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");

builder.Services.AddScoped(_ => new HttpClient { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress) });
builder.Services.AddHouseWebClient();

var host = builder.Build();
await host.Services.RefreshContentAsync();
await host.RunAsync();
