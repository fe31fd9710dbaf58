/*
 * Code-behind for another vehicle list cell laid out by compiled XAML. The constructor loads the
 * layout, taps are passed to the base cell's OnCellTaped, and the class adds a write-only
 * NumberOfTapsRequired property.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


[assembly: global::Xamarin.Forms.Xaml.XamlResourceIdAttribute("Jalvelix.Templates.Vehicle.VehicleTemplate2.xaml", "Templates/Vehicle/VehicleTemplate2.xaml", typeof(global::Jalvelix.Templates.VehicleTemplate2))]

namespace Jalvelix.Templates {
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Templates\\Vehicle\\VehicleTemplate2.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class VehicleTemplate2 : global::Jalvelix.Controls.VehiclesCustomListViewCell {
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public VehicleTemplate2() {
            this.InitializeComponent();
        }
        

        /// <summary>
        /// The setter has an empty body, so any value assigned, from code or markup, is discarded
        /// and cannot be read back.
        /// </summary>
        public int NumberOfTapsRequired {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
            }
        }
        
        /// <summary>
        /// Drops the sender and passes only the tap's event args to OnCellTaped, the same way as
        /// the primary vehicle cell.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e) {
            OnCellTaped(e);
        }
        

    }
}
