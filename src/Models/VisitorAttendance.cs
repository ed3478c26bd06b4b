/*
 * Maps one visit in the visitor_attendance table: who came, when, with what temperature, at which
 * location row and for which company. Visitornic and Location are foreign keys to Visitors and
 * Location, while Company is a plain integer with no navigation.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VisitorManagementAPI.Models
{
    [Table("visitor_attendance")]
    public class VisitorAttendance
    {
        public int Id { get; set; }
        public String Visitornic { get; set; }
        public DateTime Date { get; set; }
        public float Temperature { get; set; }
        /// <summary>The location row's Id, not the counter's number.</summary>
        public int Location { get; set; }
        public int Company { get; set; }

        [ForeignKey(nameof(Visitornic))]
        public virtual Visitors VisitornicNavigation { get; set; }
        [ForeignKey(nameof(Location))]
        public virtual Location LocationNavigation { get; set; }
    }
}
