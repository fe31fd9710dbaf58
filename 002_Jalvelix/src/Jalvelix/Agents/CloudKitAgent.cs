/*
 * Pulls records of each kind from the private CloudKit container's default zone and copies into
 * the local database only those whose ids it does not already hold. It then returns the newly
 * stored rows as item objects. Every import method follows one path: query one record type with
 * its desired keys and CreationDate sorting, drop ids repeated in the result or already stored,
 * map the fields, stage the entities in a unit of work opened for that call, commit once, then
 * project to items. Each returns null, not an empty list, when the query is empty or nothing is
 * new, so callers must test for null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ABUp.CloudKit.Base;
using ABUp.CloudKit.Operation;
using ABUp.CloudKit.Schema;
using Jalvelix.IContracts;
using Jalvelix.EF.Models;
using Jalvelix.Models;
using Jalvelix.UoW;
using Xamarin.Essentials;


namespace Jalvelix.Agents
{
	/// <summary>
	/// Each method creates and disposes its own EFRepositoryUnitOfWork, so no state is kept between
	/// calls and the methods can be called in any order.
	/// </summary>
	public class CloudKitAgent : AgentBase, ICloudKitAgent
	{
		/// <summary>
		/// Imports AppMessage records, decrypting their content before it is stored, and returns
		/// only the messages added by this call.
		/// </summary>
		public async Task<List<AppMessageItem>> GetAppMessages()
		{
			using var uow = new EFRepositoryUnitOfWork();

			var queryOperation = await new QueryOperation(
							ContainerType.Private, ZoneType.Default)
						.WithRecordType("AppMessage")
						.WithDesiredKeys(
							"public_MessageId",
							"public_Content",
							"public_Link",
							"public_Action",
							"public_Title",
							"public_Label",
							"public_IconSource",
							"public_Color",
							"public_CreatedAt",
							"public_ModifiedAt")
						.WithSorting("CreationDate", true)
						.ExecuteAsync();

			var result = queryOperation.ToList();

			// An empty query result skips straight to the final return, so the method gives null
			// rather than an empty list.
			if (result.Any())
			{
				var appMessages = new List<AppMessage>();

				foreach (var item in result)
				{
					// The hard cast unboxes the id, so a record without a Guid in public_MessageId
					// throws here and ends the import before CompleteAsync has run for any record.
					var id = (Guid)item.GetValue("public_MessageId");

					// This catches ids repeated within this one result; an earlier copy has only
					// been staged, not committed, when the repository check would run for the
					// repeat.
					if (appMessages.Any(x => x.Id.Equals(id)))
					{
						continue;
					}

					// Records whose id is already stored locally are skipped, so a changed cloud
					// record never updates the local row.
					var exists = await uow.AppMessageRepo.ExistAsync(id);

					if (!exists)
					{
						// Content goes through DecryptString and, unlike the other text fields, is
						// read without a null check, so a missing content value throws. Modified
						// is a flag here, true when the ModifiedAt value prints as non-blank text:
						// any date gives true, and null gives false.
						var appMessage = new AppMessage
						{
							Id = (Guid)item.GetValue("public_MessageId"),
							Content = DecryptString(item.GetValue("public_Content").ToString()),
							Link = item.GetValue("public_Link")?.ToString(),
							Action = item.GetValue("public_Action")?.ToString(),
							Title = item.GetValue("public_Title")?.ToString(),
							Label = item.GetValue("public_Label")?.ToString(),
							IconSource = item.GetValue("public_IconSource")?.ToString(),
							Color = item.GetValue("public_Color")?.ToString(),
							CreatedAt = (DateTime)item.GetValue("public_CreatedAt"),
							Modified = !string.IsNullOrWhiteSpace(item.GetValue("public_ModifiedAt")?.ToString())
						};

						// Adding only stages the entity; it is saved by the single CompleteAsync
						// call after the loop.
						await uow.AppMessageRepo.AddAsync(appMessage);

						appMessages.Add(appMessage);
					}
				}

				// When every record was a repeat or already stored, nothing is committed and
				// control falls through to return null.
				if (appMessages.Any())
				{
					await uow.CompleteAsync();

					// The items are built from the staged entities, so they carry the decrypted
					// content rather than the cloud text.
					var items = new List<AppMessageItem>();

					foreach (var appMessage in appMessages)
					{
						items.Add(
							new AppMessageItem
							{
								Id = appMessage.Id,
								Content = appMessage.Content,
								Link = appMessage.Link,
								Action = appMessage.Action,
								Title = appMessage.Title,
								Label = appMessage.Label,
								IconSource = appMessage.IconSource,
								Color = appMessage.Color,
								CreatedAt = appMessage.CreatedAt,
								Modified = appMessage.Modified
							});
					}

					return items;
				}
			}

			return null;
		}

		/// <summary>
		/// Clears the local budget repository and returns false in every case; it reads nothing
		/// from CloudKit and calls no CompleteAsync of its own.
		/// </summary>
		public async Task<bool> ReimportBudgets()
		{
			using var uow = new EFRepositoryUnitOfWork();

			await uow.BudgetRepo.Clear();
			
			return false;
		}

		/// <summary>
		/// Imports MediaContent records, whose file body arrives as Base64 text in public_Data, and
		/// returns the new ones with that body encoded again.
		/// </summary>
		public async Task<List<MediaItem>> GetMedia()
		{
			using var uow = new EFRepositoryUnitOfWork();

			var queryOperation = await new QueryOperation(ContainerType.Private, ZoneType.Default)
						.WithRecordType("MediaContent")
						.WithDesiredKeys(
							"public_MediaId",
							"public_Name",
							"public_Description",
							"public_Data",
							"public_ContentType",
							"public_Extension",
							"public_Year",
							"public_Rating")
						.WithSorting("CreationDate", true)
						.ExecuteAsync();

			var result = queryOperation.ToList();

			if (result.Any())
			{
				var media = new List<MediaContent>();

				// The query runs while AddRange enumerates it. For each record it tests the id
				// against those already in media and waits synchronously on ExistAsync through
				// .Result. It then decodes public_Data into a MemoryStream, and a missing or
				// non-Base64 value throws there.
				media.AddRange(from item in result where !media.Any(x => x.Id.Equals(item.GetValue("public_MediaId")))
					let exists = uow.MediaRepo.ExistAsync((Guid) item.GetValue("public_MediaId")).Result
					where !exists let ms = new MemoryStream(Convert.FromBase64String(item.GetValue("public_Data").ToString())) select new MediaContent
																								{
																									// Size is the decoded byte count, not the text
																									// length: four Base64 characters without padding
																									// decode to 3 bytes, so Size is 3. A missing Year or
																									// Rating becomes 0, not null.
																									Id = (Guid) item.GetValue("public_MediaId"),
																									File = ms,
																									Name = item.GetValue("public_Name")?.ToString(),
																									Description = item.GetValue("public_Description")?.ToString(),
																									ContentType = item.GetValue("public_ContentType")?.ToString(),
																									Extension = item.GetValue("public_Extension")?.ToString(),
																									Year = item.GetValue("public_Year") == null ? 0 : (long?) item.GetValue("public_Year"),
																									Size = ms.Length,
																									Rating = item.GetValue("public_Rating") == null ? 0 : (long?) item.GetValue("public_Rating")
																								});

				if (media.Any())
				{
					// AddRangeAsync stages the whole batch at once and CompleteAsync then saves it
					// in one call.
					await uow.MediaRepo.AddRangeAsync(media);
					await uow.CompleteAsync();

					var items = new List<MediaItem>();

					// Data is rebuilt as Base64 from the stream with ToArray, which copies the
					// whole buffer whatever the stream's position. Rating is coalesced to 0 even
					// though the mapping above already gives 0 for a missing value.
					items.AddRange(media.Select(i => new MediaItem
					{
						Id = i.Id,
						Name = i.Name,
						Data = Convert.ToBase64String(i.File.ToArray()),
						Description = i.Description,
						Extension = i.Extension,
						Size = i.Size,
						ContentType = i.ContentType,
						Year = i.Year,
						Rating = i.Rating ?? 0
					}));

					return items;
				}
			}

			return null;
		}

		/// <summary>
		/// Imports SupportingDocument records the same way as media: the Base64 body is decoded
		/// into a stream, ids are checked on public_DocumentId, and everything is committed once.
		/// It returns null when nothing is new.
		/// </summary>
		public async Task<List<DocumentItem>> GetSupportingDocuments()
		{
			using var uow = new EFRepositoryUnitOfWork();

			var queryOperation = await new QueryOperation(ContainerType.Private, ZoneType.Default)
						.WithRecordType("SupportingDocument")
						.WithDesiredKeys(
							"public_DocumentId",
							"public_Name",
							"public_Description",
							"public_Data",
							"public_ContentType",
							"public_Extension",
							"public_Year",
							"public_Rating")
						.WithSorting("CreationDate", true)
						.ExecuteAsync();

			var result = queryOperation.ToList();

			if (result.Any())
			{
				var supportingDocuments = new List<SupportingDocument>();

				// Each ExistAsync call is waited on synchronously through .Result. The range
				// variable ms is the same stream that is stored in File and measured for Size.
				supportingDocuments.AddRange(from item in result where !supportingDocuments.Any(x => x.Id.Equals(item.GetValue("public_DocumentId")))
					let exists = uow.SupportingDocumentRepo.ExistAsync((Guid) item.GetValue("public_DocumentId")).Result
					where !exists let ms = new MemoryStream(Convert.FromBase64String(item.GetValue("public_Data").ToString())) select new SupportingDocument
																															{
																																// For example, a record without public_Year or
																																// public_Rating is stored with Year 0 and Rating 0;
																																// the id cast throws if public_DocumentId is
																																// missing.
																																Id = (Guid) item.GetValue("public_DocumentId"),
																																File = ms,
																																Name = item.GetValue("public_Name")?.ToString(),
																																Description = item.GetValue("public_Description")?.ToString(),
																																ContentType = item.GetValue("public_ContentType")?.ToString(),
																																Extension = item.GetValue("public_Extension")?.ToString(),
																																Year = item.GetValue("public_Year") == null ? 0 : (long?) item.GetValue("public_Year"),
																																Size = ms.Length,
																																Rating = item.GetValue("public_Rating") == null ? 0 : (long?) item.GetValue("public_Rating")
																															});

				if (supportingDocuments.Any())
				{
					await uow.SupportingDocumentRepo.AddRangeAsync(supportingDocuments);
					// The commit runs only when at least one document is new, after all of them
					// are staged.
					await uow.CompleteAsync();

					var items = new List<DocumentItem>();

					// The returned Data is encoded again from the stored stream, so it matches the
					// bytes that were saved.
					items.AddRange(supportingDocuments.Select(i => new DocumentItem
					{
						Id = i.Id,
						Name = i.Name,
						Data = Convert.ToBase64String(i.File.ToArray()),
						Description = i.Description,
						Extension = i.Extension,
						Size = i.Size,
						ContentType = i.ContentType,
						Year = i.Year,
						Rating = i.Rating ?? 0,
					}));

					return items;
				}
			}

			return null;
		}

		/// <summary>
		/// Imports Vehicle records, which hold only scalar fields, and returns the vehicles added
		/// by this call.
		/// </summary>
		public async Task<List<VehicleItem>> GetVehicles()
		{
			using var uow = new EFRepositoryUnitOfWork();

			var queryOperation = await new QueryOperation(ContainerType.Private, ZoneType.Default)
						.WithRecordType("Vehicle")
						.WithDesiredKeys(
							"public_VehicleId",
							"public_Year",
							"public_Make",
							"public_Model",
							"public_Color",
							"public_Vin",
							"public_Transmission",
							"public_Mileage",
							"public_WeeklyDriveDistance",
							"public_Range",
							"public_LicensePlateNumber")
						.WithSorting("CreationDate", true)
						.ExecuteAsync();

			var result = queryOperation.ToList();

			if (result.Any())
			{
				var vehicles = new List<Vehicle>();

				// The same query shape as for media: ids are tested against the list being filled,
				// and the repository check blocks through .Result for each record.
				vehicles.AddRange(from item in result where !vehicles.Any(x => x.Id.Equals(item.GetValue("public_VehicleId")))
					let exists = uow.VehicleRepo.ExistAsync((Guid) item.GetValue("public_VehicleId")).Result
					where !exists select new Vehicle
										{
											// Year is kept as text, with an empty string when
											// missing; a boxed 2015 becomes "2015". Mileage,
											// WeeklyDriveDistance and Range become 0 when missing.
											// Each unbox needs the exact stored type, long for
											// mileage and int for the other two, or it throws.
											Id = (Guid) item.GetValue("public_VehicleId"),
											Year = item.GetValue("public_Year") == null ? "" : item.GetValue("public_Year").ToString(),
											Make = item.GetValue("public_Make")?.ToString(),
											Model = item.GetValue("public_Model")?.ToString(),
											Color = item.GetValue("public_Color")?.ToString(),
											Vin = item.GetValue("public_Vin")?.ToString(),
											Transmission = item.GetValue("public_Transmission")?.ToString(),
											Mileage = item.GetValue("public_Mileage") == null ? 0 : (long?) item.GetValue("public_Mileage"),
											WeeklyDriveDistance = item.GetValue("public_WeeklyDriveDistance") == null ? 0 : (int?) item.GetValue("public_WeeklyDriveDistance"),
											Range = item.GetValue("public_Range") == null ? 0 : (int?) item.GetValue("public_Range"),
											LicensePlateNumber = item.GetValue("public_LicensePlateNumber")?.ToString()
										});

				if (vehicles.Any())
				{
					// All new vehicles are staged together and committed in one CompleteAsync
					// call.
					await uow.VehicleRepo.AddRangeAsync(vehicles);
					await uow.CompleteAsync();

					var items = new List<VehicleItem>();

					// The items copy the entity fields one to one, including the text Year.
					items.AddRange(vehicles.Select(i => new VehicleItem
														{
															Id = i.Id,
															Year = i.Year,
															Make = i.Make,
															Model = i.Model,
															Color = i.Color,
															Vin = i.Vin,
															Transmission = i.Transmission,
															Mileage = i.Mileage,
															WeeklyDriveDistance = i.WeeklyDriveDistance,
															Range = i.Range,
															LicensePlateNumber = i.LicensePlateNumber
														}));

					return items;
				}
			}

			return null;
		}

		/// <summary>
		/// Imports Mileage readings, each tied to a vehicle through public_VehicleId, and returns
		/// the readings added by this call.
		/// </summary>
		public async Task<List<MileageItem>> GetMileages()
		{
			using var uow = new EFRepositoryUnitOfWork();

			var queryOperation = await new QueryOperation(ContainerType.Private, ZoneType.Default)
						.WithRecordType("Mileage")
						.WithDesiredKeys(
							"public_MileageId",
							"public_Date",
							"public_Value",
							"public_ModifiedAt",
							"public_VehicleId")
						.WithSorting("CreationDate", true)
						.ExecuteAsync();

			var result = queryOperation.ToList();

			if (result.Any())
			{
				var mileages = new List<Mileage>();

				foreach (var item in result)
				{
					// A missing or non-Guid id throws here, before anything from this result is
					// committed.
					var id = (Guid) item.GetValue("public_MileageId");

					// This skips ids repeated within this result, which have only been staged by
					// an earlier pass of the loop.
					if (mileages.Any(x => x.Id.Equals(id)))
					{
						continue;
					}

					var exists = await uow.MileageRepo.ExistAsync(id);

					if (!exists)
					{
						// Date, Value and VehicleId are hard casts and throw when missing, and
						// Value must be stored as a long. Modified unboxes to DateTime?, so it
						// stays null when the value is null.
						var mileage = new Mileage
						{
							Id = (Guid) item.GetValue("public_MileageId"),
							Date = (DateTime) item.GetValue("public_Date"),
							Value = (long) item.GetValue("public_Value"),
							Modified = (DateTime?) item.GetValue("public_ModifiedAt"),
							VehicleId = (Guid) item.GetValue("public_VehicleId")
						};

						// This stages the reading only; it is saved with the rest in the single
						// commit below.
						await uow.MileageRepo.AddAsync(mileage);

						mileages.Add(mileage);
					}
				}

				if (mileages.Any())
				{
					// The commit happens only when at least one reading is new.
					await uow.CompleteAsync();

					var items = new List<MileageItem>();

					foreach (var mileage in mileages)
					{
						// The stored Value is exposed on the item as VehicleMileage.
						items.Add(
							new MileageItem
							{
								Id = mileage.Id,
								Date = mileage.Date,
								VehicleMileage = mileage.Value,
								Modified = mileage.Modified,
								VehicleId = mileage.VehicleId
							});
					}

					return items;
				}
			}

			return null;
		}

		/// <summary>
		/// Imports EmergencyContact records, including their deleted flag, and returns the contacts
		/// added by this call.
		/// </summary>
		public async Task<List<EmergencyContactItem>> GetEmergencyContacts()
		{
			using var uow = new EFRepositoryUnitOfWork();

			var queryOperation = await new QueryOperation(ContainerType.Private, ZoneType.Default)
						.WithRecordType("EmergencyContact")
						.WithDesiredKeys(
							"public_EmergencyContactId",
							"public_Name",
							"public_Company",
							"public_Phone",
							"public_Email",
							"public_CreatedAt",
							"public_ModifiedAt",
							"public_IsDeleted")
						.WithSorting("CreationDate", true)
						.ExecuteAsync();

			var result = queryOperation.ToList();

			if (result.Any())
			{
				var contacts = new List<EmergencyContact>();

				foreach (var item in result)
				{
					// The id cast throws for a record without a Guid id, which ends the whole
					// import.
					var id = (Guid) item.GetValue("public_EmergencyContactId");

					if (contacts.Any(x => x.Id.Equals(id)))
					{
						continue;
					}

					// Contacts already stored locally are skipped and keep their local values.
					var exists = await uow.EmergencyContactRepo.ExistAsync(id);

					if (!exists)
					{
						// IsDeleted is true only when the stored int is exactly 1, so 0 or 2 both
						// give false, and a missing value throws. Modified stays null when absent,
						// while CreatedAt is required.
						var contact = new EmergencyContact
						{
							Id = (Guid) item.GetValue("public_EmergencyContactId"),
							Name = item.GetValue("public_Name")?.ToString(),
							Company = item.GetValue("public_Company")?.ToString(),
							Phone = item.GetValue("public_Phone")?.ToString(),
							Email = item.GetValue("public_Email")?.ToString(),
							CreatedAt = (DateTime) item.GetValue("public_CreatedAt"),
							Modified = (DateTime?) item.GetValue("public_ModifiedAt"),
							IsDeleted = (int) item.GetValue("public_IsDeleted") == 1
						};

						await uow.EmergencyContactRepo.AddAsync(contact);

						contacts.Add(contact);
					}
				}

				if (contacts.Any())
				{
					// The one commit covers every contact staged in the loop.
					await uow.CompleteAsync();

					var items = new List<EmergencyContactItem>();

					foreach (var contact in contacts)
					{
						// CreatedAt is stored on the entity but is not copied to the item.
						items.Add(
							new EmergencyContactItem
							{
								Id = contact.Id,
								Name = contact.Name,
								Company = contact.Company,
								Email = contact.Email,
								Phone = contact.Phone,
								Modified = contact.Modified,
								IsDeleted = contact.IsDeleted
							});
					}

					return items;
				}
			}

			return null;
		}

		/// <summary>
		/// Imports InsuranceCompany records, with a name, phone, timestamps and a deleted flag, and
		/// returns the companies added by this call.
		/// </summary>
		public async Task<List<InsuranceCompanyItem>> GetInsuranceCompanies()
		{
			using var uow = new EFRepositoryUnitOfWork();

			var queryOperation = await new QueryOperation(ContainerType.Private, ZoneType.Default)
						.WithRecordType("InsuranceCompany")
						.WithDesiredKeys(
							"public_InsuranceCompanyId",
							"public_Name",
							"public_Phone",
							"public_CreatedAt",
							"public_ModifiedAt",
							"public_IsDeleted")
						.WithSorting("CreationDate", true)
						.ExecuteAsync();

			var result = queryOperation.ToList();

			if (result.Any())
			{
				var insuranceCompanies = new List<InsuranceCompany>();

				foreach (var item in result)
				{
					// The id cast throws for a missing or non-Guid value.
					var id = (Guid) item.GetValue("public_InsuranceCompanyId");

					if (insuranceCompanies.Any(x => x.Id.Equals(id)))
					{
						continue;
					}

					// Companies already stored locally are left as they are.
					var exists = await uow.InsuranceCompanyRepo.ExistAsync(id);

					if (!exists)
					{
						// CreatedAt and IsDeleted are required; IsDeleted is true only for an int
						// value of 1. Modified stays null when absent.
						var insuranceCompany = new InsuranceCompany
						{
							Id = (Guid) item.GetValue("public_InsuranceCompanyId"),
							Name = item.GetValue("public_Name")?.ToString(),
							Phone = item.GetValue("public_Phone")?.ToString(),
							CreatedAt = (DateTime) item.GetValue("public_CreatedAt"),
							Modified = (DateTime?) item.GetValue("public_ModifiedAt"),
							IsDeleted = (int) item.GetValue("public_IsDeleted") == 1
						};

						await uow.InsuranceCompanyRepo.AddAsync(insuranceCompany);

						insuranceCompanies.Add(insuranceCompany);
					}
				}

				if (insuranceCompanies.Any())
				{
					// All new companies are saved in this single commit.
					await uow.CompleteAsync();

					var items = new List<InsuranceCompanyItem>();

					foreach (var insuranceCompany in insuranceCompanies)
					{
						items.Add(
							new InsuranceCompanyItem
							{
								Id = insuranceCompany.Id,
								Name = insuranceCompany.Name,
								Phone = insuranceCompany.Phone,
								Modified = insuranceCompany.Modified,
								IsDeleted = insuranceCompany.IsDeleted
							});
					}

					return items;
				}
			}

			return null;
		}

		/// <summary>
		/// Imports VehicleInsurance records, which link a vehicle to an insurance company by id,
		/// and returns the policies added by this call.
		/// </summary>
		public async Task<List<VehicleInsuranceItem>> GetVehicleInsurances()
		{
			using var uow = new EFRepositoryUnitOfWork();

			var queryOperation = await new QueryOperation(ContainerType.Private, ZoneType.Default)
						.WithRecordType("VehicleInsurance")
						.WithDesiredKeys(
							"public_VehicleInsuranceId",
							"public_VehicleId",
							"public_InsuranceCompanyId",
							"public_AgentName",
							"public_PolicyNumber",
							"public_MonthlyPremium",
							"public_StartDate",
							"public_EndDate",
							"public_CreatedAt",
							"public_ModifiedAt",
							"public_IsDeleted")
						.WithSorting("CreationDate", true)
						.ExecuteAsync();

			var result = queryOperation.ToList();

			if (result.Any())
			{
				var vehicleInsurances = new List<VehicleInsurance>();

				foreach (var item in result)
				{
					var id = (Guid) item.GetValue("public_VehicleInsuranceId");

					if (vehicleInsurances.Any(x => x.Id.Equals(id)))
					{
						continue;
					}

					// The existence check goes only by the policy's own id; the linked vehicle and
					// company ids are not looked up.
					var exists = await uow.VehicleInsuranceRepo.ExistAsync(id);

					if (!exists)
					{
						// MonthlyPremium, StartDate and EndDate stay null when missing rather than
						// becoming 0. VehicleId, InsuranceCompanyId, CreatedAt and IsDeleted are
						// hard casts and throw when absent.
						var vehicleInsurance = new VehicleInsurance
						{
							Id = (Guid) item.GetValue("public_VehicleInsuranceId"),
							VehicleId = (Guid) item.GetValue("public_VehicleId"),
							InsuranceCompanyId = (Guid) item.GetValue("public_InsuranceCompanyId"),
							AgentName = item.GetValue("public_AgentName")?.ToString(),
							PolicyNumber = item.GetValue("public_PolicyNumber")?.ToString(),
							MonthlyPremium = item.GetValue("public_MonthlyPremium") == null ? null : (decimal?) item.GetValue("public_MonthlyPremium"),
							StartDate = item.GetValue("public_StartDate") == null ? null : (DateTime?) item.GetValue("public_StartDate"),
							EndDate = item.GetValue("public_EndDate") == null ? null : (DateTime?) item.GetValue("public_EndDate"),
							CreatedAt = (DateTime) item.GetValue("public_CreatedAt"),
							Modified = (DateTime?) item.GetValue("public_ModifiedAt"),
							IsDeleted = (int) item.GetValue("public_IsDeleted") == 1
						};

						await uow.VehicleInsuranceRepo.AddAsync(vehicleInsurance);

						vehicleInsurances.Add(vehicleInsurance);
					}
				}

				if (vehicleInsurances.Any())
				{
					// The single commit runs only when at least one policy is new.
					await uow.CompleteAsync();

					var items = new List<VehicleInsuranceItem>();

					foreach (var vehicleInsurance in vehicleInsurances)
					{
						// The items carry the nullable premium and dates as they were stored.
						items.Add(
							new VehicleInsuranceItem
							{
								Id = vehicleInsurance.Id,
								VehicleId = vehicleInsurance.VehicleId,
								InsuranceCompanyId = vehicleInsurance.InsuranceCompanyId,
								AgentName = vehicleInsurance.AgentName,
								PolicyNumber = vehicleInsurance.PolicyNumber,
								MonthlyPremium = vehicleInsurance.MonthlyPremium,
								StartDate = vehicleInsurance.StartDate,
								EndDate = vehicleInsurance.EndDate,
								Modified = vehicleInsurance.Modified,
								IsDeleted = vehicleInsurance.IsDeleted
							});
					}

					return items;
				}
			}

			return null;
		}

		/// <summary>
		/// Imports Shop records with address, contact and location fields, and returns the shops
		/// added by this call.
		/// </summary>
		public async Task<List<ShopItem>> GetShops()
		{
			using var uow = new EFRepositoryUnitOfWork();

			var queryOperation = await new QueryOperation(ContainerType.Private, ZoneType.Default)
									.WithRecordType("Shop")
									.WithDesiredKeys(
										"public_ShopId",
										"public_Name",
										"public_City",
										"public_Url",
										"public_Address",
										"public_Country",
										"public_Latitude",
										"public_Longitude",
										"public_Phone",
										"public_Email",
										"public_ModifiedAt")
									.WithSorting("CreationDate", true)
									.ExecuteAsync();

			var result = queryOperation.ToList();

			if (result.Any())
			{
				var shops = new List<Shop>();

				// Ids are tested against the list being filled, and the repository check waits
				// through .Result for each record.
				shops.AddRange(from item in result where !shops.Any(x => x.Id.Equals(item.GetValue("public_ShopId")))
					let exists = uow.ShopRepo.ExistAsync((Guid) item.GetValue("public_ShopId")).Result
					where !exists select new Shop
											{
												// The country value is saved into the entity's
												// County property and read back into the item's
												// Country. Latitude and Longitude are kept as text,
												// and Modified stays null when absent.
												Id = (Guid) item.GetValue("public_ShopId"),
												Name = item.GetValue("public_Name")?.ToString(),
												City = item.GetValue("public_City")?.ToString(),
												Url = item.GetValue("public_Url")?.ToString(),
												Address = item.GetValue("public_Address")?.ToString(),
												County = item.GetValue("public_Country")?.ToString(),
												Latitude = item.GetValue("public_Latitude")?.ToString(),
												Longitude = item.GetValue("public_Longitude")?.ToString(),
												Phone = item.GetValue("public_Phone")?.ToString(),
												Email = item.GetValue("public_Email")?.ToString(),
												Modified = (DateTime?) item.GetValue("public_ModifiedAt")
											});

				if (shops.Any())
				{
					// The new shops are staged together and committed once.
					await uow.ShopRepo.AddRangeAsync(shops);
					await uow.CompleteAsync();

					var items = new List<ShopItem>();

					items.AddRange(shops.Select(i => new ShopItem
					{
						Id = i.Id,
						Name = i.Name,
						City = i.City,
						Url = i.Url,
						Address = i.Address,
						Country = i.County,
						Latitude = i.Latitude,
						Longitude = i.Longitude,
						Phone = i.Phone,
						Email = i.Email,
						Modified = i.Modified
					}));

					return items;
				}
			}

			return null;
		}

		/// <summary>
		/// Imports Expense records for vehicles and returns the expenses added by this call.
		/// </summary>
		public async Task<List<ExpenseItem>> GetExpenses()
		{
			using var uow = new EFRepositoryUnitOfWork();

			var queryOperation = await new QueryOperation(ContainerType.Private, ZoneType.Default)
								.WithRecordType("Expense")
								.WithDesiredKeys(
									"public_ExpenseId",
									"public_VehicleId",
									"public_Date",
									"public_ExpenseType",
									"public_Price",
									"public_Quantity",
									"public_Unit",
									"public_Content",
									"public_Remaining")
								.WithSorting("CreationDate", true)
								.ExecuteAsync();

			var result = queryOperation.ToList();

			if (result.Any())
			{
				var expenses = new List<Expense>();

				// The query is evaluated lazily during AddRange, with a blocking ExistAsync call
				// for each record.
				expenses.AddRange(from item in result where !expenses.Any(x => x.Id.Equals(item.GetValue("public_ExpenseId")))
					let exists = uow.ExpenseRepo.ExistAsync((Guid) item.GetValue("public_ExpenseId")).Result
					where !exists select new Expense
											{
												// Date uses as, so a value of any other type becomes
												// null instead of throwing. ExpenseType must be
												// stored as a byte and Unit as a string, or the cast
												// throws; a null Unit is allowed. Price, Quantity
												// and Remaining become 0 when missing.
												Id = (Guid) item.GetValue("public_ExpenseId"),
												VehicleId = (Guid) item.GetValue("public_VehicleId"),
												Date = item.GetValue("public_Date") as DateTime?,
												ExpenseType = (byte) item.GetValue("public_ExpenseType"),
												Price = item.GetValue("public_Price") == null ? 0 : (decimal) item.GetValue("public_Price"),
												Quantity = item.GetValue("public_Quantity") == null ? 0 : (decimal) item.GetValue("public_Quantity"),
												Unit = (string) item.GetValue("public_Unit"),
												Content = item.GetValue("public_Content")?.ToString(),
												Remaining = item.GetValue("public_Remaining") == null ? 0 : (decimal) item.GetValue("public_Remaining")
											});

				if (expenses.Any())
				{
					// The staged expenses are saved in one CompleteAsync call.
					await uow.ExpenseRepo.AddRangeAsync(expenses);
					await uow.CompleteAsync();

					var items = new List<ExpenseItem>();

					items.AddRange(expenses.Select(i => new ExpenseItem
					{
						Id = i.Id,
						VehicleId = i.VehicleId,
						Date = i.Date,
						ExpenseType = i.ExpenseType,
						Price = i.Price,
						Quantity = i.Quantity,
						Unit = i.Unit,
						Content = i.Content,
						Remaining = i.Remaining
					}));

					return items;
				}
			}

			return null;
		}

		/// <summary>
		/// Imports Maintenance records, which link to a vehicle and optionally to a shop and an
		/// emergency contact, and returns the entries added by this call.
		/// </summary>
		public async Task<List<MaintenanceItem>> GetMaintenances()
		{
			using var uow = new EFRepositoryUnitOfWork();

			var queryOperation = await new QueryOperation(ContainerType.Private, ZoneType.Default)
						.WithRecordType("Maintenance")
						.WithDesiredKeys(
							"public_MaintenanceId",
							"public_VehicleId",
							"public_ShopId",
							"public_EmergencyContactId",
							"public_Title",
							"public_Remind",
							"public_Price",
							"public_Date",
							"public_ClosingDate",
							"public_Expanded",
							"public_Details")
						.WithSorting("CreationDate", true)
						.ExecuteAsync();

			var result = queryOperation.ToList();

			if (result.Any())
			{
				var maintenances = new List<Maintenance>();

				// The title is read once through let and reused in the entity; each ExistAsync
				// call blocks through .Result.
				maintenances.AddRange(from item in result where !maintenances.Any(x => x.Id.Equals(item.GetValue("public_MaintenanceId")))
					let exists = uow.MaintenanceRepo.ExistAsync((Guid) item.GetValue("public_MaintenanceId")).Result
					where !exists let title = item.GetValue("public_Title")?.ToString() select new Maintenance
																								{
																									// ShopId, EmergencyContactId, Remind and ClosingDate
																									// become null when missing, and Price becomes 0.
																									// Date and VehicleId are required. IsExpanded is
																									// true only for an int value of 1.
																									Id = (Guid) item.GetValue("public_MaintenanceId"),
																									VehicleId = (Guid) item.GetValue("public_VehicleId"),
																									ShopId = item.GetValue("public_ShopId") == null ? null : (Guid?) item.GetValue("public_ShopId"),
																									EmergencyContactId = item.GetValue("public_EmergencyContactId") == null ? null : (Guid?) item.GetValue("public_EmergencyContactId"),
																									Title = title,
																									Remind = item.GetValue("public_Remind") == null ? null : (DateTime?) item.GetValue("public_Remind"),
																									Price = item.GetValue("public_Price") == null ? 0 : (decimal) item.GetValue("public_Price"),
																									Date = (DateTime) item.GetValue("public_Date"),
																									ClosingDate = item.GetValue("public_ClosingDate") == null ? null : (DateTime?) item.GetValue("public_ClosingDate"),
																									IsExpanded = (int) item.GetValue("public_Expanded") == 1,
																									Details = item.GetValue("public_Details")?.ToString()
																								});

				if (maintenances.Any())
				{
					// All new maintenances are committed together.
					await uow.MaintenanceRepo.AddRangeAsync(maintenances);
					await uow.CompleteAsync();

					var items = new List<MaintenanceItem>();

					// EmergencyContactId is exposed on the item as ContactId.
					items.AddRange(maintenances.Select(i => new MaintenanceItem
					{
						Id = i.Id,
						VehicleId = i.VehicleId,
						ShopId = i.ShopId,
						ContactId = i.EmergencyContactId,
						Title = i.Title,
						Remind = i.Remind,
						Price = i.Price,
						Date = i.Date,
						ClosingDate = i.ClosingDate,
						IsExpanded = i.IsExpanded,
						Details = i.Details
					}));

					return items;
				}
			}

			return null;
		}

		/// <summary>
		/// Imports ScheduledService records, each tied to a maintenance by public_MaintenanceId,
		/// and returns the services added by this call.
		/// </summary>
		public async Task<List<ScheduledServiceItem>> GetScheduledServices()
		{
			using var uow = new EFRepositoryUnitOfWork();

			var queryOperation = await new QueryOperation(ContainerType.Private, ZoneType.Default)
						.WithRecordType("ScheduledService")
						.WithDesiredKeys(
							"public_ScheduledServiceId",
							"public_MaintenanceId",
							"public_ScheduledMileage",
							"public_Date",
							"public_Reached")
						.WithSorting("CreationDate", true)
						.ExecuteAsync();

			var result = queryOperation.ToList();

			if (result.Any())
			{
				var scheduledServices = new List<ScheduledService>();

				foreach (var item in result)
				{
					var id = (Guid) item.GetValue("public_ScheduledServiceId");

					// Ids repeated in this result are skipped before the repository is asked.
					if (scheduledServices.Any(x => x.Id.Equals(id)))
					{
						continue;
					}

					var exists = await uow.ScheduledServiceRepo.ExistAsync(id);

					if (!exists)
					{
						// MaintenanceId and ScheduledMileage are required, and the mileage must be
						// stored as a long. Date stays null when absent. IsReached is true only
						// for an int value of 1.
						var scheduledService = new ScheduledService
						{
							Id = (Guid) item.GetValue("public_ScheduledServiceId"),
							MaintenanceId = (Guid) item.GetValue("public_MaintenanceId"),
							ScheduledMileage = (long) item.GetValue("public_ScheduledMileage"),
							Date = item.GetValue("public_Date") == null ? null : (DateTime?) item.GetValue("public_Date"),
							IsReached = (int) item.GetValue("public_Reached") == 1
						};

						await uow.ScheduledServiceRepo.AddAsync(scheduledService);

						scheduledServices.Add(scheduledService);
					}
				}

				if (scheduledServices.Any())
				{
					// One commit saves every service staged in the loop.
					await uow.CompleteAsync();

					var items = new List<ScheduledServiceItem>();

					foreach (var scheduledService in scheduledServices)
					{
						items.Add(
							new ScheduledServiceItem
							{
								Id = scheduledService.Id,
								MaintenanceId = scheduledService.MaintenanceId,
								ScheduledMileage = scheduledService.ScheduledMileage,
								Date = scheduledService.Date,
								IsReached = scheduledService.IsReached
							});
					}

					return items;
				}
			}

			return null;
		}
	}
}
