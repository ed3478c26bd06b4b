/*
 * Serves one GET that builds a visitor-attendance dashboard for a single company. It checks the
 * request's credentials against configuration, then runs counts and grouped queries over the
 * attendance, visitor and location tables through the shared database context. The grouped results
 * are copied into dictionaries and serialized to indented JSON strings inside an AnalyticsDTO,
 * next to scalar totals. Two helper methods supply today's count and the number of days in the
 * current month, and any exception during the queries becomes a 400 response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using VisitorManagementAPI.DTOs;
using VisitorManagementAPI.Models;

namespace VisitorManagementAPI.Controllers
{
    [Route("[controller]")]
    [ApiController]
    public class AnalyticsController : ControllerBase
    {
        private readonly centraldbContext _context;
        private readonly IConfiguration _configuration;
        public AnalyticsController(centraldbContext context,IConfiguration configuration)
        {
            _context = context;
            _configuration = configuration;
        }


        [HttpGet]
        public async Task<IActionResult> Get(VisitorCheckNICDTO visitor)

        {
            // A company id of zero is treated as missing, so the request is rejected before the
            // credentials are checked.
            if (visitor == null || visitor.company == 0)
            {
                return BadRequest();
            }
            // Both the supplied username and password must equal the AuthSettings values from
            // configuration; a mismatch in either gives 403.
            if(!Equals(visitor.Authun, _configuration["AuthSettings:Username"]) || !Equals(visitor.Authpw, _configuration["AuthSettings:Password"]))
            {
                return StatusCode(StatusCodes.Status403Forbidden);
            }
            try
            {
                // Counts this company's attendance rows dated in the current calendar month and
                // year.
                var attendance = await _context.VisitorAttendance.CountAsync(v => v.Date.Month == DateTime.Today.Month && v.Date.Year.Equals(DateTime.Today.Year) && v.Company == visitor.company);
                // Counts all rows in Visitors, whatever their company.
                var registered = await _context.Visitors.CountAsync();
                var counters = await _context.Location.CountAsync(v => v.Companyid == visitor.company);
                // Groups the month's rows by calendar day; the query is deferred and runs only
                // when the loop below enumerates it.
                var Cfd = _context.VisitorAttendance.Where(v => (v.Date.Month == DateTime.Today.Month && v.Date.Year == DateTime.Today.Year && v.Company == visitor.company)).GroupBy(v => v.Date.Date).Select(g => new { date = g.Key, count = g.Count() });
                // Groups today's rows by hour of day, so keys range from 0 to 23.
                var hc = _context.VisitorAttendance.Where(v => (v.Date.Date.Equals(DateTime.Today.Date) && v.Date.Month.Equals(DateTime.Today.Month) && v.Date.Year.Equals(DateTime.Today.Year) && v.Company == visitor.company)).GroupBy(v => v.Date.Hour).Select(g => new { hour = g.Key, count = g.Count() });
                // Covers the 30 days before today and leaves out today: if today is the 31st of a
                // 31-day month, rows from the 1st up to the end of the 30th are included.
                var lastthirtydays = _context.VisitorAttendance.Where(v => v.Date < DateTime.Today && v.Date >= DateTime.Today.AddDays(-30) && v.Company == visitor.company).GroupBy(v => v.Date.Date).Select(g => new { date = g.Key, count = g.Count() });
                var counts = new Dictionary<int, int>();
                var hcounts = new Dictionary<int, int>();
                var lcounts = new Dictionary<DateTime, int>();
                foreach (var x in Cfd)
                {
                    // The key is the day-of-month number, for example 5 for the fifth; all rows
                    // come from one month, so each day appears once and Add does not hit a
                    // duplicate key.
                    counts.Add(x.date.Day, x.count);
                }
                foreach (var x in hc)
                {
                    hcounts.Add(x.hour, x.count);
                }
                foreach (var x in lastthirtydays)
                {
                    lcounts.Add(x.date, x.count);
                }

                // Today's count comes from the helper, filtered by the same company.
                var td = await GetVisitorCountbyDate(DateTime.Today, visitor.company);
                var Cfdays = await GetDaysCountForTheMonth();
                var res = new AnalyticsDTO();
                res.TodayCount = td;
                res.MonthAttendance = attendance;
                res.TotalCounters = counters;
                res.TotalRegistered = registered;
                res.Totaldays = Cfdays;
                // Each dictionary is sent as JSON text inside a string property, so clients must
                // parse it a second time.
                res.Countfordays = JsonConvert.SerializeObject(counts, Formatting.Indented);
                res.HourlyCount = JsonConvert.SerializeObject(hcounts, Formatting.Indented);
                res.LastThirtyDaysCount = JsonConvert.SerializeObject(lcounts, Formatting.Indented);
                return Ok(res);
            }
            catch (Exception)
            {
                // Any failure in a query or in serialization returns a bare 400.
                return BadRequest();
            }
           
        }

        /// <summary>
        /// Returns the number of days in the current month, for example 29 for February in a leap
        /// year; it contains no await, so it completes synchronously.
        /// </summary>
        public async Task<int> GetDaysCountForTheMonth()
        {
            try
            {
                var today = DateTime.Today;
                var daysinmonth = DateTime.DaysInMonth(today.Year, today.Month);
                return daysinmonth;
            }
            catch (Exception)
            {
                return 0;
            }
           
        }


        /// <summary>
        /// Counts a company's attendance rows that fall on the given date; it returns 0 on any
        /// exception, so a caller cannot tell a failure from a day with no visits.
        /// </summary>
        private async Task <int> GetVisitorCountbyDate(DateTime date,int companyid)
        {
            try
            {
                var attendance = await _context.VisitorAttendance.Where(v=>v.Company==companyid).Where(v => (v.Date.Date.Equals(date.Date) && v.Date.Month.Equals(date.Month))).CountAsync();
                return attendance;
            }
            catch (Exception)
            {
                return 0;
            }
            
        }

        [HttpPost]
        public void Post([FromBody] string value)
        {
        }

        [HttpPut("{id}")]
        public void Put(int id, [FromBody] string value)
        {
        }

        [HttpDelete("{id}")]
        public void Delete(int id)
        {
        }
    }
}
