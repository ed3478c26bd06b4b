/*
 * Handles login requests: the posted username, password and company id go to the login service. A
 * matching login row comes back as 200, and no match as 401.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using VisitorManagementAPI.Models;
using VisitorManagementAPI.Services;

namespace VisitorManagementAPI.Controllers
{
    [Route("[controller]")]
    [ApiController]
    public class LoginController : ControllerBase
    {
        private readonly ILoginService _loginService;
        public LoginController(ILoginService loginService)
        {
            _loginService = loginService;
        }

        [HttpPost]
        public async Task<IActionResult> Post(Logins login)
        {
            // A null result means no login row matched all three posted values.
            var log = await _loginService.checkLogin(login.Username, login.Password, login.Companyid).ConfigureAwait(false);
            // A wrong password or another company's id both end here with an empty 401.
            if (log == null)
            {
                return Unauthorized();
            }
            return Ok(log);
        }
    }
}
