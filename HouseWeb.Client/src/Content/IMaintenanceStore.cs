/*
 * Declares a single asynchronous call, taking no arguments, that returns a
 * MaintenanceConfiguration.
 */
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using HouseWeb.Core.Domain.Models;

namespace HouseWeb.Client.Content
{
    public interface IMaintenanceStore
    {
        Task<MaintenanceConfiguration> GetConfiguration();
    }
}
