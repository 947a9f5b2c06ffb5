using Xamarin.Forms;

namespace Mobile
{
    /// <summary>
    /// The app's entry; the platform draws it without the underline.
    /// </summary>
    public class CustomEntry : Entry
    {
    }

    /// <summary>
    /// The message editor, which can grow with its text.
    /// </summary>
    public class ExtendedEditorControl : Editor
    {
        public static readonly BindableProperty IsExpandableProperty =
            BindableProperty.Create(nameof(IsExpandable), typeof(bool), typeof(ExtendedEditorControl), false);

        public bool IsExpandable
        {
            get => (bool)GetValue(IsExpandableProperty);
            set => SetValue(IsExpandableProperty, value);
        }
    }

    /// <summary>
    /// The live list on platforms other than Android, whose renderer draws plain group headers.
    /// </summary>
    public class CustomListView : ListView
    {
        public CustomListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
        }
    }
}
