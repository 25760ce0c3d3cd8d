using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using settlers_installer.shared.constants;
using settlers_installer.shared.exe;
using settlers_installer.shared.folder;
using settlers_installer.shared.hash;
using settlers_installer.shared.ini;
using settlers_installer.shared.zip;
using s4settings.Properties;
using settlers_installer.shared.log;

namespace s4settings
{
    public partial class AppWindow
    {
        private readonly AppSettings AppSettings;
        private bool patchStarted;

        public AppWindow()
        {
            InitializeComponent();
            if (App.SilentFlag)
            {
                PatchGame();
            }
            if (App.EditorFlag)
            {
                StartEditor();
            }
            if (App.InfoFlag)
            {
                var appInfo = new Windows.Info();
                appInfo.ShowDialog();
            }
            if (App.MapfolderFlag)
            {
                StartMapfolder();
            }
            if (App.DebugLogSuFlag)
            {
                StartLogSufolder();
            }
            if (App.DebugLogGameFlag)
            {
                StartLogGamefolder();
            }
            if (App.SaveGamesFlag)
            {
                StartSavefolder();
            }
            if (App.RandomNumberFlag)
            {
                var randomNumber = new Windows.RND();
                randomNumber.ShowDialog();
            }
            if (App.TournamentFlag)
            {
                var tournamentFile = new Windows.TournamentMaps();
                tournamentFile.ShowDialog();
            }
            if (App.UserPresentsFlag)
            {
                var getUsePresents = new Windows.UserPresents();
                getUsePresents.ShowDialog();
            }
            if (App.ResetFlag)
            {
                ResetGame();
            }
            if (App.GuiFlag)
            {
                AppSettings = new AppSettings();
                FrameContent.Navigate(AppSettings);
            }
        }

        private static void Checksumme()
        {
            var hashCheck = new Hash();
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, @"Config\AINames.cfg", "3b49bfcf7aa0754cfdd2336e6c19f8792e7492db1b663d335abbe5fc9789a2e9", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, @"Config\Animals.cfg", "860395c4ae455784f9e4ccb983e10afae015e476dacd7890275e7474ace0574d", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, @"Config\Balancing.cfg", "7c541207be13b986f275dfd00469e18ac9caded72e66a6ba5396420d46552a14", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, @"Config\Magic.cfg", "90bd35e3caea0718cce3be5a771a6abbd93946006e9a0c1ccd3f50f97f8419f3", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, @"Config\MainConfig.cfg", "db4e768730922d8982869c7277a16a9830e6d31c1cfaf0f851ed7a1f002a8f8a", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, @"Config\Network.cfg", "f9640edbc5d98e9d109847c71dc2da650fa3420292db6a35d187c8fc2497f64b", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, @"Config\Transport.cfg", "5a69deefc08d9670772f87638fafd64f54be355ba59517d893fe99d84bcc9539", "");

