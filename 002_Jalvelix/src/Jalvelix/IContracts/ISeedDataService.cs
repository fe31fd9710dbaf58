/*
 * Contract whose single SeedData call runs seeding and returns an int.
 */
using System.Threading.Tasks;

namespace Jalvelix.IContracts
{
    public interface ISeedDataService
    {
        Task<int> SeedData();
    }
}
