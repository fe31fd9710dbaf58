/*
 * Holds a year label and an amount, set through write-only properties.
 */
namespace Jalvelix.ViewModels
{
    public class Salary2
    { string year;
        double amount;
        public string Year { set { year = value; } }
        public double Value { set { amount = value; } }
    }
}
