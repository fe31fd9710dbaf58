using System;

namespace Jalvelix.Enums
{
    /*
     * The count of value in the enum must be power of 2
     * Value must be 1 or 2 or 4 or 8, 16 etc
     * 
     * Enums are treated as flags.  
     * Can be Open (1) or InProgress (2) or Closed (8) or Combination of these three, namely 1 + 2 + 8 = 11
     */
    
    [FlagsAttribute]
    public enum InterviewStatus
    {
        /// <summary>
        /// No member is 0, so default(InterviewStatus) matches no status; InProgress | HasOffer is
        /// 18.
        /// </summary>
        Open = 1,
        InProgress = 2,
        Pending = 4,
        Closed = 8,
        HasOffer = 16
    }
}
