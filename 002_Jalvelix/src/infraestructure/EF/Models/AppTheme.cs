using System;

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
    }
}
