/*
 * A named report with an active flag and a sequence number, internal to its assembly.
 */
using System;

namespace Jalvelix.EF.Models
{
    class FinancialReport
    {
        public Guid Id { get; set; }
        public string ReportName { get; set; }
        public bool IsActive { get; set; }
        public int Sequence { get; set; }
    }
}
