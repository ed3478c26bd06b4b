/*
 * Flattens the visitor row attached to an attendance record into its NIC, name, address, telephone
 * and image path.
 */
using System;
using VisitorManagementAPI.Models;

namespace VisitorManagementAPI.DTOs
{
    public class VisitorDTO
    {
        public String Nic { get; set; }
        public String Name { get; set; }
        public String Address { get; set; }
        public int Telephone { get; set; }
        public String Imagepath { get; set; }

        /// <summary>
        /// Reads only VisitornicNavigation, so the attendance must come from a query that included
        /// the visitor; otherwise the first property access throws a NullReferenceException.
        /// </summary>
        public static VisitorDTO GetVisitorDTOFromVisitorAttendance(VisitorAttendance attendance)
        {
            return new VisitorDTO()
            {
                Nic = attendance.VisitornicNavigation.Nic,
                Name = attendance.VisitornicNavigation.Name,
                Address = attendance.VisitornicNavigation.Address,
                Telephone = attendance.VisitornicNavigation.Telephone,
                Imagepath = attendance.VisitornicNavigation.Imagepath
            };
        }
    }
}
