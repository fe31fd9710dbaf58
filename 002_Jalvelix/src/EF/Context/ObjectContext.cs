using System.Collections.Generic;
using System.Linq;
using Jalvelix.EF.Models;
using Microsoft.EntityFrameworkCore;

namespace Jalvelix.EF.Context
{
    /// <summary>
    /// The database as the dashboard reads it: DatabaseContext, with its expenses and vehicles (those not deleted)
    /// under the names the dashboard gives them. The expenses are read into memory, where the dashboard filters them.
    /// </summary>
    public class ObjectContext : DatabaseContext
    {
        /// <summary>
        /// AsEnumerable ends the query. IsDeleted is filtered in SQL, later filters run in memory,
        /// and nothing is tracked.
        /// </summary>
        public IEnumerable<Expense> Expense => Expenses.AsNoTracking().Where(e => !e.IsDeleted).AsEnumerable();

        /// <summary>
        /// Still a tracked query, so further filters run in SQL.
        /// </summary>
        public IQueryable<Vehicle> Vehicle => Vehicles.Where(v => !v.IsDeleted);
    }
}
