/*
 * Dashboard data-access contract; it declares no members, so nothing can be called through it.
 */
namespace Jalvelix.IContracts
{
    public interface IDashboardRepository
    {
    }
}