            hashCheck.CheckSha256Hash(App.S4HE_AppPath, @"GameData\buildingInfo.xml", "b1828250fb9a8794e98305458716ad3299d8a5d61583268d343da786abc6c0cb", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, @"GameData\BuildingTrigger.xml", "0430ef9758456c479f4686ebf5d8733986180706f6e2329700fbda73534a1dd9", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, @"GameData\effectsInfo.xml", "1ae2e51a7dc60c071c378fd311f1c13b9e945bd6c6153ba4e63821d20d911770", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, @"GameData\jobInfo.xml", "158a7397ff70922bbb4e0d0485eedc14aabc9fedb2510a0cf1af7178b16a56c2", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, @"GameData\jobSoundList.xml", "d11bb9879c003655da717e5ca860d70299019a95289c06bc18f26b6b924e4aaf", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, @"GameData\objectInfo.xml", "279b0d4226fb44ec9ff4c2566feb9c6f2a01ebbddd50c4c33d4d39df7338dec9", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, @"GameData\SettlerValues.xml", "C50659FB64049D0B6C1550E0A089DB38FF8E7A3BE3AB3230BF4254E7AA20DA62", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, @"GameData\SettlerValuesMp.xml", "9dcfe0c4c2991591fa04233b2f90e2f0b0f590fad427f658418842790ff827d2", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, @"GameData\VehicleInfo.xml", "63aeec6ff03712d9052a48ae1416f2f3e57e500594e73ee9ea224bc0e6679aad", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, @"Script\Internal\CheckInstallation.txt", "c777dd5d254b14b90dae03fe32b18f11bbc86cce51d4eb8a9871379df6ac8f46", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, @"Script\Internal\StartResources.txt", "3c6e1668353ab642466f3061ad4ab1b4adee869f05158e21010849162074416d", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, "binkw32.dll", "915afe5764d58fa9ee508948ae078f3673f1b052d81b365e15da6b85d9ae4d6b", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, "binkw32hooked.dll", "b80c9c91cf3d354d38a89d136793a141c9cbd19e2a6118c8a3863af674e7cd8f", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, "d3dx9_43.dll", "0B28546BE22C71834501F7D7185EDE5D79742457331C7EE09EFC14490DD64F5F", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, "ddraw.dll", "970F8F155882B9BD15E3E6B93D621FDC5A4B9579C184066E18F9D5FE06B45228", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, "Mp3dec.asi", "51765b5a747bd2c5255b727557a7927c8318e09919bd9b4ef4b4019e801cd562", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, "mss32.dll", "2a515199cc7a2e1ccd8d756efdaab07cedd5c3052309ef1c7499c2560e2097bd", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, "uplay_r1_loader.dll", "EE2545FBD74EA64B77578897A4F7D1C7E6D1FE22FC5D147E1FE4D8A886F0376C", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, "S4ModApi.dll", "BD4A3EADAB2498C06666DA0F0B0DBA81D9C373A6F3986755995D4EB991DD5C6B", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, "S4ModApiNoUpdate.cfg", "17F61CA448B8147FC0E793D1E1507A49EA89D5A0B82F2F935EDBD49AEA07CE34", "");
            hashCheck.CheckSha256Hash(App.S4HE_AppPath, "S4_Main.exe", "f6dbb89072f3f0fefa35de23810a22317b8621e7a8a0aec2503ef28aaa25ea0b", "3B561269FB7CE4C281959F8F0DB691CEBF7CD36A04AD3594461B94290C5D3816");

            if (hashCheck.Error)
            {
                MessageBox.Show(Properties.Resources.MSB_Error_Mod_Text + hashCheck.Filename, Properties.Resources.MSB_Error_Mod, MessageBoxButton.OK, MessageBoxImage.Error);
                Environment.Exit(1);
            }
        }

