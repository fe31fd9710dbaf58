/*
 * iOS implementation of IEFPath with only a parameterless constructor.
 */
using Jalvelix.IContracts;

namespace Jalvelix.iOS
{
    public class EFPath : IEFPath
    {
        public EFPath ()
        {
        }
    }
}
