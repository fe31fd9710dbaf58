using Jalvelix.Resources.Texts;

namespace Jalvelix.Utilities.Validation
{
    public static class MileValidation
    {
        /// <summary>
        /// An amount as the expense page shows it: the dollar sign, thousands and two decimals.
        /// </summary>
        public static string readableCurrency(double amount)
        {
            return Calculations.DollarSignString + amount.ToString("#,0.00");
        }
    }
}
