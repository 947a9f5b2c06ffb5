/*
 * Match-detail filter header with a name and id, whose BackgroundColor setter notifies bound views
 * through the OnPropertyChanged inherited from BaseViewModel.
 */
using Mobile.ViewModels;
using System.Drawing;

namespace Mobile.Models
{
    public class HeaderFilterMatchDetail: BaseViewModel
    {
        public string Name { get; set; }
        private Color backgroundColor;
        public int Id { get; set; }
        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set
            {
                backgroundColor = value;
                OnPropertyChanged(nameof(BackgroundColor));
            }
        }
    }
}
