/*
 * Declares insurance company operations for callers: add and update returning an int, listing with
 * an isDeleted flag that defaults to false, id lookup, delete, delete-all, purge and a
 * related-record query. Each of these members has a counterpart with the same signature in
 * IInsuranceCompanyAgent.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IInsuranceCompanyService
    {
        /// <summary>
        /// Returns Task&lt;int&gt;, whereas IInsuranceCompanyRepository's add returns a plain Task
        /// and its update returns void.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<int> AddInsuranceCompanyAsync(InsuranceCompany insuranceCompany);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<int> UpdateInsuranceCompanyAsync(InsuranceCompany insuranceCompany);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<IEnumerable<InsuranceCompany>> GetInsuranceCompaniesAsync(bool isDeleted = false);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<InsuranceCompany> GetInsuranceCompanyByIdAsync(Guid id);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<int> DeleteInsuranceCompanyAsync(InsuranceCompany insuranceCompany);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<int> DeleteAllInsuranceCompaniesAsync();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<int> PurgeInsuranceCompanyAsync(Guid id);
        /// <summary>
        /// Takes a company id and returns RelatedRecord values, the same as the agent and
        /// repository methods of this name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<IEnumerable<RelatedRecord>> GetInsuranceCompanyRelatedRecordsAsync(Guid id);
    }
}
