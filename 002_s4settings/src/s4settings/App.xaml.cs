/*
 * Starts the settings application. Static fields read the game's install folders and per-user game
 * options from the Windows registry once, when the App type is first used. App_Startup then turns
 * command-line switches into static flags, sets the thread culture from the stored language and
 * creates the main window. Any recognised switch clears GuiFlag, so the window is created in every
 * case but shown only when no switch was given. The flags and settings are public statics that
 * other code can read after startup, and the settings keep the values read at type initialisation.
 */
using Microsoft.Win32;
using System;
using System.Data;
using System.Windows;

namespace s4settings
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Each switch flag starts false and is set to true by its matching argument in
        /// App_Startup; nothing here clears it again.
        /// </summary>
        public static bool SilentFlag = false;
        public static bool EditorFlag = false;
        public static bool DebugLogSuFlag = false;
        public static bool DebugLogGameFlag = false;
        public static bool SaveGamesFlag = false;
        public static bool InfoFlag = false;
        public static bool MapfolderFlag = false;
        public static bool RandomNumberFlag = false;
        public static bool TournamentFlag = false;
        public static bool UserPresentsFlag = false;
        public static bool ResetFlag = false;
        /// <summary>
        /// Stays true until any recognised switch is seen, and decides whether the main window is
        /// shown.
        /// </summary>
        public static bool GuiFlag = true;

        /// <summary>
        /// On a 64-bit system the WOW6432Node view of HKLM is read, otherwise the plain path.
        /// Registry.GetValue returns null for a missing key and the given null default for a
        /// missing value, so this path can be null.
        /// </summary>
        public static readonly string S3HE_AppPath = System.Environment.Is64BitOperatingSystem ?
            (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Ubisoft\Launcher\Installs\11784", "InstallDir", null)
            : (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Ubisoft\Launcher\Installs\11784", "InstallDir", null);

        public static readonly string S4HE_AppPath = System.Environment.Is64BitOperatingSystem ?
            (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Ubisoft\Launcher\Installs\11785", "InstallDir", null)
            : (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Ubisoft\Launcher\Installs\11785", "InstallDir", null);
        /// <summary>
        /// These go through RegistryGetValueInt, so each one takes its default when the whole Game
        /// key is missing. When the key exists but the value does not, Registry.GetValue returns
        /// the same default.
        /// </summary>
        public static readonly int S4_Language = RegistryGetValueInt(@"HKEY_CURRENT_USER\Software\Settlers United\S4\Game", "Language", 0);
        public static readonly int S4_LanguageEditor = RegistryGetValueInt(@"HKEY_CURRENT_USER\Software\Settlers United\S4\Game", "LanguageEditor", -1);
        public static readonly int S4_EditorFix = RegistryGetValueInt(@"HKEY_CURRENT_USER\Software\Settlers United\S4\Game", "EditorFix", 0);
        public static readonly int S4_RenderMode = RegistryGetValueInt(@"HKEY_CURRENT_USER\Software\Settlers United\S4\Game", "RenderMode", 1);
        public static readonly int S4_NewTextures = RegistryGetValueInt(@"HKEY_CURRENT_USER\Software\Settlers United\S4\Game", "NewTextures", 0);
        public static readonly int S4_Zoom = RegistryGetValueInt(@"HKEY_CURRENT_USER\Software\Settlers United\S4\Game", "Zoom", 1);
        public static readonly int S4_UseSettlers3Music = RegistryGetValueInt(@"HKEY_CURRENT_USER\Software\Settlers United\S4\Game", "UseSettlers3Music", 0);
        public static readonly int S4_UseCustomMusic = RegistryGetValueInt(@"HKEY_CURRENT_USER\Software\Settlers United\S4\Game", "UseCustomMusic", 0);
        public static readonly int S4_UseNoBingSound = RegistryGetValueInt(@"HKEY_CURRENT_USER\Software\Settlers United\S4\Game", "UseNoBingSound", 0);
        public static readonly int S4_AutoArchiving = RegistryGetValueInt(@"HKEY_CURRENT_USER\Software\Settlers United\S4\Game", "AutoArchiving", 720);
        public static readonly int S4_ShowVideos = RegistryGetValueInt(@"HKEY_CURRENT_USER\Software\Settlers United\S4\Game", "ShowVideos", 0);
        public static readonly int S4_UnlockAllMissions = RegistryGetValueInt(@"HKEY_CURRENT_USER\Software\Settlers United\S4\Game", "UnlockAllMissions", 0);
        public static readonly int S4_MineAlert = RegistryGetValueInt(@"HKEY_CURRENT_USER\Software\Settlers United\S4\Game", "MineAlert", 0);
        public static readonly int S4_ClassicControl = RegistryGetValueInt(@"HKEY_CURRENT_USER\Software\Settlers United\S4\Game", "ClassicControl", 0);
        public static readonly int S4_UBOTooltip = RegistryGetValueInt(@"HKEY_CURRENT_USER\Software\Settlers United\S4\Game", "UBOTooltip", 1);
        public static readonly int S4_HDPatch = RegistryGetValueInt(@"HKEY_CURRENT_USER\Software\Settlers United\S4\Game", "HDPatch", 1);
        /// <summary>
        /// This is read directly rather than through the helper. A missing value gives "release",
        /// but a missing Game key gives null.
        /// </summary>
        public static readonly string S4_HDPatchBranch = (string)Registry.GetValue(@"HKEY_CURRENT_USER\Software\Settlers United\S4\Game", "HDPatchBranch", "release");
        /// <summary>
        /// The value is cast to a 64-bit integer, so when the key exists the stored value must be a
        /// QWORD, or absent so the default is used.
        /// </summary>
        public static readonly Int64 S4_DefaultPatchSettings = RegistryGetValueInt64(@"HKEY_CURRENT_USER\Software\Settlers United\S4\Game", "DefaultPatchSettings", 167); // 10100111

        public void App_Startup(object sender, StartupEventArgs e)
        {
            // Arguments are compared exactly and case-sensitively. Unknown arguments are ignored,
            // and several switches can be combined, each setting its own flag.
            var count = e.Args.Length;
            for (int i = 0; i != count; ++i)
            {
                if (e.Args[i] == "/Silent")
                {
                    GuiFlag = false;
                    SilentFlag = true;
                }
                if (e.Args[i] == "/DebugLogSu")
                {
                    GuiFlag = false;
                    DebugLogSuFlag = true;
                }
                if (e.Args[i] == "/DebugLogGame")
                {
                    GuiFlag = false;
                    DebugLogGameFlag = true;
                }
                if (e.Args[i] == "/SaveGames")
                {
                    GuiFlag = false;
                    SaveGamesFlag = true;
                }
                if (e.Args[i] == "/Editor")
                {
                    GuiFlag = false;
                    EditorFlag = true;
                }
                if (e.Args[i] == "/Info")
                {
                    GuiFlag = false;
                    InfoFlag = true;
                }
                if (e.Args[i] == "/Mapfolder")
                {
                    GuiFlag = false;
                    MapfolderFlag = true;
                }
                if (e.Args[i] == "/Tournament")
                {
                    GuiFlag = false;
                    TournamentFlag = true;
                }
                if (e.Args[i] == "/Random")
                {
                    GuiFlag = false;
                    RandomNumberFlag = true;
                }
                if (e.Args[i] == "/UserPresents")
                {
                    GuiFlag = false;
                    UserPresentsFlag = true;
                }
                if (e.Args[i] == "/Reset")
                {
                    GuiFlag = false;
                    ResetFlag = true;
                }

            }

            // Language 1 selects German; 0 and any other stored value fall to the default case and
            // select US English. Both UI and formatting culture are set on the startup thread
            // before the window is constructed.
            switch (S4_Language)
            {
                case 0:
                default:
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                    break;
                case 1:
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("de-DE");
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                    break;
            }

            // The window is constructed even when only switches were given; GuiFlag alone decides
            // whether it is shown.
            AppWindow MainForm = new AppWindow();

            if (GuiFlag)
            {
                MainForm.Show();
            }

            return;
        }
        /// <summary>
        /// Registry.GetValue returns null only when the key itself does not exist, since a missing
        /// Language value would return the default 0. This therefore reports whether the Game key
        /// is present at all.
        /// </summary>
        static private bool RegistrySubKeyExits()
        {
            var value = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Settlers United\S4\Game", "Language", 0);
            return value != null;
        }
        /// <summary>
        /// Returns defaultValue when the Game key is absent, whatever keyName says. Otherwise the
        /// cast to int needs the stored value to be a DWORD, or absent so that defaultValue comes
        /// back.
        /// </summary>
        static private int RegistryGetValueInt(string keyName, string valueName, int defaultValue)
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
        /// Works the same way as RegistryGetValueInt for 64-bit values, so an existing stored value
        /// must be a QWORD.
        /// </summary>
        static private Int64 RegistryGetValueInt64(string keyName, string valueName, Int64 defaultValue)
        {
            if (!RegistrySubKeyExits())
            {
                return defaultValue;
            }
            else
            {
                return (Int64)Registry.GetValue(keyName, valueName, defaultValue);
            }
        }

    }
}
