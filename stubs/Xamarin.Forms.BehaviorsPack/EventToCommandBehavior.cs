// Stand-in for Xamarin.Forms.BehaviorsPack (not served here): runs a command when an event of the view that
// the behavior is attached to is raised, with its parameter. It takes the view's binding context, so the command binds to it.
using System;
using System.Reflection;
using System.Windows.Input;

namespace Xamarin.Forms.BehaviorsPack
{
    public class EventToCommandBehavior : Behavior<View>
    {
        ICommand _Command;

        public string EventName { get; set; }

        public ICommand Command
        {
            get => _Command;
            set { _Command = value; OnPropertyChanged(); }
        }

        public object CommandParameter { get; set; }

        protected override void OnAttachedTo(View bindable)
        {
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += (s, e) => BindingContext = bindable.BindingContext;
            var ev = bindable.GetType().GetEvent(EventName);
            var handler = GetType().GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic);
            ev.AddEventHandler(bindable, Delegate.CreateDelegate(ev.EventHandlerType, this, handler));
        }

        void OnEvent(object sender, EventArgs e)
        {
            Command?.Execute(CommandParameter);
        }
    }
}
