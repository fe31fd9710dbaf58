/*
 * Lists the available themes with the current theme first and saves the user's choice through the
 * theme agent. The constructor takes the collection from the agent and reorders it.
 * SaveThemeCommand runs SaveTheme, which may play a sound, stores SelectedTheme, shows the agent's
 * reply in Message and reorders again so the current theme leads. SoundPlayer has to be assigned
 * before a save whenever the current theme is in the list.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalvelix.Models;
using Xamarin.Forms;
using Jalvelix.Helpers;
using System.Windows.Input;
using System.Resources;
using Jalvelix.IContracts;
using Jalvelix.IContracts.iOS;

namespace Jalvelix.ViewModels
{
    public class ThemeViewModel : ViewModelBase
    {
        private IThemeAgent _ThemeAgent;
        private IPurchaseAgent _PurchaseAgent;
        private INavigation _Navigation;
        private IiOSSound _SoundPlayer;
        private ICommand saveThemeCommand;

        private ThemeItem _SelectedTheme;
        private ObservableCollection<ThemeItem> _ThemeBag;
        private string _Message;
        private string _ThemeAsterix;

        #region PROPS
        public IiOSSound SoundPlayer
        {
            set { _SoundPlayer = value; }
        }
        public string Message
        {
            get => _Message;
            set { _Message = value; OnPropertyChanged("Message"); }
        }
        public ThemeItem SelectedTheme
        {
            get => _SelectedTheme;
            set { _SelectedTheme = value; OnPropertyChanged("SelectedTheme"); }
        }
        public ObservableCollection<ThemeItem> ThemeBag
        {
            get => _ThemeBag;
            set { _ThemeBag = value; OnPropertyChanged("ThemeBag"); }
        }

        public string ThemeAsterix
        {
            set { _ThemeAsterix = value; OnPropertyChanged("ThemeAsterix"); }
        }
        #endregion
        #region CreateMethods
        public ThemeViewModel(IThemeAgent ThemeAgent, IPurchaseAgent PurchaseAgent, INavigation Navigation) : base()
        {
            _ThemeAgent = ThemeAgent;
            _PurchaseAgent = PurchaseAgent;
            _Navigation = Navigation;
            _ThemeBag = _ThemeAgent.CreateNewThemeCollection();
            MoveCurrentThemeToTop();
        }
        #endregion
        #region CreateCommands
        public ICommand SaveThemeCommand
        {
            get
            {
                // Created on first read and reused on later reads.
                return saveThemeCommand ?? (saveThemeCommand = new CommandHandler(async () => await SaveTheme()));
            }
        }
        #endregion
        #region PresentationModelLogic
        /// <summary>
        /// Adds the current theme when no entry shares its name. It then rebuilds ThemeBag ordered
        /// by whether the name matches, descending, so the matching entry comes first while the
        /// others keep their order. For example, [A, B, C] with current C becomes [C, A, B].
        /// Assigning through ThemeBag notifies views of the new collection.
        /// </summary>
        private void MoveCurrentThemeToTop()
        {
            if (!_ThemeBag.Any(t => t.Name.Equals(_ThemeAgent.CurrentTheme.Name)))
                _ThemeBag.Add(_ThemeAgent.CurrentTheme);
            ThemeBag = new ObservableCollection<ThemeItem>(_ThemeBag.OrderByDescending(t => t.Name.Equals(_ThemeAgent.CurrentTheme.Name)));
        }

        private async Task SaveTheme()
        {
            // The sound plays only when an entry named like the current theme is in the list,
            // which MoveCurrentThemeToTop ensures each time it runs.
            var fontBitMap = _ThemeBag.FirstOrDefault(t => t.Name.Equals(_ThemeAgent.CurrentTheme.Name));
            if (fontBitMap != null)
                _SoundPlayer.PlayBagCompletionSound();

            Message = await _ThemeAgent.SaveThemeAsync(_SelectedTheme);

            // CurrentTheme is read again here after saving, so the order follows whatever the
            // agent reports as current once the save completes.
            MoveCurrentThemeToTop();
        }
        #endregion
    }
}
