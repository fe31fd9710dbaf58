using System;

namespace Jalvelix.Helpers
{
    /// <summary>
    /// The colours of the dashboard's chart points.
    /// </summary>
    public static class Color
    {
        static readonly Random _Random = new Random();

        /// <summary>
        /// A colour picked at random.
        /// </summary>
        public static Xamarin.Forms.Color GetRandom()
        {
            return Xamarin.Forms.Color.FromHex(string.Format("#{0:X6}", _Random.Next(0x1000000)));
        }
    }
}
