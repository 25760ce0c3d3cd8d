/*
 * Plays a sound file stored with the current map. parse reads a loop flag and a file name, and
 * execute builds the path and passes both to MultimediaFunctions.PlaySound.
 */
using settlers_ai.functions;
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
   public class PlayAudioAction : ScriptActionBase
    {



        private bool loop;
        private String fileName;


        

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.PLAY_AUDIO];
        }




        public override bool parse(string parameterString)
        {
            try
            {
               



                String[] ps = parameterString.Split(';');
                GameData.Instance.logger.Log(-1, ScriptService.className, " play Sound :" + ps[1] + " Loop:" + ps[0]);

                // Only the exact, case-sensitive text "True" turns looping on; any other value,
                // including "true", leaves it off.
                loop = ps[0].Equals("True");

                fileName = ps[1];

            

            }
            catch (Exception e)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + e.StackTrace);
                return false;
            }
            return true;
        }

        public override bool execute()
        {



            GameData.Instance.logger.Log(-1, ScriptService.className, " play sound at:"+ "Map/" + ScriptService.mapName+ "_Assets/" + fileName + " Loop:" + loop);
            // The path is relative: for map name M and file f it becomes "Map/M_Assets/f".
            MultimediaFunctions.PlaySound("Map/" + ScriptService.mapName + "_Assets/" + fileName, loop);
            return true;
        }
    }
}
