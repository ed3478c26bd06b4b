/*
 * Carries one visitor registration request, with data-annotation attributes that drive
 * required-field validation and display labels during model binding, and maps the visitor's
 * identity and contact fields onto a Models.Visitors entity.
 */
using System;
using Microsoft.AspNetCore.Http;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;

namespace VisitorManagementAPI.DTOs
{
    public class VisitorRegistrationDTO
    {

        [Required]        
        [DisplayName("NIC (without 'V')")]        
        public String Nic { get; set; }        
        [Required]        
        [DisplayName("Visitor Name")]        
        public String Name { get; set; }        
        [Required]        
        [DisplayName("Visitor Address")]        
        public String Address { get; set;  }        
        [Required]        
        [DisplayName("Visitor Contact No")]        
        public int Telephone { get; set; }        
        [Required]        
        public float Temperature { get; set; }        
        /// <summary>
        /// Date and Time are both full DateTime values; the DataType hints only affect how they are
        /// rendered or edited, not what is stored.
        /// </summary>
        [DataType(DataType.Date)]        
        public DateTime Date { get; set; }        
        [DataType(DataType.Time)]        
        public DateTime Time { get; set; }        
        /// <summary>
        /// Filled only when the request is a multipart form upload.
        /// </summary>
        public IFormFile File { get; set; }        
        public int Access { get; set; }        
        public int Location { get; set; }        
        public int Company { get; set; }        
        
        public String Authun { get; set; }        
        public String Authpw { get; set; }

        /// <summary>
        /// Copies just Nic, Name, Address, Telephone and Access; Temperature, Date, Time, File,
        /// Location, Company, Authun and Authpw stay on the DTO for the caller to handle.
        /// </summary>
        public static Models.Visitors GetVisitorsFromVisitorRegistrationDTO(VisitorRegistrationDTO visitorRegistration)
        {
            return new Models.Visitors()
            {
                Nic = visitorRegistration.Nic,
                Name = visitorRegistration.Name,
                Address = visitorRegistration.Address,
                Telephone = visitorRegistration.Telephone,
                Access = visitorRegistration.Access
            };
        }
    }
}
