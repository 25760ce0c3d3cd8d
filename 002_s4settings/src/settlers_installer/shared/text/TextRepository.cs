/*
 * Holds the UI strings as bilingual entries. Each TextTranslation maps language codes to text and
 * converts implicitly to string, so it can be passed straight to MessageBox and similar calls. The
 * language is read once from Constants.GetGameLang in TextTranslation's static constructor, so a
 * change of game language during the run is not picked up. A lookup falls back to the English text
 * when the current code has no entry.
 */
using settlers_installer.shared.constants;
using settlers_installer.shared.log;
using System.Collections.Generic;

namespace settlers_installer.shared.text
{
    static class TextRepository
    {
        /// <summary>
        /// Every entry here supplies "en". ToString relies on it as the fallback, so an entry
        /// without "en" would throw KeyNotFoundException for any unmatched language.
        /// </summary>
        public static TextTranslation MessageErrorRights = new(
                ("en", "Missing rights. Please start the application as administrator."),
                ("de", "Fehlende Rechte. Bitte die Anwendung als Administrator starten.")
            );
        public static TextTranslation MessageErrorRightsTitle = new(
                ("en", "Missing rights"),
                ("de", "Fehlende Rechte")
            );
        public static TextTranslation MessageErrorGeneric = new(
                ("en", "Fatal Error - Something has failed."),
                ("de", "Fataler Fehler - Etwas ist fehlgeschlagen.")
            );
        public static TextTranslation MessageErrorGenericTitle = new(
                ("en", "Fatal Error"),
                ("de", "Fataler Fehler")
            );
        public static TextTranslation MessageResetGeneric = new(
                ("en", "The reset was successful."),
                ("de", "Das Zurücksetzen war erfolgreich.")
            );
        public static TextTranslation MessageResetGenericTitle = new(
                ("en", "Reset"),
                ("de", "Zurücksetzen")
            );
        /// <summary>
        /// Both languages use the same word here. The entry still needs both keys so that German
        /// does not fall back to English by accident.
        /// </summary>
        public static TextTranslation MessageTextDownload = new(
                ("en", "Download"),
                ("de", "Download")
            );
        public static TextTranslation MessageTextInstall = new(
                ("en", "Install"),
                ("de", "Installiere")
            );
        public static TextTranslation ButtonDownloadStop = new(
                ("en", "Stop"),
                ("de", "Anhalten")
            );
        public static TextTranslation ButtonResume = new(
                ("en", "Resume"),
                ("de", "Weiter")
            );
        public static TextTranslation LabelUpdateInstaller = new(
                ("en", "Installer Update Download"),
                ("de", "Installer Update Herunterladen")
            );
        public static TextTranslation ButtonUpdateInstaller = new(
                ("en", "Download"),
                ("de", "Herunterladen")
            );
        public static TextTranslation LabelUpdatesAvailable = new(
                ("en", "Downloading and installing updates"),
                ("de", "Updates herunterladen und installieren")
            );
        public static TextTranslation ButtonUpdatesAvailable = new(
                ("en", "Update"),
                ("de", "Updaten")
            );
        public static TextTranslation LabelUninstall = new(
                ("en", "Uninstall HD-Patch"),
                ("de", "HD-Patch Deinstallieren")
            );
        public static TextTranslation ButtonUninstall = new(
                ("en", "Uninstall"),
                ("de", "Deinstallieren")
            );
        public static TextTranslation LabelPlay =  new(
                ("en", "Ready to play"),
                ("de", "Spielbereit")
            );
        public static TextTranslation ButtonPlay = new(
                ("en", "Play"),
                ("de", "Spielen")
            );
        public static TextTranslation TitleSettings = new(
                ("en", "Settings"),
                ("de", "Einstellungen")
            );
        public static TextTranslation ButtonGeneralSettings = new(
                ("en", "General Settings"),
                ("de", "Allgemeine Einstellungen")
            );
        public static TextTranslation ButtonTroubleshootSettings = new(
                ("en", "Troubleshooting"),
                ("de", "Fehlerbehebung")
            );
        public static TextTranslation LabelGeneralSettings = new(
                ("en", "General Settings"),
                ("de", "Allgemeine Einstellungen")
            );
        public static TextTranslation LabelTroubleshootSettingsPage = new(
                ("en", "Reset download and install status"),
                ("de", "Download- und Installationsstatus zurücksetzen")
            );

        /// <summary>
        /// The leading dash and trailing colon belong to the text itself, so callers append the
        /// status value directly.
        /// </summary>
        public static TextTranslation LabelCurrentState = new(
                ("en", "- Current Status:"),
                ("de", "- Aktueller Status:")
            );
    }


    class TextTranslation
    {

        /// <summary>
        /// Shared by all instances and set once. Every translation therefore resolves against the
        /// same language.
        /// </summary>
        protected static string setLanguage;

        static TextTranslation()
        {
            // This runs before the first instance is built, which happens when TextRepository's
            // field initializers run on first access.
            setLanguage = Constants.GetGameLang();
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate language code. Inside TextRepository's
        /// initializers, that would surface as a TypeInitializationException on first use of any
        /// text.
        /// </summary>
        public TextTranslation(params (string, string)[] translations)
        {
            textTranslations = new Dictionary<string, string>();

            foreach (var t in translations)
            {
                textTranslations.Add(t.Item1, t.Item2);
            }
        }

        /// <summary>
        /// This lets a TextTranslation be used wherever a string is expected, such as
        /// MessageBox.Show arguments.
        /// </summary>
        public static implicit operator string(TextTranslation t) => t.ToString();

        public override string ToString()
        {
            // For example, setLanguage "de" returns the German text, while a code such as "fr"
            // with no entry falls through to "en".
            if (textTranslations.TryGetValue(setLanguage, out string? translation))
                return translation;

            return textTranslations["en"];
        }

        /// <summary>
        /// Keys are language codes and values the text. The field is public and mutable, so entries
        /// can be added after construction.
        /// </summary>
        public Dictionary<string, string> textTranslations;
    }
}
