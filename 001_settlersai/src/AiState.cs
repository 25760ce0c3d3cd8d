using System.Runtime.InteropServices;

namespace settlers_ai
{
    /// <summary>
    /// The AI state the game saves and hands back on load. A class with sequential layout, so that
    /// Marshal.SizeOf, StructureToPtr and PtrToStructure(IntPtr, object) work on it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class AiState
    {
        /// <summary>
        /// The next of the 30 map view slices that run refreshes.
        /// </summary>
        public byte mapFieldUpdateIndex;
    }
}
