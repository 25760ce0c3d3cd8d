/*
 * Code-behind for the settings page, which only loads its markup.
 */
using System.Windows.Controls;
// ReSharper disable UnusedMember.Global

namespace s4settings
{
    public partial class AppSettings : Page
    {
        public AppSettings()
        {
            InitializeComponent();
        }
    }
}
