using System;
using System.Windows;

namespace s4settings.Windows
{
    /// <summary>
    /// Interaktionslogik für RND.xaml
    /// </summary>
    public partial class RND : Window
    {
        public RND()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds one of the four tribes, shown by its planet name: R Mars, W Venus, M Mond, T Jupiter.
        /// </summary>
        private void Button_RollTribe_Click(object sender, RoutedEventArgs e)
        {
            string[] tribes = { Properties.Resources.App_RND_R, Properties.Resources.App_RND_W, Properties.Resources.App_RND_M, Properties.Resources.App_RND_T };
            ListBox_Log.Items.Add(tribes[Random.Shared.Next(tribes.Length)]);
        }

        private void Button_RollBool_Click(object sender, RoutedEventArgs e)
        {
            ListBox_Log.Items.Add(Random.Shared.Next(2) == 1 ? Properties.Resources.App_RND_True : Properties.Resources.App_RND_False);
        }

        private void Button_Clear_Click(object sender, RoutedEventArgs e)
        {
            ListBox_Log.Items.Clear();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing this window ends the whole process with exit code 0.
            System.Environment.Exit(0);
        }
    }
}
