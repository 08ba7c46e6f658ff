using System.Windows;
using System.Windows.Controls;

namespace Sequence
{
    /// <summary>
    /// Interaction logic for Help.xaml
    /// </summary>
    public partial class Help : Window
    {
        /// <summary>
        /// Window with a single wrapping text block.
        /// </summary>
        public Help()
        {
            InitializeComponent();
        }
    }
}
