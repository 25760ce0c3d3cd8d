/*
 * Checks two patch components, assets first and then the plugin, for a newer remote version, and
 * downloads and installs them one at a time. Control runs in a loop: entering the Ready state
 * calls HasUpdatesAvailable, then DownloadUpdate, which starts a download or installs a zip
 * already on disk. The completion event installs the file, and a successful install returns to
 * Ready, which checks again. When no component is newer, the window closes. The static
 * downloadables and the cancellation source are shared state: the stop button cancels the token
 * and gives every downloadable a fresh one, so the resume button can start over.
 */
using settlers_installer.shared.constants;
using settlers_installer.shared.download;
using settlers_installer.shared.html;
using settlers_installer.shared.log;
using settlers_installer.shared.text;
using s4settings.Properties;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows.Shell;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace s4settings.Windows
{
    /// <summary>
    /// Interaktionslogik für Downloader2.xaml
    /// </summary>
    public partial class Downloader2 : Window
    {
        /// <summary>
        /// These fields are static, so they are shared by every instance, and each new window
        /// replaces them.
        /// </summary>
        private static IDownloadable Plugin;
        private static IDownloadable Assets;

        // Mảng chứa các object kế thừa IDownloadable
        private static IDownloadable[] AllDownloadables;

        // CancellationTokenSource để hủy tác vụ khi cần
        private CancellationTokenSource cts;

        public Downloader2()
        {
            InitializeComponent();

            // The source must exist before the downloadables are built, because each one receives
            // its token.
            cts = new CancellationTokenSource(); // Khởi tạo CancellationTokenSource

            Assets = new ResumableDownloadable(
                "Assets",
                "\\.talrezo\\.hdpatch\\assets.zip",
                "\\Plugins\\HDPatch",
                "\\Plugins\\HDPatch\\settings\\version.txt",
                Html.GetHTML("https://api.hdpatch.example/patch/url?asset=assets&branch=" + App.S4_HDPatchBranch),
                "https://api.hdpatch.example/patch/version?asset=assets&branch=" + App.S4_HDPatchBranch,
                cts.Token // Truyền CancellationToken
            );

            Plugin = new ResumableDownloadable(
                "Plugin",
                "\\.talrezo\\.hdpatch\\plugin.zip",
                "\\Plugins",
                "\\Plugins\\S4HD-Patch.asi",
                Html.GetHTML("https://api.hdpatch.example/patch/url?asset=plugin&branch=" + App.S4_HDPatchBranch),
            "https://api.hdpatch.example/patch/version?asset=plugin&branch=" + App.S4_HDPatchBranch,                
            cts.Token // Truyền CancellationToken
            );

            // The order in this array decides processing order, so Assets is always handled before
            // Plugin.
            AllDownloadables = new IDownloadable[] { Assets, Plugin };

            // The lambda reads the cts field when the application exits, so it cancels whichever
            // source is current, including one swapped in by the stop button.
            Application.Current.Exit += (s, arg) =>
            {
                cts.Cancel(); // Hủy tác vụ khi ứng dụng đóng
            };

            // Both handlers are registered through static methods rather than per object, so one
            // pair of handlers serves both downloads, and the sender tells them apart.
            ResumableDownloadable.AddCompleteEventHandler(DownloadFileEventCompletedHDPatch);
            ResumableDownloadable.AddProgressChangedEventHandler(DownloadProgressChanged);


            // use tranlsated text from s4-tool
            ProgressBarButton.Content = TextRepository.ButtonDownloadStop;
            ResumeButton.Content = TextRepository.ButtonResume;

            // Entering Ready runs the update check inside the constructor, so the window may close
            // or start a download before it is shown.
            GUIUpdater(UISate.Ready);
        }

        /// <summary>
        /// InstallerUpdate, UninstallReady and Play are never passed here, and they fall to the
        /// default case without changing the UI.
        /// </summary>
        private enum UISate { InstallerUpdate, Error, Ready, Downloading, Installing, ResumableDownload, UninstallReady, Play }
        private void GUIUpdater(UISate UIState)
        {
            switch (UIState)
            {
                default:
                    break;
                case UISate.Ready:
                    // Ready hides both panels and then re-checks for updates, so every return to
                    // Ready moves on to the next component or closes the window.
                    ProgressBarContainer.Visibility = Visibility.Hidden;
                    ProgressResumeContainer.Visibility = Visibility.Hidden;
                    HasUpdatesAvailable();
                    break;
                case UISate.Downloading:
                    ProgressBarContainer.Visibility = Visibility.Visible;
                    ProgressResumeContainer.Visibility = Visibility.Hidden;
                    break;
                case UISate.Installing:
                    ProgressBarContainer.Visibility = Visibility.Hidden;
                    ProgressResumeContainer.Visibility = Visibility.Hidden;
                    break;
                case UISate.ResumableDownload:
                    ProgressBarContainer.Visibility = Visibility.Hidden;
                    ProgressResumeContainer.Visibility = Visibility.Visible;
                    break;
                case UISate.Error:
                    ProgressBarContainer.Visibility = Visibility.Hidden;
                    ProgressResumeContainer.Visibility = Visibility.Hidden;
                    // The error state replaces whatever the label showed with the generic error
                    // text.
                    DownloadLabel.Content = TextRepository.MessageErrorGeneric;
                    break;
            }
        }


        public void HasUpdatesAvailable()
        {
            // The loop stops at the first component with an update, because DownloadUpdate scans
            // the list again itself.
            foreach (IDownloadable Target in AllDownloadables) { if (Target.HasUpdateAvailable()) { DownloadUpdate(); return; } }
            // terminate launcher if the HDPatch remote version and the local version are equal
            Close();

        }

        private void DownloadUpdate()
        {
            foreach (IDownloadable Target in AllDownloadables)
            {
                if (Target.HasUpdateAvailable())
                {
                    // If the zip is already present, for example downloaded earlier but never
                    // installed, the download is skipped and the zip is installed directly.
                    if (!Target.IsZipAvailable())
                    {
                        DownloadLabel.Content = $"{TextRepository.MessageTextDownload} {Target.Name} Version: {Target.RemoteVersion}";

                        GUIUpdater(UISate.Downloading);
                        Target.DownloadFile();
                        // Returning here handles only one component per pass; the completion event
                        // continues the chain.
                        return;
                    }

                    DownloadLabel.Content = $"{TextRepository.MessageTextInstall} {Target.Name} - Version {Target.RemoteVersion}";

                    GUIUpdater(UISate.Installing);
                    InstallFileHDPatch(Target);
                    return;
                }
            }
        }


        // event
        private void DownloadProgressChanged(object sender, DownloadbleProgressEventArgs e)
        {
            // Progress is rounded to a whole number before it reaches the bar.
            ProgressBar.Value = Math.Round(e.Progress, 0);
            // Speed is divided by 1048576 (2^20), so 2621440 shows as "2.50 MB/s".
            ProgressBar_Text.Text = $"{e.Speed / 1048576.0:F2} MB/s";
        }


        // event
        private void DownloadFileEventCompletedHDPatch(object sender, DownloadbleCompletedEventArgs e)
        {
            IDownloadable Target = sender as IDownloadable;
            // The value name is built from the component name, so "Assets" writes
            // HDPatchAssetsVersionDownloaded. It is recorded before installation starts.
            Registry.SetValue(Constants.RegistryBasePath, "HDPatch" + Target.Name + "VersionDownloaded", Target.RemoteVersion);

            DownloadLabel.Content = $"{TextRepository.MessageTextInstall} {Target.Name} - Version {Target.RemoteVersion}";
            GUIUpdater(UISate.Installing);

            InstallFileHDPatch(Target);
        }

        private void InstallFileHDPatch(IDownloadable downloadTarget)
        {
            if (downloadTarget.IsZipAvailable())
            {
                // Extraction runs on the thread pool so the window stays responsive. Every UI
                // change goes back through the Dispatcher, because WPF controls belong to the UI
                // thread.
                Task.Run(async () =>
                {
                    if (!await downloadTarget.ExtractFile())
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            Logger.LogError("Install Error " + downloadTarget.Name + " Version: " + downloadTarget.RemoteVersion);
                            Uninstall();
                            GUIUpdater(UISate.Error);
                        });
                        return;
                    }

                    // After a successful extraction, both the installed and the downloaded values
                    // are set to the remote version.
                    Registry.SetValue(Constants.RegistryBasePath, "HDPatch" + downloadTarget.Name + "VersionInstalled", downloadTarget.RemoteVersion);
                    Registry.SetValue(Constants.RegistryBasePath, "HDPatch" + downloadTarget.Name + "VersionDownloaded", downloadTarget.RemoteVersion);

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Returning to Ready triggers the next update check.
                        GUIUpdater(UISate.Ready);
                    });

                });
                // The task is not awaited, so the method returns while extraction continues.
                return;
            }

            // With no zip on disk, the error path runs at once on the calling thread.
            Logger.LogError("Install Error " + downloadTarget.Name + " Version: " + downloadTarget.RemoteVersion);
            Uninstall();
            GUIUpdater(UISate.Error);
        }

        // remove all installer files
        private static void RemoveFiles()
        {
            // Every path is built by appending a backslash-led relative path to the application
            // path.
            string PluginPath = Constants.S4HE_AppPath + "\\Plugins\\S4HD-Patch.asi";
            string ModApiPath = Constants.S4HE_AppPath + "\\Plugins\\S4HD-Manager.dll";
            string AssetsPath = Constants.S4HE_AppPath + "\\Plugins\\HDPatch";

            if (File.Exists(PluginPath))
                File.Delete(PluginPath);

            if (File.Exists(ModApiPath))
                File.Delete(ModApiPath);

            // The asset folder is deleted recursively, including its contents.
            if (Directory.Exists(AssetsPath))
                Directory.Delete(AssetsPath, true);
        } // end of private static

        private static void ResetRegistry()
        {
            // The installed versions are set to "0" for three names, including ModApi, which has
            // no downloadable in this window.
            Registry.SetValue(Constants.RegistryBasePath, "HDPatchAssetsVersionInstalled", "0");
            Registry.SetValue(Constants.RegistryBasePath, "HDPatchPluginVersionInstalled", "0");
            Registry.SetValue(Constants.RegistryBasePath, "HDPatchModApiVersionInstalled", "0");
        }

        private void Uninstall()
        {
            // The registry values are reset first, then the files are deleted.
            ResetRegistry();
            RemoveFiles();
        }

        private async void ProgressBarButton_Click(object sender, RoutedEventArgs e)
        {
            // The resume panel is shown before cancelling, so the user can restart right away.
            GUIUpdater(UISate.ResumableDownload);

            cts.Cancel(); // Hủy tác vụ đang thực hiện

            // có nghĩa là tạo token mới cho cts
            await Task.Run(() =>
            {
                // A new source replaces the cancelled one, and its token is pushed into every
                // ResumableDownloadable, so the next DownloadFile call does not start already
                // cancelled.
                cts = new CancellationTokenSource();
                foreach (ResumableDownloadable resumableDownloadable in AllDownloadables.OfType<ResumableDownloadable>())
                {
                    resumableDownloadable.CancellationToken = cts.Token; // thay thế token cũ trong ResumableDownloadable
                }

            });

        }

        /// <summary>
        /// Resume reruns DownloadUpdate, which downloads again if the zip is missing or installs it
        /// if it is present.
        /// </summary>
        private void ResumeButton_Click(object sender, RoutedEventArgs e)
        {
            // Hiển thị nút Pause lại khi tiếp tục tải
            DownloadUpdate();
        }

    }
}
