/*
 * Entity Framework Core context over the central database, with one DbSet per mapped table;
 * provider and connection come in through the constructor's options, which the test fixture
 * resolves through dependency injection.
 */
using Microsoft.EntityFrameworkCore;

namespace VisitorManagementAPI.Models
{
    public class centraldbContext : DbContext
    {
        public centraldbContext(DbContextOptions<centraldbContext> options)
            : base(options)
        {
        }

        public virtual DbSet<Company> Company { get; set; }
        public virtual DbSet<Location> Location { get; set; }
        public virtual DbSet<Logins> Logins { get; set; }
        public virtual DbSet<Visitors> Visitors { get; set; }
        public virtual DbSet<VisitorAttendance> VisitorAttendance { get; set; }
    }
}
