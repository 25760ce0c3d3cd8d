/*
 * Shows a hotkey image chosen by language: the _de image when App.S4_Language is 1 and the _en
 * image for any other value. Closing the window ends the whole process.
 */
using System;
using System.Runtime.Intrinsics.X86;
using System.Windows;
using System.Windows.Controls;

namespace s4settings.Windows
{
    /// <summary>
    /// Interaktionslogik für Info.xaml
    /// </summary>
    public partial class Info : Window
    {
        public Info()
        { 
            InitializeComponent();
            Image_Hotkeys_de.Visibility = (App.S4_Language == 1) ? Visibility.Visible : Visibility.Hidden;
            Image_Hotkeys_en.Visibility = (App.S4_Language != 1) ? Visibility.Visible : Visibility.Hidden;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Exit code 0 ends the process, including any other open windows.
            System.Environment.Exit(0);
        }

       
    }
}
