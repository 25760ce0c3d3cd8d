/*
 * Folder maintenance helpers. SaveCleaner moves files older than a given number of hours into
 * archive subfolders named after each file's write date. CopyS3HEMusic copies theme files from the
 * S3 install into the S4 sound folder without replacing existing ones. CopyCustomMusicFile either
 * restores SoundTracks.cfg from a custom copy or creates that copy on first disable.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using settlers_installer.shared.constants;
using System.Globalization;
using System.Collections.Generic;
using settlers_installer.shared.text;

namespace settlers_installer.shared.folder
{
    internal readonly struct Folder
    {
        internal static Task SaveCleaner(string Folder, int time)
        {
            // The threshold is now minus time hours. For example, with time 24 at noon, any file
            // last written at or before noon the previous day is archived.
            DateTime UnusedFilesThreshold = DateTime.Now.Add(new TimeSpan(-time, 0, 0));

            try 
            {
                // GetFiles lists only top-level files, so files already inside Archiv- subfolders
                // are not moved again.
                foreach (string file in Directory.GetFiles(Folder))
                {
                    DateTime lastWriteTime = File.GetLastWriteTime(file);
                    if (UnusedFilesThreshold >= lastWriteTime)
                    {
                        // Each file goes to Folder\Archiv-yyyy-MM-dd, using its own last-write
                        // date in invariant format. Files from different days therefore land in
                        // different folders.
                        string ArchivFolder = Folder + @"\Archiv-" + lastWriteTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                        if (!Directory.Exists(ArchivFolder))
                        {
                            Directory.CreateDirectory(ArchivFolder);
                        }
                        // Removing Folder from the full path leaves the leading backslash and the
                        // file name, which is appended to the archive folder.
                        if (!File.Exists(ArchivFolder + file.Replace(Folder, "")))
                        {
                            File.Move(file, ArchivFolder + file.Replace(Folder, "")); // file move
                        }
                        else
                        {
                            // The older archived copy is deleted first, because File.Move without
                            // the overwrite flag throws when the target exists.
                            File.Delete(ArchivFolder + file.Replace(Folder, "")); // archiv file delete
                            File.Move(file, ArchivFolder + file.Replace(Folder, "")); // file move
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The first failure ends the whole loop. Files already moved stay in their
                // archives, and the error is shown instead of rethrown.
                MessageBox.Show(TextRepository.MessageErrorGeneric, TextRepository.MessageErrorGenericTitle, MessageBoxButton.OK, MessageBoxImage.Information);
            }

            // All work above runs synchronously, so the returned task is already complete.
            return Task.CompletedTask;
        }

        internal static void CopyS3HEMusic()
        {

            var dir = new DirectoryInfo(Constants.S3HE_AppPath + @"\Theme");
            // With no S3 Theme folder there is nothing to copy, and the target folder is not
            // created.
            if (!dir.Exists)
            {
                return;
            }
            var files = dir.GetFiles();
            // CreateDirectory leaves an existing folder untouched.
            Directory.CreateDirectory(Constants.S4HE_AppPath + @"\Snd\S3\");
            foreach (var file in files)
            {
                var filePath = Path.Combine(Constants.S4HE_AppPath + @"\Snd\S3\", file.Name);
                // Files already present in Snd\S3 are kept, so this copy only fills in missing
                // ones.
                if (!File.Exists(filePath))
                {
                    file.CopyTo(filePath, true);
                }
            }
        }

        internal static void CopyCustomMusicFile(bool enable)
        {
            var filePath = Constants.S4HE_AppPath + @"\Config\SoundTracks.cfg";
            var filePathCustom = Constants.S4HE_AppPath + @"\Config\SoundTracksCustom.cfg";

            // Enabling copies the custom list over the active SoundTracks.cfg, but only if a
            // custom list exists.
            if (enable)
            {
                if (File.Exists(filePathCustom))
                {
                    File.Copy(filePathCustom, filePath, true);
                }
            }
            else
            {
                // Disabling backs up the active list as the custom file only when no custom file
                // exists yet, so an existing custom list is left as it is.
                if (!File.Exists(filePathCustom))
                {
                    File.Copy(filePath, filePathCustom, true);
                }
            }
        }

    }
}
