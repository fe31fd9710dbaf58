using System;

namespace Jalvelix.ViewModels
{
    public class ExpenseReportItem
    {
        private string period;
        private decimal amount;
        public string Period { get { return period; } set { period = value; } }
        public decimal Value { get { return amount; } set { amount = value; } }

        /// <summary>
        /// The row's label and day, and the name and colour of a dashboard category.
        /// </summary>
        public string Type { get; set; }
        public DateTime VehicleDateTime { get; set; }
        public string Name { get; set; }
        public Xamarin.Forms.Color Color { get; set; }

        /// <summary>
        /// The row as the report pages read it: its day and label, and its sum as the cost of the fuel, of the
        /// parts or of the expenses. The rows carry no vehicle, category or odometer reading.
        /// </summary>
        public DateTime Date => VehicleDateTime;
        public string FullDate => Type;
        public string ReplacementDate => Type;
        /// <summary>
        /// GasCost, PartCost and Money all read Value, so setting Value changes all three.
        /// </summary>
        public decimal GasCost => Value;
        public decimal PartCost => Value;
        public decimal Money => Value;
        /// <summary>
        /// Always two decimal places, rounded, using the current culture's separator: 12.5 gives
        /// "12.50" and 3.456 gives "3.46".
        /// </summary>
        public string GasCostString => Value.ToString("0.00");
        public string ExpenseString => GasCostString;
        public string MoneyString => GasCostString;
        public string VehicleName { get; set; }
        public string Category { get; set; }
        public double Odometer { get; set; }
    }

}
