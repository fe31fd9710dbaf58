/*
 * Declares a class with an empty public constructor and no other members.
 */
using CoreGraphics;
using UIKit;

namespace Jalvelix.iOS.Providers
{
    public class ContainerCollectionViewLayoutProvider
    {
        public ContainerCollectionViewLayoutProvider()
        {
        }
    }
}
