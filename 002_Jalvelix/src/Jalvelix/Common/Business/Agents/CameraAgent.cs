/*
 * Plain class with no base type; its parameterless constructor sets no state, though camera, media
 * and Essentials namespaces are imported.
 */
using Jalvelix.Resources;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using Jalvelix.Models;
using Jalvelix.EF.Models;

namespace Jalvelix.Business.Agents
{
    public class CameraAgent
    {
        public CameraAgent()
        {
        }
    }
}
