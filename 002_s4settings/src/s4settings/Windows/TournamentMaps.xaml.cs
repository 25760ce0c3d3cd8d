/*
 * Takes a map ID and password, and either downloads a tournament map zip into the tournament
 * folder through a Downloader dialog or deletes the user .map file with that ID. Both actions
 * first check that the combined path resolves inside its target folder and silently do nothing
 * otherwise. Closing the window exits the process.
 */
using System;
using System.IO;
using System.Windows;

namespace s4settings.Windows
{
    /// <summary>
    /// Interaktionslogik für Tournament_Maps.xaml
    /// </summary>
    public partial class TournamentMaps : Window
    {
        public TournamentMaps()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both paths are normalized with GetFullPath before a case-insensitive prefix test. The
        /// trailing separator keeps a folder "...\tm" from matching "...\tmx\a.zip". An ID of
        /// "..\x" resolves outside ".tm\" and returns false.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string basePath = Path.GetFullPath(folder);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar))
                basePath += Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        private void Button_MAPSADD_Click(object sender, RoutedEventArgs e)
        {
            // App.S4HE_AppPath is concatenated with no separator, so it must already end with one.
            if (!IsInsideFolder(App.S4HE_AppPath + ".talrezo\\.maps\\.tm\\", App.S4HE_AppPath + ".talrezo\\.maps\\.tm\\" + ID.Text + ".zip"))
                return;

            Downloader Instance = new Downloader("https://maps.example/s4-maps/main/Maps/TM/" + ID.Text + ".zip",
                                                   App.S4HE_AppPath + ".talrezo\\.maps\\.tm\\" + ID.Text + ".zip",
                                                   "Tournament Map " + ID.Text,
                                                   "TournamentMap",
                                                   ID.Text,
                                                   PW.Text);
            // ShowDialog blocks this window until the download dialog closes.
            Instance.ShowDialog();
        }

        private void Button_REMOVEMAP_Click(object sender, RoutedEventArgs e)
        {
            if (!IsInsideFolder(App.S4HE_AppPath + "Map\\User\\", App.S4HE_AppPath + "Map\\User\\" + ID.Text + ".map"))
                return;

            // Nothing happens when the file is missing. The message and Close run only after a
            // deletion.
            if (File.Exists(App.S4HE_AppPath + "Map\\User\\" + ID.Text + ".map"))
            {
                File.Delete(App.S4HE_AppPath + "Map\\User\\" + ID.Text + ".map");
                MessageBox.Show(Properties.Resources.MSB_Info_Text, Properties.Resources.MSB_Info, MessageBoxButton.OK, MessageBoxImage.Information);
                Close();
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Environment.Exit(0);

        }
    }
}
