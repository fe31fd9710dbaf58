using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Foundation;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.iOS;
using Application = Xamarin.Forms.Application;
using Jalvelix.Managers;
using Jalvelix.Models;
using Jalvelix.Pages;
using Jalvelix.Pages.Vehicle;
using Jalvelix.ViewModels;
using PhotosUI;
using UIKit;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Jalvelix.Tests
{
    public class PhotoTests
    {
        /// <summary>The garage tab, which the person opens.</summary>
        static GaragePage Garage()
        {
            var root = (JalvelixTabbedPage)((NavigationPage)Application.Current.MainPage).Stack[0];
            return (GaragePage)(root.CurrentPage = root.Children.OfType<GaragePage>().Single());
        }

        static VehiclePageViewModel GarageViewModel() => (VehiclePageViewModel)Garage().BindingContext;

        static DatabaseContext Database() => new DatabaseContext();

        /// <summary>The app started on a data folder of its own, with two vehicles in the garage.</summary>
        static async Task Launch()
        {
            AppStart.Launch();
            Page.Alerts.Clear();
            Page.Answers.Clear();
            PHPickerViewController.Picks.Clear();
            using (var db = Database())
            {
                db.AddRange(new Vehicle { Id = Guid.NewGuid(), Name = "Daily", Make = "Honda" }, new Vehicle { Id = Guid.NewGuid(), Name = "Weekend", Make = "Mazda" });
                db.SaveChanges();
            }
            await GarageViewModel().LoadVehiclesAsync();
            await AppStart.Until(() => GarageViewModel().VehicleBag?.Count == 2);
        }

        /// <summary>A photo in the person's library, as the picker hands it over.</summary>
        static string LibraryPhoto(string name)
        {
            var folder = Path.Combine(Path.GetTempPath(), "jalvelix-tests", "library", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, name);
            File.WriteAllText(path, "the picture " + name);
            return path;
        }

        /// <summary>A long press on the vehicle's cell in the garage, then a tap on the action of its menu, as UIKit hands them over.</summary>
        static void TapVehicleMenu(string vehicle, string action)
        {
            var index = GarageViewModel().Vehicles.Select(v => v.Name).ToList().IndexOf(vehicle);
            new VehicleCollectionViewDelegate(GarageViewModel()).ItemSelected(new UICollectionView(), new NSIndexPath(index, 0));
            var menu = PictureMaker.AddButton.Menu;
            Assert.Equal(vehicle, menu.Title);
            var tapped = menu.Children.OfType<UIAction>().Single(a => a.Title == action);
            tapped.Handler(tapped);
        }

        static Page Modal() => ((NavigationPage)Application.Current.ModalStack.Last()).CurrentPage;

        /// <summary>The vehicle's photos, opened from its menu.</summary>
        static async Task<VehiclePhotosPageViewModel> OpenPhotos(string vehicle)
        {
            TapVehicleMenu(vehicle, "View Vehicle Photos");
            await AppStart.Until(() => Application.Current.ModalStack.Count == 1 && Modal() is VehiclePhotosPage);
            return (VehiclePhotosPageViewModel)Modal().BindingContext;
        }

        /// <summary>A tap on a cell of the photos' collection: section 0 holds the add tile, section 1 the photos.</summary>
        static void TapPhotoCell(VehiclePhotosPageViewModel photos, int section, int item)
            => new VehiclePhotosUICollectionViewDelegate(photos).ItemSelected(new UICollectionView(), new NSIndexPath(item, section));

        static async Task<VehiclePhotosPageViewModel> AddTwoPhotos()
        {
            var photos = await OpenPhotos("Daily");
            PHPickerViewController.Picks.Enqueue(new[] { LibraryPhoto("IMG-20230512-WA0001.jpg"), LibraryPhoto("IMG-20240102-WA0002.jpg") });
            TapPhotoCell(photos, 0, 0);
            await AppStart.Until(() => photos.PhotoYearBag.Count == 2);
            return photos;
        }

        [Fact]
        public async Task AddPhotos_FromTheLibrary_ShowUnderTheirYear_InTheDatabase_AndOnDisk()
        {
            await Launch();

            var photos = await AddTwoPhotos();

            Assert.Equal(new[] { "2024", "2023" }, photos.PhotoYearBag.Select(y => y.Text));
            Assert.Equal("IMG-20240102-WA0002.jpg", photos.MediaBag.Single().FileName);
            photos.SelectedDateFilterIndex = 1;
            await AppStart.Until(() => photos.MediaBag.SingleOrDefault()?.FileName == "IMG-20230512-WA0001.jpg");
            using var db = Database();
            var daily = db.Vehicles.Single(v => v.Name == "Daily");
            var stored = db.Medias.OrderBy(m => m.DateTaken).ToList();
            Assert.Equal(new[] { 2023, 2024 }, stored.Select(m => m.DateTaken.Year));
            Assert.All(stored, m => Assert.Equal(daily.Id, m.VehicleId));
            Assert.All(stored, m => Assert.Equal("the picture " + m.FileName, File.ReadAllText(Path.Combine(FileSystem.AppDataDirectory, "public", m.FileName))));
        }
    }
}
