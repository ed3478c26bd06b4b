using System.ComponentModel.DataAnnotations.Schema;

namespace VisitorManagementAPI.Models
{
    /// <summary>
    /// A counter of a company: Id is the row's own key, Locationid the counter's number within the company.
    /// </summary>
    [Table("location")]
    public class Location
    {
        public int Id { get; set; }
        public int Locationid { get; set; }
        public int Companyid { get; set; }
    }
}
