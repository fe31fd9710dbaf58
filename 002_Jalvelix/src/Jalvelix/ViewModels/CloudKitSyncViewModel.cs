/*
 * Synchronises local records with a CloudKit store in both directions, one record type at a time,
 * and records failures of the upload and download methods in SyncErrors instead of throwing them.
 * UploadTask calls the per-type upload methods in a fixed order; each one counts untransmitted
 * local rows, loads them under a retried database read, wraps them in item objects, sends them
 * with AddEntries and then marks them transmitted. DownloadTask calls the per-type download
 * methods; each one fetches new cloud items, reads the local set, hands the items to
 * ProcessUpdatable and passes the ones whose key is missing locally to ProcessInserts. Every
 * retried step is a Polly policy with BaseRetryCount retries and waits of 2^attempt seconds, and
 * its retry handler writes a Retry entry keyed by the "recordType" value placed in the Polly
 * context. Both task methods clear SyncErrors first, so GetErrorMessage reports only the latest
 * run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Polly;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.Exceptions;
using Jalvelix.Globals;
using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services;

namespace Jalvelix.ViewModels
{
    public partial class CloudKitSyncViewModel: ViewModelBase
    {
        /// <summary>
        /// Number of retries after the first try, so each policy runs its action at most 8 times.
        /// Polly numbers retries from 1, so the sleep function 2^attempt gives waits of 2, 4, 8,
        /// 16, 32, 64 and 128 seconds, 254 seconds in all before the last exception leaves the
        /// policy.
        /// </summary>
        private const int BaseRetryCount = 7;

        #region Properties

        private ICloudKitAgent _CloudKitAgent;

        /// <summary>
        /// Filled by LogError from the retry handlers and the catch blocks. ResetErrors swaps in a
        /// new list, and this auto-property raises no PropertyChanged, so bound views are not told
        /// when the list is replaced or grows.
        /// </summary>
        public List<ErrorInfo> SyncErrors
        {
            get;
            set;
        }

        private bool _IsCloudKitEnabled;
        /// <summary>
        /// The setter always raises PropertyChanged, even when the value is unchanged. It passes
        /// the name as a string literal, so renaming the property means changing the literal to
        /// match.
        /// </summary>
        public bool IsCloudKitEnabled
        {
            get { return this._IsCloudKitEnabled; }
            set
            {
                this._IsCloudKitEnabled = value;
                base.RaisePropertyChanged("IsCloudKitEnabled");
            }
        }

        private bool _IsShowForm;
        /// <summary>
        /// Same notifying pattern as IsCloudKitEnabled. The literal "IsShowForm" must match the
        /// property name for bindings to update.
        /// </summary>
        public bool IsShowForm
        {
            get { return this._IsShowForm; }
            set
            {
                this._IsShowForm = value;
                base.RaisePropertyChanged("IsShowForm");
            }
        }

        private string _Message;
        /// <summary>
        /// Notifying text property. No code in these methods writes to it; progress text goes
        /// through the TaskReporter passed to the task methods.
        /// </summary>
        public string Message
        {
            get { return this._Message; }
            set
            {
                this._Message = value;
                base.RaisePropertyChanged("Message");
            }
        }
        #endregion

        #region constructors

        /// <summary>
        /// Starts with an empty error list so LogError can append without a null check before the
        /// first ResetErrors.
        /// </summary>
        public CloudKitSyncViewModel(ICloudKitAgent CloudKitAgent)
        {
            _CloudKitAgent = CloudKitAgent;
            this.SyncErrors = new List<ErrorInfo>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds one ErrorInfo stamped with the current UTC time and appends it to SyncErrors. The
        /// catch blocks pass ErrorType.Error with 0 retries, and the retry handlers pass
        /// ErrorType.Retry with the attempt number. GetErrorMessage filters on that type and
        /// formats the two kinds differently.
        /// </summary>
        private void LogError(string message, ErrorType errorType, int retryCount, string recordType)
        {
            var error = new ErrorInfo
            {
                Date = DateTime.UtcNow,
                Error = message,
                ErrorType = errorType,
                NumberOfRetries = retryCount,
                RecordType = recordType
            };
            this.SyncErrors.Add(error);
        }

        #region Log errors before Retry

        /// <summary>
        /// Polly onRetry handler shape, run before each wait. It reads the "recordType" entry that
        /// each ExecuteAsync call below puts into the context. Polly's Context is a dictionary, so
        /// a policy run without that key throws KeyNotFoundException at this indexer. The count
        /// stored is retryCount + 1, so with Polly's 1-based count the first retry is recorded as 2
        /// and the seventh as 8.
        /// </summary>
        private void LogCloudKitRetryError(Exception exception, TimeSpan timespan, int retryCount, Polly.Context context)
        {
            string recordType = context["recordType"].ToString();
            this.LogError(exception.Message, ErrorType.Retry, retryCount + 1, recordType);
        }

        /// <summary>
        /// Handler for the policies around local store reads (GetForTransmission, GetData,
        /// GetPhotosForTransmission). It writes the same Retry entry as the others, with the number
        /// computed into a local first.
        /// </summary>
        private void LogDatabaseRetryError(Exception exception, TimeSpan timespan, int retryCount, Polly.Context context)
        {
            string recordType = context["recordType"].ToString();
            int number = retryCount + 1;
            this.LogError(exception.Message, ErrorType.Retry, number, recordType);
        }

        private void LogDeleteRetryError(Exception exception, TimeSpan timespan, int retryCount, Polly.Context context)
        {
            string recordType = context["recordType"].ToString();
            this.LogError(exception.Message, ErrorType.Retry, retryCount + 1, recordType);
        }

        /// <summary>
        /// Handler for the outer policy of each non-media download. An entry from it means a whole
        /// download pass for that record type was restarted, not only its database read.
        /// </summary>
        private void LogDownloadRetryError(Exception exception, TimeSpan timespan, int retryCount, Polly.Context context)
        {
            string recordType = context["recordType"].ToString();
            this.LogError(exception.Message, ErrorType.Retry, retryCount + 1, recordType);
        }

        private void LogExtractRetryError(Exception exception, TimeSpan timespan, int retryCount, Polly.Context context)
        {
            string recordType = context["recordType"].ToString();
            this.LogError(exception.Message, ErrorType.Retry, retryCount + 1, recordType);
        }

        private void LogInsertRetryError(Exception exception, TimeSpan timespan, int retryCount, Polly.Context context)
        {
            string recordType = context["recordType"].ToString();
            this.LogError(exception.Message, ErrorType.Retry, retryCount + 1, recordType);
        }

        private void LogUpdateRetryError(Exception exception, TimeSpan timespan, int retryCount, Polly.Context context)
        {
            string recordType = context["recordType"].ToString();
            this.LogError(exception.Message, ErrorType.Retry, retryCount + 1, recordType);
        }

        /// <summary>
        /// Handler for the policies that update the transmitted status after a send, and for the
        /// app-message send in SyncCheck.
        /// </summary>
        private void LogUploadRetryError(Exception exception, TimeSpan timespan, int retryCount, Polly.Context context)
        {
            string recordType = context["recordType"].ToString();
            this.LogError(exception.Message, ErrorType.Retry, retryCount + 1, recordType);
        }

        /// <summary>
        /// Handler for the inner policy in UploadSupportingDocuments that turns document items into
        /// entities through GetEntityFromUries.
        /// </summary>
        private void LogUriRetryError(Exception exception, TimeSpan timespan, int retryCount, Polly.Context context)
        {
            string recordType = context["recordType"].ToString();
            int number = retryCount + 1;
            this.LogError(exception.Message, ErrorType.Retry, number, recordType);
        }

        /// <summary>
        /// Handler for the outer policy of DownloadMedia, used there instead of
        /// LogDownloadRetryError.
        /// </summary>
        private void LogMediaRetryError(Exception exception, TimeSpan timespan, int retryCount, Polly.Context context)
        {
            string recordType = context["recordType"].ToString();
            this.LogError(exception.Message, ErrorType.Retry, retryCount + 1, recordType);
        }

        private void LogSyncCheckRetryError(Exception exception, TimeSpan timespan, int retryCount, Polly.Context context)
        {
            string recordType = context["recordType"].ToString();
            this.LogError(exception.Message, ErrorType.Retry, retryCount + 1, recordType);
        }

        private void LogValidationRetryError(Exception exception, TimeSpan timespan, int retryCount, Polly.Context context)
        {
            string recordType = context["recordType"].ToString();
            this.LogError(exception.Message, ErrorType.Retry, retryCount + 1, recordType);
        }
        #endregion

        #region Upload
        /// <summary>
        /// Uploads untransmitted shops and, in the same pass, hands pending app messages to the
        /// app-message service. Both counts together decide whether to start. Example: with 0 shops
        /// and 2 app messages, entityCount is 2, so the load runs. The send branch needs at least
        /// one shop, though, so in that case neither the shop send nor the app-message status
        /// update happens.
        /// </summary>
        public async Task UploadShops()
        {
            // Declared outside the try so the CloudKitDataValidation catch can look up the failing
            // shop in the list that was sent.
            List<EF.Models.Shop> entitiesToUpload = null; ;
            try
            {
                IAppMessageCloudKit appMessageService = ServiceContainer.Resolve<IAppMessageCloudKit>();
                // Kept in a local so the start check, the load and the status step can all skip
                // app-message work when it is 0.
                int appMessageCount = await appMessageService.GetUntransmittedCount();

                IShopCloudKit shopCloudKitService = ServiceContainer.Resolve<IShopCloudKit>();
                // Adding the two counts means either kind of pending record opens the branch
                // below.
                int entityCount = await shopCloudKitService.GetUntransmittedCount();
                entityCount += appMessageCount;

                if (entityCount > 0)
                {
                    // Loads shops and app messages under the database policy. A retry reruns the
                    // whole lambda, so entitiesToUpload is reassigned and AddItems receives a
                    // freshly built list on each attempt.
                    await Policy.Handle<Exception>()
                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                            .ExecuteAsync(async (Context) =>
                            {
                                entitiesToUpload = await shopCloudKitService.GetForTransmission();
                                if (appMessageCount > 0)
                                {
                                    List<AppMessage> appMessages = await appMessageService.GetForTransmission();
                                    List<AppMessageItem> appMessageItems = new List<AppMessageItem>();
                                    foreach (AppMessage appMessage in appMessages)
                                    {
                                        appMessageItems.Add(new AppMessageItem(appMessage));
                                    }
                                    // The app messages go to AddItems on a freshly resolved
                                    // service. Their transmitted status is updated only after the
                                    // shop send further down succeeds.
                                    ServiceContainer.Resolve<IAppMessageCloudKit>().AddItems(appMessageItems);
                                }
                            }, new Dictionary<string, object> { { "recordType", RecordType.Shop } });
                    // Reached only when the load policy finished. If it ran out of retries, the
                    // exception goes straight to the catch blocks and nothing is sent.
                    if (entitiesToUpload.Count > 0)
                    {
                        List<ShopItem> itemsToUpload = new List<ShopItem>();
                        foreach(EF.Models.Shop entityToUpload in entitiesToUpload)
                        {
                            // Each EF shop is wrapped in a ShopItem, the type AddEntries is given.
                            itemsToUpload.Add(new ShopItem(entityToUpload));
                        }
                        IShopCloudKit agent = ServiceContainer.Resolve<IShopCloudKit>();
                        // The send is not under a retry policy. A failure here goes to the catch
                        // blocks and skips the status update below, so the same shops stay
                        // untransmitted and are loaded again on the next run.
                        await agent.AddEntries(itemsToUpload, RecordType.Shop);
                        await Policy.Handle<Exception>()
                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogUploadRetryError)
                            .ExecuteAsync(async (Context) => {
                                // Marking runs only after AddEntries returned, so a shop is not
                                // marked transmitted before its send completed.
                                await shopCloudKitService.UpdateTransmittedStatus(entitiesToUpload);
                                if (appMessageCount > 0)
                                {
                                    // App messages are fetched again rather than reused from the
                                    // load step, and the list returned now is what gets marked.
                                    List<AppMessage> appMessages = await appMessageService.GetForTransmission();
                                    await appMessageService.UpdateTransmittedStatus(appMessages);
                                }
                            }, new Dictionary<string, object> { { "recordType", RecordType.Shop } });

                    }

                }
            }
            catch(CloudKitDataValidation cex)
            {
                // Takes the 36 characters starting at index 2, which is the length of a Guid in
                // its default hyphenated text form. The lookup below compares this text with each
                // shop's Guid in upper case, so the match is exact and case-sensitive.
                string erroridsubstring = cex.CloudKitErrorMessage.Substring(2, 36);

                EF.Models.Shop entity = entitiesToUpload.FirstOrDefault(e => e.Guid.ToString().ToUpper() == erroridsubstring);

                // Two Error entries are written: first the failing shop's name, then the full
                // validation message. GetErrorMessage prints each with its record type.
                this.LogError(entity.Name, ErrorType.Error, 0, RecordType.Shop);
                this.LogError(cex.CloudKitErrorMessage, ErrorType.Error, 0, RecordType.Shop);
          }
            catch(Exception ex)
            {
                // Any other failure, including a load or status update that ran out of retries,
                // becomes one Error entry. The method then returns normally, so UploadTask moves
                // on to the next type.
                this.LogError(ex.Message, ErrorType.Error, 0, RecordType.Shop);
            }

        }

        /// <summary>
        /// Same count, load, send and mark steps as UploadShops for vehicles, without the
        /// app-message work. The validation catch names the failing vehicle by its Name.
        /// </summary>
        public async Task UploadVehicles()
        {
            List<EF.Models.Vehicle> entitiesToUpload = null; ;
            try
            {
                IVehicleCloudKit service = ServiceContainer.Resolve<IVehicleCloudKit>();
                int entityCount = await service.GetUntransmittedCount();
                // A count of 0 skips the load as well, so no retry entries can be logged for
                // vehicles in that case.
                if (entityCount > 0)
                {
                    await Policy.Handle<Exception>()
                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                            .ExecuteAsync(async (Context) => {
                                entitiesToUpload = await service.GetForTransmission();
                                }, new Dictionary<string, object> { { "recordType", RecordType.Vehicle } });
                    if (entitiesToUpload.Count > 0)
                    {
                        List<VehicleItem> itemsToUpload = new List<VehicleItem>();
                        foreach (EF.Models.Vehicle entityToUpload in entitiesToUpload)
                        {
                            itemsToUpload.Add(new VehicleItem(entityToUpload));
                        }
                        IVehicleCloudKit agent = ServiceContainer.Resolve<IVehicleCloudKit>();
                        // Not retried. On failure the vehicles keep their untransmitted state for
                        // the next run.
                        await agent.AddEntries(itemsToUpload, RecordType.Vehicle);
                        // Marks the exact list that was sent, so rows added locally after the load
                        // are left for the next run.
                        await Policy.Handle<Exception>()
                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogUploadRetryError)
                            .ExecuteAsync(async (Context) => await service.UpdateTransmittedStatus(entitiesToUpload), new Dictionary<string, object> { { "recordType", RecordType.Vehicle } });
                    }

                }
            }
            catch (CloudKitDataValidation cex)
            {
                // Characters at indexes 2 to 37 of the message are compared with the upper-cased
                // vehicle Guids.
                string erroridsubstring = cex.CloudKitErrorMessage.Substring(2, 36);

                EF.Models.Vehicle entity = entitiesToUpload.FirstOrDefault(e => e.Guid.ToString().ToUpper() == erroridsubstring);

                this.LogError(entity.Name, ErrorType.Error, 0, RecordType.Vehicle);
                this.LogError(cex.CloudKitErrorMessage, ErrorType.Error, 0, RecordType.Vehicle);

            }
            catch (Exception ex)
            {
                // A failed vehicle upload does not stop the mileage upload that UploadTask runs
                // next.
                this.LogError(ex.Message, ErrorType.Error, 0, RecordType.Vehicle);
            }

        }

        /// <summary>
        /// Uploads untransmitted mileage rows as MileageItem objects. Unlike the other types, the
        /// validation catch identifies the failing row by its RouteValue rather than a name or
        /// description.
        /// </summary>
        public async Task UploadMileages()
        {
            List<EF.Models.Mileage> entitiesToUpload = null; ;
            try
            {
                IMileageCloudKit service = ServiceContainer.Resolve<IMileageCloudKit>();
                int entityCount = await service.GetUntransmittedCount();
                if (entityCount > 0)
                {
                    // The load is retried on its own, before anything is sent, so a retry here
                    // never resends rows.
                    await Policy.Handle<Exception>()
                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                            .ExecuteAsync(async (Context) => {
                                entitiesToUpload = await service.GetForTransmission();
                            }, new Dictionary<string, object> { { "recordType", RecordType.Mileage } });
                    if (entitiesToUpload.Count > 0)
                    {
                        List<MileageItem> itemsToUpload = new List<MileageItem>();
                        foreach (EF.Models.Mileage entityToUpload in entitiesToUpload)
                        {
                            itemsToUpload.Add(new MileageItem(entityToUpload));
                        }
                        IMileageCloudKit agent = ServiceContainer.Resolve<IMileageCloudKit>();
                        await agent.AddEntries(itemsToUpload, RecordType.Mileage);
                        await Policy.Handle<Exception>()
                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogUploadRetryError)
                            .ExecuteAsync(async (Context) => await service.UpdateTransmittedStatus(entitiesToUpload), new Dictionary<string, object> { { "recordType", RecordType.Mileage } });
                    }

                }
            }
            catch (CloudKitDataValidation cex)
            {
                string erroridsubstring = cex.CloudKitErrorMessage.Substring(2, 36);

                EF.Models.Mileage entity = entitiesToUpload.FirstOrDefault(e => e.Guid.ToString().ToUpper() == erroridsubstring);

                // The failing row is written as RouteValue.ToString(), followed by the full
                // validation message.
                this.LogError(entity.RouteValue.ToString(), ErrorType.Error, 0, RecordType.Mileage);
                this.LogError(cex.CloudKitErrorMessage, ErrorType.Error, 0, RecordType.Mileage);

            }
            catch (Exception ex)
            {
                this.LogError(ex.Message, ErrorType.Error, 0, RecordType.Mileage);
            }

        }

        /// <summary>
        /// Uploads untransmitted scheduled services with the same steps. The validation catch names
        /// the failing one by its Description.
        /// </summary>
        public async Task UploadScheduledServices()
        {
            List<EF.Models.ScheduledService> entitiesToUpload = null; ;
            try
            {
                IScheduledServiceCloudKit service = ServiceContainer.Resolve<IScheduledServiceCloudKit>();
                int entityCount = await service.GetUntransmittedCount();
                if (entityCount > 0)
                {
                    await Policy.Handle<Exception>()
                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                            .ExecuteAsync(async (Context) => {
                                entitiesToUpload = await service.GetForTransmission();
                            }, new Dictionary<string, object> { { "recordType", RecordType.ScheduledService } });
                    // An empty load result skips the send, and no status update is made.
                    if (entitiesToUpload.Count > 0)
                    {
                        List<ScheduledServiceItem> itemsToUpload = new List<ScheduledServiceItem>();
                        foreach (EF.Models.ScheduledService entityToUpload in entitiesToUpload)
                        {
                            itemsToUpload.Add(new ScheduledServiceItem(entityToUpload));
                        }
                        IScheduledServiceCloudKit agent = ServiceContainer.Resolve<IScheduledServiceCloudKit>();
                        await agent.AddEntries(itemsToUpload, RecordType.ScheduledService);
                        // If the status update gives up after 8 tries, the services were already
                        // sent but stay marked untransmitted. The exception lands in the generic
                        // catch below.
                        await Policy.Handle<Exception>()
                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogUploadRetryError)
                            .ExecuteAsync(async (Context) => await service.UpdateTransmittedStatus(entitiesToUpload), new Dictionary<string, object> { { "recordType", RecordType.ScheduledService } });
                    }

                }
            }
            catch (CloudKitDataValidation cex)
            {
                string erroridsubstring = cex.CloudKitErrorMessage.Substring(2, 36);

                EF.Models.ScheduledService entity = entitiesToUpload.FirstOrDefault(e => e.Guid.ToString().ToUpper() == erroridsubstring);

                // Description identifies the failing scheduled service in the error list.
                this.LogError(entity.Description, ErrorType.Error, 0, RecordType.ScheduledService);
                this.LogError(cex.CloudKitErrorMessage, ErrorType.Error, 0, RecordType.ScheduledService);

            }
            catch (Exception ex)
            {
                this.LogError(ex.Message, ErrorType.Error, 0, RecordType.ScheduledService);
            }

        }

        /// <summary>
        /// Uploads untransmitted emergency contacts with the same steps. The validation catch names
        /// the failing contact by its Name.
        /// </summary>
        public async Task UploadEmergencyContacts()
        {
            List<EF.Models.EmergencyContact> entitiesToUpload = null; ;
            try
            {
                IEmergencyContactCloudKit service = ServiceContainer.Resolve<IEmergencyContactCloudKit>();
                int entityCount = await service.GetUntransmittedCount();


                if (entityCount > 0)
                {
                    await Policy.Handle<Exception>()
                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                            .ExecuteAsync(async (Context) => {
                                entitiesToUpload = await service.GetForTransmission();
                            }, new Dictionary<string, object> { { "recordType", RecordType.EmergencyContact } });
                    if (entitiesToUpload.Count > 0)
                    {
                        List<EmergencyContactItem> itemsToUpload = new List<EmergencyContactItem>();
                        foreach (EF.Models.EmergencyContact entityToUpload in entitiesToUpload)
                        {
                            itemsToUpload.Add(new EmergencyContactItem(entityToUpload));
                        }
                        IEmergencyContactCloudKit agent = ServiceContainer.Resolve<IEmergencyContactCloudKit>();
                        // One AddEntries call sends the whole list of contacts loaded above.
                        await agent.AddEntries(itemsToUpload, RecordType.EmergencyContact);
                        await Policy.Handle<Exception>()
                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogUploadRetryError)
                            .ExecuteAsync(async (Context) => await service.UpdateTransmittedStatus(entitiesToUpload), new Dictionary<string, object> { { "recordType", RecordType.EmergencyContact } });
                    }

                }
            }
            catch (CloudKitDataValidation cex)
            {
                string erroridsubstring = cex.CloudKitErrorMessage.Substring(2, 36);

                EF.Models.EmergencyContact entity = entitiesToUpload.FirstOrDefault(e => e.Guid.ToString().ToUpper() == erroridsubstring);

                // The contact's Name is logged first, then the validation text.
                this.LogError(entity.Name, ErrorType.Error, 0, RecordType.EmergencyContact);
                this.LogError(cex.CloudKitErrorMessage, ErrorType.Error, 0, RecordType.EmergencyContact);

            }
            catch (Exception ex)
            {
                this.LogError(ex.Message, ErrorType.Error, 0, RecordType.EmergencyContact);
            }

        }

        /// <summary>
        /// Uploads untransmitted insurance companies with the same steps. The validation catch
        /// names the failing company by its Name.
        /// </summary>
        public async Task UploadInsuranceCompanies()
        {
            List<EF.Models.InsuranceCompany> entitiesToUpload = null; ;
            try
            {
                IInsuranceCompanyCloudKit service = ServiceContainer.Resolve<IInsuranceCompanyCloudKit>();
                int entityCount = await service.GetUntransmittedCount();


                if (entityCount > 0)
                {
                    await Policy.Handle<Exception>()
                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                            .ExecuteAsync(async (Context) =>
                            {
                                entitiesToUpload = await service.GetForTransmission();
                            }, new Dictionary<string, object> { { "recordType", RecordType.InsuranceCompany } });
                    if (entitiesToUpload.Count > 0)
                    {
                        List<InsuranceCompanyItem> itemsToUpload = new List<InsuranceCompanyItem>();
                        foreach (EF.Models.InsuranceCompany entityToUpload in entitiesToUpload)
                        {
                            itemsToUpload.Add(new InsuranceCompanyItem(entityToUpload));
                        }
                        IInsuranceCompanyCloudKit agent = ServiceContainer.Resolve<IInsuranceCompanyCloudKit>();
                        // The send is outside any policy, so a single failure goes directly to the
                        // catch blocks.
                        await agent.AddEntries(itemsToUpload, RecordType.InsuranceCompany);
                        await Policy.Handle<Exception>()
                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogUploadRetryError)
                            .ExecuteAsync(async (Context) => await service.UpdateTransmittedStatus(entitiesToUpload), new Dictionary<string, object> { { "recordType", RecordType.InsuranceCompany } });
                    }

                }
            }
            catch (CloudKitDataValidation cex)
            {
                string erroridsubstring = cex.CloudKitErrorMessage.Substring(2, 36);

                EF.Models.InsuranceCompany entity = entitiesToUpload.FirstOrDefault(e => e.Guid.ToString().ToUpper() == erroridsubstring);

                // Name identifies the failing company, followed by the raw validation message.
                this.LogError(entity.Name, ErrorType.Error, 0, RecordType.InsuranceCompany);
                this.LogError(cex.CloudKitErrorMessage, ErrorType.Error, 0, RecordType.InsuranceCompany);

            }
            catch (Exception ex)
            {
                this.LogError(ex.Message, ErrorType.Error, 0, RecordType.InsuranceCompany);
            }

        }

        /// <summary>
        /// Uploads untransmitted vehicle insurances with the same steps. The validation catch
        /// identifies the failing record by its PolicyNumber.
        /// </summary>
        public async Task UploadVehicleInsurances()
        {
            List<EF.Models.VehicleInsurance> entitiesToUpload = null; ;
            try
            {
                IVehicleInsuranceCloudKit service = ServiceContainer.Resolve<IVehicleInsuranceCloudKit>();
                int entityCount = await service.GetUntransmittedCount();
                if (entityCount > 0)
                {
                    await Policy.Handle<Exception>()
                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                            .ExecuteAsync(async (Context) => {
                                entitiesToUpload = await service.GetForTransmission();
                            }, new Dictionary<string, object> { { "recordType", RecordType.VehicleInsurance } });
                    if (entitiesToUpload.Count > 0)
                    {
                        List<VehicleInsuranceItem> itemsToUpload = new List<VehicleInsuranceItem>();
                        foreach (EF.Models.VehicleInsurance entityToUpload in entitiesToUpload)
                        {
                            itemsToUpload.Add(new VehicleInsuranceItem(entityToUpload));
                        }
                        IVehicleInsuranceCloudKit agent = ServiceContainer.Resolve<IVehicleInsuranceCloudKit>();
                        // Insurances are sent only after the load succeeded; an exhausted load
                        // skips the send entirely.
                        await agent.AddEntries(itemsToUpload, RecordType.VehicleInsurance);
                        await Policy.Handle<Exception>()
                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogUploadRetryError)
                            .ExecuteAsync(async (Context) => await service.UpdateTransmittedStatus(entitiesToUpload), new Dictionary<string, object> { { "recordType", RecordType.VehicleInsurance } });
                    }

                }
            }
            catch (CloudKitDataValidation cex)
            {
                string erroridsubstring = cex.CloudKitErrorMessage.Substring(2, 36);

                EF.Models.VehicleInsurance entity = entitiesToUpload.FirstOrDefault(e => e.Guid.ToString().ToUpper() == erroridsubstring);

                // PolicyNumber is used as the readable identifier of the failing insurance.
                this.LogError(entity.PolicyNumber, ErrorType.Error, 0, RecordType.VehicleInsurance);
                this.LogError(cex.CloudKitErrorMessage, ErrorType.Error, 0, RecordType.VehicleInsurance);

            }
            catch (Exception ex)
            {
                this.LogError(ex.Message, ErrorType.Error, 0, RecordType.VehicleInsurance);
            }

        }

        /// <summary>
        /// Differs from the other uploads in its load step. GetForTransmission returns DocumentItem
        /// objects, GetEntityFromUries turns them into SupportingDocument entities, and those
        /// entities are wrapped back into DocumentItem objects for the send.
        /// </summary>
        public async Task UploadSupportingDocuments()
        {
            List<EF.Models.SupportingDocument> entitiesToUpload = null; ;
            try
            {
                ISupportingDocumentCloudKit service = ServiceContainer.Resolve<ISupportingDocumentCloudKit>();
                int entityCount = await service.GetUntransmittedCount();
                if (entityCount > 0)
                {
                    await Policy.Handle<Exception>()
                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                            .ExecuteAsync(async (Context) => {
                                List<DocumentItem> Items = await service.GetForTransmission();
                                // Nested policy. The inner one retries only the entity conversion,
                                // with its own context carrying the same record type for
                                // LogUriRetryError. If it gives up, the outer policy reruns the
                                // whole lambda, GetForTransmission included. Worst case: 8 × 8 =
                                // 64 conversion tries, and 8 full inner wait cycles of 254 s plus
                                // the outer 254 s, 2286 seconds in all.
                                await Policy.Handle<Exception>()
                                .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogUriRetryError)
                                .ExecuteAsync(async (subcontext) => entitiesToUpload = await service.GetEntityFromUries(Items), new Dictionary<string, object> { { "recordType", RecordType.SupportingDocument } });
                            }, new Dictionary<string, object> { { "recordType", RecordType.SupportingDocument } });
                    if (entitiesToUpload.Count > 0)
                    {
                        List<DocumentItem> itemsToUpload = new List<DocumentItem>();
                        foreach (EF.Models.SupportingDocument entityToUpload in entitiesToUpload)
                        {
                            // The items sent are rebuilt from the converted entities, not taken
                            // from the list GetForTransmission returned.
                            itemsToUpload.Add(new DocumentItem(entityToUpload));
                        }
                        ISupportingDocumentCloudKit agent = ServiceContainer.Resolve<ISupportingDocumentCloudKit>();
                        await agent.AddEntries(itemsToUpload, RecordType.SupportingDocument);
                        await Policy.Handle<Exception>()
                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogUploadRetryError)
                            .ExecuteAsync(async (Context) => await service.UpdateTransmittedStatus(entitiesToUpload), new Dictionary<string, object> { { "recordType", RecordType.SupportingDocument } });

                    }

                }
            }
            catch (CloudKitDataValidation cex)
            {
                string erroridsubstring = cex.CloudKitErrorMessage.Substring(2, 36);

                // The Guid text from the message is matched against the converted entities, the
                // same list the status update uses.
                EF.Models.SupportingDocument entity = entitiesToUpload.FirstOrDefault(e => e.Guid.ToString().ToUpper() == erroridsubstring);

                // Name identifies the failing document in the error list.
                this.LogError(entity.Name, ErrorType.Error, 0, RecordType.SupportingDocument);
                this.LogError(cex.CloudKitErrorMessage, ErrorType.Error, 0, RecordType.SupportingDocument);

            }
            catch (Exception ex)
            {
                this.LogError(ex.Message, ErrorType.Error, 0, RecordType.SupportingDocument);
            }

        }

        /// <summary>
        /// Uploads untransmitted maintenance rows with the same steps. The validation catch names
        /// the failing one by its Description.
        /// </summary>
        public async Task UploadMaintenances()
        {
            List<EF.Models.Maintenance> entitiesToUpload = null; ;
            try
            {
                IMaintenanceCloudKit service = ServiceContainer.Resolve<IMaintenanceCloudKit>();
                int entityCount = await service.GetUntransmittedCount();
                if (entityCount > 0)
                {
                    await Policy.Handle<Exception>()
                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                            .ExecuteAsync(async (Context) => {
                                entitiesToUpload = await service.GetForTransmission();
                            }, new Dictionary<string, object> { { "recordType", RecordType.Maintenance } });
                    if (entitiesToUpload.Count > 0)
                    {
                        List<MaintenanceItem> itemsToUpload = new List<MaintenanceItem>();
                        foreach (EF.Models.Maintenance entityToUpload in entitiesToUpload)
                        {
                            itemsToUpload.Add(new MaintenanceItem(entityToUpload));
                        }
                        IMaintenanceCloudKit agent = ServiceContainer.Resolve<IMaintenanceCloudKit>();
                        // Maintenances go up in one AddEntries call.
                        await agent.AddEntries(itemsToUpload, RecordType.Maintenance);
                        await Policy.Handle<Exception>()
                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogUploadRetryError)
                            .ExecuteAsync(async (Context) => await service.UpdateTransmittedStatus(entitiesToUpload), new Dictionary<string, object> { { "recordType", RecordType.Maintenance } });
                    }

                }
            }
            catch (CloudKitDataValidation cex)
            {
                string erroridsubstring = cex.CloudKitErrorMessage.Substring(2, 36);

                EF.Models.Maintenance entity = entitiesToUpload.FirstOrDefault(e => e.Guid.ToString().ToUpper() == erroridsubstring);

                // Description is logged as the readable identifier of the failing maintenance.
                this.LogError(entity.Description, ErrorType.Error, 0, RecordType.Maintenance);
                this.LogError(cex.CloudKitErrorMessage, ErrorType.Error, 0, RecordType.Maintenance);

            }
            catch (Exception ex)
            {
                this.LogError(ex.Message, ErrorType.Error, 0, RecordType.Maintenance);
            }

        }

        /// <summary>
        /// Uploads untransmitted expenses with the same steps. The validation catch names the
        /// failing one by its Description.
        /// </summary>
        public async Task UploadExpenses()
        {
            List<EF.Models.Expense> entitiesToUpload = null; ;
            try
            {
                IExpenseCloudKit service = ServiceContainer.Resolve<IExpenseCloudKit>();
                int entityCount = await service.GetUntransmittedCount();
                if (entityCount > 0)
                {
                    await Policy.Handle<Exception>()
                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                            .ExecuteAsync(async (Context) => {
                                entitiesToUpload = await service.GetForTransmission();
                            }, new Dictionary<string, object> { { "recordType", RecordType.Expense } });
                    if (entitiesToUpload.Count > 0)
                    {
                        List<ExpenseItem> itemsToUpload = new List<ExpenseItem>();
                        foreach (EF.Models.Expense entityToUpload in entitiesToUpload)
                        {
                            itemsToUpload.Add(new ExpenseItem(entityToUpload));
                        }
                        IExpenseCloudKit agent = ServiceContainer.Resolve<IExpenseCloudKit>();
                        // Only the expenses from this run's load are sent and then marked.
                        await agent.AddEntries(itemsToUpload, RecordType.Expense);
                        await Policy.Handle<Exception>()
                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogUploadRetryError)
                            .ExecuteAsync(async (Context) => await service.UpdateTransmittedStatus(entitiesToUpload), new Dictionary<string, object> { { "recordType", RecordType.Expense } });
                    }

                }
            }
            catch (CloudKitDataValidation cex)
            {
                string erroridsubstring = cex.CloudKitErrorMessage.Substring(2, 36);

                EF.Models.Expense entity = entitiesToUpload.FirstOrDefault(e => e.Guid.ToString().ToUpper() == erroridsubstring);

                // Description identifies the failing expense, followed by the validation message.
                this.LogError(entity.Description, ErrorType.Error, 0, RecordType.Expense);
                this.LogError(cex.CloudKitErrorMessage, ErrorType.Error, 0, RecordType.Expense);

            }
            catch (Exception ex)
            {
                this.LogError(ex.Message, ErrorType.Error, 0, RecordType.Expense);
            }

        }

        /// <summary>
        /// Uploads untransmitted media in one AddEntries call per vehicle. After the load, the list
        /// is passed to GetPhotosForTransmission and then grouped by VehicleGuid. Each group is
        /// sent and marked transmitted before the next group starts. Example: three items for
        /// vehicle A and two for vehicle B give sends of 3 and 2 items. If B's send fails, A's
        /// three are already marked and only B's two stay pending.
        /// </summary>
        public async Task UploadMedias()
        {
            // Holds MediaItem models rather than EF entities. The grouping, the status updates and
            // the error lookup all work on these items.
            List<Models.MediaItem> mediaItemsToUpload = null;
            try
            {
                IMediaCloudKit service = ServiceContainer.Resolve<IMediaCloudKit>();
                int entityCount = await service.GetUntransmittedCount();

                if (entityCount > 0)
                {
                    await Policy.Handle<Exception>()
                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                            .ExecuteAsync(async (Context) => {
                                mediaItemsToUpload = await service.GetForTransmission();
                                // Called on the list right after it is loaded and inside the same
                                // retry lambda, so a retry repeats both calls.
                                ServiceContainer.Resolve<IMediaCloudKit>().GetPhotosForTransmission(mediaItemsToUpload);
                            }, new Dictionary<string, object> { { "recordType", RecordType.Media } });
                    if (mediaItemsToUpload.Count > 0)
                    {
                        // Deferred LINQ grouping. The foreach below runs it once, and groups come
                        // in the order each VehicleGuid first appears in the list.
                        var groupByVehicleId = from mediaItem in mediaItemsToUpload
                                               group mediaItem by mediaItem.VehicleGuid;
                        IMediaCloudKit agent = ServiceContainer.Resolve<IMediaCloudKit>();

                        foreach (var group in groupByVehicleId)
                        {
                            // The group is copied into a list, and that same list instance is
                            // passed to both AddEntries and UpdateTransmittedStatus.
                            var subMediaItemsToUpload = new List<MediaItem>();
                            Guid vehicleId = group.Key;
                            foreach (MediaItem mediaItemToUpload in group)
                            {

                                subMediaItemsToUpload.Add(mediaItemToUpload);
                            }
                            // An exception here ends the loop, so vehicles later in the grouping
                            // are not sent on this run.
                            await agent.AddEntries(subMediaItemsToUpload, RecordType.Media);
                            // Marks only this vehicle's items, right after their own send.
                            await Policy.Handle<Exception>()
                                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogUploadRetryError)
                                            .ExecuteAsync(async (Context) => await service.UpdateTransmittedStatus(subMediaItemsToUpload), new Dictionary<string, object> { { "recordType", RecordType.Media } });
                        }
                    }

                }
            }
            catch (CloudKitDataValidation cex)
            {
                string erroridsubstring = cex.CloudKitErrorMessage.Substring(2, 36);

                Models.MediaItem entity = mediaItemsToUpload.FirstOrDefault(e => e.Guid.ToString().ToUpper() == erroridsubstring);

                // The item's Vehicle value is logged as the name of the failing media, then the
                // validation message.
                this.LogError(entity.Vehicle, ErrorType.Error, 0, RecordType.Media);
                this.LogError(cex.CloudKitErrorMessage, ErrorType.Error, 0, RecordType.Media);

            }
            catch (Exception ex)
            {
                this.LogError(ex.Message, ErrorType.Error, 0, RecordType.Media);
            }

        }
        #endregion

        #region Download
        /// <summary>
        /// Fetches new shop items from CloudKit, reads the local shops, passes the cloud items to
        /// ProcessUpdatable and then passes the shops missing locally to ProcessInserts. The whole
        /// pass sits in one outer retry, so a failure in any step, including the inner read after
        /// its own retries, restarts it from the fetch.
        /// </summary>
        public async Task DownloadShops()
        {

            try
            {
                await Policy.Handle<Exception>()
                      .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDownloadRetryError)
                      .ExecuteAsync(async (Context) => {
                          IShopCloudKit service = ServiceContainer.Resolve<IShopCloudKit>();
                          // Each attempt fetches again and rebuilds the entity list, so nothing
                          // from an earlier attempt is reused.
                          List<ShopItem> items = await service.getNewItemsFromCloudkit(RecordType.Shop);
                          List < EF.Models.Shop > entities = new List<EF.Models.Shop>();
                          List<EF.Models.Shop> localEntities = null;
                          foreach (ShopItem item in items)
                          {
                              // ToEF gives the EF form used for the Guid comparison and handed to
                              // ProcessInserts.
                              entities.Add(item.ToEF());
                          }
                          //entitles contains items from cloudkit
                          await Policy.Handle<Exception>()
                                .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                                .ExecuteAsync(async (Context) => {
                                    // Inner database policy. The search passes the language id
                                    // from the current settings. If the read gives up after 8
                                    // tries, the outer policy starts the pass again, so the read
                                    // can run up to 64 times.
                                    localEntities = await service.GetData(new EF.Models.ShopSearchParameters(), JalvelixSettings.CurrentJalvelixSettings.LanguageId);
                                }, new Dictionary<string, object> { { "recordType", RecordType.Shop } });
                          //localEntities contains local entities
                          await this.ProcessUpdatable(service,items);

                          // A cloud shop counts as new when no local shop has the same Guid.
                          // Example: cloud Guids a, b, c and local Guids b, d give newItems a and
                          // c. Count scans the local list once per cloud item, so the work grows
                          // with the product of the two sizes.
                          List<EF.Models.Shop> newItems = entities.Where(item => localEntities.Count(s => s.Guid == item.Guid) == 0).ToList();

                          //newItems is new entries in local store
                          if (newItems.Count() > 0)
                          {
                              // Receives both the full converted cloud list and the new subset.
                              await this.ProcessInserts(service, entities, newItems);
                          }
                      }, new Dictionary<string, object> { { "recordType", RecordType.Shop } });
            }
            catch (Exception ex)
            {
                this.LogError(ex.Message, ErrorType.Error, 0, RecordType.Shop);
            }
        }

        /// <summary>
        /// Same pass as DownloadShops for vehicles. The local set is read through
        /// VehicleSearchParameters built inline.
        /// </summary>
        public async Task DownloadVehicles()
        {

            try
            {
                await Policy.Handle<Exception>()
                      .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDownloadRetryError)
                      .ExecuteAsync(async (Context) => {
                          IVehicleCloudKit service = ServiceContainer.Resolve<IVehicleCloudKit>();
                          List<VehicleItem> items = await service.getNewItemsFromCloudkit(RecordType.Vehicle);
                          List<EF.Models.Vehicle> entities = new List<EF.Models.Vehicle>();
                          List<EF.Models.Vehicle> localEntities = null;
                          foreach (VehicleItem item in items)
                          {
                              entities.Add(item.ToEF());
                          }
                          //entitles contains items from cloudkit
                          await Policy.Handle<Exception>()
                                .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                                .ExecuteAsync(async (Context) => {
                                    // Page 0, 20 per page, empty Guid filters, empty search text
                                    // and IsActiveFilter false. Whatever GetData returns for these
                                    // is taken as the complete local set by the new-item check
                                    // below.
                                    VehicleSearchParameters sp = new VehicleSearchParameters()
                                    {
                                        CurrentPage = 0,
                                        IsActiveFilter = false,
                                        ManufacturerFilter = Guid.Empty,
                                        NumberPerPage = 20,
                                        OwnerFilter = Guid.Empty,
                                        SearchText = ""
                                    };
                                    localEntities = await service.GetData(sp);
                                }, new Dictionary<string, object> { { "recordType", RecordType.Vehicle } });
                          //localEntities contains local entities
                          await this.ProcessUpdatable(service, items);

                          // Vehicles whose Guid is absent from that result are the ones passed on
                          // as inserts.
                          List<EF.Models.Vehicle> newItems = entities.Where(item => localEntities.Count(s => s.Guid == item.Guid) == 0).ToList();

                          //newItems is new entries in local store
                          if (newItems.Count() > 0)
                          {
                              await this.ProcessInserts(service, entities, newItems);
                          }
                      }, new Dictionary<string, object> { { "recordType", RecordType.Vehicle } });
            }
            catch (Exception ex)
            {
                this.LogError(ex.Message, ErrorType.Error, 0, RecordType.Vehicle);
            }
        }

        /// <summary>
        /// Same pass for mileage rows. The local set comes from GetData with default
        /// MileageSearchParameters.
        /// </summary>
        public async Task DownloadMileages()
        {

            try
            {
                await Policy.Handle<Exception>()
                      .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDownloadRetryError)
                      .ExecuteAsync(async (Context) => {
                          IMileageCloudKit service = ServiceContainer.Resolve<IMileageCloudKit>();
                          List<MileageItem> items = await service.getNewItemsFromCloudkit(RecordType.Mileage);
                          List<EF.Models.Mileage> entities = new List<EF.Models.Mileage>();
                          List<EF.Models.Mileage> localEntities = null;
                          foreach (MileageItem item in items)
                          {
                              entities.Add(item.ToEF());
                          }
                          //entitles contains items from cloudkit
                          await Policy.Handle<Exception>()
                                .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                                .ExecuteAsync(async (Context) => {
                                    localEntities = await service.GetData(new EF.Models.MileageSearchParameters());
                                }, new Dictionary<string, object> { { "recordType", RecordType.Mileage } });
                          //localEntities contains local entities
                          await this.ProcessUpdatable(service, items);

                          // Mileage rows are matched on Guid; a cloud row with a Guid found
                          // locally is left to ProcessUpdatable only.
                          List<EF.Models.Mileage> newItems = entities.Where(item => localEntities.Count(s => s.Guid == item.Guid) == 0).ToList();

                          //newItems is new entries in local store
                          if (newItems.Count() > 0)
                          {
                              await this.ProcessInserts(service, entities, newItems);
                          }
                      }, new Dictionary<string, object> { { "recordType", RecordType.Mileage } });
            }
            catch (Exception ex)
            {
                this.LogError(ex.Message, ErrorType.Error, 0, RecordType.Mileage);
            }
        }

        /// <summary>
        /// Same pass for scheduled services, read locally with default
        /// ScheduledServiceSearchParameters.
        /// </summary>
        public async Task DownloadScheduledServices()
        {

            try
            {
                await Policy.Handle<Exception>()
                      .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDownloadRetryError)
                      .ExecuteAsync(async (Context) => {
                          IScheduledServiceCloudKit service = ServiceContainer.Resolve<IScheduledServiceCloudKit>();
                          List<ScheduledServiceItem> items = await service.getNewItemsFromCloudkit(RecordType.ScheduledService);
                          List<EF.Models.ScheduledService> entities = new List<EF.Models.ScheduledService>();
                          List<EF.Models.ScheduledService> localEntities = null;
                          foreach (ScheduledServiceItem item in items)
                          {
                              entities.Add(item.ToEF());
                          }
                          //entitles contains items from cloudkit
                          await Policy.Handle<Exception>()
                                .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                                .ExecuteAsync(async (Context) => {
                                    localEntities = await service.GetData(new EF.Models.ScheduledServiceSearchParameters());
                                }, new Dictionary<string, object> { { "recordType", RecordType.ScheduledService } });
                          //localEntities contains local entities
                          await this.ProcessUpdatable(service, items);

                          // Example: two cloud services, one already stored, give a newItems list
                          // of one.
                          List<EF.Models.ScheduledService> newItems = entities.Where(item => localEntities.Count(s => s.Guid == item.Guid) == 0).ToList();

                          //newItems is new entries in local store
                          if (newItems.Count() > 0)
                          {
                              await this.ProcessInserts(service, entities, newItems);
                          }
                      }, new Dictionary<string, object> { { "recordType", RecordType.ScheduledService } });
            }
            catch (Exception ex)
            {
                this.LogError(ex.Message, ErrorType.Error, 0, RecordType.ScheduledService);
            }
        }

        /// <summary>
        /// Same pass for emergency contacts, read locally with default
        /// EmergencyContactSearchParameters.
        /// </summary>
        public async Task DownloadEmergencyContacts()
        {

            try
            {
                await Policy.Handle<Exception>()
                      .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDownloadRetryError)
                      .ExecuteAsync(async (Context) => {
                          IEmergencyContactCloudKit service = ServiceContainer.Resolve<IEmergencyContactCloudKit>();
                          List<EmergencyContactItem> items = await service.getNewItemsFromCloudkit(RecordType.EmergencyContact);
                          List<EF.Models.EmergencyContact> entities = new List<EF.Models.EmergencyContact>();
                          List<EF.Models.EmergencyContact> localEntities = null;
                          foreach (EmergencyContactItem item in items)
                          {
                              entities.Add(item.ToEF());
                          }
                          //entitles contains items from cloudkit
                          await Policy.Handle<Exception>()
                                .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                                .ExecuteAsync(async (Context) => {
                                    localEntities = await service.GetData(new EF.Models.EmergencyContactSearchParameters());
                                }, new Dictionary<string, object> { { "recordType", RecordType.EmergencyContact } });
                          //localEntities contains local entities
                          await this.ProcessUpdatable(service, items);

                          // ProcessInserts is skipped when every cloud contact's Guid already
                          // exists locally.
                          List<EF.Models.EmergencyContact> newItems = entities.Where(item => localEntities.Count(s => s.Guid == item.Guid) == 0).ToList();

                          //newItems is new entries in local store
                          if (newItems.Count() > 0)
                          {
                              await this.ProcessInserts(service, entities, newItems);
                          }
                      }, new Dictionary<string, object> { { "recordType", RecordType.EmergencyContact } });
            }
            catch (Exception ex)
            {
                this.LogError(ex.Message, ErrorType.Error, 0, RecordType.EmergencyContact);
            }
        }

        /// <summary>
        /// Same pass for insurance companies, read locally with default
        /// InsuranceCompanySearchParameters.
        /// </summary>
        public async Task DownloadInsuranceCompanies()
        {

            try
            {
                await Policy.Handle<Exception>()
                      .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDownloadRetryError)
                      .ExecuteAsync(async (Context) => {
                          IInsuranceCompanyCloudKit service = ServiceContainer.Resolve<IInsuranceCompanyCloudKit>();
                          List<InsuranceCompanyItem> items = await service.getNewItemsFromCloudkit(RecordType.InsuranceCompany);
                          List<EF.Models.InsuranceCompany> entities = new List<EF.Models.InsuranceCompany>();
                          List<EF.Models.InsuranceCompany> localEntities = null;
                          foreach (InsuranceCompanyItem item in items)
                          {
                              entities.Add(item.ToEF());
                          }
                          //entitles contains items from cloudkit
                          await Policy.Handle<Exception>()
                                .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                                .ExecuteAsync(async (Context) => {
                                    localEntities = await service.GetData(new EF.Models.InsuranceCompanySearchParameters());
                                }, new Dictionary<string, object> { { "recordType", RecordType.InsuranceCompany } });
                          //localEntities contains local entities
                          await this.ProcessUpdatable(service, items);

                          // New companies are those whose Guid has no local match.
                          List<EF.Models.InsuranceCompany> newItems = entities.Where(item => localEntities.Count(s => s.Guid == item.Guid) == 0).ToList();

                          //newItems is new entries in local store
                          if (newItems.Count() > 0)
                          {
                              await this.ProcessInserts(service, entities, newItems);
                          }
                      }, new Dictionary<string, object> { { "recordType", RecordType.InsuranceCompany } });
            }
            catch (Exception ex)
            {
                this.LogError(ex.Message, ErrorType.Error, 0, RecordType.InsuranceCompany);
            }
        }

        /// <summary>
        /// Same pass for vehicle insurances, read locally with default
        /// VehicleInsuranceSearchParameters.
        /// </summary>
        public async Task DownloadVehicleInsurances()
        {

            try
            {
                await Policy.Handle<Exception>()
                      .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDownloadRetryError)
                      .ExecuteAsync(async (Context) => {
                          IVehicleInsuranceCloudKit service = ServiceContainer.Resolve<IVehicleInsuranceCloudKit>();
                          List<VehicleInsuranceItem> items = await service.getNewItemsFromCloudkit(RecordType.VehicleInsurance);
                          List<EF.Models.VehicleInsurance> entities = new List<EF.Models.VehicleInsurance>();
                          List<EF.Models.VehicleInsurance> localEntities = null;
                          foreach (VehicleInsuranceItem item in items)
                          {
                              entities.Add(item.ToEF());
                          }
                          //entitles contains items from cloudkit
                          await Policy.Handle<Exception>()
                                .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                                .ExecuteAsync(async (Context) => {
                                    localEntities = await service.GetData(new EF.Models.VehicleInsuranceSearchParameters());
                                }, new Dictionary<string, object> { { "recordType", RecordType.VehicleInsurance } });
                          //localEntities contains local entities
                          await this.ProcessUpdatable(service, items);

                          // Insurances already present locally by Guid are excluded from the
                          // inserts.
                          List<EF.Models.VehicleInsurance> newItems = entities.Where(item => localEntities.Count(s => s.Guid == item.Guid) == 0).ToList();

                          //newItems is new entries in local store
                          if (newItems.Count() > 0)
                          {
                              await this.ProcessInserts(service, entities, newItems);
                          }
                      }, new Dictionary<string, object> { { "recordType", RecordType.VehicleInsurance } });
            }
            catch (Exception ex)
            {
                this.LogError(ex.Message, ErrorType.Error, 0, RecordType.VehicleInsurance);
            }
        }

        /// <summary>
        /// Same pass for supporting documents. Cloud items are DocumentItem objects converted with
        /// ToEF, and the local set comes from default SupportingDocumentSearchParameters.
        /// </summary>
        public async Task DownloadSupportingDocuments()
        {

            try
            {
                await Policy.Handle<Exception>()
                      .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDownloadRetryError)
                      .ExecuteAsync(async (Context) => {
                          ISupportingDocumentCloudKit service = ServiceContainer.Resolve<ISupportingDocumentCloudKit>();
                          List<DocumentItem> items = await service.getNewItemsFromCloudkit(RecordType.SupportingDocument);
                          List<EF.Models.SupportingDocument> entities = new List<EF.Models.SupportingDocument>();
                          List<EF.Models.SupportingDocument> localEntities = null;
                          foreach (DocumentItem item in items)
                          {
                              entities.Add(item.ToEF());
                          }
                          //entitles contains items from cloudkit
                          await Policy.Handle<Exception>()
                                .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                                .ExecuteAsync(async (Context) => {
                                    localEntities = await service.GetData(new EF.Models.SupportingDocumentSearchParameters());
                                }, new Dictionary<string, object> { { "recordType", RecordType.SupportingDocument } });
                          //localEntities contains local entities
                          await this.ProcessUpdatable(service, items);

                          // Documents are matched on Guid like the other record types.
                          List<EF.Models.SupportingDocument> newItems = entities.Where(item => localEntities.Count(s => s.Guid == item.Guid) == 0).ToList();

                          //newItems is new entries in local store
                          if (newItems.Count() > 0)
                          {
                              await this.ProcessInserts(service, entities, newItems);
                          }
                      }, new Dictionary<string, object> { { "recordType", RecordType.SupportingDocument } });
            }
            catch (Exception ex)
            {
                this.LogError(ex.Message, ErrorType.Error, 0, RecordType.SupportingDocument);
            }
        }

        /// <summary>
        /// Same pass for maintenances. The local set is read through MaintenanceSearchParameters
        /// built inline.
        /// </summary>
        public async Task DownloadMaintenances()
        {

            try
            {
                await Policy.Handle<Exception>()
                      .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDownloadRetryError)
                      .ExecuteAsync(async (Context) => {
                          IMaintenanceCloudKit service = ServiceContainer.Resolve<IMaintenanceCloudKit>();
                          List<MaintenanceItem> items = await service.getNewItemsFromCloudkit(RecordType.Maintenance);
                          List<EF.Models.Maintenance> entities = new List<EF.Models.Maintenance>();
                          List<EF.Models.Maintenance> localEntities = null;
                          foreach (MaintenanceItem item in items)
                          {
                              entities.Add(item.ToEF());
                          }
                          //entitles contains items from cloudkit
                          await Policy.Handle<Exception>()
                                .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                                .ExecuteAsync(async (Context) => {
                                    // Page 0, 25 per page, empty Guid filters, DateTime.MinValue
                                    // dates and false flags. The result of GetData with these
                                    // values is what the new-item check compares against.
                                    MaintenanceSearchParameters sp = new MaintenanceSearchParameters
                                    {
                                        CurrentPage = 0,
                                        NumberPerPage = 25,
                                        MaintenanceType = "o",
                                        VehicleFilter = Guid.Empty,
                                        FromDateFilter = DateTime.MinValue,
                                        ToDateFilter = DateTime.MinValue,
                                        ShopFilter = Guid.Empty,
                                        PartLineFilter = Guid.Empty,
                                        CategoryFilter = Guid.Empty,
                                        ByPieceNumber = false,
                                        ByOdometer = false,
                                        SearchText = "",
                                        OnlyIncludeDuplicates = false
                                    };
                                    localEntities = await service.GetData(sp);
                                }, new Dictionary<string, object> { { "recordType", RecordType.Maintenance } });
                          //localEntities contains local entities
                          await this.ProcessUpdatable(service, items);

                          // Maintenances absent from that result by Guid become inserts.
                          List<EF.Models.Maintenance> newItems = entities.Where(item => localEntities.Count(s => s.Guid == item.Guid) == 0).ToList();

                          //newItems is new entries in local store
                          if (newItems.Count() > 0)
                          {
                              await this.ProcessInserts(service, entities, newItems);
                          }
                      }, new Dictionary<string, object> { { "recordType", RecordType.Maintenance } });
            }
            catch (Exception ex)
            {
                this.LogError(ex.Message, ErrorType.Error, 0, RecordType.Maintenance);
            }
        }

        /// <summary>
        /// Same pass for expenses. The local set is read through ExpenseSearchParameters built
        /// inline.
        /// </summary>
        public async Task DownloadExpenses()
        {

            try
            {
                await Policy.Handle<Exception>()
                      .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDownloadRetryError)
                      .ExecuteAsync(async (Context) => {
                          IExpenseCloudKit service = ServiceContainer.Resolve<IExpenseCloudKit>();
                          List<ExpenseItem> items = await service.getNewItemsFromCloudkit(RecordType.Expense);
                          List<EF.Models.Expense> entities = new List<EF.Models.Expense>();
                          List<EF.Models.Expense> localEntities = null;
                          foreach (ExpenseItem item in items)
                          {
                              entities.Add(item.ToEF());
                          }
                          //entitles contains items from cloudkit
                          await Policy.Handle<Exception>()
                                .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                                .ExecuteAsync(async (Context) => {
                                    // Page 0, 25 per page, empty Guid filters, DateTime.MinValue
                                    // dates, zero IsEstimated and empty search text. The new-item
                                    // check uses whatever GetData returns for these.
                                    ExpenseSearchParameters sp = new ExpenseSearchParameters
                                    {
                                        CurrentPage = 0,
                                        ExpenseTypeFilter = Guid.Empty,
                                        FromDateFilter = DateTime.MinValue,
                                        ToDateFilter = DateTime.MinValue,
                                        CategoryFilter = Guid.Empty,
                                        ByCurrency = false,
                                        IsEstimated = 0,
                                        NumberPerPage = 25,
                                        OnlyIncludeDuplicates = false,
                                        PaymentMethodFilter = Guid.Empty,
                                        SearchText = "",
                                        VehicleFilter = Guid.Empty
                                    };
                                    localEntities = await service.GetData(sp);
                                }, new Dictionary<string, object> { { "recordType", RecordType.Expense } });
                          //localEntities contains local entities
                          await this.ProcessUpdatable(service, items);

                          // Expenses whose Guid is not in that result go to ProcessInserts.
                          List<EF.Models.Expense> newItems = entities.Where(item => localEntities.Count(s => s.Guid == item.Guid) == 0).ToList();

                          //newItems is new entries in local store
                          if (newItems.Count() > 0)
                          {
                              await this.ProcessInserts(service, entities, newItems);
                          }
                      }, new Dictionary<string, object> { { "recordType", RecordType.Expense } });
            }
            catch (Exception ex)
            {
                this.LogError(ex.Message, ErrorType.Error, 0, RecordType.Expense);
            }
        }

        /// <summary>
        /// Same pass for media, with three differences. The outer handler is LogMediaRetryError,
        /// cloud items become entities by taking each item's Media property instead of ToEF, and
        /// new rows are matched on Id rather than Guid.
        /// </summary>
        public async Task DownloadMedia(IProgress<TaskReporter> progressReporter)
        {
            try
            {
                await Policy.Handle<Exception>()
                      .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogMediaRetryError)
                      .ExecuteAsync(async (Context) => {
                          IMediaCloudKit service = ServiceContainer.Resolve<IMediaCloudKit>();
                          List<MediaItem> items = await service.getNewItemsFromCloudkit(RecordType.Media);
                          List<EF.Models.Media> entities = items.Select(item => item.Media).ToList();
                          List<EF.Models.Media> localEntities = null;
                          //entitles contains items from cloudkit
                          await Policy.Handle<Exception>()
                                .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                                .ExecuteAsync(async (Context) => {
                                    // GetData is called without search parameters for media.
                                    localEntities = await service.GetData();
                                }, new Dictionary<string, object> { { "recordType", RecordType.Media } });
                          //localEntities contains local entities
                          await this.ProcessUpdatable(service, items);

                          // Example: cloud Ids p and q with only q stored locally give newItems
                          // [p].
                          List<EF.Models.Media> newItems = entities.Where(item => localEntities.Count(s => s.Id == item.Id) == 0).ToList();

                          //newItems is new entries in local store, with their files
                          if (newItems.Count() > 0)
                          {
                              await this.ProcessInserts(service, entities, newItems);
                          }
                      }, new Dictionary<string, object> { { "recordType", RecordType.Media } });
            }
            catch (Exception ex)
            {
                this.LogError(ex.Message, ErrorType.Error, 0, RecordType.Media);
            }
        }
        #endregion
        #region SyncCheck
        /// <summary>
        /// Sends pending app messages and reports whether any were sent. There is no catch here, so
        /// once a policy gives up its exception goes to the caller instead of into SyncErrors.
        /// Retry entries are still logged under the record type "AppMessages".
        /// </summary>
        public async Task<bool> SyncCheck()
        {
            bool changesToCloudKit = false;
            List<EF.Models.AppMessage> appMessageEntities = null;

            await Policy.Handle<Exception>()
                            .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogDatabaseRetryError)
                            .ExecuteAsync(async (Context) => {
                                IAppMessageCloudKit service = ServiceContainer.Resolve<IAppMessageCloudKit>();
                                appMessageEntities = await service.GetForTransmission();
                            }, new Dictionary<string, object> { { "recordType", "AppMessages" } });


            // True is returned only when at least one message was loaded and the send policy
            // finished.
            if (appMessageEntities.Count > 0)
            {
                await Policy.Handle<Exception>()
                        .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogUploadRetryError)
                        .ExecuteAsync(async (Context) => {
                            IAppMessageCloudKit service = ServiceContainer.Resolve<IAppMessageCloudKit>();
                            List<AppMessageItem> itemsToUpload = new List<AppMessageItem>();
                            foreach (EF.Models.AppMessage entityToUpload in appMessageEntities)
                            {
                                itemsToUpload.Add(new AppMessageItem(entityToUpload));
                                // TransmitStatus is set on each entity before the send, so
                                // UpdateTransmittedStatus receives entities that already carry it.
                                // A retry rebuilds the item list and sets the same value again.
                                entityToUpload.TransmitStatus = 1;
                            }
                            // The literal "AppMessages" is used as the record type here and in
                            // both context dictionaries.
                            await service.AddEntries(itemsToUpload, "AppMessages");
                            await service.UpdateTransmittedStatus(appMessageEntities);
                        }, new Dictionary<string, object> { { "recordType", "AppMessages" } });


                changesToCloudKit = true;
            }

            // False when there was nothing to send.
            return changesToCloudKit;
        }

        #endregion

        #region Validation Tasks
        public async Task ValidateRecords()
        {
            this.ResetErrors();

        }


        #endregion
        #region Upload Tasks
        /// <summary>
        /// Runs every upload in a fixed order on one TaskReporter and reports a message before each
        /// type. Each upload method catches its own exceptions, so a failure in one type is logged
        /// and the next type still runs. The errors collect in SyncErrors, which is cleared first.
        /// </summary>
        public async Task UploadTask(IProgress<TaskReporter> progressReporter)
        {

            // Clears errors from any earlier run so GetErrorMessage reflects this upload only.
            this.ResetErrors();
            TaskReporter reporter = new TaskReporter { Message = "Uploading Shops" };
            progressReporter.Report(reporter);
            // The same reporter object is changed and reported again before each later step.
            await this.UploadShops();

            reporter.Message = "Uploading Vehicles";
            progressReporter.Report(reporter);
            await this.UploadVehicles();

            reporter.Message = "Uploading Mileages";
            progressReporter.Report(reporter);
            await this.UploadMileages();

            reporter.Message = "Uploading ScheduledServices";
            progressReporter.Report(reporter);
            await this.UploadScheduledServices();

            reporter.Message = "Uploading Maintenances";
            progressReporter.Report(reporter);
            await this.UploadMaintenances();

            reporter.Message = "Uploading EmergencyContacts";
            progressReporter.Report(reporter);
            await this.UploadEmergencyContacts();

            reporter.Message = "Uploading InsuranceCompanies";
            progressReporter.Report(reporter);
            await this.UploadInsuranceCompanies();

            reporter.Message = "Uploading Vehicle Insurances";
            progressReporter.Report(reporter);
            await this.UploadVehicleInsurances();

            reporter.Message = "Uploading Supporting Documents";
            progressReporter.Report(reporter);
            await this.UploadSupportingDocuments();

            reporter.Message = "Uploading Expenses";
            progressReporter.Report(reporter);
            await this.UploadExpenses();

            reporter.Message = "Uploading Media files";
            progressReporter.Report(reporter);
            // Media is uploaded after every other record type.
            await this.UploadMedias();

            // Reported after all eleven types whether or not any failed; failures are only visible
            // through SyncErrors.
            reporter.Message = "Upload completed";
            progressReporter.Report(reporter);

        }

        /// <summary>
        /// Runs every download in a fixed order with progress messages. The order differs from
        /// UploadTask: expenses come before maintenances here. ResetErrors runs first and discards
        /// any upload errors still in SyncErrors, so those must be read before a download starts.
        /// </summary>
        public async Task DownloadTask(IProgress<TaskReporter> progressReporter)
        {

            this.ResetErrors();
            TaskReporter reporter = new TaskReporter { Message = "Starting download" };
            progressReporter.Report(reporter);

            reporter.Message = "Downloading Shops";
            progressReporter.Report(reporter);
            await this.DownloadShops();

            reporter.Message = "Downloading Vehicles";
            progressReporter.Report(reporter);
            await this.DownloadVehicles();

            reporter.Message = "Downloading Mileages";
            progressReporter.Report(reporter);
            await this.DownloadMileages();

            reporter.Message = "Downloading ScheduledServices";
            progressReporter.Report(reporter);
            await this.DownloadScheduledServices();

            reporter.Message = "Downloading Expenses";
            progressReporter.Report(reporter);
            await this.DownloadExpenses();

            reporter.Message = "Downloading Maintenances";
            progressReporter.Report(reporter);
            await this.DownloadMaintenances();

            reporter.Message = "Downloading EmergencyContacts";
            progressReporter.Report(reporter);
            await this.DownloadEmergencyContacts();

            reporter.Message = "Downloading InsuranceCompanies";
            progressReporter.Report(reporter);
            await this.DownloadInsuranceCompanies();

            reporter.Message = "Downloading Vehicle Insurances";
            progressReporter.Report(reporter);
            await this.DownloadVehicleInsurances();

            reporter.Message = "Downloading Supporting Documents";
            progressReporter.Report(reporter);
            await this.DownloadSupportingDocuments();

            reporter.Message = "Downloading Media files";
            progressReporter.Report(reporter);
            // DownloadMedia is the only step that is given the reporter.
            await this.DownloadMedia(progressReporter);

            reporter.Message = "Download complete";
            progressReporter.Report(reporter);
        }

        #endregion
        #region Delete Tasks
        public void DeleteTask()
        {
            Console.WriteLine("Deleting Not Implemented");
        }
        #endregion
        #region Process Error events
        /// <summary>
        /// Builds a text report of the entries of one ErrorType, or an empty string when there are
        /// none. Retry entries give one line each: record type, then stored retry number. Example:
        /// type X with stored count 3 gives "X 3 " and a newline. Other types give two lines per
        /// entry, record type then message, with one newline before the first and after the last.
        /// </summary>
        public string GetErrorMessage(ErrorType errorType)
        {
            List<ErrorInfo> filteredErrors = this.SyncErrors.Where(e => e.ErrorType == errorType).ToList();
            if (filteredErrors.Count() == 0)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            // The leading and trailing newlines are added only for non-retry reports.
            if (errorType != ErrorType.Retry)
            {
                sb.Append(Environment.NewLine);
            }
            foreach (var error in filteredErrors)
            {
                if (errorType == ErrorType.Retry)
                {
                    // The format places a space before the newline, so each retry line ends with a
                    // trailing space.
                    sb.AppendFormat("{0} {1} {2}", error.RecordType, error.NumberOfRetries, Environment.NewLine);
                }
                else
                {
                    // The record type and the message go on separate lines, each ending in a space
                    // and a newline.
                    sb.AppendFormat("{0} {1}", error.RecordType, Environment.NewLine);
                    sb.AppendFormat("{0} {1}", error.Error, Environment.NewLine);
                }

            }
            if (errorType != ErrorType.Retry)
            {
                sb.Append(Environment.NewLine);
            }
            return sb.ToString();

        }

        /// <summary>
        /// Assigns a new list rather than clearing the old one, so a reference to SyncErrors taken
        /// earlier keeps its entries, and no change notification is raised.
        /// </summary>
        public void ResetErrors()
        {
            this.SyncErrors = new List<ErrorInfo>();
        }
        #endregion

        #endregion

    }
}
