/*
 * Turns a tap on a vehicle tile into a context menu for that vehicle and attaches it to the shared
 * PictureMaker.AddButton, which then opens it as its primary action. ItemSelected looks up the
 * tapped vehicle in the view model and builds one UIAction per task. Each action first hides the
 * button's menu, then navigates from the vehicle page, sends a MessagingCenter message or calls
 * the view model. App.IsSheetOpen is raised while the menu is built and lowered half a second
 * after it is attached. Exceptions are not rethrown; they are published on the "GenericException"
 * MessagingCenter channel with a new ExceptionManager as sender.
 */
using System;
using UIKit;
using Jalvelix.Pages;
using Jalvelix.Models;
using Jalvelix.Managers;
using Jalvelix.ViewModels;
using Jalvelix.Enums;
using FormsToolkit;
using Foundation;
using Jalvelix.Converters;
using Jalvelix.iOS.Models;
using Jalvelix.iOS.ViewControllers;
using Xamarin.Forms;
using Jalvelix.Utils;
using System.Threading.Tasks;


namespace Jalvelix.iOS
{
	public class VehicleCollectionViewDelegate : UICollectionViewDelegate
    {
        /// <summary>
        /// View model whose Vehicles list is indexed by the selected row and whose DeleteVehicle
        /// backs the delete action; it is fixed at construction.
        /// </summary>
        VehiclePageViewModel _ViewModel;
        public VehicleCollectionViewDelegate(VehiclePageViewModel vm)
        {
            _ViewModel = vm;
        }
        /// <summary>
        /// async void because UIKit calls this like an event handler and does not wait for the work
        /// after the first await, so failures must be caught inside the method.
        /// </summary>
        public override async void ItemSelected(UICollectionView collectionView, NSIndexPath indexPath)
        {
            try
            {
                App.IsSheetOpen = true;

                // Only the row is used, so the collection's items must match Vehicles one to one,
                // in the same order and in a single section. The vehicle is captured here, so
                // every action below works on this item even if the list changes before the menu
                // is used.
                var vehicle = _ViewModel.Vehicles[(int)indexPath.Row];
                // Built apart from the other actions so that its Destructive attribute can be set
                // before it is placed last in the menu.
                var deleteAction = UIAction.Create
                (
                    "Delete",
                    UIImage.GetSystemImage("trash"),
                    null,
                    async c =>
                    {
                        // This lambda runs later, when the user picks the item and outside the
                        // outer try, so it needs its own try/catch.
                        try
                        {
                            PictureMaker.AddButton?.HideContextMenu();
                            await _ViewModel.DeleteVehicle(vehicle);
                        }
                        catch (Exception exc)
                        {
                            MessagingCenter.Send<ExceptionManager, Exception>(new ExceptionManager(), "GenericException", exc);
                        }
                    }
                );
                // Destructive makes iOS draw the item in red.
                deleteAction.Attributes = UIMenuElementAttributes.Destructive;
                // DisplayInline shows the actions directly under a header titled with the
                // vehicle's name, not as a nested submenu.
                var menu = UIMenu.Create(vehicle.Name, UIImage.GetSystemImage("car.fill"), UIMenuIdentifier.None, UIMenuOptions.DisplayInline, new UIMenuElement[]
                {
                    UIAction.Create
                    (
                        "Edit Vehicle",
                        UIImage.GetSystemImage("car"),
                        null,
                        async c =>
                        {
                            PictureMaker.AddButton?.HideContextMenu();
                            // The vehicle page is sent the vehicle through MessagingCenter before
                            // the modal AddVehiclePage opens; that page also receives true and the
                            // same vehicle.
                            MessagingCenter.Send<GaragePage,VehicleItem>((GaragePage)App.GetVehiclePage(), "EditVehicle",vehicle);
                            await (App.GetVehiclePage()).Navigation.PushModalAsync(new NavigationPage(new AddVehiclePage(true, vehicle)));
                        }
                    ),
                    UIAction.Create
                    (
                        "Scheduled Services",
                        UIImage.GetSystemImage("calendar.badge.clock"),
                        null,
                        async c =>
                        {
                            PictureMaker.AddButton?.HideContextMenu();
                            // The page returned by App.GetVehicleDetailPage must be a
                            // DiffableScheduledServicePage for this cast to succeed. A new page
                            // for the same vehicle is then pushed onto the vehicle page's
                            // navigation stack.
                            MessagingCenter.Send<DiffableScheduledServicePage, VehicleItem>((DiffableScheduledServicePage)App.GetVehicleDetailPage(), "ReceiveServices", vehicle);
                            await (App.GetVehiclePage()).Navigation.PushAsync(new DiffableScheduledServicePage(vehicle));
                        }
                    ),
                    UIAction.Create
                    (
                        "View Vehicle Photos",
                        UIImage.GetSystemImage("car"),
                        null,
                        async c =>
                        {
                            PictureMaker.AddButton?.HideContextMenu();
                            await (App.GetVehiclePage()).Navigation.PushModalAsync(new NavigationPage(new VehiclePhotosPage(vehicle)));
                        }
                    ),
                    UIAction.Create
                    (
                        "Add Vehicle Photos",
                        UIImage.GetSystemImage("camera"),
                        null,
                        async c =>
                        {
                            try
                            {
                                PictureMaker.AddButton?.HideContextMenu();
                                // The vehicle Id, as a string, is passed as the search string
                                // together with the vehicle's name and notes, and __MultiTake is
                                // set to true.
                                await PictureMaker.GeneratePicture
                                (
                                    __SearchString: vehicle.Id.ToString(),
                                    __Name: vehicle.Name,
                                    __Notes: vehicle.Notes,
                                    __MultiTake: true
                                );
                            }
                            catch (Exception exc)
                            {
                                MessagingCenter.Send<ExceptionManager, Exception>(new ExceptionManager(), "GenericException", exc);
                            }
                        }
                    ),
                    UIAction.Create
                    (
                        "Vehicle Documents",
                        UIImage.GetSystemImage("doc.on.clipboard"),
                        null,
                        async c =>
                        {
                            PictureMaker.AddButton?.HideContextMenu();
                        }
                    ),
                    UIAction.Create
                    (
                        "Odometer Information",
                        UIImage.GetSystemImage("speedometer"),
                        null,
                        async c =>
                        {
                            PictureMaker.AddButton?.HideContextMenu();
                            // Pushed rather than shown modally, so the odometer page stays on the
                            // vehicle page's navigation stack.
                            await (App.GetVehiclePage()).Navigation.PushAsync(new MileagePage(vehicle));
                        }
                    ),
                    deleteAction,
                });
                // ShowsMenuAsPrimaryAction makes a plain tap on the button open the menu instead
                // of needing a long press.
                PictureMaker.AddButton.ShowsMenuAsPrimaryAction = true;
                PictureMaker.AddButton.Menu = menu;
                // IsSheetOpen stays true for 500 ms after the menu is attached, and the awaited
                // delay hands control back to the run loop in the meantime.
                await Task.Delay(500);
                App.IsSheetOpen = false;
            }
            catch (Exception exc)
            {
                MessagingCenter.Send<ExceptionManager, Exception>(new ExceptionManager(), "GenericException", exc);
            }
        }
    }
}
