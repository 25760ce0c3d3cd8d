// Stand-in for the NuGet package "Octodiff", which the package feed does not serve.
// It holds only the members that 002_s4settings/src/settlers_installer/shared/download/ResumableDownloadable.cs
// uses: a binary delta (OCTODELTA format) applied to a basis file, with the hash check of the result.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Octodiff.Diagnostics;

namespace Octodiff.Diagnostics
{
    /// <summary>
    /// Writes the progress of an operation to the console, once per whole percent.
    /// </summary>
    public class ConsoleProgressReporter
    {
        private string currentOperation;
        private int currentPercent = -1;

        internal void ReportProgress(string operation, long currentPosition, long total)
        {
            int percent = total > 0 ? (int)(currentPosition * 100 / total) : 0;
            if (operation == currentOperation && percent == currentPercent)
            {
                return;
            }
            currentOperation = operation;
            currentPercent = percent;
            Console.WriteLine("{0}: {1}%", operation, percent);
        }
    }
}

namespace Octodiff.Core
{
    /// <summary>
    /// Reads a delta: "OCTODELTA", version byte 1, the hash algorithm name (length-prefixed
    /// string), an Int32 hash length and the hash of the new file, ">>>", then commands to the end
    /// of the stream: 0x60 copy (Int64 offset, Int64 length from the basis) and 0x80 data (Int64
    /// length, then the bytes).
    /// </summary>
    public class BinaryDeltaReader
    {
        private const byte CopyCommand = 0x60;
        private const byte DataCommand = 0x80;

        private readonly BinaryReader reader;
        private readonly ConsoleProgressReporter progressReporter;

        public BinaryDeltaReader(Stream stream, ConsoleProgressReporter progressReporter)
        {
            reader = new BinaryReader(stream);
            this.progressReporter = progressReporter;
        }

        internal string HashAlgorithm { get; private set; }
        internal byte[] ExpectedHash { get; private set; }

        internal void ReadMetadata()
        {
            Expect("OCTODELTA");
            byte version = reader.ReadByte();
            if (version != 1)
            {
                throw new InvalidDataException("Unsupported delta version " + version + ".");
            }
            HashAlgorithm = reader.ReadString();
            int hashLength = reader.ReadInt32();
            ExpectedHash = reader.ReadBytes(hashLength);
            if (ExpectedHash.Length != hashLength)
            {
                throw new EndOfStreamException("The delta ends inside its hash.");
            }
            Expect(">>>");
        }

        /// <summary>
        /// Runs every command and hands the resulting bytes, in order, to write.
        /// </summary>
        internal void Apply(Stream basis, Action<byte[], int> write)
        {
            Stream delta = reader.BaseStream;
            var buffer = new byte[81920];
            int command;
            while ((command = delta.ReadByte()) != -1)
            {
                Stream source;
                if (command == CopyCommand)
                {
                    basis.Seek(reader.ReadInt64(), SeekOrigin.Begin);
                    source = basis;
                }
                else if (command == DataCommand)
                {
                    source = delta;
                }
                else
                {
                    throw new InvalidDataException("Unknown delta command 0x" + command.ToString("X2") + ".");
                }

                long left = reader.ReadInt64();
                while (left > 0)
                {
                    int read = source.Read(buffer, 0, (int)Math.Min(buffer.Length, left));
                    if (read == 0)
                    {
                        throw new EndOfStreamException(source == basis ? "A copy command reads past the end of the basis file." : "The delta ends inside a data command.");
                    }
                    write(buffer, read);
                    left -= read;
                }

                if (delta.CanSeek)
                {
                    progressReporter?.ReportProgress("Applying delta", delta.Position, delta.Length);
                }
            }
        }

        private void Expect(string text)
        {
            byte[] expected = Encoding.ASCII.GetBytes(text);
            byte[] actual = reader.ReadBytes(expected.Length);
            if (!actual.AsSpan().SequenceEqual(expected))
            {
                throw new InvalidDataException("The delta does not hold \"" + text + "\" where expected.");
            }
        }
    }

    public class DeltaApplier
    {
        public bool SkipHashCheck { get; set; }

        /// <summary>
        /// Writes the new file to outputStream. Unless SkipHashCheck is set, it then throws when
        /// the hash of what was written differs from the hash in the delta.
        /// </summary>
        public void Apply(Stream basisFileStream, BinaryDeltaReader delta, Stream outputStream)
        {
            delta.ReadMetadata();
            using (IncrementalHash hash = SkipHashCheck ? null : IncrementalHash.CreateHash(new HashAlgorithmName(delta.HashAlgorithm)))
            {
                delta.Apply(basisFileStream, (buffer, count) =>
                {
                    outputStream.Write(buffer, 0, count);
                    hash?.AppendData(buffer, 0, count);
                });

                if (hash != null && !CryptographicOperations.FixedTimeEquals(hash.GetHashAndReset(), delta.ExpectedHash))
                {
                    throw new InvalidDataException("The patched file does not match the " + delta.HashAlgorithm + " hash in the delta.");
                }
            }
        }
    }
}
