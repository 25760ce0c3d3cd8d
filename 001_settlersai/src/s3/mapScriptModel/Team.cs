/*
 * Groups one team's player slots; the slots start null and the count at one.
 */
namespace settlers_ai.s3.mapScriptModel
{
    public class Team
    {
        private PlayerSlot[] slots;
        private int playerCount = 1;
    }
}
