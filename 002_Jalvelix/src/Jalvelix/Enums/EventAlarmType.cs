/*
 * Alarm lead times before an event, from none through two days, coded 0 to 8.
 */
namespace Jalvelix.Enums
{
    public enum EventAlarmType
    {
        None = 0,
        AtTimeOfEvent = 1,
        FiveMinBefore = 2,
        FifteenMinBefore = 3,
        ThirtyMinBefore = 4,
        OneHourBefore = 5,
        TwoHoursBefore = 6,
        OneDayBefore = 7,
        TwoDaysBefore = 8,        
    } 
}
