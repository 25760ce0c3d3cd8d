using System;
using System.IO;
using System.Security.Cryptography;
using settlers_installer.shared.log;

namespace settlers_installer.shared.hash
{
    /// <summary>
    /// Accumulates mismatches across several CheckSha256Hash calls. Filename lists the failing names
    /// separated by spaces, and Error stays true once set.
    /// </summary>
    internal class Hash
    {
        /// <summary>
        /// A single SHA256 instance is shared by all callers. HashAlgorithm is not thread-safe, so
        /// concurrent calls would corrupt each other's results.
        /// </summary>
        private static readonly SHA256 Sha256 = SHA256.Create();
        internal string Filename;
        internal bool Error;

        /// <summary>
        /// This compares SHA-256. The file passes if it matches either expected
        /// hash, ignoring case. Read errors, such as a missing file, count as a mismatch and set
        /// Error.
        /// </summary>
        internal void CheckSha256Hash(string Path, string File, string expectedHash, string expectedHashAlt = "")
        {
            //SHA256
            try
            {
                if ((GetSha256Hash(Path + File) != expectedHash.ToUpper()) && (GetSha256Hash(Path + File) != expectedHashAlt.ToUpper()))
                {
                    Filename = Filename + " " + File;
                    Error = true;
                    Logger.LogError(File + " : " + GetSha256Hash(Path + File));
                }
            }
            catch (Exception ex)
            {
                Filename = Filename + " " + File;
                Error = true;
                Logger.LogError(File + " : " + ex.Message);
            }
        }

        /// <summary>
        /// Returns uppercase hex without dashes, which is why the expected values are upper-cased
        /// before comparing.
        /// </summary>
        private static string GetSha256Hash(String filename)
        {
            using (var fs = File.OpenRead(filename))
            {
                return BitConverter.ToString(Sha256.ComputeHash(fs)).Replace("-", "");
            }
        }
    }
}
