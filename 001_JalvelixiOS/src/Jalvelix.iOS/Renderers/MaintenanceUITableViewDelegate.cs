/*
 * Table view delegate for the maintenance page that keeps the MaintenancePageViewModel passed in
 * and declares a field for a MaintenanceItem.
 */
using UIKit;
using Jalvelix.Constants;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Resources;
using Jalvelix.ViewModels;

namespace Jalvelix.iOS
{
    public class MaintenanceUITableViewDelegate : UITableViewDelegate
	{
        private MaintenancePageViewModel _ViewModel;
        private MaintenanceItem _Maintenance;

        public MaintenanceUITableViewDelegate(MaintenancePageViewModel viewModel)
        {
            _ViewModel = viewModel;
        }
    }
}
