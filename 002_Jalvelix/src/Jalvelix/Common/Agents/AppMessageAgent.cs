/*
 * Partial class deriving from AgentBase and implementing IAppMessageAgent, with a parameterless
 * constructor that sets nothing.
 */
using Jalvelix.Business;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.UoW;

namespace Jalvelix.Agents
{
    public partial class AppMessageAgent : AgentBase, IAppMessageAgent
    {
        public AppMessageAgent()
        {
        }
    }
}
