/*
 * Snapshot of one settler slot, used to tell whether the slot still holds the same settler.
 */
using settlers_ai.s3.api;

namespace settlers_ai.s3.mapScriptModel
{
    public class SettlerIdentification
    {

        public int settlerIndex;
        public SettlerType type;
        public int playerIndex;
        public Coord position;
        public Race race;
        public int hp;
        /// <summary>
        /// Not set by the constructor, so it starts at 0.
        /// </summary>
        public int virtualHP;

        public SettlerIdentification(int settlerIndex, SettlerType type, int playerIndex, Coord position, Race r, int hp)
        {
            this.settlerIndex = settlerIndex;
            this.type = type;
            this.playerIndex = playerIndex;
            this.position = position;
            this.race = r;
            this.hp = hp;
        }

        /// <summary>
        /// True when the live slot is empty (owner -1), has zero health, or differs in type, owner
        /// or race; position and hp are not compared.
        /// </summary>
        public bool hasChanged(Settler s)
        {
            if(s.owningPlayerIndex == -1 || s.type != type || s.owningPlayerIndex != playerIndex || s.race != race || s.healthPoints == 0)
            {
                return true;
            }
            return false;
        }
    }
}
