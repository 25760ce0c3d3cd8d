/*
 * Holds a game setup's settings as private fields with defaults, mostly stored as text such as
 * "False" or "none" rather than typed values, alongside the teams taking part.
 */
namespace settlers_ai.s3.mapScriptModel
{
    public class GameTemplate
    {
        /// <summary>
        /// Starts null, since the class sets no value for it.
        /// </summary>
        private Team[] teams;
        private int teamCount = 1;
        private string gameplay = "modern";
        private string startingGoods = "HG";
        private string gameSpeed = "normal";
        private string sameFactionsEachTeam = "False";
        private string teamVsTeamPos = "False";
        private string teamGold = "False";
        private string peaceTime = "none";
        private string forbiddStealing = "False";
        private string forbiddWarmachines = "False";
        private string lastTeamSpectator = "False";
        private string keepMapItems = "False";
    }
}
