/*
 * Login lookup contract: it returns the matching row, or null when none matches.
 */
using System.Threading.Tasks;
using VisitorManagementAPI.Models;

namespace VisitorManagementAPI.Services
{
    public interface ILoginService
    {
        Task<Logins> checkLogin(string un, string pw, int cmpid);
    }
}
