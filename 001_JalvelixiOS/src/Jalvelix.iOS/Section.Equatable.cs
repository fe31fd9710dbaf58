using System;

namespace Jalvelix.iOS
{
    public partial class Section
    {
        /// <summary>
        /// Two sections are the same when their values are.
        /// </summary>
        public bool Equals(Section other)
        {
            return other != null && other.Value == Value;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Section);
        }

        public override int GetHashCode()
        {
            return Value;
        }

        /// <summary>
        /// A section of its own (the first).
        /// </summary>
        public Section() : this(0)
        {
        }
    }
}
