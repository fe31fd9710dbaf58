/*
 * Entity Framework Core model snapshot bound to DatabaseContext by its DbContext attribute;
 * BuildModel adds nothing to the model builder, and warning 1591 is switched off.
 */
#pragma warning disable 1591

namespace Jalvelix.EF.Migrations
{
    [global::Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(global::Jalvelix.EF.DatabaseContext))]
    internal class DatabaseContextModelSnapshot : global::Microsoft.EntityFrameworkCore.Infrastructure.ModelSnapshot
    {
        protected override void BuildModel(global::Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
        }
    }
}
