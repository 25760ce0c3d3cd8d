namespace settlers_ai
{
    /// <summary>
    /// CONSOLE lines go to the console; Info and Debug lines go to the debug log like player lines.
    /// </summary>
    public enum LogLevel
    {
        CONSOLE,
        Info,
        Debug
    }
}
