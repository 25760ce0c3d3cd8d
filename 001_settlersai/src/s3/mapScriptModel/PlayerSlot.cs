/*
 * Holds one player slot's settings, with string defaults and a map position of -1.
 */
using System;

namespace settlers_ai.s3.mapScriptModel
{
    public class PlayerSlot
    {
        String isAI = "False";
        String race = "Random";
        String color = "Random";
        Int32 mapPosition = -1;
    }
}
