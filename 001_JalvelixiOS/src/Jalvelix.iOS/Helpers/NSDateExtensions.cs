/*
 * Turns a Foundation date into a DateTime via explicit cast.
 */
using System;
using Foundation;

namespace Jalvelix.iOS
{
    public static class NSDateExtensions
    {
        public static DateTime ToDateTime(this NSDate date)
        {
            return (DateTime)date;
        }
    }
}
