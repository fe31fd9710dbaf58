// Stand-in for Xamarin.Forms (not served here): behaviors, attached to a view when they are added to it.
namespace Xamarin.Forms
{
    public abstract class Behavior : BindableObject
    {
        internal abstract void AttachTo(BindableObject bindable);
    }

    public abstract class Behavior<T> : Behavior where T : BindableObject
    {
        internal override void AttachTo(BindableObject bindable) => OnAttachedTo((T)bindable);

        protected virtual void OnAttachedTo(T bindable)
        {
        }

        protected virtual void OnDetachingFrom(T bindable)
        {
        }
    }
}
