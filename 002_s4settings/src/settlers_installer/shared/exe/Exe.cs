/*
 * Reads one byte at a fixed offset of S4_Main.exe in the game folder. If that byte is not 0x22,
 * CheckandSetLaa writes 0x22 there in place.
 */
using System.Windows;
using System.IO;
using System.Security;
using settlers_installer.shared.constants;
using System.Security.Cryptography;

namespace settlers_installer.shared.exe
{
    internal struct Exe
    {
        internal static void CheckandSetLaa()
        {
            if (!CheckIslaa()) SetLaa();
        }

        private static bool CheckIslaa()
        {
            using (FileStream fs = new(Constants.S4HE_AppPath + @"\S4_Main.exe", FileMode.Open, FileAccess.Read))
            {
                // Position is an absolute offset from the start of the file. ReadByte returns -1
                // at end of file, and that counts as not set.
                fs.Position = 0x01A6;
                if (fs.ReadByte() == 0x22) return true;
            }
            return false;
        }

        private static void SetLaa()
        {
            using (FileStream fs = new(Constants.S4HE_AppPath + @"\S4_Main.exe", FileMode.Open, FileAccess.ReadWrite))

            {
                // Only that single byte is overwritten. The call needs write access to the game
                // folder, and any I/O exception propagates to the caller.
                fs.Position = 0x01A6;
                fs.WriteByte(0x22);
            }
        }
    }
}
