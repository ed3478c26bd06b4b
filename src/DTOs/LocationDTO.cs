/*
 * Copies a visit's loaded location row into a flat object of its key, counter number and company
 * id; LocationNavigation must be loaded first, or the copy throws a NullReferenceException.
 */
using VisitorManagementAPI.Models;

namespace VisitorManagementAPI.DTOs
{
    public class LocationDTO
    {
        public int Id { get; set; }
        public int Locationid { get; set; }
        public int Companyid { get; set; }

        public static LocationDTO GetLocationDTOFromVisitorAttendance(VisitorAttendance attendance)
        {
            return new LocationDTO()
            {
                Id = attendance.LocationNavigation.Id,
                Locationid = attendance.LocationNavigation.Locationid,
                Companyid = attendance.LocationNavigation.Companyid
            };
        }
    }
}
