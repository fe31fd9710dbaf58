/*
 * Contract for adding an Appointment, with the outcome reported as a bool.
 */
using Jalvelix.Models;
using System.Threading.Tasks;

namespace Jalvelix.IContracts
{
    public interface IReminderService
    {
        Task<bool> AddAppointment(Appointment appointment);
    }
}
