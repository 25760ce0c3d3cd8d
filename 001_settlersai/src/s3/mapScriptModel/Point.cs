namespace settlers_ai.s3.mapScriptModel
{
    /// <summary>
    /// Represents a named point on the map
    /// </summary>
    public class Point
    {
        /// <summary>
        /// A named map point that map scripts refer to by id or name.
        /// </summary>
        public int id;
        public string name;

        /// <summary>
        /// The grid position of the point.
        /// </summary>
        public int x;
        public int y;
    }
}
