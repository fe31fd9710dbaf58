namespace Jalvelix.ViewModels
{
    public class ExpenseReportItem
    {
        private string period;
        private decimal amount;
        public string Period { set { period = value; } }
        public decimal Value { set { amount = value; } }
    }

}
