/*
 * Looks up a login row for a company by matching the username and password exactly. Each call
 * opens its own dependency-injection scope to get a fresh database context.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using VisitorManagementAPI.Models;

namespace VisitorManagementAPI.Services
{
    public class LoginService : ILoginService
    {
        private readonly IServiceScopeFactory scopeFactory;

        public LoginService(IServiceScopeFactory serviceScopeFactory)
        {
            this.scopeFactory = serviceScopeFactory;
        }

        /// <summary>
        /// Returns the first row whose Companyid, Username and Password all equal the arguments. It
        /// returns null when no row matches, so callers must check for null before use.
        /// </summary>
        public async Task<Logins> checkLogin(string un, string pw,int cmpid)
        {
            using IServiceScope serviceScope = scopeFactory.CreateScope();
            centraldbContext context = serviceScope.ServiceProvider.GetRequiredService<centraldbContext>();

            Logins log = await context.Logins
            .Where(l => l.Companyid == cmpid)
            .Where(l => l.Username == un && l.Password == pw)
             .FirstOrDefaultAsync()
                     .ConfigureAwait(false);

            if (log == null) { return null; }

            return log;
        }
    }
}
