/*
 * Downloads one HD patch package as a zip under the install folder, resuming interrupted downloads
 * and using delta updates where it can, and then extracts it. The constructor records local and
 * remote paths and reads the downloaded and installed versions from the registry.
 * HasUpdateAvailable compares these with the remote version. DownloadFile starts an asynchronous
 * download from saved progress, as a delta against the existing zip, or in full. The completion
 * handler saves progress on cancellation or applies a downloaded delta, then raises
 * DownloadFileCompleted on the UI dispatcher. ExtractFile unpacks the zip and treats certain list
 * files as deletion instructions. The two event delegates are static, so every instance shares the
 * same subscribers.
 */
using settlers_installer.shared.constants;
using settlers_installer.shared.zip;
using settlers_installer.shared.ini;
using System;
using settlers_installer.shared.html;
using System.Threading;
using System.ComponentModel;
using Downloader;
using Microsoft.Win32;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using System.IO.Compression;
using System.Threading.Tasks;
using Octodiff.Core;
using Octodiff.Diagnostics;
using System.Reflection;

namespace settlers_installer.shared.download
{
    class ResumableDownloadable : IDownloadable
    {
        private CancellationToken ctx;
        /// <summary>
        /// Because these are static, the property setters and the Add…EventHandler methods change
        /// subscribers for all instances. The setters replace the whole delegate, while the Add
        /// methods combine with it.
        /// </summary>
        private static EventHandler<DownloadbleProgressEventArgs> _downloadProgressChanged;
        private static EventHandler<DownloadbleCompletedEventArgs> _downloadFileCompleted;
        private string remoteVersion;
        private string sha1;

        public string ZipPath { get; private set; }
        public string ExtractPath { get; }

        /// <summary>
        /// The name includes the remote version, so progress saved for another version is not
        /// found. Reading it fetches the version from VersionURI if it is not cached yet. For
        /// example, ZipPath "…\hd.zip" with remote version "2.1" gives "…\hd.zip.2.1.progress".
        /// </summary>
        private string DownloadProgressPath => ZipPath + "." + RemoteVersion + ".progress";
        /// <summary>
        /// Named after the last downloaded version, since the delta is applied to that version's
        /// zip. With no DownloadedVersion the name part is empty, giving "…\hd.zip..delta".
        /// </summary>
        private string PatchDeltaPath => ZipPath + "." + PatchDeltaName + ".delta";
        private string PatchDeltaName => DownloadedVersion ?? "";
        public string CheckableFilePath { get; }

        public string URI { get; private set; }
        public string VersionURI { get; }

        /// <summary>
        /// Checksum and delta URIs are built from URI. For downloaded version "2.0" the delta is
        /// fetched from URI + ".2.0.delta".
        /// </summary>
        public string ChecksumURI => URI + ".sha1";
        public string PatchDeltaURI => URI + "." + PatchDeltaName + ".delta";

        public string Name { get; }

        /// <summary>
        /// DownloadFile reads this token when it registers its cancel callback. Replacing the token
        /// afterwards does not affect a download already started.
        /// </summary>
        public CancellationToken CancellationToken
        {
            get => ctx;
            set => ctx = value;
        }

        /// <summary>
        /// Fetched lazily and cached. While the fetch returns null, it is retried on each read.
        /// </summary>
        public string RemoteVersion =>
            remoteVersion = remoteVersion == null ? Html.GetHTML(VersionURI) : remoteVersion;

        /// <summary>
        /// Fetched lazily from ChecksumURI. Setting it to null makes the next read fetch it again.
        /// </summary>
        public string SHA1
        {
            get => sha1 = sha1 == null ? Html.GetHTML(ChecksumURI) : sha1;

            set => sha1 = value;
        }

        public EventHandler<DownloadbleProgressEventArgs> DownloadProgressChanged
        {
            get => _downloadProgressChanged;
            set => _downloadProgressChanged = value;
        }

        public EventHandler<DownloadbleCompletedEventArgs> DownloadFileCompleted
        {
            get => _downloadFileCompleted;
            set => _downloadFileCompleted = value;
        }

