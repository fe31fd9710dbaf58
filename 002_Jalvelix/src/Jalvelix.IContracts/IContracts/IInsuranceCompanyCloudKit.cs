/*
 * Declares insurance company sync operations on top of ICloudKitSync<InsuranceCompanyItem,
 * InsuranceCompany>. Saves accept InsuranceCompanyItem values, either one or a list. Record reads,
 * transmission queries and searches return InsuranceCompany lists.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IInsuranceCompanyCloudKit : ICloudKitSync<InsuranceCompanyItem, InsuranceCompany>
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task SaveInsuranceCompany(InsuranceCompanyItem insuranceCompany);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task SaveInsuranceCompanies(List<InsuranceCompanyItem> insuranceCompanies);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task<List<InsuranceCompany>> GetInsuranceCompanyRecords();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task PurgeRecord(Guid id);

        /// <summary>
        /// Its List&lt;InsuranceCompany&gt; result matches what UpdateTransmittedStatus takes.
        /// </summary>
        Task<List<InsuranceCompany>> GetForTransmission();

        Task UpdateTransmittedStatus(List<InsuranceCompany> insuranceCompanies);

        /// <summary>
        /// Filters through an InsuranceCompanySearchParameters object and returns a List, not the
        /// IEnumerable that the repository's list query returns.
        /// </summary>
        Task<List<InsuranceCompany>> GetData(InsuranceCompanySearchParameters searchParameters);
    }
}
