/*
 * Shared half of a long-press effect: the base RoutingEffect resolves a platform effect by id, and
 * two attached properties store a command and its parameter on any bindable object.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvelix.Behaviors
{
    public class LongPressedEffect : RoutingEffect
    {
        /// <summary>
        /// The id has to match a registered platform effect, or the effect resolves to nothing.
        /// </summary>
        public LongPressedEffect() : base("Jalvelix.LongPressedEffect")
        {
        }

        public static readonly BindableProperty CommandProperty =
            BindableProperty.CreateAttached("Command", typeof(ICommand), typeof(LongPressedEffect), (object)null);

        public static void SetCommand(BindableObject view, ICommand value)
        {
            view.SetValue(CommandProperty, value);
        }
        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.CreateAttached("CommandParameter", typeof(object), typeof(LongPressedEffect), (object)null);

        public static void SetCommandParameter(BindableObject view, object value)
        {
            view.SetValue(CommandParameterProperty, value);
        }
    }

}
