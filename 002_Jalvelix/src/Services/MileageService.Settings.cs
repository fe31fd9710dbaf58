using System;
using System.Threading.Tasks;
using Jalvelix.Enums;

namespace Jalvelix.Services
{
    public partial class MileageService
    {
        /// <summary>
        /// Whether the setting of that name is on: the preference of that type whose value is 1. The app keeps
        /// no setting under any other name, so no other is on.
        /// </summary>
        async Task<bool> HasSettingAsync(string name)
        {
            if (!Enum.TryParse(name, out PreferenceType type))
                return false;

            var preference = await _UnitOfWork.PreferenceRepository.GetPreferenceByTypeAsync((int)type);
            return preference?.Value == 1;
        }
    }
}
