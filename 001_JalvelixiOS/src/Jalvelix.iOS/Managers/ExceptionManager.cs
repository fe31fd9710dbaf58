namespace Jalvelix.Managers
{
    /// <summary>
    /// Sends the exceptions that the iOS delegates catch, as "GenericException" messages.
    /// </summary>
    public class ExceptionManager
    {
    }
}
