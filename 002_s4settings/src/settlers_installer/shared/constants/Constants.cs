/*
 * Holds shared values for the installer code. These are the per-user registry path of the game
 * settings, the install folders read from HKLM, and the stored HD patch flag. A helper maps the
 * game's configured language to a two-letter code. The static fields are read once, on first use
 * of the class.
 */
using Microsoft.Win32;
using settlers_installer.shared.ini;
using System;
using System.IO;

namespace settlers_installer.shared.constants
{
    internal static class Constants
    {
        internal const string RegistryBasePath = @"HKEY_CURRENT_USER\Software\Settlers United\S4\Game";
        /// <summary>
        /// Reports whether the Game key exists. Registry.GetValue returns null only for a missing
        /// key, while a missing Language value would return 0.
        /// </summary>
        private static bool RegistrySubKeyExits()
        {
            var value = Registry.GetValue(RegistryBasePath, "Language", 0);
            return value != null;
        }
        
        /// <summary>
        /// Returns defaultValue when the Game key is missing. Otherwise the stored value must be a
        /// DWORD for the cast, and a missing value yields defaultValue.
        /// </summary>
        private static int RegistryGetValueInt(string keyName, string valueName, int defaultValue)
        {
            if (!RegistrySubKeyExits())
            {
                return defaultValue;
            }
            else
            {
                return (int)Registry.GetValue(keyName, valueName, defaultValue);
            }
        }

        /// <summary>
        /// Reads GameSettings.cfg in the user's Documents folder. "1" maps to "de"; "0", any other
        /// value, a null read, a missing file or any exception all map to "en".
        /// </summary>
        public static string GetGameLang()
        {
            try
            {
                if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\TheSettlers4\Config\GameSettings.cfg"))
                {
                    IniFile iniFile = new IniFile(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\TheSettlers4\Config\GameSettings.cfg");
                    string lang = iniFile.Read("Language", "GAMESETTINGS");
                    switch (lang)
                    {
                        case null:
                        case "0":
                            return "en";
                        case "1":
                            return "de";
                        default:
                            return "en";
                    }
                }
            }
            catch
            {
                return "en";
            }

            return "en";
        }

        /// <summary>
        /// On a 64-bit OS the WOW6432Node view is read. Each path is null when its key or
        /// InstallDir value is missing.
        /// </summary>
        internal static readonly string S4HE_AppPath = Environment.Is64BitOperatingSystem?
            (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Ubisoft\Launcher\Installs\11785", "InstallDir",null)
            :(string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Ubisoft\Launcher\Installs\11785", "InstallDir",null);
        internal static readonly string S3HE_AppPath = Environment.Is64BitOperatingSystem?
            (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Ubisoft\Launcher\Installs\11784", "InstallDir",null)
            :(string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Ubisoft\Launcher\Installs\11784", "InstallDir",null);
        /// <summary>
        /// Defaults to 0 when the Game key or the HDPatch value is missing.
        /// </summary>
        internal static readonly int S4_HDPatch = RegistryGetValueInt(RegistryBasePath, "HDPatch", 0);
    }
}
