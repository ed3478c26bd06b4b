/*
 * Maps the company table: an integer key and a name, nothing else.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VisitorManagementAPI.Models
{
    [Table("company")]
    public class Company
    {
        public int Id { get; set; }
        public String Name { get; set; }
    }
}
