/*
 * Builds one listing row from a VisitorAttendance record, turning its date into text and attaching
 * visitor and location DTOs built from that same record.
 */
using System;
using VisitorManagementAPI.Models;

namespace VisitorManagementAPI.DTOs
{
    public class VisitorsListDTO
    {
        public int Id { get; set; }
        public String Visitornic { get; set; }
        public String Date { get; set; }
        public float Temperature { get; set; }
        public String Server { get; set; }
        public int Locationid { get; set; }

        public virtual VisitorDTO VisitornicNavigation { get; set; }
        public virtual Company VisitorcompanyNavigation { get; set; }
        public virtual LocationDTO Locations { get; set; }
        
        /// <summary>
        /// Server, Locationid and VisitorcompanyNavigation are not set, so they keep their defaults
        /// (null, 0, null). The date uses a 24-hour clock and drops seconds, e.g. 2021/03/05 14:07;
        /// "/" is the current culture's date separator.
        /// </summary>
        public static VisitorsListDTO GetVisitorsListFromVisitorAttendance(VisitorAttendance attendance)
        {
            return new VisitorsListDTO()
            {
                Temperature = attendance.Temperature,
                Date = attendance.Date.ToString("yyyy/MM/dd HH:mm"),
                Id = attendance.Id,
                Visitornic = attendance.Visitornic,
                VisitornicNavigation = VisitorDTO.GetVisitorDTOFromVisitorAttendance(attendance),
                Locations = LocationDTO.GetLocationDTOFromVisitorAttendance(attendance)
            };
        }
    }
}
