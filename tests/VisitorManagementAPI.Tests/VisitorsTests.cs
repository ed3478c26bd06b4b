/*
 * Drives the visitor endpoints end to end on the fixture's database: multipart check-ins, the NIC
 * lookup with its access rule, the latest-visit time and the company attendance list. Each test
 * seeds its own companies and NICs. It then checks both the HTTP status and the rows or files left
 * behind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using VisitorManagementAPI.DTOs;
using VisitorManagementAPI.Models;
using Xunit;

namespace VisitorManagementAPI.Tests
{
    [Collection("api")]
    public class VisitorsTests
    {
        private readonly ApiFixture api;
        public VisitorsTests(ApiFixture api) => this.api = api;

        /// <summary>
        /// Builds the form the POST action binds; counterNumber goes into Location as the counter's
        /// number within the company, and a given photo is sent as the File part under fileName.
        /// </summary>
        private Task<HttpResponseMessage> CheckIn(int company, int counterNumber, String nic, String name, byte[] photo, String fileName = "photo.jpg")
        {
            var form = new MultipartFormDataContent
            {
                { new StringContent(nic), "Nic" }, { new StringContent(name), "Name" },
                { new StringContent("Colombo"), "Address" }, { new StringContent("771234567"), "Telephone" },
                { new StringContent("36.5"), "Temperature" }, { new StringContent("1"), "Access" },
                { new StringContent(counterNumber.ToString()), "Location" }, { new StringContent(company.ToString()), "Company" },
                { new StringContent(api.Authun), "Authun" }, { new StringContent(api.Authpw), "Authpw" }
            };
            if (photo != null)
            {
                form.Add(new ByteArrayContent(photo), "File", fileName);
            }
            return api.Client.PostAsync("/Visitors", form);
        }

        /// <summary>
        /// Sends the lookup as a JSON body on GET and returns only the status, which is all the
        /// access test needs.
        /// </summary>
        private async Task<HttpStatusCode> CheckNic(String nic, int access, int company)
        {
            var response = await api.Send(HttpMethod.Get, "/Visitors", new VisitorCheckNICDTO { Nic = nic, access = access, company = company, Authun = api.Authun, Authpw = api.Authpw });
            return response.StatusCode;
        }

        [Fact]
        public async Task Post_RegistersAFirstVisitWithItsPhotoAndAddsTheNext()
        {
            var counter = await api.NewCounter(3);
            var nic = ApiFixture.NewNic();
            // A short byte array whose copy on disk is later compared byte for byte.
            var photo = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 };

            var first = await CheckIn(counter.Companyid, 3, nic, "Sunil", photo);
            // The second check-in sends a new name and no photo. The asserts expect the name
            // replaced, the first photo kept and two attendance rows.
            var second = await CheckIn(counter.Companyid, 3, nic, "Sunil Perera", null);

            Assert.Equal(HttpStatusCode.OK, first.StatusCode);
            Assert.Equal(HttpStatusCode.OK, second.StatusCode);
            var visitor = await api.WithContext(c => c.Visitors.Include(v => v.VisitorAttendance).AsNoTracking().SingleAsync(v => v.Nic == nic));
            Assert.Equal("Sunil Perera", visitor.Name);
            // Access ends up as the company the visitor checked in at.
            Assert.Equal(counter.Companyid, visitor.Access);
            Assert.Equal(2, visitor.VisitorAttendance.Count);
            // Each row holds the location row's key, not the posted number 3, so registration must
            // turn the counter number into that key.
            Assert.All(visitor.VisitorAttendance, a => Assert.Equal(counter.Id, a.Location));
            // Imagepath is stripped of leading slashes and joined under wwwroot in the app's
            // content root; the file is deleted afterwards so reruns leave nothing behind.
            var file = Path.Combine("wwwroot", visitor.Imagepath.TrimStart('/'));
            Assert.Equal(photo, File.ReadAllBytes(file));
            File.Delete(file);
        }

        [Fact]
        public async Task Post_StoresNoPhotoWithAPageExtension()
        {
            var counter = await api.NewCounter(1);
            var nic = ApiFixture.NewNic();

            // Three bytes sent under an .html name: the check-in still succeeds, but no image path
            // may be stored.
            var response = await CheckIn(counter.Companyid, 1, nic, "Page", new byte[] { 60, 98, 62 }, "photo.html");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Null(await api.WithContext(c => c.Visitors.Where(v => v.Nic == nic).Select(v => v.Imagepath).SingleAsync()));
        }

        [Fact]
        public async Task Post_ToAnUnknownCounterOrWithATooLongNic_Returns400AndStoresNothing()
        {
            var counter = await api.NewCounter(1);
            var nic = ApiFixture.NewNic();
            // Twenty-one characters, nine more than NewNic gives.
            var longNic = nic + "123456789";

            // This company only has counter 1, so counter number 2 is unknown.
            var response = await CheckIn(counter.Companyid, 2, nic, "Nobody", null);
            var tooLong = await CheckIn(counter.Companyid, 1, longNic, "Nobody", null);

            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            Assert.False(await api.WithContext(c => c.Visitors.AnyAsync(v => v.Nic == nic)));
            Assert.Equal(HttpStatusCode.BadRequest, tooLong.StatusCode);
            // Neither failed check-in may leave an attendance row for this fresh company.
            Assert.False(await api.WithContext(c => c.VisitorAttendance.AnyAsync(v => v.Company == counter.Companyid)));
        }

        [Fact]
        public async Task Get_FindsAVisitorOnlyWhereItsAccessAllows()
        {
            var own = await api.NewCounter(1);
            var other = await api.NewCounter(1);
            // Access set to its own company restricts this visitor, while Access 0 leaves the next
            // one open.
            var restricted = await api.Add(new Visitors { Nic = ApiFixture.NewNic(), Name = "Restricted", Access = own.Companyid });
            var open = await api.Add(new Visitors { Nic = ApiFixture.NewNic(), Name = "Open", Access = 0 });

            // A restricted visitor is found only with access 1 and its own company, and an open
            // one with access 0 from another company. An unknown NIC is never found.
            Assert.Equal(HttpStatusCode.OK, await CheckNic(restricted.Nic, 1, own.Companyid));
            Assert.Equal(HttpStatusCode.NotFound, await CheckNic(restricted.Nic, 1, other.Companyid));
            Assert.Equal(HttpStatusCode.NotFound, await CheckNic(restricted.Nic, 0, own.Companyid));
            Assert.Equal(HttpStatusCode.OK, await CheckNic(open.Nic, 0, other.Companyid));
            Assert.Equal(HttpStatusCode.NotFound, await CheckNic(ApiFixture.NewNic(), 0, own.Companyid));
        }

        [Fact]
        public async Task Get_GivesTheVisitorsOwnLatestVisit()
        {
            var counter = await api.NewCounter(1);
            var yesterday = DateTime.Today.AddDays(-1).AddHours(10);
            // The queried visitor's latest visit is yesterday at 10:00; a visit today by someone
            // else must not count.
            var earlier = await api.Add(new Visitors { Nic = ApiFixture.NewNic(), Name = "Earlier", VisitorAttendance = new List<VisitorAttendance> { ApiFixture.Visit(counter, yesterday.AddDays(-1)), ApiFixture.Visit(counter, yesterday) } });
            await api.Add(new Visitors { Nic = ApiFixture.NewNic(), Name = "Later", VisitorAttendance = new List<VisitorAttendance> { ApiFixture.Visit(counter, DateTime.Today.AddHours(9)) } });

            var response = await api.Send(HttpMethod.Get, "/Visitors", new VisitorCheckNICDTO { Nic = earlier.Nic, company = counter.Companyid, Authun = api.Authun, Authpw = api.Authpw });

            // LatestDateTime must be this visitor's own latest visit, not the company's latest.
            Assert.Equal(yesterday, (await response.Content.ReadFromJsonAsync<VisitorCheckNICDTO>()).LatestDateTime);
        }

        [Fact]
        public async Task GetList_HoldsTheCompanysRowsWithVisitorAndLocation()
        {
            var counter = await api.NewCounter(5);
            // Another company with the same counter number 5, so filtering on counter number alone
            // would mix in its visit.
            var other = await api.NewCounter(5);
            var visits = new List<VisitorAttendance>
            {
                ApiFixture.Visit(counter, DateTime.Now), ApiFixture.Visit(counter, DateTime.Now), ApiFixture.Visit(other, DateTime.Now)
            };
            await api.Add(new Visitors { Nic = ApiFixture.NewNic(), Name = "Listed", VisitorAttendance = visits });

            var response = await api.Send(HttpMethod.Get, "/Visitors/list", new VisitorCheckNICDTO { company = counter.Companyid, Authun = api.Authun, Authpw = api.Authpw });
            var refused = await api.Send(HttpMethod.Get, "/Visitors/list", new VisitorCheckNICDTO { company = counter.Companyid, Authun = api.Authun, Authpw = "wrong" });

            var rows = await response.Content.ReadFromJsonAsync<List<VisitorsListDTO>>();
            Assert.Equal(2, rows.Count);
            Assert.All(rows, r => Assert.Equal("Listed", r.VisitornicNavigation.Name));
            // Locations.Id must be the seeded counter's row key, taken from the included location.
            Assert.All(rows, r => Assert.Equal(counter.Id, r.Locations.Id));
            Assert.Equal(HttpStatusCode.Forbidden, refused.StatusCode);
        }
    }
}
