/*
 * Contract for a view model that exposes a settable string Content.
 */
namespace Jalvelix.IContracts
{
    public interface ISelectableContentViewModel
    {
        string Content { get; set; }
    }
}
