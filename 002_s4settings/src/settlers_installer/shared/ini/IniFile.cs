/*
 * Thin wrapper over the Win32 private-profile functions for reading and writing key/value pairs in
 * one INI file. The file path and the default section both fall back to the running assembly's
 * name.
 */
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace settlers_installer.shared.ini
{
    internal class IniFile
    {
        private readonly string Path;
        private readonly string AssemblyFileName = Assembly.GetExecutingAssembly().GetName().Name;

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern long WritePrivateProfileString(string Section, string Key, string Value, string FilePath);

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string Section, string Key, string Default, StringBuilder RetVal, int Size, string FilePath);

        public IniFile(string IniPath = null)
        {
            // A relative path, including the default Name.ini, is resolved against the current
            // directory once, at construction.
            Path = new FileInfo(IniPath ?? AssemblyFileName + ".ini").FullName;
        }

        public string Read(string Key, string Section = null)
        {
            // The buffer holds 255 characters, so longer values are truncated. A missing key or
            // file returns the empty default.
            var RetVal = new StringBuilder(255);
            GetPrivateProfileString(Section ?? AssemblyFileName, Key, "", RetVal, 255, Path);
            return RetVal.ToString();
        }

        public void Write(string Key, string Value, string Section = null)
        {
            // The return value is ignored, so a failed write is not reported.
            WritePrivateProfileString(Section ?? AssemblyFileName, Key, Value, Path);
        }
    }
}
