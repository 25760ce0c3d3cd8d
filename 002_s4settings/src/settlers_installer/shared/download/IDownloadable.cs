/*
 * Declares a contract for a downloadable package: version strings, zip and extract paths, source
 * URIs, progress and completion events, plus update checks, download, asynchronous extraction and
 * removal.
 */
namespace settlers_installer.shared.download
{
    internal interface IDownloadable
    {
        System.EventHandler<DownloadbleProgressEventArgs> DownloadProgressChanged { get; set; }

        System.EventHandler<DownloadbleCompletedEventArgs> DownloadFileCompleted { get; set; }

        string DownloadedVersion { get; }

        string InstalledVersion { get; }

        string RemoteVersion { get; }

        string ZipPath { get; }

        string ExtractPath { get; }

        string URI { get; }

        string VersionURI { get; }

        string Name { get; }

        bool HasUpdateAvailable();

        bool IsZipAvailable();

        void DownloadFile();

        /// <summary>
        /// The task's bool result carries the extraction outcome.
        /// </summary>
        System.Threading.Tasks.Task<bool> ExtractFile();

        void Remove();
    }
}
