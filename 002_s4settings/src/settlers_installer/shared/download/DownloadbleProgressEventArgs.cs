/*
 * Event payloads for a download: one carries progress and speed as doubles set once at
 * construction, and the other is an empty completion signal with no data.
 */
using System;

namespace settlers_installer.shared.download
{
    class DownloadbleProgressEventArgs : EventArgs
    {
        public DownloadbleProgressEventArgs(double progress, double speed)
        {
            this.Progress = progress;
            this.Speed = speed;
        }

        public double Progress { get; }
        public double Speed { get; }
    }

    class DownloadbleCompletedEventArgs : EventArgs
    {
        public DownloadbleCompletedEventArgs()
        {

        }
    }
}
