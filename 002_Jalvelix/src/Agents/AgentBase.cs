using Jalvelix.EF;
using Jalvelix.IContracts;

namespace Jalvelix.Agents
{
    public abstract class AgentBase
    {
        public DatabaseContext EFDbContext { get; }

        protected AgentBase()
        {
        }

        /// <summary>
        /// Makes the specification ask for the rows whose IsDeleted flag is the one given, where it has that flag.
        /// </summary>
        protected void ApplySpecification<T>(ISpecification<T> specification, bool isDeleted) where T : class, new()
        {
            // The property is looked up by name at run time, so renaming IsDeleted on a
            // specification quietly stops this from setting it.
            specification.GetType().GetProperty("IsDeleted")?.SetValue(specification, isDeleted);
        }
    }
}
