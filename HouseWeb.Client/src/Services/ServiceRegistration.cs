using FluentValidation;
using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models.Search;
using HouseWeb.Core.Domain.Validators;

namespace HouseWeb.Client.Services;

/// <summary>
/// Joins the client's stores and services, as Program.cs starts them. The HttpClient they share
/// is registered by the caller.
/// </summary>
public static class ServiceRegistration
{
    public static IServiceCollection AddHouseWebClient(this IServiceCollection services)
    {
        services.AddScoped<ILanguageStore, LanguageStore>();
        services.AddScoped<IMenuStore, MenuStore>();
        services.AddScoped<IFilterStore, FilterStore>();
        services.AddScoped<IBaseAddressesStore, BaseAddressesStore>();
        services.AddScoped<IDataStore, DataStore>();
        services.AddScoped<ILinkBuilder, LinkBuilder>();
        services.AddScoped<IHistoryService, HistoryService>();
        // FluentValidationValidator finds the validator for an EditForm's model here.
        services.AddTransient<IValidator<SearchFilters>, SearchFiltersValidator>();
        return services;
    }

    /// <summary>
    /// Loads the language, menu, filter and base-address content from the server.
    /// </summary>
    public static async Task RefreshContentAsync(this IServiceProvider services)
    {
        await services.GetRequiredService<ILanguageStore>().RefreshContent();
        await services.GetRequiredService<IMenuStore>().RefreshContent();
        await services.GetRequiredService<IFilterStore>().RefreshContent();
        await services.GetRequiredService<IBaseAddressesStore>().RefreshContent();
    }
}
