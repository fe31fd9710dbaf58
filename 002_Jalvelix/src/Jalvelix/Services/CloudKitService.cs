/*
 * Refreshes each stored data set and returns it as a list of web items. Every Get method reads its
 * entity set from one repository through the shared unit of work and awaits the MapToDTO
 * conversion. It then awaits a delete on the same repository, writes the converted list back with
 * add-or-update, and returns that same list. GetAppMessages, GetShops and GetVehicles also rewrite
 * the SQLite migration repository, handing it the data as read rather than the converted list.
 * Each step is awaited before the next starts. TimeToSync compares the stored preference's
 * last-sync time with the current time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services.Helpers;

namespace Jalvelix.Services
{
    //-------------------Core Services-----------------------------------

    public class CloudKitService : ICloudKitService 
    {

        #region Privates
        /// <summary>
        /// Set only by the constructor, and every method reaches its repositories through it, so
        /// the class needs a non-null unit of work before any call.
        /// </summary>
        public IRepositoryUnitOfWork _UnitOfWork = null;
         #endregion privates

        public CloudKitService(IRepositoryUnitOfWork unitOfWork)
        {
            _UnitOfWork = unitOfWork;
        }
        //-------------------------Azure Cloud Kit Azure Back End Services------------------------

        public async Task<List<AppMessageItem>> GetAppMessages()
        {
            List<AppMessageItem> returnList = new List<AppMessageItem>();
           
            // The read is not awaited; its result goes straight to the converter, which is awaited
            // on the next line.
            var appmessages = _UnitOfWork._AppMessageRepository.GetAppMessages();

            // The conversion finishes before the delete below starts, so the list that is written
            // back and returned is built from the data as it was read.
            returnList = await MapToDTO.ConvertAppMessageEFToWEB(appmessages);
            // The delete is awaited before the write, so the two never overlap. Swapping them
            // would have the delete run after the converted items are written.
            await _UnitOfWork._AppMessageRepository.DeleteAppMessages();
            await _UnitOfWork._AppMessageRepository.AddOrUpdateAppMessage(returnList);
            // The migration repository gets the read data (appmessages), not returnList. Its
            // delete is awaited before its add-or-update, the same order as in the main
            // repository.
            await _UnitOfWork._SQLiteMigrationRepository.DeleteSQLiteShop();
            await _UnitOfWork._SQLiteMigrationRepository.AddOrUpdateAppMessage(appmessages);

                return returnList;
        }

        public async Task<List<EmergencyContactItem>> GetEmergencyContacts()
        {
            List<EmergencyContactItem> returnList = new List<EmergencyContactItem>();
           
            var contacts = _UnitOfWork._EmergencyContactRepository.GetContacts();

            // Same read, convert, delete and write order as GetAppMessages, with no migration
            // step.
            returnList = await MapToDTO.ConvertEmergencyContactEFToWEB(contacts);
                await _UnitOfWork._EmergencyContactRepository.DeleteContacts();
                await _UnitOfWork._EmergencyContactRepository.AddOrUpdateContact(returnList);

                return returnList;
        }

        public async Task<List<ExpenseItem>> GetExpenses()
        {
            List<ExpenseItem> returnList = new List<ExpenseItem>();
            
                var expenses = _UnitOfWork._ExpenseRepository.GetExpenses();

                returnList = await MapToDTO.ConvertExpensesEFToWEB(expenses);
                // As in GetAppMessages, the delete runs only after the conversion on the line
                // above has finished.
                await _UnitOfWork._ExpenseRepository.DeleteExpenses();
                await _UnitOfWork._ExpenseRepository.AddOrUpdateExpense(returnList);
                return returnList;
        }

        public async Task<List<InsuranceCompanyItem>> GetInsuranceCompanies()
        {
            List<InsuranceCompanyItem> returnList = new List<InsuranceCompanyItem>();
            
                    var insuranceCompanies = _UnitOfWork._InsuranceCompanyRepository.GetInsuranceCompanies();

                    returnList = await MapToDTO.ConvertInsuranceCompanyEFToWEB(insuranceCompanies);
                    // The add-or-update below gets the converted list that this method also
                    // returns.
                    await _UnitOfWork._InsuranceCompanyRepository.DeleteInsuranceCompanies();
                    await _UnitOfWork._InsuranceCompanyRepository.AddOrUpdateInsuranceCompany(returnList);

                    return returnList;
        }

        public async Task<List<MaintenanceItem>> GetMaintenances()
        {
            List<MaintenanceItem> returnList = new List<MaintenanceItem>();
            
                var maintenances = _UnitOfWork._MaintenanceRepository.GetMaintenances();

                returnList = await MapToDTO.ConvertMaintenanceEFToWEB(maintenances);
                await _UnitOfWork._MaintenanceRepository.DeleteMaintenances();
                await _UnitOfWork._MaintenanceRepository.AddOrUpdateMaintenance(returnList);
                return returnList;
        }

        public async Task<List<MediaItem>> GetMedia()
        {
            List<MediaItem> returnList = new List<MediaItem>();
           
                    var media = _UnitOfWork._MediaRepository.GetMedias();

                    // The media repository's delete and write follow the conversion here; nothing
                    // else is written.
                    returnList = await MapToDTO.ConvertMediaEFToWEB(media);
                    await _UnitOfWork._MediaRepository.DeleteMedias();
                    await _UnitOfWork._MediaRepository.AddOrUpdateMedia(returnList);
                    return returnList;
        }

        public async Task<List<MileageItem>> GetMileage()
        {
            List<MileageItem> returnList = new List<MileageItem>();
           
                    var mileages = _UnitOfWork._MileageRepository.GetMileages();

                    returnList = await MapToDTO.ConvertMileageEFToWEB(mileages);
                    await _UnitOfWork._MileageRepository.DeleteMileages();
                    await _UnitOfWork._MileageRepository.AddOrUpdateMileage(returnList);
                    return returnList;
        }

        public async Task<List<ScheduledServiceItem>> GetScheduledServices()
        {
            List<ScheduledServiceItem> returnList = new List<ScheduledServiceItem>();
            
                var scheduledServices = _UnitOfWork._ScheduledServiceRepository.GetScheduledServices();

                returnList = await MapToDTO.ConvertScheduledServiceEFToWEB(scheduledServices);
                // The delete, then the write of the converted list, each awaited in turn.
                await _UnitOfWork._ScheduledServiceRepository.DeleteScheduledService();
                await _UnitOfWork._ScheduledServiceRepository.AddOrUpdateScheduledService(returnList);
                return returnList;
        }

        public async Task<List<ShopItem>> GetShops()
        {
            List<ShopItem> returnList = new List<ShopItem>();
           
                    var shops = _UnitOfWork._ShopRepository.GetShops();

                    returnList = await MapToDTO.ConvertShopEFToWEB(shops);
                    await _UnitOfWork._ShopRepository.DeleteShops();
                    await _UnitOfWork._ShopRepository.AddOrUpdateShop(returnList);
                    // Shops are among the sets that are also rewritten in the migration
                    // repository. The migration step comes after the main repository has been
                    // rewritten.
                    await _UnitOfWork._SQLiteMigrationRepository.DeleteSQLiteShop();
                    // The migration repository gets shops as read, not the converted list.
                    await _UnitOfWork._SQLiteMigrationRepository.AddOrUpdateShop(shops);

                    return returnList;
        }

        public async Task<List<DocumentItem>> GetSupportingDocuments()
        {
            List<DocumentItem> returnList = new List<DocumentItem>();
           
                var supportingDocuments = _UnitOfWork._DocumentRepository.GetDocuments();

                returnList = await MapToDTO.ConvertSupportingDocumentEFToWEB(supportingDocuments);
                await _UnitOfWork._DocumentRepository.DeleteDocuments();
                await _UnitOfWork._DocumentRepository.AddOrUpdateDocument(returnList);
                return returnList;
        }

        public async Task<List<VehicleItem>> GetVehicles()
        {
            List<VehicleItem> returnList = new List<VehicleItem>();
            
                    var vehicles = _UnitOfWork._VehicleRepository.GetVehicles();

                    returnList = await MapToDTO.ConvertVehicleEFToWEB(vehicles);
                    await _UnitOfWork._VehicleRepository.DeleteAllVehicles();
                    await _UnitOfWork._VehicleRepository.AddOrUpdateVehicle(returnList);
                    // Vehicles also go through the migration step, after DeleteAllVehicles and the
                    // write of the converted list.
                    await _UnitOfWork._SQLiteMigrationRepository.DeleteSQLiteVehicle();
                    await _UnitOfWork._SQLiteMigrationRepository.AddOrUpdateVehicle(vehicles);

                    return returnList;
        }

        public async Task<List<VehicleInsuranceItem>> GetVehicleInsurances()
        {
            List<VehicleInsuranceItem> returnList = new List<VehicleInsuranceItem>();
            
                    var vehicleInsurances = _UnitOfWork._VehicleInsuranceRepository.GetVehicleInsurances();

                    // Same pattern again: conversion, delete, write, then the converted list is
                    // returned.
                    returnList = await MapToDTO.ConvertVehicleInsuranceEFToWEB(vehicleInsurances);
                    await _UnitOfWork._VehicleInsuranceRepository.DeleteVehicleInsurances();
                    await _UnitOfWork._VehicleInsuranceRepository.AddOrUpdateVehicleInsurance(returnList);
                    return returnList;
        }
        #region BoolServices

        /// <summary>
        /// Returns true when the stored Lastsync is earlier than now. For example, a Lastsync of
        /// 09:00 checked at 10:00 the same day gives true, while a Lastsync later than now gives
        /// false. The value argument does not enter into the result.
        /// </summary>
        public async Task<bool> TimeToSync(string value)
        {
            var timestamp = await _UnitOfWork._PreferenceRepository.GetPreference();

            // DateTime.Now is local time, so the stored timestamp is compared as local time. A
            // Lastsync exactly equal to now gives false.
            if (timestamp.Lastsync < DateTime.Now)
                return true;
            else
                return false;
        }

        #endregion BoolServices
    }
}
