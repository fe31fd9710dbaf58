namespace Jalvelix.Models
{
    /// <summary>
    /// What the iCloud sync reports as it goes: the step it is on.
    /// </summary>
    public class TaskReporter
    {
        public string Message { get; set; }
    }
}
