/*
 * Categories of error outcomes; Unknown is zero, so an unset value reads as Unknown.
 */
namespace Jalvelix.Enums
{
    public enum ErrorType
    {
        Unknown = 0,
        Error = 1,
        CloudkitNotLogInError = 2,
        CloudkitServiceNotAvailableError = 3,
        InvalidDateTimeExceptionError = 4,
        Ignore = 5,
        Retry = 6
    }
}
