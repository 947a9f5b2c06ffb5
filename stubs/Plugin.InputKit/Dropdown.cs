// Stand-in for the Xamarin.Forms.InputKit package: a drop-down list (a picker) that reports the newly selected item.
using System;
using Plugin.InputKit.Shared.Utils;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    /// <summary>
    /// A plain Picker here, unlike InputKit's own drop-down view.
    /// </summary>
    public class Dropdown : Picker
    {
        public Dropdown()
        {
            SelectedIndexChanged += (s, e) => SelectedItemChanged?.Invoke(this, new SelectedItemChangedArgs(SelectedItem, SelectedIndex));
        }

        public event EventHandler<SelectedItemChangedArgs> SelectedItemChanged;
    }
}

namespace Plugin.InputKit.Shared.Utils
{
    public class SelectedItemChangedArgs : EventArgs
    {
        public SelectedItemChangedArgs(object newItem, int newItemIndex)
        {
            NewItem = newItem;
            NewItemIndex = newItemIndex;
        }

        public object NewItem { get; }
        public int NewItemIndex { get; }
    }
}
