/*
 * Pairs a record type's name with an integer value.
 */
namespace Jalvelix.Models
{
    public class CloudKitRecordType
    {
        public string Name { get; set; }
        public int Value { get; set; }
    }
}
