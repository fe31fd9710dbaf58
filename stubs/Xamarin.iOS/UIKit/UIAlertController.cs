// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): alerts. An alert presented is answered
// with the action whose title a person (a test) queued on the Forms stand-in, else with cancel.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UIKit
{
    public enum UIAlertControllerStyle
    {
        Alert = 1
    }

    public enum UIAlertActionStyle
    {
        Default,
        Cancel
    }

    public class UIAlertAction : Foundation.NSObject
    {
        internal Action<UIAlertAction> Handler;

        public string Title { get; private set; }

        public UIAlertActionStyle Style { get; private set; }

        public static UIAlertAction Create(string title, UIAlertActionStyle style, Action<UIAlertAction> handler)
            => new UIAlertAction { Title = title, Style = style, Handler = handler };
    }

    public class UITextField : UIView
    {
        public string Text { get; set; }

        public string Placeholder { get; set; }

        public bool SecureTextEntry { get; set; }

        public UIFont Font { get; set; }

        public UIColor TextColor { get; set; }

        public UITextBorderStyle BorderStyle { get; set; }

        public UIKeyboardType KeyboardType { get; set; }

        public UITextAlignment TextAlignment { get; set; }

        public string AccessibilityIdentifier { get; set; }

        // Nothing is drawn.
        public virtual void DrawPlaceholder(CoreGraphics.CGRect rect)
        {
        }

        // No keyboard shows on this host.
        public bool ResignFirstResponder() => true;
    }

    public enum UIKeyboardType
    {
        DecimalPad = 8
    }

    public class UIAlertController : UIViewController
    {
        readonly List<UIAlertAction> _Actions = new List<UIAlertAction>();
        readonly List<UITextField> _TextFields = new List<UITextField>();

        public string Message { get; private set; }

        public UITextField[] TextFields => _TextFields.ToArray();

        public static UIAlertController Create(string title, string message, UIAlertControllerStyle preferredStyle)
            => new UIAlertController { Message = message };

        public void AddAction(UIAlertAction action) => _Actions.Add(action);

        public void AddTextField(Action<UITextField> configurationHandler)
        {
            var field = new UITextField();
            configurationHandler(field);
            _TextFields.Add(field);
        }

        // The person's answer: the action of the title queued, else the cancel action (the last one where none is marked).
        internal void Answer()
        {
            Xamarin.Forms.Page.Alerts.Add(Message);
            var answer = Xamarin.Forms.Page.Answers.Count > 0 ? Xamarin.Forms.Page.Answers.Dequeue() : null;
            var action = _Actions.FirstOrDefault(a => a.Title == answer)
                ?? _Actions.FirstOrDefault(a => a.Style == UIAlertActionStyle.Cancel)
                ?? _Actions.LastOrDefault();
            action?.Handler?.Invoke(action);
        }
    }
}
