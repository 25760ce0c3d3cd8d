/*
 * Downloads one file with a WebClient and then, depending on the type string, either unpacks a
 * password-protected tournament map archive or installs an HD patch archive, closing the window
 * when done. The constructor copies the tournament ID, password, HD version and HD type into
 * static fields, which the completion handlers read later, so they always see the values of the
 * most recently constructed window. With noDownload set, only the installation label is shown:
 * nothing is downloaded and no completion handler runs. Progress events drive the progress bar.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Windows;
using Ionic.Zip;
using Microsoft.Win32;
using s4settings.Properties;
using settlers_installer.shared.constants;
using settlers_installer.shared.log;
using settlers_installer.shared.zip;

namespace s4settings.Windows
{
    public partial class Downloader
    {
        private static string TournamamentID;
        private static string TournamamentPassword;
        private static string HDVersion;
        private static string HDType;

        /// <summary>
        /// File is the local destination path handed to WebClient, and Type selects which
        /// completion handler is attached.
        /// </summary>
        public Downloader(string URI, string File, string Name, string Type, string tournamamentID = "", string tournamamentPassword = "", string hDVersion = "", string hDType = "",  bool noDownload = false)
        {
            InitializeComponent();
            TournamamentID = tournamamentID;
            TournamamentPassword = tournamamentPassword;
            HDVersion = hDVersion;
            HDType = hDType;

            if (noDownload)
            {
                InstallFile(Name);
            }
            else
            {
                DownloadFileAsync(URI, File, Name, Type);
            }
        }

        private void DownloadFileEventCompletedTournamamentMap(object sender, AsyncCompletedEventArgs e)
        {
            // Must match the destination path the caller passed as File, since the downloaded
            // archive is looked up here by tournament ID.
            var zipPath = App.S4HE_AppPath + @"\.talrezo\.maps\.tm\" + TournamamentID + ".zip";

            if (System.IO.File.Exists(zipPath))
            {

                try
                {
                    // The password is tested first, so a wrong one shows the generic error without
                    // opening the archive for extraction.
                    var passwordIsOk = Ionic.Zip.ZipFile.CheckZipPassword(zipPath, TournamamentPassword);
                    if (passwordIsOk == true)
                    {
                        using (var zip1 = Ionic.Zip.ZipFile.Read(zipPath))
                        {
                            zip1.Password = TournamamentPassword;
                            zip1.ExtractExistingFile = ExtractExistingFileAction.OverwriteSilently;
                            // Every entry is validated before anything is written. One bad entry
                            // throws into the catch below, so the whole archive is rejected and
                            // nothing is extracted.
                            foreach (var entry in zip1)
                            {
                                if (!IsInsideFolder(App.S4HE_AppPath, entry.FileName))
                                {
                                    throw new InvalidDataException("Zip entry outside of target folder: " + entry.FileName);
                                }
                            }
                            // Existing map files are replaced without asking, because of the
                            // OverwriteSilently setting above.
                            zip1.ExtractAll(App.S4HE_AppPath);
                            MessageBox.Show(Properties.Resources.MSB_Info_Text, Properties.Resources.MSB_Info, MessageBoxButton.OK, MessageBoxImage.Information);
                            Close();
                        }
                    }
                    else
                    {
                        MessageBox.Show(Properties.Resources.MSB_Error_Generic_Text, Properties.Resources.MSB_Error_Generic, MessageBoxButton.OK, MessageBoxImage.Error);
                        Close();
                    }
                }
                catch
                {
                    MessageBox.Show(Properties.Resources.MSB_Error_Generic_Text, Properties.Resources.MSB_Error_Generic, MessageBoxButton.OK, MessageBoxImage.Error);
                    Close();
                }
            }
            else
            {
                MessageBox.Show(Properties.Resources.MSB_Error_Generic_Text, Properties.Resources.MSB_Error_Generic, MessageBoxButton.OK, MessageBoxImage.Error);
                Close();
            }

        }
        /// <summary>
        /// Resolves the entry against the base folder and accepts it only if the full path stays
        /// under it. Example: base "C:\Game" becomes root "C:\Game\", so "Map\a.map" resolves to
        /// "C:\Game\Map\a.map" and is accepted, while "..\x" resolves to "C:\x" and is rejected.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string entryName)
        {
            var root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            // The trailing separator stops a sibling such as "C:\GameOther" from passing the
            // prefix test for "C:\Game".
            if (!root.EndsWith(Path.DirectorySeparatorChar))
            {
                root += Path.DirectorySeparatorChar;
            }
            var target = Path.GetFullPath(Path.Combine(root, entryName));
            // The comparison ignores case because Windows paths do too.
            return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        [SuppressMessage("ReSharper", "VSTHRD100")]
        private async void DownloadFileEventCompletedHDPatch(object sender, AsyncCompletedEventArgs e)
        {

            // Checks the archive named after HDType that the download wrote into the hdpatch
            // folder.
            var isHDPatchPresent = settlers_installer.shared.zip.ZipFile.IsZipValid(App.S4HE_AppPath + @".talrezo\.hdpatch\" + HDType + ".zip");

            if (isHDPatchPresent == true)
            {
                // "Downloaded" is recorded before installing and "Installed" only after the
                // install is awaited, so an interrupted install leaves the installed version
                // unchanged.
                Registry.SetValue(Constants.RegistryBasePath, "HDPatch" + HDType + "VersionDownloaded", HDVersion);
                DownloadLabel.Content = Properties.Resources.App_Installation + " " + DownloadLabel.Content?.ToString();
                await settlers_installer.shared.zip.ZipFile.ZipInstallerAsync("", HDType);
                Registry.SetValue(Constants.RegistryBasePath, "HDPatch" + HDType + "VersionInstalled", HDVersion);
            }
            else
            {
                Logger.LogError("Download Fehlgeschlagen");
                // On a bad or missing archive, both installed versions are reset to "0" and the
                // removal archive is applied.
                Registry.SetValue(Constants.RegistryBasePath, "HDPatchAssetsVersionInstalled", "0");
                Registry.SetValue(Constants.RegistryBasePath, "HDPatchPluginVersionInstalled", "0");
                await settlers_installer.shared.zip.ZipFile.ZipInstallerAsync("Plugin_HDPatch_Remove.zip");
            }
            // The window closes on both paths.
            Close();

        }
        /// <summary>
        /// Used when the archive is already present: it only switches the icon, shows the label and
        /// hides the progress bar.
        /// </summary>
        private void InstallFile(string Name)
        {
            Image_HDPatch.Visibility = Visibility.Visible;
            Image_Maps.Visibility = Visibility.Collapsed;

            DownloadLabel.Content = Properties.Resources.App_Installation + " " + Name;
            ProgressBar.Visibility = Visibility.Hidden;
        }
        private void DownloadFileAsync(string URI, string File, string Name, string Type)
        {

            DownloadPanel.Visibility = Visibility.Visible;
            try
            {
                using (var wc = new WebClient())
                {

                    DownloadLabel.Content = Name;
                    wc.DownloadProgressChanged += DownloadProgressChanged;

                    // For any other Type, no completion handler is attached, so the download still
                    // runs but nothing follows it.
                    switch (Type)
                    {
                        case "TournamentMap":
                            Image_Maps.Visibility = Visibility.Visible;
                            Image_HDPatch.Visibility = Visibility.Collapsed;
                            var pathTournament = App.S4HE_AppPath + @".talrezo\.maps\.tm\";
                            // The target folder must exist before WebClient writes the file into
                            // it.
                            if (!Directory.Exists(pathTournament))
                            {
                                Directory.CreateDirectory(pathTournament);
                            }
                            wc.DownloadFileCompleted += DownloadFileEventCompletedTournamamentMap!;
                            break;
                        case "HDPatch":
                            Image_HDPatch.Visibility = Visibility.Visible;
                            Image_Maps.Visibility = Visibility.Collapsed;
                            var pathhdPatch = App.S4HE_AppPath + @".talrezo\.hdpatch";
                            if (!Directory.Exists(pathhdPatch))
                            {
                                Directory.CreateDirectory(pathhdPatch);
                            }
                            wc.DownloadFileCompleted += DownloadFileEventCompletedHDPatch!;
                            break;
                    }
                    wc.DownloadFileAsync(new Uri(URI), File);
                }
            }
            catch (Exception)
            {
                // Only errors raised while setting up or starting the download reach this catch.
                // Failures after that arrive through the completion handlers.
                Logger.LogError("Failed to download File");
            }
        }

        private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            DownloadPanel.Visibility = Visibility.Visible;
            // ProgressPercentage runs from 0 to 100 and is fed straight into the bar.
            ProgressBar.Value = e.ProgressPercentage;
        }
    }
}
