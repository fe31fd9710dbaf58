/*
 * An empty internal class whose only member is a parameterless constructor; it holds no state and
 * does no work.
 */
using CloudKit;
using Foundation;
using Jalvelix.IContracts;
using Jalvelix.iOS.CloudKit;
using Jalvelix.iOS.Enums;
using Jalvelix.iOS.Models;
using Jalvelix.Models;

namespace Jalvelix.iOS.CloudKit
{
    class JalvelixEventCloudKit
    {
        public JalvelixEventCloudKit()
        {
        }
    }
}
