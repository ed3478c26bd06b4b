/*
 * Maps the logins table, tying a username and password to one company; the login endpoint also
 * takes this shape as its body.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VisitorManagementAPI.Models
{
    [Table("logins")]
    public class Logins
    {
        public int Id { get; set; }
        public String Username { get; set; }
        public String Password { get; set; }
        public int Companyid { get; set; }
    }
}
