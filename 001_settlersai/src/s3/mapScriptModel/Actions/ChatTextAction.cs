/*
 * Sends a short chat message for a player when the game's language matches the language the script
 * gave for the text. parse splits the parameters on ';' and reads a player, a language, the text
 * cut to 75 characters, and up to three variable names. execute replaces %VAR1% to %VAR3% with
 * values from the script's string or numeric variable maps. It cuts the result to 75 characters
 * again and passes it to the game's chat.
 */
using System;
using System.Linq;
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class ChatTextAction     : ScriptActionBase
    {
        /// <summary>
        /// Read from the game during parse, so it is compared against the language active at parse
        /// time.
        /// </summary>
        private Language gameLanguage;
        private Language textLanguage= Language.ENGLISH;
        private PlayerNumber player;
        private string parsedText;
        private string parameterString;
        private string variable1;
        private string variable2;
        private string variable3;


        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.CHAT_TEXT];
        }

        /// <summary>
        /// Splits on ';' directly rather than through the shared parameter helper, so each field is
        /// exactly the text between two separators.
        /// </summary>
        public override bool parse(string parameterString)
        {
            this.parameterString = parameterString;
            try
            {
                string[] para = parameterString.Split(';');
                gameLanguage = GameData.Instance.gameApi.GetActiveLanguage();
                player = new PlayerNumber(para[0]);
                textLanguage = (Language)Enum.Parse(typeof(Language), para[1]);
                // The text is capped at 75 characters. A 100-character text keeps its first 75,
                // and a 20-character text is kept whole.
                var maxLength =para[2].Length > 75 ? 75 : para[2].Length;
                GameData.Instance.logger.Log(-1, ScriptService.className, " parse chatText max length" + maxLength);
                parsedText = para[2].Substring(0, maxLength);
                // The three variable names are optional. A string with only three fields leaves
                // them null, and their placeholders are then left as written.
                if (para.Length>3)
                    variable1 = para[3];
                if (para.Length > 4)
                    variable2 = para[4];
                if (para.Length > 5)
                    variable3 = para[5];
            }
            catch (Exception e)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + e.StackTrace);
                return false;
            }
            GameData.Instance.logger.Log(-1, ScriptService.className, " parse chatText ok");
            return true;
        }


        public override bool execute()
        {
            GameData.Instance.logger.Log(-1, ScriptService.className, " exec chatText "+textLanguage.ToString()+"player:"+ player.playerIndex.ToString()+ " text:" + parsedText);
            var parsedTextToUse = parsedText;
            // Language.Any sends the text whatever language the game uses. Any other value must
            // equal the game language, or nothing is sent.
            if (textLanguage==Language.Any || gameLanguage == textLanguage)
            {
                // Refreshes the shared player count before the message is built.
                ScriptService.playerCountInGame =  PlayerFunctions.GetPlayerCountInGame();
                if (player.anyPlayer)
                {
                    // An "any player" target is rewritten to index 0 on the stored object, so
                    // later runs of this action also use index 0.
                    player.playerIndex = 0;
                }
                // A negative player index sends no message.
                if (player.playerIndex>=0)
                {
                    if (variable1 != null && parsedTextToUse.Contains("%VAR1%"))
                    {
                        string replace = null;
                        // The string map is checked before the numeric map, so a name stored in
                        // both is replaced with its string value. A name in neither leaves %VAR1%
                        // in the text.
                        if (ScriptService.variableMapFromGameString.ContainsKey(variable1))
                        {
                            replace = ScriptService.variableMapFromGameString[variable1];
                        }else if (ScriptService.variableMapFromGameNumber.ContainsKey(variable1))
                        {
                            // With variable1 holding 120 in the numeric map, "Gold: %VAR1%"
                            // becomes "Gold: 120".
                            replace = ScriptService.variableMapFromGameNumber[variable1].ToString();
                        }
                        if (replace != null)
                        {
                            parsedTextToUse = parsedTextToUse.Replace("%VAR1%", replace);
                        }
                    }
                    if (variable2 != null && parsedTextToUse.Contains("%VAR2%"))
                    {
                        string replace = null;
                        if (ScriptService.variableMapFromGameString.ContainsKey(variable2))
                        {
                            replace = ScriptService.variableMapFromGameString[variable2];
                        }
                        else if (ScriptService.variableMapFromGameNumber.ContainsKey(variable2))
                        {
                            replace = ScriptService.variableMapFromGameNumber[variable2].ToString();
                        }
                        if (replace != null)
                        {
                            parsedTextToUse = parsedTextToUse.Replace("%VAR2%", replace);
                        }
                    }
                    if (variable3 != null && parsedTextToUse.Contains("%VAR3%"))
                    {
                        string replace = null;
                        if (ScriptService.variableMapFromGameString.ContainsKey(variable3))
                        {
                            replace = ScriptService.variableMapFromGameString[variable3];
                        }
                        else if (ScriptService.variableMapFromGameNumber.ContainsKey(variable3))
                        {
                            replace = ScriptService.variableMapFromGameNumber[variable3].ToString();
                        }
                        if (replace != null)
                        {
                            parsedTextToUse = parsedTextToUse.Replace("%VAR3%", replace);
                        }
                    }
                    // Inserted values can push the text past the limit again, so the 75 character
                    // cap is applied a second time after replacement.
                    if (parsedTextToUse.Length>75)
                    {
                        parsedTextToUse = parsedTextToUse.Substring(0, 75);
                    }
                    GameData.Instance.gameApi.AddChatMessage(player.playerIndex, parsedTextToUse);
                }
            }
            return true;
        }
        
    }
}
