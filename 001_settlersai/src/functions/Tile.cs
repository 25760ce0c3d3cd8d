/*
 * Per-tile state; a new tile has owner -1, is no border and is not buildable.
 */
namespace settlers_ai.functions
{
    public class Tile
    {
        public int PlayerId { get; set; } = -1;
        public bool IsBorder { get; set; } = false;
        public bool BuildingCanBePlaced { get; set; } = false;
    }
}
