/*
 * Extracts installer archives into the game folder and checks archive integrity. ZipInstallerAsync
 * picks the archive path and target folder from its mode and opens the archive on a worker thread.
 * It then walks the entries in order. Tooltip modes extract only two text data files. Other modes
 * treat specially named text entries as instruction lists that delete, move or restore files under
 * the game path, extract everything else, and skip entries that would land outside the target.
 * IsInsideFolder is the containment check for both entries and instruction lines, and the
 * IsZipValid overloads test a file by opening it or by comparing its SHA-1.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using settlers_installer.shared.log;
using settlers_installer.shared.constants;
using System.Linq;
using System.Windows.Media.Effects;
using settlers_installer.shared.exe;
using settlers_installer.shared.text;

namespace settlers_installer.shared.zip
{
    static class ZipFile
    {
        /// <summary>
        /// An empty mode means zipFilePath is relative to the s4_Artifacts folder beside the app
        /// and is extracted into the game root. "Plugin" and "Assets" ignore the path argument and
        /// use fixed archives under .talrezo\.hdpatch.
        /// </summary>
        internal static async Task ZipInstallerAsync(string zipFilePath, string mode = "")
        {
            // The default target is the game root. Only Plugin, Assets and the two tooltip modes
            // change it.
            var ExtractDir = Constants.S4HE_AppPath;           

            switch (mode)
            {
                
                case "Plugin":
                {
                    // There is no separator between the app path and ".talrezo", so
                    // S4HE_AppPath must already end with a backslash here. The Plugins paths below
                    // add their own leading backslash.
                    zipFilePath = Constants.S4HE_AppPath + @".talrezo\.hdpatch\plugin.zip";
                    ExtractDir = Constants.S4HE_AppPath + @"\Plugins";
                }
                    break;
                case "Assets":
                {
                    zipFilePath = Constants.S4HE_AppPath + @".talrezo\.hdpatch\assets.zip";
                    ExtractDir = Constants.S4HE_AppPath + @"\Plugins\HDPatch";
                }
                    break;
                case "Tooltips":
                case "Tooltips_UBO":
                {
                    // The archive name is resolved against the application's base directory, one
                    // level up in the s4_Artifacts folder beside it.
                    zipFilePath = AppDomain.CurrentDomain.BaseDirectory + @"..\s4_Artifacts\" + zipFilePath;
                    // Tooltip text files are written straight into the game's Txt folder.
                    ExtractDir = Constants.S4HE_AppPath + @"\Txt";
                }
                    break;
                // Any other mode string, including "Textures", extracts into the game root.
                default:
                    {
                        zipFilePath = AppDomain.CurrentDomain.BaseDirectory + @"..\s4_Artifacts\" + zipFilePath;
                    }
                    break;
            }

            // OpenRead runs on the thread pool so the caller's thread is not blocked. If it
            // throws, for example on a missing archive, the exception reaches the caller before
            // the try block starts.
            ZipArchive archive = await Task.Run(() => { return System.IO.Compression.ZipFile.OpenRead(zipFilePath); });
            // Here, we just overwrite any existing files, if needed.
            try
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string completeFileName = Path.Combine(ExtractDir, entry.FullName);
                    string targetFileName = Path.Combine(ExtractDir, entry.Name);
                    string directory = Path.GetDirectoryName(completeFileName);

                    try
                    {

                        // Tooltip modes extract only matching files, flat into Txt by file name.
                        // Every other entry in these archives is skipped, and the instruction
                        // handling below is never reached for them.
                        if (mode == "Tooltips" || mode == "Tooltips_UBO")
                        {
                            try
                            {
                                if (mode == "Tooltips_UBO") //extract files to same dir as ubisoftlauncher s4_textd.dat, since UBO load texts dynamically from s4_texts.dat1
                                {
                                    // The end-of-name match ignores case and whatever folders come
                                    // before usd/Txt, so archives with extra top-level folders
                                    // still match.
                                    if (entry.FullName.EndsWith(@"usd/Txt/s4_texts.dat0", StringComparison.OrdinalIgnoreCase) || entry.FullName.EndsWith(@"usd/Txt/s4_texts.dat1", StringComparison.OrdinalIgnoreCase))
                                    {
                                        await Task.Run(() =>
                                        {
                                            try
                                            {
                                                ZipFileExtensions.ExtractToFile(entry, targetFileName, true);
                                            }
                                            catch
                                            {
                                                // Any extraction failure is treated as missing
                                                // rights. The message box is shown from the worker
                                                // thread, and the process then exits with code 0, so
                                                // nothing after this runs.
                                                MessageBox.Show(TextRepository.MessageErrorRights, TextRepository.MessageErrorRightsTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                                Environment.Exit(0);
                                            }
                                        });
                                    }
                                }
                                else if (mode == "Tooltips")
                                {
                                    // The plain Tooltips mode takes the same two file names from
                                    // the default folder instead of usd.
                                    if (entry.FullName.EndsWith(@"default/Txt/s4_texts.dat0", StringComparison.OrdinalIgnoreCase) || entry.FullName.EndsWith(@"default/Txt/s4_texts.dat1", StringComparison.OrdinalIgnoreCase))
                                    {
                                        await Task.Run(() =>
                                        {
                                            try
                                            {
                                                ZipFileExtensions.ExtractToFile(entry, targetFileName, true);
                                            }
                                            catch
                                            {
                                                MessageBox.Show(TextRepository.MessageErrorRights, TextRepository.MessageErrorRightsTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                                Environment.Exit(0);
                                            }
                                        });
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                Logger.LogError("Error " + completeFileName);
                            }
                            // Skips the containment check and all instruction handling for tooltip
                            // archives.
                            continue;
                        }
                        // Entries whose resolved path leaves ExtractDir, such as ones containing
                        // "..", are logged and skipped rather than written.
                        if (!IsInsideFolder(ExtractDir, completeFileName))
                        {
                            Logger.LogError("Skipped entry outside of target folder " + entry.FullName);
                            continue;
                        }
                        // The folder is created for every surviving entry, including instruction
                        // files and directory entries that are never extracted themselves.
                        if (!Directory.Exists(directory))
                        {
                            Directory.CreateDirectory(directory);
                        }

                        // Each line is a path appended directly to S4HE_AppPath. A line ending in
                        // a backslash names a folder whose top-level files are deleted, except any
                        // whose full path contains S4HD or S4UNITED. Any other line names a single
                        // file to delete if present.
                        if (entry.FullName.EndsWith("Deinstallieren.txt", StringComparison.OrdinalIgnoreCase)) // delete_files_at_patching = folder or file1 folder or file2
                        {
                            using (var sr = new StreamReader(entry.Open()))
                            {
                                string line;
                                while ((line = sr.ReadLine()) != null)
                                {
                                    // Lines resolving outside the game path are ignored. An empty
                                    // line resolves to the game path itself, passes, and then
                                    // matches neither a folder nor a file, so it does nothing.
                                    if (!IsInsideFolder(Constants.S4HE_AppPath, Constants.S4HE_AppPath + line))
                                    {
                                        continue;
                                    }
                                    if (line.EndsWith(@"\"))
                                    {
                                        if (Directory.Exists(Constants.S4HE_AppPath + line.Substring(0, line.Length - 1))) // Remove end symbol "\" in folder string
                                        {
                                            // Only files directly in the folder are removed.
                                            // Subfolders and their contents stay.
                                            foreach (string file in Directory.GetFiles(Constants.S4HE_AppPath + line.Substring(0, line.Length - 1)))
                                            {
                                                if (!file.Contains("S4HD") && !file.Contains("S4UNITED"))
                                                {
                                                    File.Delete(file);
                                                }
                                            }
                                        }
                                    }
                                    else if (File.Exists(Constants.S4HE_AppPath + line))
                                    {
                                        File.Delete(Constants.S4HE_AppPath + line);
                                    }
                                }
                            }
                        }
                        else if (entry.FullName.EndsWith("Downgrade_HDPatch.txt", StringComparison.OrdinalIgnoreCase)) // delete_folders_on_downgrade = folder:
                        {
                            // Unlike the uninstall list, a folder line here deletes the whole
                            // folder recursively, with subfolders and without any name exceptions.
                            using (var sr = new StreamReader(entry.Open()))
                            {
                                string line;
                                while ((line = sr.ReadLine()) != null)
                                {
                                    if (!IsInsideFolder(Constants.S4HE_AppPath, Constants.S4HE_AppPath + line))
                                    {
                                        continue;
                                    }
                                    if (line.EndsWith(@"\"))
                                    {
                                        if (Directory.Exists(Constants.S4HE_AppPath + line.Substring(0, line.Length - 1))) // Remove end symbol "\" in folder string
                                        {
                                            Directory.Delete(Constants.S4HE_AppPath + line.Substring(0, line.Length - 1), true);
                                        }
                                    }
                                    else if (File.Exists(Constants.S4HE_AppPath + line))
                                    {
                                        File.Delete(Constants.S4HE_AppPath + line);
                                    }
                                }
                            }
                        }
                        else if (entry.FullName.EndsWith("Upgrade_HDPatchPlugin.txt", StringComparison.OrdinalIgnoreCase) || entry.FullName.EndsWith("Upgrade_HDPatchAssets.txt", StringComparison.OrdinalIgnoreCase))  // delete_files_before_patching = 
                        {
                            // A folder line here deletes every top-level file without exceptions
                            // but keeps the folder and its subfolders. File lines behave as in the
                            // other lists.
                            using (var sr = new StreamReader(entry.Open()))
                            {
                                string line;
                                while ((line = sr.ReadLine()) != null)
                                {
                                    if (!IsInsideFolder(Constants.S4HE_AppPath, Constants.S4HE_AppPath + line))
                                    {
                                        continue;
                                    }
                                    if (line.EndsWith(@"\"))
                                    {
                                        if (Directory.Exists(Constants.S4HE_AppPath + line.Substring(0, line.Length - 1))) // Remove end symbol "\" in folder string
                                        {
                                            var dir = Directory.GetFiles(Constants.S4HE_AppPath + line.Substring(0, line.Length - 1));
                                            foreach (var file in dir)
                                            {
                                                File.Delete(file);
                                            }
                                        }
                                    }
                                    else if (File.Exists(Constants.S4HE_AppPath + line))
                                    {
                                        File.Delete(Constants.S4HE_AppPath + line);
                                    }
                                }
                            }
                        }
                        else if (entry.FullName.EndsWith("Verschieben.txt", StringComparison.OrdinalIgnoreCase)) // move_files_after_unzip = file/folder:
                        {
                            // Holds the source file remembered from an earlier line until a
                            // destination line consumes it. It is empty when no move is pending.
                            string folderPath2 = "";
                            using (var sr = new StreamReader(entry.Open()))
                            {
                                string folderPathNew;
                                // Lines work in pairs. A line naming an existing file becomes the
                                // source, and a later line ending in '/' is the destination with
                                // that slash removed. For example, "Txt\a.dat" followed by
                                // "Gfx\a.dat/" moves Txt\a.dat to Gfx\a.dat, overwriting any file
                                // there.
                                while ((folderPathNew = sr.ReadLine()) != null)
                                {
                                    if (!IsInsideFolder(Constants.S4HE_AppPath, Constants.S4HE_AppPath + folderPathNew))
                                    {
                                        continue;
                                    }
                                    // A line ending in a backslash only ensures that folder
                                    // exists, so destinations in new folders can be created before
                                    // the move.
                                    if (folderPathNew.EndsWith(@"\"))
                                    {
                                        if (!Directory.Exists(Constants.S4HE_AppPath + folderPathNew.Substring(0, folderPathNew.Length - 1)))
                                        {
                                            Directory.CreateDirectory(Constants.S4HE_AppPath + folderPathNew.Substring(0, folderPathNew.Length - 1));
                                        }

                                    }

                                    if (!folderPathNew.EndsWith(@"/") && File.Exists(Constants.S4HE_AppPath + folderPathNew))
                                    {
                                        folderPath2 = Constants.S4HE_AppPath + folderPathNew;
                                    }
                                    if (folderPathNew.EndsWith(@"/"))
                                    {
                                        // A destination with no pending source is ignored.
                                        // Clearing the source after the move means each
                                        // destination needs a fresh source line.
                                        if (!string.IsNullOrEmpty(folderPath2))
                                        {
                                            System.IO.File.Move(folderPath2, Constants.S4HE_AppPath + folderPathNew.Substring(0, folderPathNew.Length - 1), true);
                                            folderPath2 = "";
                                        }
                                    }

                                }
                            }
                        }
                        else if (entry.FullName.EndsWith("hd-settings.json", StringComparison.OrdinalIgnoreCase)) // Benutzereinstellungen beibehalten
                        {

                        }
                        else if (entry.FullName.EndsWith("OriginalMapsOld.txt", StringComparison.OrdinalIgnoreCase))
                        {

                        }
                        else if (entry.FullName.EndsWith("OriginalMaps.txt", StringComparison.OrdinalIgnoreCase)) // Restore ma2 maps
                        {
                            // Each line is a map path whose last four characters are replaced. For
                            // example, "Map\User\x.map" renames Map\User\x.ma2 back to x.map. A
                            // line shorter than four characters, or an existing .map target,
                            // throws, and the per-entry catch logs it and abandons the rest of
                            // this list.
                            using (var sr = new StreamReader(entry.Open()))
                            {
                                string JustTheName;
                                while ((JustTheName = sr.ReadLine()) != null)
                                {
                                    if (!IsInsideFolder(Constants.S4HE_AppPath, Constants.S4HE_AppPath + JustTheName))
                                    {
                                        continue;
                                    }
                                    if (File.Exists(Constants.S4HE_AppPath + JustTheName.Substring(0, JustTheName.Length - 4) + ".ma2"))
                                    {
                                        File.Move(Constants.S4HE_AppPath + JustTheName.Substring(0, JustTheName.Length - 4) + ".ma2", Constants.S4HE_AppPath + JustTheName.Substring(0, JustTheName.Length - 4) + ".map");
                                    }
                                }
                            }
                        }
                        else if (entry.FullName.EndsWith(".map", StringComparison.OrdinalIgnoreCase)) // ignore existing maps
                        {
                            // Map entries are extracted with overwrite in both branches, as long
                            // as the entry is not a directory entry ending in '/'.
                            if (!File.Exists(completeFileName))
                            {
                                if (!entry.FullName.EndsWith(@"/", StringComparison.OrdinalIgnoreCase))
                                {
                                    await Task.Run(() =>
                                    {
                                        ZipFileExtensions.ExtractToFile(entry, completeFileName, true);
                                    });
                                }
                            }
                            else
                            {
                                if (!Object.Equals(completeFileName, entry) && !entry.FullName.EndsWith(@"/", StringComparison.OrdinalIgnoreCase))
                                {
                                    await Task.Run(() =>
                                    {
                                        ZipFileExtensions.ExtractToFile(entry, completeFileName, true);
                                    });
                                }
                            }
                        }
                        else
                        {
                            //entry.Extract : extract only files (no subfolders)
                            if (!entry.FullName.EndsWith(@"/", StringComparison.OrdinalIgnoreCase))
                            {
                                // Directory entries end with '/' and are not extracted, because
                                // their folders were already created above.
                                await Task.Run(() =>
                                {
                                    try { ZipFileExtensions.ExtractToFile(entry, completeFileName, true); }
                                    catch
                                    {
                                        // In Textures mode a failed file is skipped silently.
                                        // Every other mode treats a failure as missing rights and
                                        // ends the process.
                                        if (mode != "Textures")
                                        {
                                            MessageBox.Show(TextRepository.MessageErrorRights, TextRepository.MessageErrorRightsTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                            Environment.Exit(0);
                                        }
                                    }
                                });

                            }
                           
                        }
                    }
                    catch (Exception)
                    {
                        // Failures in instruction handling or map extraction are logged per entry,
                        // and the loop continues with the next entry.
                        Logger.LogError("Error " + completeFileName);
                    }
                }
            }
            finally
            {
                // The archive is released whether the loop finishes normally or an exception
                // escapes it.
                archive?.Dispose();
            }
        }

        private static bool IsInsideFolder(string baseDir, string path)
        {
            // An empty base means the current directory. Adding a trailing separator stops sibling
            // folders from matching by prefix, so C:\Game2\x is not inside C:\Game.
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            if (!Path.EndsInDirectorySeparator(root))
            {
                root += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path);
            // The second test accepts the root folder itself. For example, C:\Game becomes
            // C:\Game\ and equals the root. Both comparisons ignore case.
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase)
                || string.Equals(full + Path.DirectorySeparatorChar, root, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsZipValid(string path)
        {
            try
            {
                using (ZipArchive zip = System.IO.Compression.ZipFile.OpenRead(path))
                {
                    // Both catch branches below return false, so any failure to open or list the
                    // archive counts as invalid.
                    var e = zip.Entries; // Just to access the entries. The purpose of this is to throw an exception if the CRC fails
                    return true;
                }
            }
            catch (InvalidDataException)
            {
                return false;
            }
            catch
            {
                return false; // Any exception is an indicator of a corrupt file
            }
        }

        /// <summary>
        /// With a hash, validity means the file's SHA-1 equals the given hex string. The hash is
        /// formatted as uppercase hex with the dashes removed and compared ignoring case. A null
        /// hash falls back to the structural check.
        /// </summary>
        public static bool IsZipValid(string path, string sha1HashToCheck)
        {
            if ( sha1HashToCheck is null)
            {
                Logger.LogError("The corresponding sha1 could not be found for "+ path + " at url " + sha1HashToCheck );
                return IsZipValid( path);
            }

            try
            {
                using (SHA1 SHA1Instance = SHA1.Create())
                {
                    using (FileStream fs = File.OpenRead(path))
                    {
                        return String.Equals(BitConverter.ToString(SHA1Instance.ComputeHash(fs)).Replace("-", string.Empty), sha1HashToCheck, StringComparison.InvariantCultureIgnoreCase);
                    }
                }
            }
            catch
            {
                // A missing or locked file is reported as invalid, the same as a hash mismatch.
                return false; // Any exception is an indicator of a corrupt file
            }
        }
    }
}
