namespace Jalvelix.Models
{
    /// <summary>
    /// The states of a record's set of documents: sent is handed over, and no longer changes.
    /// </summary>
    public class SignStates
    {
        public static SignStates Sent { get; } = new SignStates(nameof(Sent));

        SignStates(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
