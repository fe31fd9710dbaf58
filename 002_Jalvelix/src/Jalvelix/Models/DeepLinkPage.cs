/*
 * Names a target page and a string Id; the four nested subclasses add no members of their own.
 */
using Jalvelix.Enums;

namespace Jalvelix.Models
{
    public class DeepLinkPage
    {
		public AppPage Page { get; set; }
		public string Id { get; set; }

		public class Overview : DeepLinkPage { }
		public class Shops : DeepLinkPage { }
		public class Service : DeepLinkPage { }
		public class Calendar : DeepLinkPage { }
    }
}
