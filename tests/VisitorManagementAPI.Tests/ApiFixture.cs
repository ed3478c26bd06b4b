/*
 * Hosts the API in memory for the integration tests. It gives them an HTTP client, the configured
 * API credentials and helpers that seed rows through the app's own database context. xUnit creates
 * one instance for the "api" collection, so every test class in it shares the host, the client and
 * the database.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VisitorManagementAPI.Models;
using Xunit;

namespace VisitorManagementAPI.Tests
{
    /// <summary>
    /// Starts the API through Program.CreateHostBuilder on the MariaDB of src/appsettings.json, with
    /// src/ as the working directory like the README's start command. Each test seeds its own companies.
    /// </summary>
    public class ApiFixture : WebApplicationFactory<Startup>
    {
        public ApiFixture()
        {
            Client = CreateClient();
            // Moves the test process into the app's content root, so the relative wwwroot path
            // read by the visitor tests resolves there.
            Directory.SetCurrentDirectory(Services.GetRequiredService<IWebHostEnvironment>().ContentRootPath);
        }

        public HttpClient Client { get; }

        public String Authun => Services.GetRequiredService<IConfiguration>()["AuthSettings:Username"];
        public String Authpw => Services.GetRequiredService<IConfiguration>()["AuthSettings:Password"];

        /// <summary>
        /// Puts the object in a JSON body even for GET, which is how the GET endpoints receive
        /// their DTO.
        /// </summary>
        public Task<HttpResponseMessage> Send(HttpMethod method, String path, object body) =>
            Client.SendAsync(new HttpRequestMessage(method, path) { Content = JsonContent.Create(body) });

        public async Task<T> WithContext<T>(Func<centraldbContext, Task<T>> work)
        {
            // Each call gets a fresh scope and context, so nothing tracked carries over between
            // calls and saved rows are seen by later requests.
            using var scope = Services.CreateScope();
            return await work(scope.ServiceProvider.GetRequiredService<centraldbContext>());
        }

        public Task<T> Add<T>(T row) where T : class => WithContext(async context =>
        {
            context.Add(row);
            await context.SaveChangesAsync();
            // Returns the same instance with its generated key filled in by SaveChanges, e.g. the
            // Company Id that NewCounter uses next; child attendance rows in a Visitors collection
            // are saved with it.
            return row;
        });

        /// <summary>A new company with one counter of the given number.</summary>
        public async Task<Location> NewCounter(int number)
        {
            var company = await Add(new Company { Name = "Test company" });
            return await Add(new Location { Locationid = number, Companyid = company.Id });
        }

        public static VisitorAttendance Visit(Location counter, DateTime date) =>
            new VisitorAttendance { Date = date, Temperature = 36.6f, Location = counter.Id, Company = counter.Companyid };

        /// <summary>
        /// Twelve hex characters from a new GUID, so each test gets its own NIC.
        /// </summary>
        public static String NewNic() => Guid.NewGuid().ToString("N").Substring(0, 12);
    }

    [CollectionDefinition("api")]
    public class ApiCollection : ICollectionFixture<ApiFixture>
    {
    }
}
