// Stand-in for Xamarin.Forms (not served here): a list makes a cell from its item template for each item
// of its source, as the source changes, and hands each cell to SetupContent. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Xamarin.Forms
{
    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object item) => Item = item;

        public object Item { get; }
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem) => SelectedItem = selectedItem;

        /// <summary>
        /// The index is dropped here, whereas Xamarin.Forms keeps it as SelectedItemIndex.
        /// </summary>
        public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex) : this(selectedItem)
        {
        }

        public object SelectedItem { get; }
    }

    public abstract class Cell : Element
    {
        // The actions a person reaches by swiping the row.
        public IList<MenuItem> ContextActions { get; } = new List<MenuItem>();
    }

    [ContentProperty("View")]
    public class ViewCell : Cell
    {
        View _View;

        public View View
        {
            get => _View;
            set
            {
                _View = value;
                if (value != null)
                    value.Parent = this;
            }
        }
    }

    public class DataTemplate
    {
        readonly Func<object> _LoadTemplate;

        public DataTemplate(Type type) : this(() => Activator.CreateInstance(type))
        {
        }

        public DataTemplate(Func<object> loadTemplate) => _LoadTemplate = loadTemplate;

        public object CreateContent() => _LoadTemplate();
    }

    public class TextCell : Cell
    {
        string _Text;
        string _Detail;

        public string Text
        {
            get => _Text;
            set { _Text = value; OnPropertyChanged(); }
        }

        public string Detail
        {
            get => _Detail;
            set { _Detail = value; OnPropertyChanged(); }
        }
    }

    public abstract class DataTemplateSelector : DataTemplate
    {
        /// <summary>
        /// Xamarin.Forms forbids a selector that returns another selector as its template; here
        /// MakeCells would call CreateContent on it and get this NotSupportedException.
        /// </summary>
        protected DataTemplateSelector() : base(() => throw new NotSupportedException("Select a template first"))
        {
        }

        public DataTemplate SelectTemplate(object item, BindableObject container) => OnSelectTemplate(item, container);

        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
    }

    public class ListView : View
    {
        IEnumerable _ItemsSource;
        DataTemplate _ItemTemplate;
        object _SelectedItem;
        readonly List<Cell> _Cells = new List<Cell>();

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        // What a person selects: the row's item.
        [TwoWay]
        public object SelectedItem
        {
            get => _SelectedItem;
            set
            {
                if (Equals(_SelectedItem, value))
                    return;
                _SelectedItem = value;
                OnPropertyChanged();
                ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(value));
            }
        }

        public IEnumerable ItemsSource
        {
            get => _ItemsSource;
            set
            {
                if (_ItemsSource is INotifyCollectionChanged old)
                    old.CollectionChanged -= SourceChanged;
                _ItemsSource = value;
                if (value is INotifyCollectionChanged changing)
                    changing.CollectionChanged += SourceChanged;
                MakeCells();
                OnPropertyChanged();
            }
        }

        public DataTemplate ItemTemplate
        {
            get => _ItemTemplate;
            // Setting the template raises no PropertyChanged here, unlike Xamarin.Forms, where
            // ItemTemplate is a bindable property.
            set { _ItemTemplate = value; MakeCells(); }
        }

        /// <summary>
        /// This value is stored and nothing reads it here; in Xamarin.Forms it lets rows differ in
        /// height.
        /// </summary>
        public bool HasUnevenRows { get; set; }

        // A person's tap on the item's row.
        internal void SendItemTapped(object item) => ItemTapped?.Invoke(this, new ItemTappedEventArgs(item));

        // The rows made for the items, for a person's taps on what they show.
        internal IReadOnlyList<Cell> Cells => _Cells;

        void SourceChanged(object sender, NotifyCollectionChangedEventArgs e) => MakeCells();

        void MakeCells()
        {
            foreach (var cell in _Cells)
                UnhookContent(cell);
            _Cells.Clear();
            if (_ItemsSource == null || _ItemTemplate == null)
                return;
            int index = 0;
            foreach (var item in _ItemsSource.Cast<object>().ToList())
            {
                var template = _ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : _ItemTemplate;
                var cell = (Cell)template.CreateContent();
                cell.BindingContext = item;
                cell.Parent = this;
                _Cells.Add(cell);
                SetupContent(cell, index++);
            }
        }

        protected virtual void SetupContent(Cell content, int index)
        {
        }

        protected virtual void UnhookContent(Cell content)
        {
        }
    }
}

namespace Xamarin.Forms
{
    // A table of cells in sections; nothing is drawn.
    [ContentProperty("Root")]
    public class TableView : View
    {
        TableRoot _Root;

        public TableRoot Root
        {
            get => _Root;
            set
            {
                _Root = value;
                if (value != null)
                    value.Parent = this;
            }
        }
    }

    [ContentProperty("Sections")]
    public class TableRoot : Element, IEnumerable<TableSection>
    {
        public TableRoot()
        {
            var sections = new System.Collections.ObjectModel.ObservableCollection<TableSection>();
            sections.CollectionChanged += (s, e) =>
            {
                foreach (TableSection section in e.NewItems ?? new TableSection[0])
                    section.Parent = this;
            };
            Sections = sections;
        }

        public IList<TableSection> Sections { get; }

        public IEnumerator<TableSection> GetEnumerator() => Sections.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    [ContentProperty("Cells")]
    public class TableSection : Element, IEnumerable<Cell>
    {
        public TableSection()
        {
            var cells = new System.Collections.ObjectModel.ObservableCollection<Cell>();
            cells.CollectionChanged += (s, e) =>
            {
                foreach (Cell cell in e.NewItems ?? new Cell[0])
                    cell.Parent = this;
            };
            Cells = cells;
        }

        public IList<Cell> Cells { get; }

        public IEnumerator<Cell> GetEnumerator() => Cells.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
