// Stand-in for Xamarin.Forms (not served here): pages and their navigation stacks. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class Page : VisualElement
    {
        public string Title { get; set; }
    }

    [ContentProperty("Children")]
    public abstract class MultiPage<T> : Page where T : Page
    {
        T _CurrentPage;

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
                _CurrentPage = value;
                OnPropertyChanged();
            }
        }
    }

    public class TabbedPage : MultiPage<Page>
    {
    }

    public class NavigationPage : Page
    {
        internal readonly List<Page> Stack = new List<Page>();

        public NavigationPage(Page root)
        {
            root.Parent = this;
            Stack.Add(root);
        }

        public Page CurrentPage => Stack[Stack.Count - 1];

        public Task PopToRootAsync()
        {
            Stack.RemoveRange(1, Stack.Count - 1);
            return Task.CompletedTask;
        }
    }
}
