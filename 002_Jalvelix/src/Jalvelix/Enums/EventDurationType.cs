/*
 * Event lengths from thirty minutes to four hours, coded 0 to 5.
 */
namespace Jalvelix.Enums
{
    public enum EventDurationType
    {
        ThirtyMin = 0,
        FortyFiveMin = 1,
        OneHour = 2,
        TwoHours = 3,
        ThreeHours = 4,
        FourHours = 5        
    }
}