        private static async Task InstallerAsync()
        {
            var GameSettings = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\TheSettlers4\Config\GameSettings.cfg";
            var WarningTypesSettings = App.S4HE_AppPath + @"Config\WarningTypes.cfg";

            if (File.Exists(GameSettings))
            {
                var update = new IniFile(GameSettings);
                update.Write("Language", App.S4_Language.ToString(), "GAMESETTINGS");
            }
            if (File.Exists(GameSettings))
            {
                var update = new IniFile(GameSettings);
                update.Write("Fullscreen", App.S4_RenderMode.ToString(), "GAMESETTINGS");
            }
            await ZipFile.ZipInstallerAsync("Edition_HE.zip");

            switch (App.S4_NewTextures)
            {
                case 0:
                    await ZipFile.ZipInstallerAsync("Textures_OldWorld.zip", "Textures");
                    break;
                case 1:
                    await ZipFile.ZipInstallerAsync("Textures_NewWorld.zip", "Textures");
                    break;
            }

            await ZipFile.ZipInstallerAsync("Plugin_SU.zip");

            if (App.S4_Zoom == 1)
            {
                await ZipFile.ZipInstallerAsync("Plugin_Zoom.zip");

            }

            if (App.S4_UseSettlers3Music == 1 && App.S3HE_AppPath != null)
            {
                await ZipFile.ZipInstallerAsync("Music_S3_true.zip");
                Folder.CopyS3HEMusic();
            }
            else
            {
                await ZipFile.ZipInstallerAsync("Music_S3_false.zip");
            }

            if (App.S4_UseCustomMusic == 1)
            {
                Folder.CopyCustomMusicFile(true);
            }
            else
            {
                Folder.CopyCustomMusicFile(false);
            }

            if (App.S4_UseNoBingSound == 1)
            {
                await ZipFile.ZipInstallerAsync("Music_NoBing.zip");
            }
            if (File.Exists(GameSettings))
            {
                var update = new IniFile(GameSettings);
                update.Write("AutoSaveInterval", "4", "GAMESETTINGS");
            }
            if (App.S4_AutoArchiving != 0)
            {
                var SavegamePath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\TheSettlers4\Save";
                if (Directory.Exists(SavegamePath))
                {
                    await Folder.SaveCleaner(SavegamePath, App.S4_AutoArchiving);
                }
            }
            if (File.Exists(GameSettings))
            {
                var videoSettings = new IniFile(App.S4HE_AppPath + @"Config\video.cfg");
                videoSettings.Write("ShowVideos", App.S4_ShowVideos.ToString(), "ADVGAMESETTINGS");
            }
            if (File.Exists(GameSettings) && App.S4_UnlockAllMissions == 1)
            {
                var miscdata = new[] { "//", "// Automatically generated file. Do not edit!", "// ", "", "[MISCDATA2]", "{", "    Data01 = 237338634", "    Data02 = -467991751", "    Data03 = 2005954587", "    Data04 = -399514398", "    Data05 = -2147273387", "    Data06 = 803908", "    Data07 = 808276", "}" };
                File.WriteAllLines(App.S4HE_AppPath + @"Config\MiscData2.cfg", miscdata);
            }

            // Fix Mine Alter
            if (File.Exists(WarningTypesSettings) && App.S4_MineAlert == 1)
            {
                var mineAlert = new IniFile(WarningTypesSettings);
                mineAlert.Write("GUI_WARN_MINE_EMPTY", "<WARNING_ECO_MISSING_RESOURCES>", "WARNINGMSG_CLASSIFICATION");
            }
            else
            {
                var mineAlert = new IniFile(WarningTypesSettings);
                mineAlert.Write("GUI_WARN_MINE_EMPTY", "", "WARNINGMSG_CLASSIFICATION");
            }

            if (File.Exists(GameSettings) && App.S4_ClassicControl == 1)
            {
                var update = new IniFile(GameSettings);
                update.Write("LegacyMouse", "1", "GAMESETTINGS");
            }
            else
            {
                var update = new IniFile(GameSettings);
                update.Write("LegacyMouse", "0", "GAMESETTINGS");
            }
            if (App.S4_UBOTooltip == 1)
            {
                await ZipFile.ZipInstallerAsync("BalanceConfigs.zip", "Tooltips_UBO");
            }
            else
            {
                await ZipFile.ZipInstallerAsync("BalanceConfigs.zip", "Tooltips");
            }

            if (App.S4_HDPatch == 1)
            {
                Exe.CheckandSetLaa();
                Window window = new Windows.Downloader2();
                try { window.ShowDialog(); } catch { }
            }
            else
            {

                Registry.SetValue(Constants.RegistryBasePath, "HDPatchAssetsVersionInstalled", "0");
                Registry.SetValue(Constants.RegistryBasePath, "HDPatchPluginVersionInstalled", "0");
                await ZipFile.ZipInstallerAsync("Plugin_HDPatch_Remove.zip");
            }
            Registry.SetValue(Constants.RegistryBasePath, "DefaultPatchSettings", App.S4_DefaultPatchSettings, RegistryValueKind.QWord);
        }


