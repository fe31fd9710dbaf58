using System.Linq;
using System.Threading.Tasks;
using Jalvelix.Resources;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
    /// <summary>
    /// An action sheet on the page in front: the person picks one of its actions, which runs, or cancels.
    /// </summary>
    public static class ActionSheet
    {
        public static async Task Show(string title, params Action[] actions)
        {
            var destruction = actions.FirstOrDefault(a => a.DestructionMode != null);
            var buttons = actions.Where(a => a != destruction).Select(a => a.Title).ToArray();

            var choice = await Application.Current.MainPage.DisplayActionSheet(title, AppResources.Cancel, destruction?.Title, buttons);

            var action = actions.FirstOrDefault(a => a.Title == choice);
            if (action != null)
                await action.Execute();
        }
    }
}
