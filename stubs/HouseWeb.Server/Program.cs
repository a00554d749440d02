// Stand-in for the site's content and search server, which can't be had here. It serves the Blazor
// client (HouseWeb.Client) and answers the client's API over the JSON data files in data/: language
// and navigation content, filter lists, base addresses, the next sitting session, documents and a
// real search over them, select committee reports, videos and attachment downloads.
// Start: dotnet run --project stubs/HouseWeb.Server --urls http://127.0.0.1:5080
using System.Text;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;
using HouseWeb.Server;

var builder = WebApplication.CreateBuilder(args);

// Serves the referenced client's files in every environment, not only in Development.
builder.WebHost.UseStaticWebAssets();

// The data sits beside the built assembly, so an in-process test host finds it too.
builder.Services.AddSingleton(_ => new SearchIndex(Path.Combine(AppContext.BaseDirectory, "data")));

var app = builder.Build();

app.UseBlazorFrameworkFiles();
app.UseStaticFiles();

app.MapGet("/api/content/language", (SearchIndex index) => index.Language);
app.MapGet("/api/content/navigation", (SearchIndex index) => index.Navigation);
app.MapGet("/api/content/filters", (SearchIndex index) => index.Lookups);
app.MapGet("/api/content/baseaddresses", (SearchIndex index) => index.BaseAddresses);
app.MapGet("/api/content/nextsession", (SearchIndex index) => Results.Text(index.NextSession, "text/plain", Encoding.UTF8));

app.MapPost("/api/search", (SearchIndex index, SearchFilters filters) => index.Search(filters));
app.MapPost("/api/v1/search", (SearchIndex index, SearchFilters filters) => index.Search(filters));

// The type segment is not checked: ids are unique across types.
app.MapGet("/api/documents/{type}/{id}", (SearchIndex index, string type, string id) =>
    index.FindDocument(id) is { } document ? Results.Ok<Document>(document) : Results.NotFound());

app.MapGet("/api/selectcommitteereports/{id}", (SearchIndex index, string id) =>
    index.FindReport(id) is { } report ? Results.Ok(report) : Results.NotFound());

app.MapGet("/api/videos", (SearchIndex index, string? billId) => index.VideosForBill(billId));

app.MapGet("/download/{type}/{id}", (SearchIndex index, string type, string id) =>
    index.FindAttachment(id) is { } attachment
        ? Results.File(attachment.Content.ToArray(), attachment.ContentType, attachment.Name)
        : Results.NotFound());

// Any other address is a client route.
app.MapFallbackToFile("index.html");

app.Run();
