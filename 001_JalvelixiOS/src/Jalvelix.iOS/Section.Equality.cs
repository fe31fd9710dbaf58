using System;

namespace Jalvelix.iOS
{
    public partial class Section
    {
        /// <summary>
        /// A section of its own (the first).
        /// </summary>
        public Section() : this(0)
        {
        }

        public bool Equals(Section other) => other != null && other.Value == Value;
    }
}
