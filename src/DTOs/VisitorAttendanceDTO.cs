using VisitorManagementAPI.Models;

namespace VisitorManagementAPI.DTOs
{
    public class VisitorAttendanceDTO
    {
        /// <summary>
        /// Location must already hold the location row's Id, not the counter's number.
        /// </summary>
        public static VisitorAttendance GetVisitorAttendanceFromVisitorRegistrationDTO(VisitorRegistrationDTO visitorRegistration)
        {
            return new VisitorAttendance()
            {
                Visitornic = visitorRegistration.Nic,
                Date = visitorRegistration.Date,
                Temperature = visitorRegistration.Temperature,
                Location = visitorRegistration.Location,
                Company = visitorRegistration.Company
            };
        }
    }
}