        [SuppressMessage("ReSharper", "AsyncVoidMethod")]
        private static async void PatchGame()
        {
            await InstallerAsync();
            Checksumme();
            Environment.Exit(0);
        }
        [SuppressMessage("ReSharper", "AsyncVoidMethod")]
        private static async void ResetGame()
        {
            Registry.SetValue(Constants.RegistryBasePath, "HDPatchAssetsVersionDownloaded", "0");
            Registry.SetValue(Constants.RegistryBasePath, "HDPatchAssetsVersionInstalled", "0");
            Registry.SetValue(Constants.RegistryBasePath, "HDPatchPluginVersionDownloaded", "0");
            Registry.SetValue(Constants.RegistryBasePath, "HDPatchPluginVersionInstalled", "0");

            if (File.Exists(Constants.S4HE_AppPath + @"\.talrezo\.hdpatch\assets.zip"))
            {
                File.Delete(Constants.S4HE_AppPath + @"\.talrezo\.hdpatch\assets.zip");
            }

            if (File.Exists(Constants.S4HE_AppPath + @"\.talrezo\.hdpatch\plugin.zip"))
            {
                File.Delete(Constants.S4HE_AppPath + @"\.talrezo\.hdpatch\plugin.zip");
            }

            if (Directory.Exists(Constants.S4HE_AppPath + @"\.talrezo\.hdpatch"))
            {
                Directory.Delete(Constants.S4HE_AppPath + @"\.talrezo\.hdpatch", true);
            }

            await ZipFile.ZipInstallerAsync("Plugin_HDPatch_Remove.zip");
            MessageBox.Show(settlers_installer.shared.text.TextRepository.MessageResetGeneric, settlers_installer.shared.text.TextRepository.MessageResetGenericTitle, MessageBoxButton.OK, MessageBoxImage.Information);
            Environment.Exit(0);
        }
        [SuppressMessage("ReSharper", "AsyncVoidMethod")]
        private static async void StartEditor()
        {
            await ZipFile.ZipInstallerAsync("Editor_Plus.zip");
            if (App.S4_EditorFix == 1)
            {
                await ZipFile.ZipInstallerAsync("Editor_withFix.zip");
            }
            else
            {
                await ZipFile.ZipInstallerAsync("Editor_withoutFix.zip");
            }

            if ((App.S4_Language != App.S4_LanguageEditor) || App.S4_LanguageEditor == -1)
            {
                switch (App.S4_Language)
                {
                    case 1:
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo()
                        {
                            WorkingDirectory = App.S4HE_AppPath + @"\Editor\",
                            FileName = App.S4HE_AppPath + @"\Editor\RunEditorDE_v2.bat",
                            CreateNoWindow = true
                        });
                        break;
                    case 0:
                    default:
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo()
                        {
                            WorkingDirectory = App.S4HE_AppPath + @"\Editor\",
                            FileName = App.S4HE_AppPath + @"\Editor\RunEditorEN_v2.bat",
                            CreateNoWindow = true
                        });
                        break;
                }
                Registry.SetValue(Constants.RegistryBasePath, "LanguageEditor", App.S4_Language);
            }
            else
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo()
                {
                    WorkingDirectory = App.S4HE_AppPath + @"\Editor\",
                    FileName = App.S4HE_AppPath + @"\Editor\S4Editor.exe",
                    CreateNoWindow = true
                });
            }
            Environment.Exit(0);
        }
        private static void StartMapfolder()
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo()
            {
                FileName = "explorer.exe",
                Arguments = "/N," + App.S4HE_AppPath.Replace("/", "\\") + @"Map"
            });
            Environment.Exit(0);
        }
        private static void StartLogSufolder()
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo()
            {
                FileName = "explorer.exe",
                Arguments = "/N," + App.S4HE_AppPath.Replace("/", "\\") + @".talrezo\.log"
            });
            Environment.Exit(0);
        }
        private static void StartLogGamefolder()
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo()
            {
                FileName = "explorer.exe",
                Arguments = "/N," + Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\TheSettlers4\Log"
            });
            Environment.Exit(0);
        }
        private static void StartSavefolder()
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo()
            {
                FileName = "explorer.exe",
                Arguments = "/N," + Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\TheSettlers4\Save"
            });
            Environment.Exit(0);
        }
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            if (patchStarted)
            {
                return;
            }
            patchStarted = true;
            PatchGame();
        }
    }
}
