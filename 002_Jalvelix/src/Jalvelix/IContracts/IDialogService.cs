using System.Threading.Tasks;

namespace Jalvelix.IContracts
{
    /// <summary>
    /// The platform's dialogs.
    /// </summary>
    public interface IDialogService
    {
        /// <summary>
        /// The text a person enters in an alert, or null where they cancel.
        /// </summary>
        Task<string> GetText(string title, string message, string placeholder = "Password");
    }
}
