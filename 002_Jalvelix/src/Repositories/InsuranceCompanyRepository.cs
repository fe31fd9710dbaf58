using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Utilities.Resources;
using Xamarin.Forms;

namespace Jalvelix.Repositories
{
    public class InsuranceCompanyRepository : EntityRepositoryBase<InsuranceCompany, DatabaseContext>, IInsuranceCompanyRepository
    {
        public async Task InsertInsuranceCompany(InsuranceCompany insuranceCompany)
        {
            await Insert(insuranceCompany);
            await Context.SaveChangesAsync();
        }

        public async Task<IEnumerable<InsuranceCompany>> ListInsuranceCompanies(bool isDeleted)
        {
            List<InsuranceCompany> result = await List(i => i.IsDeleted == isDeleted);

            return result;
        }

        public async Task<List<InsuranceCompanyItem>> ListInsuranceCompanyListViewItems(List<InsuranceCompany> insuranceCompanies)
        {
            var items = new List<InsuranceCompanyItem>();
            foreach (InsuranceCompany company in insuranceCompanies)
            {
                var item = new InsuranceCompanyItem
                {
                    InsuranceCompany = company,
                    Heading = $"{company.Name}",
                    SubHeading = string.IsNullOrWhiteSpace(company.PhoneNumber) 
                        ? company.Email 
                        : $"{company.PhoneNumber} ; {company.Email}",
                    ImageChar = Char.ConvertFromUtf32(Int32.Parse(FontAwesomeIcons.BalanceScale, NumberStyles.HexNumber))
                };
                item.ImageColor = Color.FromRgb(127 / 255.0, 140 / 255.0, 141 / 255.0);

                items.Add(item);
            }

            return items;
        }
        
        public async Task<InsuranceCompany> RetrieveInsuranceCompany(Guid id)
        {
            return await Retrieve(id);
        }
        
        public async Task<int> DeleteInsuranceCompany(Guid id)
        {
            await Delete(id);
            return await Context.SaveChangesAsync();
        }
        
        public void UpdateInsuranceCompany(InsuranceCompany insuranceCompany)
        {
            Update(insuranceCompany);
            
            foreach(Vehicle vehicle in insuranceCompany.Vehicles)
            {
                vehicle.InsuranceCompany = insuranceCompany;
                Context.Update(vehicle);
            }
        }

        public async Task<int> UpdateInsuranceCompanyAsync(InsuranceCompany insuranceCompany)
        {
            Context.Attach(insuranceCompany);
            
            EntityEntry<InsuranceCompany> entry = Context.Update(insuranceCompany);
            entry.Property(e => e.CreatedBy).IsModified = false;
            entry.Property(e => e.CreatedDate).IsModified = false;

            int result = await Context.SaveChangesAsync();
            
            return result;
        }
    }
}
