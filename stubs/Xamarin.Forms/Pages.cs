// Stand-in for Xamarin.Forms (not served here): pages and their navigation stacks. A page appears when it
// is shown (pushed, popped back to, its tab chosen) and disappears when it is left. Nothing is drawn.
// An alert or action sheet is answered from what a person (a test) queued beforehand; with nothing queued, it is cancelled.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        IReadOnlyList<Page> ModalStack { get; }
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task PushModalAsync(Page page);
        Task<Page> PopModalAsync();
        void InsertPageBefore(Page page, Page before);
    }

    public partial class Page : VisualElement
    {
        bool _IsBusy;

        // What a person answers to the alerts and action sheets, in order, and the alerts that were shown.
        internal static readonly Queue<string> Answers = new Queue<string>();
        internal static readonly List<string> Alerts = new List<string>();

        public static readonly BindableProperty IsBusyProperty = new BindableProperty(nameof(IsBusy));

        public Page()
        {
            Navigation = new Internals.NavigationProxy(this);
        }

        public string Title { get; set; }

        public INavigation Navigation { get; }

        public bool IsBusy
        {
            get => _IsBusy;
            set { _IsBusy = value; OnPropertyChanged(); }
        }

        protected virtual void OnAppearing()
        {
        }

        internal virtual void SendAppearing()
        {
            // Xamarin.Forms also raises the Appearing event at this point; this stub calls only
            // OnAppearing.
            OnAppearing();
        }

        /// <summary>
        /// Leaving a page calls nothing here; Xamarin.Forms calls OnDisappearing and raises the
        /// Disappearing event.
        /// </summary>
        internal virtual void SendDisappearing()
        {
        }

        // A one-button alert: the person's tap dismisses it.
        public Task DisplayAlert(string title, string message, string cancel)
        {
            Alerts.Add(message);
            return Task.CompletedTask;
        }

        // A two-button alert: the person's answer, else cancel.
        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            Alerts.Add(message);
            var answer = Answers.Count > 0 ? Answers.Dequeue() : cancel;
            return Task.FromResult(answer == accept);
        }

        // A prompt: the text the person enters, else cancel (null).
        public Task<string> DisplayPromptAsync(string title, string message, string accept = "OK", string cancel = "Cancel", string placeholder = null, string initialValue = "")
        {
            Alerts.Add(message);
            return Task.FromResult(Answers.Count > 0 ? Answers.Dequeue() : null);
        }

        // An action sheet: the button the person taps, else cancel.
        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            // Unlike the alerts above, an action sheet is not recorded in Alerts.
            return Task.FromResult(Answers.Count > 0 ? Answers.Dequeue() : cancel);
        }
    }

    [ContentProperty("Content")]
    public class ContentPage : Page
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

    [ContentProperty("Children")]
    public abstract class MultiPage<T> : Page where T : Page
    {
        T _CurrentPage;
        bool _IsShown;

        protected MultiPage()
        {
            var children = new ObservableCollection<T>();
            children.CollectionChanged += (s, e) =>
            {
                foreach (T child in e.NewItems ?? new T[0])
                    child.Parent = this;
                if (_CurrentPage == null || !children.Contains(_CurrentPage))
                    CurrentPage = children.FirstOrDefault();
            };
            Children = children;
        }

        public IList<T> Children { get; }

        public T CurrentPage
        {
            get => _CurrentPage;
            set
            {
                if (ReferenceEquals(_CurrentPage, value))
                    return;
                if (_IsShown)
                    _CurrentPage?.SendDisappearing();
                _CurrentPage = value;
                if (_IsShown)
                    _CurrentPage?.SendAppearing();
                OnPropertyChanged();
            }
        }

        internal override void SendAppearing()
        {
            _IsShown = true;
            base.SendAppearing();
            _CurrentPage?.SendAppearing();
        }

        internal override void SendDisappearing()
        {
            _IsShown = false;
            _CurrentPage?.SendDisappearing();
            base.SendDisappearing();
        }
    }

    public class TabbedPage : MultiPage<Page>
    {
    }

    public class NavigationPage : Page
    {
        internal readonly List<Page> Stack = new List<Page>();
        bool _IsShown;

        // A navigation page with no page yet: the first page pushed is its root.
        public NavigationPage()
        {
        }

        public NavigationPage(Page root)
        {
            root.Parent = this;
            Stack.Add(root);
        }

        public Page CurrentPage => Stack.Count == 0 ? null : Stack[Stack.Count - 1];

        public Task PushAsync(Page page)
        {
            if (_IsShown)
                CurrentPage?.SendDisappearing();
            page.Parent = this;
            Stack.Add(page);
            if (_IsShown)
                page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync()
        {
            if (Stack.Count <= 1)
                return Task.FromResult<Page>(null);
            var page = CurrentPage;
            Stack.Remove(page);
            if (_IsShown)
            {
                page.SendDisappearing();
                CurrentPage.SendAppearing();
            }
            return Task.FromResult(page);
        }

        internal void InsertPageBefore(Page page, Page before)
        {
            page.Parent = this;
            Stack.Insert(Stack.IndexOf(before), page);
        }

        public async Task PopToRootAsync()
        {
            // Pages are popped one at a time here, so while the navigation page is shown each page
            // between the top and the root appears and disappears in turn; Xamarin.Forms shows
            // only the root again.
            while (Stack.Count > 1)
                await PopAsync();
        }

        internal override void SendAppearing()
        {
            _IsShown = true;
            base.SendAppearing();
            CurrentPage?.SendAppearing();
        }

        internal override void SendDisappearing()
        {
            _IsShown = false;
            CurrentPage?.SendDisappearing();
            base.SendDisappearing();
        }
    }
}

namespace Xamarin.Forms.Internals
{
    // The navigation of a page: that of the navigation page it stands in.
    class NavigationProxy : INavigation
    {
        readonly Page _Page;

        public NavigationProxy(Page page) => _Page = page;

        NavigationPage Host()
        {
            for (Element e = _Page; e != null; e = e.Parent)
                if (e is NavigationPage n)
                    return n;
            // The message names iOS whatever the platform, and the exception is thrown for any
            // page with no navigation page among its parents.
            throw new InvalidOperationException("PushAsync is not supported globally on iOS, please use a NavigationPage.");
        }

        public IReadOnlyList<Page> NavigationStack => Host().Stack;
        public IReadOnlyList<Page> ModalStack => Application.Current.ModalStack;
        public Task PushAsync(Page page) => Host().PushAsync(page);
        public Task PushAsync(Page page, bool animated) => Host().PushAsync(page);
        public Task<Page> PopAsync() => Host().PopAsync();
        public Task<Page> PopAsync(bool animated) => Host().PopAsync();
        public Task PushModalAsync(Page page) => Application.Current.PushModalAsync(page);
        public Task<Page> PopModalAsync() => Application.Current.PopModalAsync();
        public void InsertPageBefore(Page page, Page before) => Host().InsertPageBefore(page, before);
    }
}
