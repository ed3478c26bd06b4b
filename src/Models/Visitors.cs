/*
 * Maps the visitors table, keyed by the NIC string. Access holds a company id that limits where
 * the visitor can be found; per the visitor tests, 0 leaves the visitor findable from another
 * company.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace VisitorManagementAPI.Models
{
    [Table("visitors")]
    public class Visitors
    {
        [Key]
        public String Nic { get; set; }
        public String Name { get; set; }
        public String Address { get; set; }
        public int Telephone { get; set; }
        public String Imagepath { get; set; }
        public int Access { get; set; }

        public virtual ICollection<VisitorAttendance> VisitorAttendance { get; set; }
    }
}
