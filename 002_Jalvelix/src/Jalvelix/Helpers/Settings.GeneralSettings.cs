namespace Jalvelix.Helpers
{
    public partial class Settings
    {
        /// <summary>
        /// The names under which the seeded preferences (units, fuels, themes) are shown.
        /// </summary>
        public static class GeneralSettings
        {
            /// <summary>
            /// Performance names stand alone, with no long forms.
            /// </summary>
            public const string Performance1 = "Dyno";
            public const string Performance2 = "Torque";
            public const string Performance3 = "Wattage";
            public const string Performance4 = "kW";

            /// <summary>
            /// Each unit's long form sits under its name with a 1 added, so FuelConsumption3 pairs
            /// with FuelConsumption31.
            /// </summary>
            public const string FuelConsumption1 = "km/L";
            public const string FuelConsumption11 = "Kilometres per litre";
            public const string FuelConsumption3 = "mpg";
            public const string FuelConsumption31 = "Miles per gallon";
            public const string FuelConsumption4 = "km/tank";
            public const string FuelConsumption41 = "Kilometres per tank";

            /// <summary>
            /// Both names of a pair are words here: the second is another name for the same fuel,
            /// not a long form.
            /// </summary>
            public const string FuelType1 = "Petrol";
            public const string FuelType11 = "Gasoline";
            public const string FuelType2 = "Diesel";
            public const string FuelType21 = "Diesel fuel";
            public const string FuelType3 = "Electric";
            public const string FuelType31 = "Electricity";

            public const string FuelUnit1 = "L";
            public const string FuelUnit11 = "Litre";
            public const string FuelUnit2 = "gal";
            public const string FuelUnit21 = "Gallon";

            /// <summary>
            /// Storage units have only short symbols.
            /// </summary>
            public const string Storage1 = "cc";
            public const string Storage3 = "L";

            public const string DistanceMile = "mi";
            public const string DistanceMile1 = "Mile";
            public const string DistanceKilometre = "km";
            public const string DistanceKilometre1 = "Kilometre";

            public const string HeightCm = "cm";
            public const string HeightCm1 = "Centimetre";
            public const string HeightInch = "in";
            public const string HeightInch1 = "Inch";

            public const string WeightPound = "lb";
            public const string WeightPound1 = "Pound";
            public const string WeightKg = "kg";
            public const string WeightKg1 = "Kilogram";

            /// <summary>
            /// Theme names.
            /// </summary>
            public const string Dark = "Dark";
            public const string Light = "Light";
        }
    }
}
