/*
 * Opens the device map app at a business location found by geocoding the address parts with
 * Xamarin.Essentials. OpenMap tries five query strings in turn, from the most complete down to the
 * street address alone, and returns after the first one whose top placemark opens the map. An
 * exception in any attempt moves on to the next query, and that includes a lookup that yields no
 * placemark. If all five attempts fail, a "No info" alert is shown.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.IContracts;
using Jalvelix.Helpers;
using Xamarin.Essentials;

namespace Jalvelix.Agents
{
    public class MapsAgent 
    {
        public async Task OpenMap(string country, string state, string address, string city, string companyName)
        {
            Placemark placemark;
            try
            {
                // The first attempt joins every part with commas; for example, country "A", state
                // "B", city "C", address "D" and company "E" give "A,B,C,D,E".
                placemark = (await Geocoding.GetPlacemarksAsync($"{country},{state},{city},{address},{companyName}")).FirstOrDefault();


                var options = new MapLaunchOptions { Name = companyName };

                // When the lookup returns nothing, FirstOrDefault gives null and reading Location
                // throws, which the catch below turns into a move to the next query; companyName
                // labels the pin through MapLaunchOptions.
                await Map.OpenAsync(placemark.Location.Latitude, placemark.Location.Longitude, options);
                return;
            }
            catch (Exception e)
            {
                //No need to log
            }

            try
            {
                placemark = (await Geocoding.GetPlacemarksAsync($"{city},{address},{companyName}")).FirstOrDefault();


                var options = new MapLaunchOptions { Name = companyName };

                await Map.OpenAsync(placemark.Location.Latitude, placemark.Location.Longitude, options);
                return;
            }
            catch (Exception e)
            {
                //No need to log
            }

            try
            {
                placemark = (await Geocoding.GetPlacemarksAsync($"{address},{city},{companyName}")).FirstOrDefault();


                var options = new MapLaunchOptions { Name = companyName };

                await Map.OpenAsync(placemark.Location.Latitude, placemark.Location.Longitude, options);
                return;
            }
            catch (Exception e)
            {
                //No need to log
            }

            try
            {
                // Unlike the earlier queries, the parts are joined with no separators, so city
                // "C", address "D" and company "E" become "CDE".
                placemark = (await Geocoding.GetPlacemarksAsync($"{city}{address}{companyName}")).FirstOrDefault();


                var options = new MapLaunchOptions { Name = companyName };

                await Map.OpenAsync(placemark.Location.Latitude, placemark.Location.Longitude, options);
                return;
            }
            catch (Exception e)
            {
                //No need to log
            }

            try
            {
                // The last lookup uses the address alone, while the map label still shows
                // companyName.
                placemark = (await Geocoding.GetPlacemarksAsync($"{address}")).FirstOrDefault();


                var options = new MapLaunchOptions { Name = companyName };

                await Map.OpenAsync(placemark.Location.Latitude, placemark.Location.Longitude, options);
                return;
            }
            catch (Exception e)
            {
                //No need to log
            }

            await iOSDialogService.ShowAlert("No info");
        }


    }
}
