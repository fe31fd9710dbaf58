/*
 * Exposes one shared Section instance, Main, holding value 0; the constructor is private, so code
 * outside the class uses Main instead of creating sections.
 */
using System;
using Foundation;

namespace Jalvelix.iOS
{
    public partial class Section : NSObject, IEquatable<Section>
    {
        private static readonly Section main = new Section(0);

        public static Section Main => main;

        private int value;

        public int Value
        {
            get => value;
            private set => this.value = value;
        }

        private Section(int value)
        {
            this.value = value;
        }
    }
}
