/*
 * Checks the analytics endpoint against a freshly seeded company. Its counts must take in only
 * that company's visits and counters. A zero company must be refused with 400 and a wrong password
 * with 403. Fresh companies keep other tests' rows out of the figures.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Newtonsoft.Json;
using VisitorManagementAPI.DTOs;
using VisitorManagementAPI.Models;
using Xunit;

namespace VisitorManagementAPI.Tests
{
    [Collection("api")]
    public class AnalyticsTests
    {
        private readonly ApiFixture api;
        public AnalyticsTests(ApiFixture api) => this.api = api;

        [Fact]
        public async Task Get_CountsTheCompanysAttendanceOnly()
        {
            var today = DateTime.Today;
            var counter = await api.NewCounter(1);
            // A second counter for the same company, so TotalCounters must be 2.
            await api.Add(new Location { Locationid = 2, Companyid = counter.Companyid });
            var other = await api.NewCounter(1);
            // Two visits today at 08:00 and 08:30, one a month ago, and one at 08:00 for the other
            // company that no figure may count.
            var visits = new List<VisitorAttendance>
            {
                ApiFixture.Visit(counter, today.AddHours(8)), ApiFixture.Visit(counter, today.AddHours(8).AddMinutes(30)),
                ApiFixture.Visit(counter, today.AddMonths(-1)), ApiFixture.Visit(other, today.AddHours(8))
            };
            // The 10:00 visit on the 1st is added only when today is not the 1st; otherwise it
            // would be a third visit today and change TodayCount and the hourly map.
            if (today.Day > 1)
            {
                visits.Add(ApiFixture.Visit(counter, today.AddDays(1 - today.Day).AddHours(10)));
            }
            await api.Add(new Visitors { Nic = ApiFixture.NewNic(), Name = "Analytics", VisitorAttendance = visits });

            var response = await api.Send(HttpMethod.Get, "/Analytics", new VisitorCheckNICDTO { company = counter.Companyid, Authun = api.Authun, Authpw = api.Authpw });

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            var figures = await response.Content.ReadFromJsonAsync<AnalyticsDTO>();
            // Expected visits per day of this month, e.g. {15: 2, 1: 1} when today is the 15th,
            // and {1: 2} on the 1st.
            var days = new Dictionary<int, int> { [today.Day] = 2 };
            if (today.Day > 1)
            {
                days[1] = 1;
            }
            Assert.Equal(2, figures.TodayCount);
            // The month's visit count for this company: 3 on the 15th (two today, one on the 1st),
            // 2 on the 1st.
            Assert.Equal(days.Count + 1, figures.MonthAttendance);
            Assert.Equal(2, figures.TotalCounters);
            // Only today's two visits appear, both in hour 8, so the hourly map covers today only.
            Assert.Equal(new Dictionary<int, int> { [8] = 2 }, JsonConvert.DeserializeObject<Dictionary<int, int>>(figures.HourlyCount));
            Assert.Equal(days, JsonConvert.DeserializeObject<Dictionary<int, int>>(figures.Countfordays));
        }

        [Fact]
        public async Task Get_RefusesCompanyZeroAndAWrongPassword()
        {
            var noCompany = await api.Send(HttpMethod.Get, "/Analytics", new VisitorCheckNICDTO { company = 0, Authun = api.Authun, Authpw = api.Authpw });
            var wrongPassword = await api.Send(HttpMethod.Get, "/Analytics", new VisitorCheckNICDTO { company = 1, Authun = api.Authun, Authpw = "wrong" });

            Assert.Equal(HttpStatusCode.BadRequest, noCompany.StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, wrongPassword.StatusCode);
        }
    }
}
