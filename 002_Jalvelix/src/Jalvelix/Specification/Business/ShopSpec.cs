namespace Jalvelix.Specification.Business
{
    /// <summary>
    /// The shops that are not deleted, unless the agent asks for the deleted ones.
    /// </summary>
    public class ShopSpec : ShopsByDeletedFilterSpecification
    {
        public ShopSpec() : base(false)
        {
        }
    }
}
