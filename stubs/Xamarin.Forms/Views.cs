// Stand-in for Xamarin.Forms (not served here): views, layouts and controls. Properties keep their values
// and raise PropertyChanged; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class View : VisualElement
    {
        public View()
        {
            var recognizers = new ObservableCollection<GestureRecognizer>();
            recognizers.CollectionChanged += (s, e) =>
            {
                foreach (GestureRecognizer recognizer in e.NewItems ?? new GestureRecognizer[0])
                    recognizer.Parent = this;
            };
            GestureRecognizers = recognizers;
        }

        public IList<GestureRecognizer> GestureRecognizers { get; }
    }

    [ContentProperty("Children")]
    public abstract class Layout<T> : View where T : View
    {
        protected Layout()
        {
            var children = new ObservableCollection<T>();
            children.CollectionChanged += (s, e) =>
            {
                foreach (T child in e.NewItems ?? new T[0])
                    child.Parent = this;
            };
            Children = children;
        }

        public IList<T> Children { get; }
    }

    public class StackLayout : Layout<View>
    {
    }

    public class Label : View
    {
        string _Text;

        public double FontSize { get; set; }

        public string Text
        {
            get => _Text;
            set { _Text = value; OnPropertyChanged(); }
        }
    }

    // A view that a person types text into.
    public abstract class InputView : View
    {
        string _Text;

        public event EventHandler<TextChangedEventArgs> TextChanged;

        // What a person types; a change of the text is told to the TextChanged handlers.
        [TwoWay]
        public string Text
        {
            get => _Text;
            set
            {
                var old = _Text;
                _Text = value;
                // Raised on every set, even of the same text. Xamarin.Forms raises it only on a
                // change.
                OnPropertyChanged();
                if (old != value)
                    TextChanged?.Invoke(this, new TextChangedEventArgs(old, value));
            }
        }

        public string Placeholder { get; set; }
    }

    public class Entry : InputView
    {
        public int CursorPosition { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsPassword { get; set; }

        public Keyboard Keyboard { get; set; } = Keyboard.Default;
    }

    // The keyboard an entry asks for.
    public class Keyboard
    {
        public static Keyboard Default { get; } = new Keyboard();

        public static Keyboard Numeric { get; } = new Keyboard();

        public static Keyboard Telephone { get; } = new Keyboard();
    }

    public class SearchBar : InputView
    {
        public ICommand SearchCommand { get; set; }
    }

    public class Switch : View
    {
        bool _IsToggled;

        [TwoWay]
        public bool IsToggled
        {
            get => _IsToggled;
            set { _IsToggled = value; OnPropertyChanged(); }
        }
    }

    public class Button : View
    {
        public string Text { get; set; }

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }

        public event EventHandler Clicked;

        // A person's tap: the command runs, then the Clicked handlers.
        internal void SendClicked()
        {
            // Runs even when CanExecute is false, unlike Xamarin.Forms, which disables the button
            // then.
            Command?.Execute(CommandParameter);
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    // An action of a cell (its context action), shown when a person swipes the row.
    public class MenuItem : Element
    {
        public string Text { get; set; }

        public bool IsDestructive { get; set; }

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }

        // A person's tap: the command runs.
        internal void SendClicked() => Command?.Execute(CommandParameter);
    }

    public class Editor : View
    {
        string _Text;

        [TwoWay]
        public string Text
        {
            get => _Text;
            set { _Text = value; OnPropertyChanged(); }
        }
    }

    [ContentProperty("Content")]
    public class ContentView : View
    {
        View _Content;

        public View Content
        {
            get => _Content;
            set
            {
                _Content = value;
                if (value != null)
                    value.Parent = this;
            }
        }
    }

    public class ScrollView : View
    {
    }

    public class Image : View
    {
        public ImageSource Source { get; set; }
    }

    [System.ComponentModel.TypeConverter(typeof(ImageSourceConverter))]
    public abstract class ImageSource : Element
    {
        /// <summary>
        /// The file name is dropped here. Xamarin.Forms keeps it in FileImageSource.File.
        /// </summary>
        public static ImageSource FromFile(string file) => new FileImageSource();
    }

    // A colour keeps its alpha, red, green and blue; two colours of the same parts are equal. Hex text is read as
    // "#RRGGBB" or "#AARRGGBB" (the "#" may be left out) and written as "#AARRGGBB"; other text,
    // like the default colour (an element's own, where none was set), has no parts.
    public struct Color
    {
        uint? _Argb;

        public static Color FromHex(string hex)
        {
            var digits = hex.TrimStart('#');
            // Three- and four-digit forms give Default here. Xamarin.Forms reads them as RGB and
            // ARGB.
            if (digits.Length == 6)
                digits = "FF" + digits;
            return digits.Length == 8 && uint.TryParse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var argb) ? new Color { _Argb = argb } : Default;
        }

        public string ToHex() => $"#{_Argb ?? 0:X8}";
        public static Color White => FromHex("#FFFFFF");

        public static Color Black => FromHex("#000000");

        public static Color Default => new Color();

        public static Color Transparent => FromHex("#00FFFFFF");

        public static bool operator ==(Color left, Color right) => left._Argb == right._Argb;

        public static bool operator !=(Color left, Color right) => !(left == right);

        public override bool Equals(object obj) => obj is Color other && this == other;

        public override int GetHashCode() => _Argb.GetHashCode();
    }

    // Reads a colour as XAML gives it: hex text ("#...") or the name of one of Color's colours; other text can't be read.
    public class ColorTypeConverter
    {
        public object ConvertFromInvariantString(string value)
        {
            var text = value?.Trim() ?? string.Empty;
            if (text.StartsWith("#"))
                return Color.FromHex(text);
            // Only the colours above, and no rgb() or hsl() text, unlike Xamarin.Forms.
            return typeof(Color).GetProperty(text, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.IgnoreCase)?.GetValue(null)
                ?? throw new InvalidOperationException($"Cannot convert \"{value}\" into {typeof(Color)}");
        }
    }

    public abstract class GestureRecognizer : Element
    {
    }

    public class TapGestureRecognizer : GestureRecognizer
    {
        public event EventHandler Tapped;

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }

        // A person's tap: the command runs with its parameter, then the Tapped handlers.
        internal void SendTapped()
        {
            Command?.Execute(CommandParameter);
            Tapped?.Invoke(Parent, EventArgs.Empty);
        }
    }
}
