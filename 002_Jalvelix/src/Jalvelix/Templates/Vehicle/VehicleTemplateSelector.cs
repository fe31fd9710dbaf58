/*
 * Picks, for each garage item, one of two templates by whether the vehicle is the primary one.
 */
using Jalvelix.Models;
using Xamarin.Forms;

namespace Jalvelix.Templates
{
    /// <summary>
    /// The garage shows the primary vehicle with its own template.
    /// </summary>
    public class VehicleTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Built once per selector and reused for every item.
        /// </summary>
        readonly DataTemplate _PrimaryVehicleTemplate = new DataTemplate(typeof(PrimaryVehicleTemplate));
        readonly DataTemplate _VehicleTemplate = new DataTemplate(typeof(VehicleTemplate2));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The item must be a VehicleItem; any other type throws on the cast.
            return ((VehicleItem)item).IsPrimaryVehicle ? _PrimaryVehicleTemplate : _VehicleTemplate;
        }
    }
}
