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
    }
}
