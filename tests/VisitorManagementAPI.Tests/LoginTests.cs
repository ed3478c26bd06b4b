/*
 * Checks the login endpoint against a login seeded for one of two fresh companies. The exact
 * username, password and company give 200 with that login's company id. A wrong password or the
 * other company's id give 401.
 */
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using VisitorManagementAPI.Models;
using Xunit;

namespace VisitorManagementAPI.Tests
{
    [Collection("api")]
    public class LoginTests
    {
        private readonly ApiFixture api;
        public LoginTests(ApiFixture api) => this.api = api;

        [Fact]
        public async Task Post_AcceptsOnlyTheCompanysUserAndPassword()
        {
            var counter = await api.NewCounter(1);
            // A second company with no login rows; a correct username and password must not carry
            // over to it.
            var other = await api.NewCounter(1);
            await api.Add(new Logins { Username = "guard", Password = "guardpw", Companyid = counter.Companyid });

            var right = await api.Send(HttpMethod.Post, "/Login", new Logins { Username = "guard", Password = "guardpw", Companyid = counter.Companyid });
            var wrongPassword = await api.Send(HttpMethod.Post, "/Login", new Logins { Username = "guard", Password = "nope", Companyid = counter.Companyid });
            var otherCompany = await api.Send(HttpMethod.Post, "/Login", new Logins { Username = "guard", Password = "guardpw", Companyid = other.Companyid });

            Assert.Equal(HttpStatusCode.OK, right.StatusCode);
            Assert.Equal(counter.Companyid, (await right.Content.ReadFromJsonAsync<Logins>()).Companyid);
            Assert.Equal(HttpStatusCode.Unauthorized, wrongPassword.StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, otherCompany.StatusCode);
        }
    }
}
