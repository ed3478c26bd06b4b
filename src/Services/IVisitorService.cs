/*
 * Contract for the NIC lookup, which returns null when nothing is found, and for storing a
 * check-in.
 */
using System.Threading.Tasks;
using VisitorManagementAPI.DTOs;

namespace VisitorManagementAPI.Services
{
    public interface IVisitorService
    {
        Task<VisitorCheckNICDTO> checkNicRegistration(VisitorCheckNICDTO nic);
        Task visitorRegistration(VisitorRegistrationDTO visitor);
    }
}
