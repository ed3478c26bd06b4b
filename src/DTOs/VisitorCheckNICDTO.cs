/*
 * Serves as both request and reply for the visitor NIC check. Callers fill Nic, access, company
 * and the two API credentials, and the reply fills name, address, telephone, image path and latest
 * visit time. The mapping copies a Visitors row's fields and its Access into access, leaving
 * company, credentials and LatestDateTime unset.
 */
using System;

namespace VisitorManagementAPI.DTOs
{
    public class VisitorCheckNICDTO
    {
        public String Nic { get; set; }
        public int access { get; set; }
        public int company { get; set; }
        public String Authun { get; set; }
        public String Authpw { get; set; }

        public String Name { get; set; }
        public String Address { get; set; }
        public int Telephone { get; set; }
        public String Imagepath { get; set; }
        public DateTime LatestDateTime { get; set; }

        public static VisitorCheckNICDTO GetVisitorCheckNICDTOFromVisitor(Models.Visitors visitor)
        {
            return new VisitorCheckNICDTO()
            {
                Nic = visitor.Nic,
                Name = visitor.Name,
                Address = visitor.Address,
                Telephone = visitor.Telephone,
                Imagepath = visitor.Imagepath,
                access = visitor.Access
            };
        }
    }
}
