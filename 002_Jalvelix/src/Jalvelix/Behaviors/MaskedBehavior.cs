/*
 * Reformats an EntryLine's text against a mask string on every change. Mask positions marked 'X'
 * copy the typed character at the same index. Other positions always get the mask's literal
 * character. The entry's Text is then replaced with the result, and any input past the mask's
 * length is dropped.
 */
using FormsToolkit;
using Xamarin.Forms;

namespace Jalvelix.Behaviors
{
    public class MaskedBehavior : Behavior<EntryLine>
    {
        string mask;
        /// <summary>
        /// Write-only, and read on every non-blank change, so it must be set before typing starts.
        /// </summary>
        public string Mask { set => mask = value; }

        protected override void OnAttachedTo(EntryLine entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(EntryLine entry)
        {
            base.OnDetachingFrom(entry);
        }

        void SetPositions()
        {
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            // Null, empty or whitespace-only text is left unchanged.
            if (!(string.IsNullOrWhiteSpace(args.NewTextValue)))
            {
                string _newString = "";
                var _masks = mask.ToCharArray();
                var cleanString = args.NewTextValue.ToCharArray();

                for (int i = 0; i < mask.Length; i++)
                {
                    if (_masks[i] == 'X')
                    {
                        if (cleanString.Length > i)
                        {
                            _newString = _newString + cleanString[i];
                        }
                    }
                    else
                    {
                        if (cleanString.Length > i)
                        {
                            // With mask "XX-XX" and typed "123", index 2 holds '3' rather than
                            // '-'. So '-' is written and the '3' is lost, giving "12-".
                            if (cleanString[i] == mask[i])
                            {
                                _newString = _newString + cleanString[i];
                                if (((sender as EntryLine).CursorPosition - 1) < i)
                                    (sender as EntryLine).CursorPosition++;
                            }
                            else
                            {
                                _newString = _newString + mask[i];
                                if (((sender as EntryLine).CursorPosition - 1) < i)
                                    (sender as EntryLine).CursorPosition++;
                            }
                        }
                    }
                }
                (sender as EntryLine).Text = _newString;
            }
        }
    }
}
