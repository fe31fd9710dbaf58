namespace Jalvelix.Models
{
    /// <summary>
    /// The user's profile as iCloud keeps it (ShopCloudKit.SavePofileToCloud).
    /// </summary>
    public class ProfileItem
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// The picture is held as an int, not as an image.
        /// </summary>
        public int Image { get; set; }
    }
}
