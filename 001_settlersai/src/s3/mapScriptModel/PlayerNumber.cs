/*
 * Turns a script's player token into a one-based number and a zero-based index, after passing the
 * number through the shared static remapping table; the token "Any" sets only the anyPlayer flag.
 */
using System;
using System.Collections.Generic;

namespace settlers_ai.s3.mapScriptModel
{
    public class PlayerNumber
    {
        public bool anyPlayer = false;
        public int playerNumber = -10;
        public int playerIndex = -10;
        public int originalPlayerIndex = -10;
        /// <summary>
        /// Example: "3" with mapping {3→5} gives originalPlayerIndex 2, playerNumber 5 and
        /// playerIndex 4; "Any" leaves all three numbers at -10.
        /// </summary>
        public PlayerNumber(String what) 
        {
            anyPlayer = what.Equals("Any");
            if (!anyPlayer)
            {
                playerNumber = int.Parse(what);
                originalPlayerIndex = playerNumber - 1;
                // Lookup happens only here, so mapping must be filled before construction, and
                // later changes do not touch objects already built.
                if (mapping.ContainsKey(playerNumber)) {
                    playerNumber = mapping[playerNumber];
                }
                playerIndex = playerNumber - 1;
                // Clamps "0" or a number remapped to zero or below to index 0.
                if (playerIndex < 0)
                {
                    playerIndex = 0;
                }
            }
        }

        public override string ToString()
        {
            return "PlayerNumber: " + playerNumber + " PlayerIndex: " + playerIndex +
                " Any:" + anyPlayer;
        }

        public static Dictionary<int, int> mapping = new Dictionary<int, int>();
    }
}
