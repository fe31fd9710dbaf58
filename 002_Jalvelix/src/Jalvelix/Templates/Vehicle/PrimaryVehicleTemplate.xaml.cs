/*
 * Code-behind for a vehicle list cell whose layout comes from an XAML resource compiled at build
 * time. The constructor loads that layout, and the tap handler passes taps on to the base
 * VehiclesCustomListViewCell.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


[assembly: global::Xamarin.Forms.Xaml.XamlResourceIdAttribute("Jalvelix.Templates.Vehicle.PrimaryVehicleTemplate.xaml", "Templates/Vehicle/PrimaryVehicleTemplate.xaml", typeof(global::Jalvelix.Templates.PrimaryVehicleTemplate))]

namespace Jalvelix.Templates {
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Templates\\Vehicle\\PrimaryVehicleTemplate.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PrimaryVehicleTemplate : global::Jalvelix.Controls.VehiclesCustomListViewCell {
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public PrimaryVehicleTemplate() {
            // Builds the elements declared in the XAML, so the cell has its content before it is
            // shown.
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Has the event-handler signature of a tap gesture. It drops the sender and passes only
        /// the event args to the base cell's OnCellTaped.
        /// </summary>
        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e) {
            OnCellTaped(e);
        }
    }
}
