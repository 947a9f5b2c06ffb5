using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.ThemesResources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SOLVELIX : ResourceDictionary
    {
        /// <summary>
        /// Theme dictionary whose colours, image names and company values come from SOLVELIX.xaml.
        /// </summary>
        public SOLVELIX()
        {
            InitializeComponent();
        }
    }
}
