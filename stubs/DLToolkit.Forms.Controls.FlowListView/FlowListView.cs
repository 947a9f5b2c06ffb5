// Stand-in for the DLToolkit.Forms.Controls.FlowListView package: a ListView that lays its items out in rows of FlowColumnCount columns.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    /// <summary>
    /// The package's FlowColumnExpand also has First, Last and proportional members that let the
    /// columns of a short last row stretch. Here only None exists and nothing reads the property,
    /// so each column always keeps 1/FlowColumnCount of the row's width.
    /// </summary>
    public enum FlowColumnExpand { None }

    /// <summary>
    /// The package offers FlowItemTapped, FlowItemTappedCommand and FlowLastTappedItem, and this
    /// class has none of them. A tap reaches only ListView's own ItemTapped, whose item is the
    /// whole row: a List&lt;object&gt; of up to FlowColumnCount items.
    /// </summary>
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty = BindableProperty.Create(nameof(FlowItemsSource), typeof(IEnumerable), typeof(FlowListView),
            propertyChanged: (b, o, n) => ((FlowListView)b).Rebuild());
        public static readonly BindableProperty FlowColumnCountProperty = BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1,
            propertyChanged: (b, o, n) => ((FlowListView)b).Rebuild());
        public static readonly BindableProperty FlowColumnTemplateProperty = BindableProperty.Create(nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView),
            propertyChanged: (b, o, n) => ((FlowListView)b).Rebuild());
        /// <summary>
        /// Setting this to true only triggers a rebuild, because FlowRowCell lays the columns out
        /// in a Grid either way. The package switches to an AbsoluteLayout when it is true.
        /// </summary>
        public static readonly BindableProperty FlowUseAbsoluteLayoutInternallyProperty = BindableProperty.Create(nameof(FlowUseAbsoluteLayoutInternally), typeof(bool), typeof(FlowListView), false,
            propertyChanged: (b, o, n) => ((FlowListView)b).Rebuild());
        public static readonly BindableProperty FlowColumnExpandProperty = BindableProperty.Create(nameof(FlowColumnExpand), typeof(FlowColumnExpand), typeof(FlowListView), FlowColumnExpand.None);

        readonly List<INotifyCollectionChanged> _watched = new List<INotifyCollectionChanged>();
        DataTemplate _headerWrapper;

        public FlowListView() : this(ListViewCachingStrategy.RetainElement) { }

        // XAML passes a CachingStrategy attribute to this constructor.
        public FlowListView([Parameter("CachingStrategy")] ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            ItemTemplate = new DataTemplate(() => new FlowRowCell(this));
        }

        public IEnumerable FlowItemsSource { get => (IEnumerable)GetValue(FlowItemsSourceProperty); set => SetValue(FlowItemsSourceProperty, value); }
        public int FlowColumnCount { get => (int)GetValue(FlowColumnCountProperty); set => SetValue(FlowColumnCountProperty, value); }
        public DataTemplate FlowColumnTemplate { get => (DataTemplate)GetValue(FlowColumnTemplateProperty); set => SetValue(FlowColumnTemplateProperty, value); }
        public bool FlowUseAbsoluteLayoutInternally { get => (bool)GetValue(FlowUseAbsoluteLayoutInternallyProperty); set => SetValue(FlowUseAbsoluteLayoutInternallyProperty, value); }
        // None: the columns of a row keep their width even when the last row has fewer items.
        public FlowColumnExpand FlowColumnExpand { get => (FlowColumnExpand)GetValue(FlowColumnExpandProperty); set => SetValue(FlowColumnExpandProperty, value); }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == IsGroupingEnabledProperty.PropertyName)
                Rebuild();
            // The group header binds to the caller's group, not to the rows made from it.
            if (propertyName == GroupHeaderTemplateProperty.PropertyName && GroupHeaderTemplate != null && GroupHeaderTemplate != _headerWrapper)
            {
                var template = GroupHeaderTemplate;
                _headerWrapper = new DataTemplate(() => HeaderCell(template));
                GroupHeaderTemplate = _headerWrapper;
            }
        }

        Cell HeaderCell(DataTemplate template)
        {
            var cell = (Cell)template.CreateContent();
            cell.BindingContextChanged += (s, e) =>
            {
                if (cell.BindingContext is FlowGroup group)
                {
                    if (cell is ViewCell viewCell && viewCell.View != null)
                        viewCell.View.BindingContext = group.Group;
                    else
                        cell.BindingContext = group.Group;
                }
            };
            return cell;
        }

        void Rebuild()
        {
            foreach (var source in _watched)
                source.CollectionChanged -= OnSourceChanged;
            _watched.Clear();
            var items = FlowItemsSource;
            if (items == null)
            {
                ItemsSource = null;
                return;
            }
            Watch(items);
            if (IsGroupingEnabled)
                ItemsSource = items.Cast<object>().Select(g => new FlowGroup(g, Rows(Watch(g as IEnumerable) ?? new object[0]))).ToList();
            else
                ItemsSource = Rows(items);
        }

        IEnumerable Watch(IEnumerable source)
        {
            if (source is INotifyCollectionChanged observable)
            {
                observable.CollectionChanged += OnSourceChanged;
                _watched.Add(observable);
            }
            return source;
        }

        void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        List<List<object>> Rows(IEnumerable items)
        {
            var columns = System.Math.Max(1, FlowColumnCount);
            return items.Cast<object>().Select((item, i) => (item, i)).GroupBy(x => x.i / columns)
                .Select(row => row.Select(x => x.item).ToList()).ToList();
        }

        internal View CreateColumn(object item)
        {
            var view = (View)FlowColumnTemplate.CreateContent();
            view.BindingContext = item;
            return view;
        }
    }

    // A group of the caller's items, split into rows; Group is the caller's own group object.
    public class FlowGroup : List<List<object>>
    {
        public FlowGroup(object group, IEnumerable<List<object>> rows) : base(rows) => Group = group;

        public object Group { get; }
    }

    class FlowRowCell : ViewCell
    {
        readonly FlowListView _list;

        public FlowRowCell(FlowListView list) => _list = list;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var items = BindingContext as IList ?? new object[0];
            var columns = System.Math.Max(1, _list.FlowColumnCount);
            // The app lays its columns out in a grid (FlowUseAbsoluteLayoutInternally is False).
            var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            for (var i = 0; i < columns; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            for (var i = 0; i < items.Count; i++)
                grid.Children.Add(_list.CreateColumn(items[i]), i, 0);
            View = grid;
        }
    }
}

namespace Xamarin.Forms
{
    // The XAML compiler matches a constructor parameter to an attribute of the element by this attribute's name.
    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    sealed class ParameterAttribute : System.Attribute
    {
        public ParameterAttribute(string name) => Name = name;

        public string Name { get; }
    }
}
