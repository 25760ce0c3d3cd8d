/*
 * Plain data holder for one scripted capture job: the coordinates to take, the player, the polygon
 * area, an amount, a variable name and a strat string. The constructor assigns each argument to
 * its public field unchanged, keeping the caller's list reference.
 */
using settlers_ai.s3.api;
using System.Collections.Generic;

namespace settlers_ai.s3.mapScriptModel
{
    public class ScriptedPioJob
    {
        public List<Coord> cordsToCapture;
        public PlayerNumber player;
        public Polygon area;
        public int amount;
        public string variable;
        public string strat;

        public ScriptedPioJob(List<Coord> cordsToCapture, PlayerNumber player, Polygon area, int amount, string variable, string strat)
        {
            this.cordsToCapture = cordsToCapture;
            this.player = player;
            this.area = area;
            this.amount = amount;
            this.variable = variable;
            this.strat = strat;
        }
    }
}
