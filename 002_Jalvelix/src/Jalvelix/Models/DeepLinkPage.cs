using Jalvelix.Enums;

namespace Jalvelix.Models
{
    public class DeepLinkPage
    {
		public AppPage Page { get; set; }
		public string Id { get; set; }
    }
}