        public string DownloadedVersion { get; private set; }

        public string InstalledVersion { get; private set; }

        public static void AddProgressChangedEventHandler(EventHandler<DownloadbleProgressEventArgs> evnt)
        {
            _downloadProgressChanged += evnt;
        }

        public static void AddCompleteEventHandler(EventHandler<DownloadbleCompletedEventArgs> evnt)
        {
            _downloadFileCompleted += evnt;
        }

        /// <summary>
        /// A delta can only be used with an existing zip as its basis. Returns true with
        /// isDownloaded set when both the delta file and the zip are on disk. Returns true without
        /// isDownloaded when the zip exists and the remote delta URI is reported to exist. Returns
        /// false otherwise.
        /// </summary>
        public bool IsDeltaPatchAvailable(out bool isDownloaded)
        {
            isDownloaded = false;
            if (File.Exists(PatchDeltaPath) && File.Exists(ZipPath))
            {
                isDownloaded = true;
                return true;
            }

            if(Html.DoesUrlExist(PatchDeltaURI, 1000) && File.Exists(ZipPath))
            {
                isDownloaded = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Relative paths are appended to the install folder by plain concatenation, with no
        /// separator inserted. The registry versions are read straight away.
        /// </summary>
        public ResumableDownloadable(string name, string zipPath, string extractPath, string checkableFilePath, string uri, string versionUri, CancellationToken ctx)
        {
            this.ZipPath = Constants.S4HE_AppPath + zipPath;
            this.ExtractPath = Constants.S4HE_AppPath + extractPath;
            this.CheckableFilePath = Constants.S4HE_AppPath + checkableFilePath;
            this.URI = uri;
            this.VersionURI = versionUri;
            this.Name = name;
            this.ctx = ctx;

            Versionnummbers();
        }

        /// <summary>
        /// Temporary download data is kept under the install folder. The user agent is the assembly
        /// name and a three-part version, e.g. "name/1.4.2" for version 1.4.2.0.
        /// </summary>
        private static DownloadConfiguration GetDownloadOptions()
        {
            var cfgs = new DownloadConfiguration
            {
                OnTheFlyDownload = false,
                Timeout = 1000,
                CheckDiskSizeBeforeDownload = true,
                TempDirectory = Constants.S4HE_AppPath + ".talrezo\\.hdpatch\\.downloader",
                RequestConfiguration =
                {
                    UserAgent = Assembly.GetExecutingAssembly().GetName().Name+"/"+Assembly.GetExecutingAssembly().GetName().Version.ToString(3),
                },
            };

            return cfgs;
        }

        /// <summary>
        /// Overrides the cached remote version, so RemoteVersion, HasUpdateAvailable and
        /// DownloadProgressPath use the given value without fetching.
        /// </summary>
        public void DebugTestVersion(string debugValue)
        {
            this.remoteVersion = debugValue;
        }

        /// <summary>
        /// Rereads the registry versions first. An update is reported when a remote version is
        /// known and differs from the installed one, or when CheckableFilePath is missing. If the
        /// remote version cannot be fetched, only the missing file triggers an update.
        /// </summary>
        public bool HasUpdateAvailable()
        {
            Versionnummbers();
            return (RemoteVersion != null && RemoteVersion != InstalledVersion) || !File.Exists(CheckableFilePath);
        }

        /// <summary>
        /// A downloaded delta next to an existing zip counts as available without any checksum
        /// test. Otherwise the zip must match SHA1, which may be fetched here.
        /// </summary>
        public bool IsZipAvailable()
        {
            return (IsDeltaPatchAvailable(out bool isDownloaded) && isDownloaded) || settlers_installer.shared.zip.ZipFile.IsZipValid(ZipPath, SHA1);
        }

        /// <summary>
        /// Deserializes the progress file as a test. If that throws, the file is deleted so the
        /// next DownloadFile starts afresh.
        /// </summary>
        public bool IsProgressAvailable()
        {
            if (!File.Exists(DownloadProgressPath))
            {
                return false;
            }

            try
            {
                GetAvailableProgress();
                return true;
            }
            catch
            {
                File.Delete(DownloadProgressPath);
                return false;
            }
        }

        /// <summary>
        /// Returns once the download has started; the outcome arrives through the progress and
        /// completion handlers.
        /// </summary>
        public void DownloadFile()
        {
            var downloader = new DownloadService(GetDownloadOptions());

            // Called only from the cancellation callback. It cancels the download, pauses briefly,
            // flushes the package and writes it to the progress file so a later DownloadFile can
            // resume.
            async Task CancelAndSaveProgressAsync()
            {
                // Cancel the download process
                downloader.CancelAsync();
                await Task.Delay(100).ConfigureAwait(false);
                DownloadPackage package = downloader.Package;
                package.Flush();

                IFormatter formatter = new BinaryFormatter();
                using (var stream = new FileStream(DownloadProgressPath, FileMode.Create))
                {
                    formatter.Serialize(stream, package); 
                    await stream.FlushAsync().ConfigureAwait(false); 
                }
                
                downloader.Dispose();
            }

            // The handlers are detached first, so a cancellation through the token saves progress
            // only here and does not reach the completion handler or raise DownloadFileCompleted.
            // Wait blocks the thread that cancels the token until the progress file is written.
            ctx.Register(() =>
            {
                downloader.DownloadProgressChanged -= OnDownloaderOnDownloadProgressChanged;
                downloader.DownloadFileCompleted -= OnDownloaderOnDownloadFileCompleted;        

                CancelAndSaveProgressAsync().Wait(CancellationToken.None);
            });

            downloader.DownloadProgressChanged += OnDownloaderOnDownloadProgressChanged;
            downloader.DownloadFileCompleted += OnDownloaderOnDownloadFileCompleted;

            // Saved progress takes precedence over both a delta and a full download.
            if (IsProgressAvailable())
            {
                var package = GetAvailableProgress();
                downloader.DownloadFileTaskAsync(package);
            }
            else
            {
                // Without a usable delta, an existing zip is removed before the full download.
                // With one, the zip stays as the delta basis and only the delta is fetched, into
                // PatchDeltaPath.
                bool isDownloaded;
                bool isDeltaPatchAvailable = IsDeltaPatchAvailable(out isDownloaded);
                if (File.Exists(ZipPath) && !isDeltaPatchAvailable)
                {
                    File.Delete(ZipPath);
                }

                downloader.DownloadFileTaskAsync(isDeltaPatchAvailable ? PatchDeltaURI : URI, isDeltaPatchAvailable ? PatchDeltaPath : ZipPath);
            }
        }

        /// <summary>
        /// Reads HDPatch{Name}VersionDownloaded and HDPatch{Name}VersionInstalled, e.g.
        /// "HDPatchPluginVersionDownloaded" for Name "Plugin". Either is null when not stored.
        /// </summary>
        private void Versionnummbers()
        {
            var PatchName = "HDPatch" + Name;
            DownloadedVersion = (string)Registry.GetValue(@"HKEY_CURRENT_USER\Software\Settlers United\S4\Game", PatchName + "VersionDownloaded", null);
            InstalledVersion = (string)Registry.GetValue(@"HKEY_CURRENT_USER\Software\Settlers United\S4\Game", PatchName + "VersionInstalled", null);
        }

        /// <summary>
        /// Handles three outcomes. A cancellation that carries its package saves progress and
        /// returns without notifying. A failure deletes the progress file and notifies. A success
        /// deletes progress, applies a downloaded delta, then notifies. A cancellation without a
        /// package matches none of the branches and raises nothing.
        /// </summary>
        private void OnDownloaderOnDownloadFileCompleted(object sender,AsyncCompletedEventArgs args)
        {
            if (args.Cancelled)
            {
                var package = (args.UserState as DownloadPackage);
                if (package != null)
                {
                    package.Flush();
                    IFormatter formatter = new BinaryFormatter();
                    using (var stream = new FileStream(DownloadProgressPath, FileMode.Create))
                    {
                        formatter.Serialize(stream, package);
                        stream.Flush();
                    }

                    return;
                }
            }
            
            if (!args.Cancelled && args.Error != null)
            {
                if (File.Exists(DownloadProgressPath))
                {
                    File.Delete(DownloadProgressPath);
                }
                
                // Completion is raised on the UI thread through the dispatcher, and the event args
                // carry nothing about the error.
                Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    DownloadFileCompleted(this, new DownloadbleCompletedEventArgs());
                });
                return;
            }
            if (!args.Cancelled && args.Error == null)
            {
                if (File.Exists(DownloadProgressPath))
                {
                    File.Delete(DownloadProgressPath);
                }
                bool isDownloaded;
                // The delta is applied on the download's callback thread before the UI is
                // notified, so subscribers already see the patched zip.
                if(IsDeltaPatchAvailable(out isDownloaded) && isDownloaded)
                {
                    ApplyDeltaPatch();
                }

                Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    DownloadFileCompleted(this, new DownloadbleCompletedEventArgs());
                });
            }
        }

        /// <summary>
        /// Moves the zip to ".old", overwriting any leftover file, rebuilds the zip from it and the
        /// delta with hash checking on, then deletes both inputs. Any exception, including one from
        /// the move, deletes whatever is at ZipPath, while ".old" and the delta stay. With the zip
        /// gone, IsDeltaPatchAvailable no longer reports the delta.
        /// </summary>
        private void ApplyDeltaPatch()
        {
            string oldPath = ZipPath + ".old";
            try
            {
                File.Move(ZipPath, oldPath, true);
                var deltaApplier = new DeltaApplier
                {
                    SkipHashCheck = false
                };
                using (var basisStream = new FileStream(oldPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (var deltaStream = new FileStream(PatchDeltaPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (var outputStream = new FileStream(ZipPath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
                {
                    deltaApplier.Apply(basisStream, new BinaryDeltaReader(deltaStream, new ConsoleProgressReporter()), outputStream);
                }

                File.Delete(PatchDeltaPath);
                File.Delete(oldPath);
            }
            catch (Exception)
            {
                if (File.Exists(ZipPath))
                {
                    File.Delete(ZipPath);
                }
            }
        }

        /// <summary>
        /// Forwards progress percentage and average speed to subscribers on the UI thread.
        /// Exceptions while scheduling this, such as when there is no current Application, are
        /// ignored.
        /// </summary>
        private void OnDownloaderOnDownloadProgressChanged(object s, DownloadProgressChangedEventArgs arg)
        {
            try
            {
                Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    DownloadProgressChanged(this, new DownloadbleProgressEventArgs(arg.ProgressPercentage, arg.AverageBytesPerSecondSpeed));
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Throws when the file cannot be read or deserialized; an object of another type yields
        /// null.
        /// </summary>
        private DownloadPackage GetAvailableProgress()
        {
            IFormatter formatter = new BinaryFormatter();
            DownloadPackage package;
            using (Stream stream = new FileStream(DownloadProgressPath, FileMode.Open))
            {
                package = formatter.Deserialize(stream) as DownloadPackage;
            }

            return package;
        }

        /// <summary>
        /// Processes entries in archive order. Each entry must resolve inside ExtractPath, and its
        /// directory is created first. List files take effect where they appear, so a later list
        /// can delete files extracted before it. Any error shows a message box and returns false,
        /// leaving earlier entries in place.
        /// </summary>
        public async Task<bool> ExtractFile()
        {
            using (var archive = System.IO.Compression.ZipFile.OpenRead(ZipPath))
            {
                foreach (var entry in archive.Entries)
                {
                    var destinationPath = Path.Combine(ExtractPath, entry.FullName);
                    if (!IsInsideFolder(ExtractPath, destinationPath))
                    {
                        MessageBox.Show("Error while working with file: \"" + entry.FullName + "\"\nThe entry points outside of the extraction folder.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                    var destinationDir = Path.GetDirectoryName(destinationPath);

                    if (!Directory.Exists(destinationDir))
                    {
                        Directory.CreateDirectory(destinationDir);
                    }

                    try
                    {
                        // Downgrade list: each line is a path relative to the install folder. A
                        // trailing backslash marks a directory, which is deleted with all its
                        // contents; any other line deletes a single file. Lines that resolve
                        // outside the install folder, or name nothing that exists, are skipped.
                        if (entry.FullName.EndsWith("Downgrade_HDPatch.txt", StringComparison.OrdinalIgnoreCase))
                        {
                            var file = new System.IO.StreamReader(entry.Open());
                            string line;
                            while((line = await file.ReadLineAsync()) != null)
                            {
                                if(line.EndsWith("\\"))
                                {
                                    string dirPath = Constants.S4HE_AppPath + line.Substring(0, line.Length - 1);
                                    if(IsInsideFolder(Constants.S4HE_AppPath, dirPath) && Directory.Exists(dirPath))
                                    {
                                        Directory.Delete(dirPath, true);
                                    }
                                }
                                else
                                {
                                    string filePath = Constants.S4HE_AppPath + line;
                                    if (IsInsideFolder(Constants.S4HE_AppPath, filePath) && File.Exists(filePath))
                                    {
                                        File.Delete(filePath);
                                    }
                                }
                            }
                        }
                        else if (entry.FullName.EndsWith("Upgrade_HDPatchPlugin.txt", StringComparison.OrdinalIgnoreCase) || entry.FullName.EndsWith("Upgrade_HDPatchAssets.txt", StringComparison.OrdinalIgnoreCase))
                        {
                            // Upgrade lists: a directory line deletes only the files directly
                            // inside that directory, keeping the directory and its subdirectories.
                            // A file line deletes that file. The same inside-the-folder and
                            // existence checks apply.
                            var file = new System.IO.StreamReader(entry.Open());
                            string line;
                            while ((line = await file.ReadLineAsync()) != null)
                            {
                                if (line.EndsWith("\\"))
                                {
                                    string dirPath = Constants.S4HE_AppPath + line.Substring(0, line.Length - 1);
                                    if (IsInsideFolder(Constants.S4HE_AppPath, dirPath) && Directory.Exists(dirPath))
                                    {
                                        string[] FileList = Directory.GetFiles(dirPath);
                                        foreach (string filePath in FileList)
                                        {
                                            File.Delete(filePath);
                                        }
                                    }
                                }
                                else
                                {
                                    string filePath = Constants.S4HE_AppPath + line;
                                    if (IsInsideFolder(Constants.S4HE_AppPath, filePath) && File.Exists(filePath))
                                    {
                                        File.Delete(filePath);
                                    }
                                }
                            }
                        }
                        else if (!entry.FullName.EndsWith("hd-settings.json", StringComparison.OrdinalIgnoreCase))
                        {
                            // Entries ending in hd-settings.json are never extracted. Directory
                            // entries ending in "/" are skipped, since their folders were already
                            // created. Every other file overwrites any existing one.
                            if(!entry.FullName.EndsWith("/", StringComparison.OrdinalIgnoreCase))
                            {
                                try
                                {
                                    entry.ExtractToFile(destinationPath, true);
                                }
                                catch(Exception exce)
                                {
                                    MessageBox.Show("Error while extracting file: " + entry.FullName + "\n" + exce.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                    return false;
                                }
                            }
                        }
                    }
                    catch(Exception exce)
                    {
                        MessageBox.Show("Error while working with file: \"" + entry.FullName + "\"\n" + exce.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Compares full paths case-insensitively after adding a trailing separator to the base, so
        /// "C:\Game" does not accept "C:\GameX\a". ".." segments are resolved first, so
        /// "C:\Game\..\x" becomes "C:\x" and fails. The base folder itself, without a trailing
        /// separator, does not count as inside. An empty base means the current directory.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar))
            {
                root += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        public void Remove()
        {
        }
    }
}
