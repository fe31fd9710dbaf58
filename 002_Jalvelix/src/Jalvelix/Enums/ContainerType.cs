/*
 * Kinds of list containers, with Unknown at zero so an unset value reads as Unknown.
 */
namespace Jalvelix.Enums
{
    public enum ContainerType
    {
        Unknown = 0,
        ScheduledService = 1,
        MyTasks = 2,
        CompletetedTasks = 3,
        AllTasks = 4,
        FlaggedLists = 5,
        StaticLists = 6,
        ICloud = 7,
        Schedules = 8
    }
}
