namespace Jalvelix.Helpers
{
    /// <summary>
    /// The dashboard reads an expense's amount with decimal.Parse, as another version of the app kept it as text;
    /// here it is a number already.
    /// </summary>
    public static class DecimalExtensions
    {
        extension(decimal)
        {
            public static decimal Parse(decimal amount)
            {
                return amount;
            }
        }
    }
}
