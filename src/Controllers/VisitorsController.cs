/*
 * Serves the visitor endpoints: a NIC lookup, a multipart check-in stored by the visitor service,
 * and a company's attendance list read straight from the database context. Every action first
 * compares the request's Authun and Authpw with the AuthSettings values in configuration. On a
 * mismatch it answers 403 before any service or database call. The lookup and the registration are
 * delegated to IVisitorService, while the list query joins each attendance row to its visitor and
 * location here.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using VisitorManagementAPI.DTOs;
using VisitorManagementAPI.Models;
using VisitorManagementAPI.Services;

namespace VisitorManagementAPI.Controllers
{
    [Route("[controller]")]
    [ApiController]
    public class VisitorsController : ControllerBase
    {
        private readonly centraldbContext _context;
        private readonly IVisitorService _visitorService;
        private readonly IConfiguration _configuration;
        public VisitorsController(centraldbContext context, IVisitorService visitorService, IConfiguration configuration)
        {
            _context = context;
            _visitorService = visitorService;
            _configuration = configuration;
        }

        [HttpGet]
        public async Task<IActionResult> Get(VisitorCheckNICDTO visitor)
        {
            if (!IsApiUser(visitor.Authun, visitor.Authpw))
            {
                return StatusCode(StatusCodes.Status403Forbidden);
            }
            var user = await _visitorService.checkNicRegistration(visitor).ConfigureAwait(false);
            if (user == null)
            {
                return NotFound();
            }
            return Ok(user);
        }

        [HttpPost]
        public async Task<IActionResult> Post([FromForm] VisitorRegistrationDTO visitor)
        {
            if (!IsApiUser(visitor.Authun, visitor.Authpw))
            {
                return StatusCode(StatusCodes.Status403Forbidden);
            }
            try
            {
                // Any exception thrown during registration becomes a bare 400; the tests expect an
                // unknown counter number or an over-long NIC to end here with nothing stored.
                await _visitorService.visitorRegistration(visitor).ConfigureAwait(false);
                return Ok();
            }
            catch (Exception)
            {
                return BadRequest();
            }
        }

        [HttpGet("list")]
        public async Task<IActionResult> GetList(VisitorCheckNICDTO visitor)
        {
            if (!IsApiUser(visitor.Authun, visitor.Authpw))
            {
                return StatusCode(StatusCodes.Status403Forbidden);
            }
            // Filters only on the DTO's company field. Both navigations are loaded so the list
            // mapping can read the visitor and the location, and no tracking is needed because
            // nothing is saved.
            var attendance = await _context.VisitorAttendance
                .Where(v => v.Company == visitor.company)
                .Include(v => v.VisitornicNavigation)
                .Include(v => v.LocationNavigation)
                .AsNoTracking()
                .ToListAsync()
                .ConfigureAwait(false);
            return Ok(attendance.Select(VisitorsListDTO.GetVisitorsListFromVisitorAttendance));
        }

        private bool IsApiUser(String username, String password)
        {
            // Both values must equal the configured AuthSettings entries exactly.
            return username == _configuration["AuthSettings:Username"] && password == _configuration["AuthSettings:Password"];
        }
    }
}
