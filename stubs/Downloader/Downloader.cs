// Stand-in for the NuGet package "Downloader" (2.x interface), which the package feed does not serve.
// It holds only the members that 002_s4settings/src/settlers_installer/shared/download/ResumableDownloadable.cs
// uses: an HTTP download into a file, with progress, cancel, and resume through a Range request.
// Unless it is on the fly, the download is kept under TempDirectory until it is whole.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Downloader
{
    public class RequestConfiguration
    {
        /// <summary>
        /// Sent as the User-Agent header of every request.
        /// </summary>
        public string UserAgent { get; set; }
    }

    public class DownloadConfiguration
    {
        /// <summary>
        /// True writes the bytes straight to the target file. False keeps them in a file under
        /// TempDirectory while they come, and moves it to the target once the whole file has come.
        /// </summary>
        public bool OnTheFlyDownload { get; set; }

        /// <summary>
        /// Connect and read timeout in milliseconds, for each step and not for the whole download.
        /// 0 or less waits without limit.
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        /// Fails the download before it starts when the target drive has less free space than the
        /// bytes still to come.
        /// </summary>
        public bool CheckDiskSizeBeforeDownload { get; set; }

        /// <summary>
        /// Where a download that is not on the fly is kept until it is whole; the system's temp
        /// folder when empty.
        /// </summary>
        public string TempDirectory { get; set; }

        public RequestConfiguration RequestConfiguration { get; set; } = new RequestConfiguration();
    }

    /// <summary>
    /// Everything needed to resume a download. ReceivedBytesSize is the length of the file the bytes
    /// are kept in once Flush has run.
    /// </summary>
    [Serializable]
    public class DownloadPackage
    {
        public string Address { get; set; }
        public string FileName { get; set; }
        public long TotalFileSize { get; set; }
        public long ReceivedBytesSize { get; set; }

        [NonSerialized]
        internal FileStream Storage;

        public void Flush()
        {
            lock (this)
            {
                Storage?.Flush();
            }
        }
    }

    public class DownloadProgressChangedEventArgs : EventArgs
    {
        internal DownloadProgressChangedEventArgs(double progressPercentage, double averageBytesPerSecondSpeed)
        {
            ProgressPercentage = progressPercentage;
            AverageBytesPerSecondSpeed = averageBytesPerSecondSpeed;
        }

        /// <summary>
        /// 0 to 100; 0 while the total size is unknown.
        /// </summary>
        public double ProgressPercentage { get; }

        /// <summary>
        /// Bytes per second since this download (or resume) started.
        /// </summary>
        public double AverageBytesPerSecondSpeed { get; }
    }

    /// <summary>
    /// Downloads one file. The task never throws: DownloadFileCompleted is raised once at the end,
    /// with Cancelled, Error and the package as UserState. Events are raised on worker threads.
    /// </summary>
    public class DownloadService : IDisposable
    {
        private readonly DownloadConfiguration options;
        private readonly HttpClient client;
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();

        public DownloadService(DownloadConfiguration options)
        {
            this.options = options;
            var handler = new SocketsHttpHandler();
            if (options.Timeout > 0)
            {
                handler.ConnectTimeout = TimeSpan.FromMilliseconds(options.Timeout);
            }
            client = new HttpClient(handler) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
            Package = new DownloadPackage();
        }

        public event EventHandler<DownloadProgressChangedEventArgs> DownloadProgressChanged;
        public event EventHandler<AsyncCompletedEventArgs> DownloadFileCompleted;

        public DownloadPackage Package { get; private set; }

        public Task DownloadFileTaskAsync(string address, string fileName)
        {
            Package = new DownloadPackage { Address = address, FileName = fileName };
            return Task.Run(() => DownloadAsync(false));
        }

        /// <summary>
        /// Resumes from ReceivedBytesSize when the file the bytes are kept in has that length and the server
        /// answers the Range request with the same file; otherwise starts over.
        /// </summary>
        public Task DownloadFileTaskAsync(DownloadPackage package)
        {
            // A missing package fails like a missing address, through the completed event.
            Package = package ?? new DownloadPackage();
            return Task.Run(() => DownloadAsync(true));
        }

        public void CancelAsync()
        {
            cancel.Cancel();
        }

        public void Dispose()
        {
            cancel.Cancel();
            client.Dispose();
            CloseStorage(Package);
        }

        private async Task DownloadAsync(bool resume)
        {
            DownloadPackage package = Package;
            Exception error = null;
            try
            {
                long start = 0;
                if (resume && package.ReceivedBytesSize > 0 && File.Exists(StoragePath(package))
                    && new FileInfo(StoragePath(package)).Length == package.ReceivedBytesSize)
                {
                    start = package.ReceivedBytesSize;
                }

                HttpResponseMessage response = await SendAsync(package.Address, start).ConfigureAwait(false);
                if (start > 0 && (response.StatusCode != HttpStatusCode.PartialContent
                                  || response.Content.Headers.ContentRange?.From != start
                                  || response.Content.Headers.ContentRange?.Length != package.TotalFileSize))
                {
                    // The server ignored the range, or the file has changed: start over.
                    response.Dispose();
                    start = 0;
                    response = await SendAsync(package.Address, 0).ConfigureAwait(false);
                }

                using (response)
                {
                    response.EnsureSuccessStatusCode();
                    package.TotalFileSize = response.Content.Headers.ContentLength is long length ? start + length : 0;

                    string fullName = Path.GetFullPath(package.FileName);
                    string storage = StoragePath(package);
                    if (options.CheckDiskSizeBeforeDownload && package.TotalFileSize > 0
                        && new DriveInfo(Path.GetPathRoot(storage)).AvailableFreeSpace < package.TotalFileSize - start)
                    {
                        throw new IOException("Not enough free disk space for " + fullName);
                    }

                    Directory.CreateDirectory(Path.GetDirectoryName(storage));
                    lock (package)
                    {
                        package.Storage = new FileStream(storage, start > 0 ? FileMode.OpenOrCreate : FileMode.Create, FileAccess.Write, FileShare.Read);
                        package.Storage.SetLength(start);
                        package.Storage.Position = start;
                        package.ReceivedBytesSize = start;
                    }

                    using (Stream body = await response.Content.ReadAsStreamAsync(cancel.Token).ConfigureAwait(false))
                    {
                        var buffer = new byte[81920];
                        var watch = Stopwatch.StartNew();
                        long received = 0;
                        int read;
                        while ((read = await ReadAsync(body, buffer).ConfigureAwait(false)) > 0)
                        {
                            lock (package)
                            {
                                if (package.Storage == null)
                                {
                                    throw new OperationCanceledException();
                                }
                                package.Storage.Write(buffer, 0, read);
                                package.ReceivedBytesSize += read;
                            }
                            received += read;
                            double seconds = watch.Elapsed.TotalSeconds;
                            DownloadProgressChanged?.Invoke(this, new DownloadProgressChangedEventArgs(
                                package.TotalFileSize > 0 ? package.ReceivedBytesSize * 100.0 / package.TotalFileSize : 0,
                                seconds > 0 ? received / seconds : 0));
                        }
                    }

                    if (package.TotalFileSize == 0)
                    {
                        package.TotalFileSize = package.ReceivedBytesSize;
                    }
                    else if (package.ReceivedBytesSize != package.TotalFileSize)
                    {
                        throw new IOException("The download ended after " + package.ReceivedBytesSize + " of " + package.TotalFileSize + " bytes.");
                    }
                    if (storage != fullName)
                    {
                        CloseStorage(package);
                        Directory.CreateDirectory(Path.GetDirectoryName(fullName));
                        File.Move(storage, fullName, true);
                    }
                }
            }
            catch (OperationCanceledException) when (!cancel.IsCancellationRequested)
            {
                error = new TimeoutException("No answer within " + options.Timeout + " ms.");
            }
            catch (Exception e)
            {
                error = e;
            }
            finally
            {
                CloseStorage(package);
            }

            bool cancelled = error != null && cancel.IsCancellationRequested;
            DownloadFileCompleted?.Invoke(this, new AsyncCompletedEventArgs(cancelled ? null : error, cancelled, package));
        }

        private async Task<HttpResponseMessage> SendAsync(string address, long start)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, address);
            if (!string.IsNullOrEmpty(options.RequestConfiguration?.UserAgent))
            {
                request.Headers.TryAddWithoutValidation("User-Agent", options.RequestConfiguration.UserAgent);
            }
            if (start > 0)
            {
                request.Headers.Range = new RangeHeaderValue(start, null);
            }

            using (CancellationTokenSource step = StepToken())
            {
                return await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, step.Token).ConfigureAwait(false);
            }
        }

        private async Task<int> ReadAsync(Stream body, byte[] buffer)
        {
            // A read served from the buffer does not look at the token.
            cancel.Token.ThrowIfCancellationRequested();
            using (CancellationTokenSource step = StepToken())
            {
                return await body.ReadAsync(buffer, 0, buffer.Length, step.Token).ConfigureAwait(false);
            }
        }

        private CancellationTokenSource StepToken()
        {
            var step = CancellationTokenSource.CreateLinkedTokenSource(cancel.Token);
            if (options.Timeout > 0)
            {
                step.CancelAfter(options.Timeout);
            }
            return step;
        }

        /// <summary>
        /// The target file for an on-the-fly download, else a file named after it in TempDirectory.
        /// </summary>
        private string StoragePath(DownloadPackage package)
        {
            string fullName = Path.GetFullPath(package.FileName);
            return options.OnTheFlyDownload ? fullName : Path.Combine(Path.GetFullPath(
                string.IsNullOrEmpty(options.TempDirectory) ? Path.GetTempPath() : options.TempDirectory), Path.GetFileName(fullName) + ".download");
        }

        private static void CloseStorage(DownloadPackage package)
        {
            lock (package)
            {
                package.Storage?.Dispose();
                package.Storage = null;
            }
        }
    }
}
