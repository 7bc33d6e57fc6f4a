using System;
using System.Net.Http;
using Fusillade;
using Refit;

namespace SyvaNix.Services
{
    /// <summary>
    /// Refit client of T on the server's base address; bodies and answers in Json.NET's names.
    /// Every priority shares the one client.
    /// </summary>
    public class ApiService<T> : IApiService<T>
    {
        readonly T _api;

        public ApiService(string apiBaseAddress)
        {
            var client = new HttpClient { BaseAddress = new Uri(apiBaseAddress) };
            _api = RestService.For<T>(client, new RefitSettings(new NewtonsoftJsonContentSerializer()));
        }

        public T GetApi(Priority priority) => _api;
    }
}
