using System;

namespace Jalvelix.Models
{
    public static class Constants
    {
        public static readonly DateTime DefaultDate = DateTime.MinValue;

        public static readonly Guid GuidDefault = Guid.Empty;
    }
}
