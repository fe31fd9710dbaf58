/*
 * Describes one container entry: its integer Id, name, container type, subtitle and image string.
 */
using Jalvelix.Enums;

namespace Jalvelix.Models
{
    public class ContainerItem
    {
		public int Id { get; set; }
        public string Name { get; set; }
        public ContainerType ContainerType { get; set; }
        public string Subtitle { get; set; }
		public string Image { get; set; }
    }
}
