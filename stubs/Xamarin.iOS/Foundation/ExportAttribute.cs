// Stand-in for Xamarin.iOS' Foundation (the iOS host, not served here): the Objective-C name a member answers to.
using System;

namespace Foundation
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor)]
    public sealed class ExportAttribute : Attribute
    {
        /// <summary>
        /// The selector is dropped here.
        /// </summary>
        public ExportAttribute(string selector)
        {
        }
    }
}
