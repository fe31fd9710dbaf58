/*
 * Describes one row of a settings list: its name, subtitle, icon, colors, chosen option, command
 * and selection state. Most setters only store a value. The cloud sync flag also picks a localized
 * subtitle, an icon and a color from the application's resources and raises change notices for
 * them. ChoosenOption, Value and IsSelected raise their own notices, and SettingsType has to be
 * set to CloudkitSync before the sync flag for those visuals to update.
 */
using Jalvelix.Enums;
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Windows.Input;

namespace Jalvelix.Models
{
    public class SettingsItem : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Public Properties

        private string _Name;
        public string Name
        {
            get => _Name;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Name = value; }
        }

        private string _Subtitle;
        public string Subtitle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Subtitle = value; }
        }

        private int _Id;
        public int Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Id = value; }
        }

        private bool _IsTellAFriend;
        public bool IsTellAFriend
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _IsTellAFriend = value; }
        }

        private bool _IsCloudKitSyncEnabled;
        public bool IsCloudKitSyncEnabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _IsCloudKitSyncEnabled = value;

                // Rows of other types keep the flag but skip the visuals. SettingsType must
                // therefore be assigned before this flag for a sync row to show its state.
                if (_SettingsType != SettingsType.CloudkitSync)
                {
                    return;
                }

                // Subtitle's setter raises nothing, so the notice is raised here by hand.
                Subtitle = _IsCloudKitSyncEnabled ? AppLanguageResources.LocaleEnabled : AppLanguageResources.LocaleDisabled;
                OnPropertyChanged("Subtitle");

                // The as cast gives null when the resource is not an Image, but a missing key
                // fails at the resource lookup itself.
                _Icon = _IsCloudKitSyncEnabled ? Application.Current.Resources["IconEnabled"] as Image : Application.Current.Resources["IconDisabled"] as Image;
                OnPropertyChanged("Icon");

                // Unlike the icon, these casts throw if the resource is not a Color.
                _SymbolForeground = _IsCloudKitSyncEnabled ? (Color)Application.Current.Resources["ForegroundColorGood"] : (Color)Application.Current.Resources["ForegroundColorBad"];
                OnPropertyChanged("SymbolForeground");

            }
        }

        private SettingsType _SettingsType;
        public SettingsType SettingsType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _SettingsType = value;
            }
        }

        private Image _Icon;
        public Image Icon
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Icon = value; }
        }

        private Color _SymbolForeground;
        public Color SymbolForeground
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _SymbolForeground = value; }
        }

        private Color _TextColor;
        public Color TextColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _TextColor = value; }
        }

        private string _ChoosenOption;
        /// <summary>
        /// What is chosen for the setting, shown on its row.
        /// </summary>
        public string ChoosenOption
        {
            get => _ChoosenOption;
            set
            {
                _ChoosenOption = value;
                OnPropertyChanged("ChoosenOption");
            }
        }

        /// <summary>
        /// What the row's option does when it is tapped.
        /// </summary>
        public ICommand Command { get; set; }

        /// <summary>
        /// The section of the settings the row is listed in.
        /// </summary>
        public string KeyName { get; set; }

        /// <summary>
        /// The row's value, as the dashboard's card sets it: what is shown on the row.
        /// </summary>
        public string Value
        {
            // Value is only another name for ChoosenOption. Setting either one raises the
            // ChoosenOption notice, not a Value notice.
            get => ChoosenOption;
            set => ChoosenOption = value;
        }

        private bool _IsSelected;
        /// <summary>
        /// Whether the row is selected in the settings list.
        /// </summary>
        public bool IsSelected
        {
            get => _IsSelected;
            // The setter is private, so selection only changes through Select and Deselect. Each
            // call raises IsSelected even when the value does not change.
            private set
            {
                _IsSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// The row is selected in the settings list.
        /// </summary>
        public void Select() => IsSelected = true;

        /// <summary>
        /// The row is no longer selected.
        /// </summary>
        public void Deselect() => IsSelected = false;

        #endregion
    }
}
