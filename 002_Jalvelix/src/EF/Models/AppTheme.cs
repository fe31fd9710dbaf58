/*
 * Holds one colour theme as a row of AppThemes, with each colour kept as a string. FillColor is
 * kept out of the table and reads and writes CurrentThemeFillColor, and the save-time flag reset
 * skips this type because it has no TransmitStatus.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvelix.EF.Models
{
    public class AppTheme
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string BackgroundColor { get; set; }
        public string ForegroundColor { get; set; }
        public string CurrentThemeFillColor { get; set; }
        public bool IsPremium { get; set; }
        public bool IsCurrent { get; set; }
        public string LastUpdatedDate { get; set; }

        /// <summary>
        /// The theme's fill colour: CurrentThemeFillColor.
        /// </summary>
        [NotMapped]
        public string FillColor
        {
            get => CurrentThemeFillColor;
            set => CurrentThemeFillColor = value;
        }
    }
}
