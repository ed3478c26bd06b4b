/*
 * Checks visitors by NIC and records their attendance against a MySQL-backed context. Each method
 * opens its own service scope for a fresh context. checkNicRegistration finds a visitor visible to
 * the requesting company and adds the date of the latest attendance. visitorRegistration first
 * tries to insert an attendance row. If that row's visitor is missing, the foreign-key failure
 * makes it create the visitor, with an uploaded image and the attendance nested, in a new context.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VisitorManagementAPI.DTOs;
using VisitorManagementAPI.Models;

namespace VisitorManagementAPI.Services
{
    public class VisitorService : IVisitorService
    {
        private readonly IServiceScopeFactory scopeFactory;

        public VisitorService(IServiceScopeFactory serviceScopeFactory)
        {
            scopeFactory = serviceScopeFactory;
        }

        public async Task<VisitorCheckNICDTO> checkNicRegistration(VisitorCheckNICDTO nic)
        {
            using IServiceScope serviceScope = scopeFactory.CreateScope();
            centraldbContext context = serviceScope.ServiceProvider.GetRequiredService<centraldbContext>();




            VisitorCheckNICDTO user = new VisitorCheckNICDTO();

            try
            {

                    // With a nonzero access flag, the visitor may have Access equal to the
                    // requested company or 0; otherwise only Access 0 matches.
                    if (nic.access != 0)
                    {
                        user = await context.Visitors.Where(v => v.Nic == nic.Nic).Where(v => v.Access == nic.company || v.Access == 0)
                        .Select(v => VisitorCheckNICDTO.GetVisitorCheckNICDTOFromVisitor(v))
                            .AsNoTracking()
                            .FirstOrDefaultAsync()
                            .ConfigureAwait(false);
                    }
                    else
                    {
                        user = await context.Visitors.Where(v => v.Nic == nic.Nic && v.Access == 0)
                            .Select(v => VisitorCheckNICDTO.GetVisitorCheckNICDTOFromVisitor(v))
                            .AsNoTracking()
                            .FirstOrDefaultAsync()
                            .ConfigureAwait(false);
                    }

                Location loc = await context.Location.Where(l => l.Id == nic.company)
                    .FirstOrDefaultAsync()
                    .ConfigureAwait(false);

                    // The highest Id is taken as the most recent attendance for this NIC, across
                    // every company and location.
                    VisitorAttendance va = await context.VisitorAttendance
                    .Where(v => v.Visitornic == nic.Nic)
                    .OrderByDescending(v => v.Id)
                    .AsNoTracking()
                    .FirstOrDefaultAsync()                    
                    .ConfigureAwait(false);


                    // A null result means no visible visitor. A visitor with no attendance is
                    // returned with LatestDateTime left unset.
                    if (user == null) { return null; }

                    if (va == null) { return user; }

                    user.LatestDateTime = va.Date;

                    return user;

            }
            catch (Exception) { throw new Exception(); }

            
        }

        public async Task visitorRegistration(VisitorRegistrationDTO visitor)
        {
            using IServiceScope serviceScope = scopeFactory.CreateScope();
            centraldbContext context = serviceScope.ServiceProvider.GetRequiredService<centraldbContext>();


            // Maps the caller's Locationid and Companyid pair to the row's Id. When no row
            // matches, FirstOrDefault yields 0.
            int loc = await context.Location.
                     Where(l => visitor.Location == l.Locationid && visitor.Company == l.Companyid)
                    .Select(l => l.Id)
                    .FirstOrDefaultAsync()
                    .ConfigureAwait(false);

            // These overwrite the DTO, so the attendance rows built below, in either branch, use
            // the resolved Id and the same timestamp.
            visitor.Location = loc;
            visitor.Date = DateTime.Now;

            VisitorAttendance va = VisitorAttendanceDTO.GetVisitorAttendanceFromVisitorRegistrationDTO(visitor);
            await context.VisitorAttendance.AddAsync(va)
            .ConfigureAwait(false);

            try
            {
                // Saving the attendance first is how an existing visitor is detected: a missing
                // visitor fails the foreign key and jumps to the catch.
                await context.SaveChangesAsync().ConfigureAwait(false);

                using IServiceScope serviceScopenew = scopeFactory.CreateScope();
                centraldbContext contextnew = serviceScopenew.ServiceProvider.GetRequiredService<centraldbContext>();


                Visitors visi = await contextnew.Visitors.Where(v => v.Nic == visitor.Nic)
                    .FirstOrDefaultAsync()
                    .ConfigureAwait(false);

                visi.Name = visitor.Name;
                visi.Telephone = visitor.Telephone;
                visi.Address = visitor.Address;

                contextnew.Visitors.Update(visi);
                await contextnew.SaveChangesAsync().ConfigureAwait(false);


            }
            catch (DbUpdateException e)
            {
                // Only a missing referenced row, meaning no visitor with this NIC, leads to
                // creating a visitor. Any other database error is rethrown unchanged.
                if(((MySqlConnector.MySqlException)e.InnerException).ErrorCode == MySqlConnector.MySqlErrorCode.NoReferencedRow2)
                {
                    string pth = await Utilities.UploadFile(visitor.File, "visitorimages").ConfigureAwait(false);

                    // Nesting the attendance in the new visitor makes one save insert both rows,
                    // with the visitor row inserted first.
                    Visitors visi = new Visitors()
                    {
                        Nic = visitor.Nic,
                        Address = visitor.Address,
                        Name = visitor.Name,
                        Telephone = visitor.Telephone,
                        Imagepath = pth,
                        Access = (visitor.Access != 0) ? visitor.Company : visitor.Access,
                        VisitorAttendance = new List<VisitorAttendance>()
                {
                    new VisitorAttendance()
                    {
                        Date = visitor.Date,
                        Temperature = visitor.Temperature,
                        Location = visitor.Location,
                        Company = visitor.Company,
                    }
                }

                    };

                    using IServiceScope serviceScopenew = scopeFactory.CreateScope();
                    centraldbContext contextnew = serviceScopenew.ServiceProvider.GetRequiredService<centraldbContext>();

                    contextnew.Visitors.Add(visi);
                    try
                    {
                        await contextnew.SaveChangesAsync().ConfigureAwait(false);
                    }
                    catch(DbUpdateException)
                    {
                        throw new Exception();
                    }
                }
                else
                {
                    throw;
                }
            }
        }
    }
}
