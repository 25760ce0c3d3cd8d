/*
 * Runs a map's scripted events on top of the game, driven by a JSON file named after the map. The
 * constructor loads and validates that file, fills the shared trigger and polygon dictionaries,
 * builds one building queue per player slot and turns each action's name and parameter string into
 * an action object. Run is then called repeatedly. On every second call it evaluates all
 * conditions, runs the actions of those that are true, and applies queued condition removals and
 * additions. It then advances the teleport, movement and pioneer capture jobs and places buildings
 * from the queues. Static lists and dictionaries hold the state that actions and jobs share with
 * this loop.
 */
using settlers_ai.aiBehavior.s3.economy;
using settlers_ai.common;
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.s3.mapScriptModel;
using settlers_ai.s3.mapScriptModel.Actions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace settlers_ai.services
{
    /// <summary>
    /// If no map script loads, the constructor takes the script and virtual health services out of
    /// the service list, so Run is not expected to be called without one.
    /// </summary>
    public class ScriptService : IService
    {
        public static readonly String className = typeof(ScriptService).Name;

        /// <summary>
        /// Native game data; Run reads its gameTick to log each tick and to hold teleport jobs back
        /// until a later tick.
        /// </summary>
        public static unsafe GameDataApi* gameDataApi;
        public static IEnumerable<int> settlerListBefore;

        /// <summary>
        /// Set once in the constructor from whether the file Map/ENABLEBUILDINGLOGGING exists. Run
        /// starts the background building recorder only while this is true.
        /// </summary>
        private bool enableBuildingLogginToFile;
        private int tickCounter;
        /// <summary>
        /// Refreshed each time Run does its work. The recording thread keeps going only while this
        /// is less than 2000 ms old, so it stops about two seconds after Run stops executing.
        /// </summary>
        private long lastExecutionTime = Utilities.CurrentTimeMillis();

        /// <summary>
        /// Stays null when the JSON file is missing, fails to parse or fails validation; every part
        /// of Run checks it first.
        /// </summary>
        public static MapExtension? mapExt = null;

        /// <summary>
        /// Names of conditions to drop. They are removed after the current tick's actions have run,
        /// and the array is then reset to empty.
        /// </summary>
        public static String[] ConditionsToRemove = { };
        /// <summary>
        /// Conditions waiting to be inserted. Run puts them in front of the existing conditions
        /// after removals, so they are first evaluated on the next executing tick.
        /// </summary>
        public static List<Condition> conditionsToAdd = new();

        /// <summary>
        /// Triggers keyed by name and filled in loadJSONForMap; when two triggers share a name, the
        /// later one replaces the earlier.
        /// </summary>
        public static Dictionary<String, Trigger> variableMap = new();
        /// <summary>
        /// Values written at runtime by name. A pioneer job stores the string "True" here under its
        /// variable name when its area is fully captured.
        /// </summary>
        public static Dictionary<String, String> variableMapFromGameString = new();
        public static Dictionary<String, int> variableMapFromGameNumber = new();

        /// <summary>
        /// Polygons from the script split by their type string ("AREA", "PATH" or "POINT"). A
        /// polygon with any other type is left out of all three maps.
        /// </summary>
        public static Dictionary<String, Polygon> areaMap = new();
        public static Dictionary<string, Polygon> pathMap = new();
        public static Dictionary<string, Polygon> pointMap = new();

        public static String mapName = "?";
        public static int playerCountInGame = 0;
        public static int teamCountInGame = 0;

        /// <summary>
        /// Twenty queues built in the constructor, index i serving player number i + 1, so queue 0
        /// is player "1" and queue 19 is player "20".
        /// </summary>
        public static BuildingQueue[] buildingQueue = new BuildingQueue[20];

        /// <summary>
        /// A linked list so finished jobs can be unlinked by node while Run walks it.
        /// </summary>
        private static LinkedList<MovementJob> jobs = new LinkedList<MovementJob>();
        private static List<ScriptedPioJob> pioJobs = new List<ScriptedPioJob>();
        private static List<ScriptedTeleportJob> teleportJobs = new List<ScriptedTeleportJob>();

        /// <summary>
        /// Order matters here: the map name and player and team counts are read before the JSON is
        /// loaded, and action parsing happens only after validation has passed.
        /// </summary>
        public unsafe ScriptService(GameDataApi* gameDataApi)
        {
            // Registered first so that assemblies needed during loading (such as the JSON library)
            // can be found next to this assembly.
            AppDomain.CurrentDomain.AssemblyResolve += LoadFromSameFolder;
            ScriptService.gameDataApi = gameDataApi;
            ScriptService.mapName = Utilities.getMapName(gameDataApi);

            GameData.Instance.logger.Log(-1, className, " started for map:" + ScriptService.mapName);
            ScriptService.playerCountInGame = settlers_ai.functions.PlayerFunctions.GetPlayerCountInGame();
            ScriptService.teamCountInGame = GameData.Instance.playerFunctions.GetTeamCountInGame();

            // Besides returning the script, loading also fills variableMap, areaMap, pathMap and
            // pointMap. Those entries stay even if validation below discards the script.
            ScriptService.mapExt = this.loadJSONForMap(ScriptService.mapName);

            if (ScriptService.mapExt != null)
            {
                String validationError = MapExtensionValidator.validate(ScriptService.mapExt);
                if (validationError != null)
                {
                    // Long reasons go only to the log; short ones are also shown in chat. For
                    // example, a 40-character reason is shown after "Reason:", while an
                    // 80-character one produces only the "Check Logs" message.
                    if(validationError.Length > 75)
                    {
                        GameData.Instance.gameApi.AddChatMessage(0, "MapScript validation failed. Check Logs for more Information.");
                    }
                    else
                    {
                        GameData.Instance.gameApi.AddChatMessage(0, "MapScript validation failed. Reason:");
                        GameData.Instance.gameApi.AddChatMessage(0, validationError);
                    }
                    GameData.Instance.logger.Log(-1, className, " load of JSON failed:\n" + validationError);
                    // Clearing the script makes the block below skip, and Run then finds nothing
                    // to do.
                    ScriptService.mapExt = null;
                }

                if (ScriptService.mapExt != null)
                {
                    GameData.Instance.logger.Log(-1, className, " load of JSON succeeded.");

                    // Queues are created only for a valid script; Run's foreach over buildingQueue
                    // relies on every slot being filled here.
                    for (var i = 0; i < ScriptService.buildingQueue.Length; i++)
                    {
                        BuildingQueue queue = new BuildingQueue(new PlayerNumber((i + 1).ToString()));
                        ScriptService.buildingQueue[i] = queue;
                    }
                    GameData.Instance.logger.Log(-1, className, "players in game: " + ScriptService.playerCountInGame + " teams in game:" + teamCountInGame);

                    //Parse and populate actions
                    for (var i = 0; i < ScriptService.mapExt.conditions.Length; i++)
                    {
                        // populatedActions lines up index by index with the raw actions array, so
                        // action j keeps its position even if it fails to parse.
                        ScriptService.mapExt.conditions[i].populatedActions = new ScriptActionBase[ScriptService.mapExt.conditions[i].actions.Length];
                        for (var j = 0; j < ScriptService.mapExt.conditions[i].populatedActions.Length; j++)
                        {
                            ScriptService.mapExt.conditions[i].populatedActions[j] = ScriptAction.createAction(ScriptService.mapExt.conditions[i].actions[j].actionName);
                            // An unknown action name (createAction returns null) or a parameter
                            // string that parse rejects leaves null in that slot. The condition
                            // stays in the list, and the log names both the condition and the
                            // position.
                            if (ScriptService.mapExt.conditions[i].populatedActions[j] == null || !ScriptService.mapExt.conditions[i].populatedActions[j].parse(ScriptService.mapExt.conditions[i].actions[j].parameters))
                            {
                                GameData.Instance.logger.Log(-1, className, "failed to populate action:" + j + " in condition:" + ScriptService.mapExt.conditions[i].name + " => " + ScriptService.mapExt.conditions[i].populatedActions[j]?.ToString());
                                ScriptService.mapExt.conditions[i].populatedActions[j] = null;
                            }
                        }
                    }
                    // The path is relative to the process working directory, the same folder the
                    // map JSON is read from.
                    this.enableBuildingLogginToFile = File.Exists("Map/ENABLEBUILDINGLOGGING");
                    Console.WriteLine("Building logging: " + (this.enableBuildingLogginToFile ? "Enabled" : "Disabled"));
                }
            }
            else
            {
                // Without a script, the first registered script service and the first virtual
                // health service are removed from the shared service list.
                IService scriptService = GameData.Instance.services.Find(s => s.GetServiceTyp() == ServiceTyp.SCRIPT_SERVICE);
                GameData.Instance.services.Remove(scriptService);
                IService virtualHealth = GameData.Instance.services.Find(s => s.GetServiceTyp() == ServiceTyp.VIRTUAL_HEALTH_SERVICE);
                GameData.Instance.services.Remove(virtualHealth);
            }
        }

        /// <summary>
        /// AssemblyResolve handler: looks for "&lt;simple assembly name&gt;.dll" in this assembly's
        /// folder. Returning null lets the runtime report the load failure as usual.
        /// </summary>
        private static Assembly LoadFromSameFolder(Object sender, ResolveEventArgs args)
        {
            string folderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string assemblyPath = Path.Combine(folderPath, new AssemblyName(args.Name).Name + ".dll");
            if (!File.Exists(assemblyPath)) return null;
            Assembly assembly = Assembly.LoadFrom(assemblyPath);
            return assembly;
        }

        /// <summary>
        /// Runs all conditions before any action runs, so every action in a tick sees results
        /// computed from the same game state. The result is kept on the condition for the action
        /// loop in Run.
        /// </summary>
        private void evaluateConditions()
        {            
            try
            {
                for (var i = 0; i < ScriptService.mapExt.conditions.Length; i++)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, " about to evaluate Condition: " + ScriptService.mapExt.conditions[i].name + " with " + ScriptService.mapExt.conditions[i].conditionString);
                    // If this throws, the catch below stops the loop, and the later conditions
                    // keep the cachedEvaluationResult they had from the previous tick.
                    Boolean result = EvaluationFunctions.evaluateCondition(ScriptService.mapExt.conditions[i]);
                    GameData.Instance.logger.Log(-1, ScriptService.className, "result: " + result);
                    ScriptService.mapExt.conditions[i].cachedEvaluationResult = result;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Reads Map/&lt;mapname&gt;.json. It returns null when the file is missing or when
        /// reading, parsing or filling the maps throws; the exception message is logged.
        /// </summary>
        private MapExtension loadJSONForMap(String mapname)
        {
            MapExtension schema = null;

            try
            {
                var filename = "Map/" + mapname + ".json";
                if (!File.Exists(filename))
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, " File does not exist:" + filename);
                    return null;
                }
                GameData.Instance.logger.Log(-1, ScriptService.className, " attempt to load JSON :" + filename);
                using (var jsonRawStream = new StreamReader(filename))
                {
                    var jsonRawString = jsonRawStream.ReadToEnd();
                    // MaxDepth limits how deeply nested the JSON may be; a deeper document throws
                    // and ends in the catch below.
                    var settings = new Newtonsoft.Json.JsonSerializerSettings()
                    {
                        MaxDepth = 64
                    };

                    schema = Newtonsoft.Json.JsonConvert.DeserializeObject<MapExtension>(jsonRawString, settings);
                    
                    Console.WriteLine("parse Successfull version of Script: " + schema.version);

                    // Triggers and polygons are put into the static dictionaries before
                    // validation. A script that fails validation still leaves its entries here.
                    for (int i = 0; i < schema.triggers.Length; i++)
                    {
                        ScriptService.variableMap[schema.triggers[i].name] = schema.triggers[i];
                    }


                    for (int i = 0; i < schema.polygons.Length; i++)
                    {
                        if (schema.polygons[i].type.Equals("AREA"))
                        {
                            ScriptService.areaMap[schema.polygons[i].name] = schema.polygons[i];
                        }
                        else if (schema.polygons[i].type.Equals("PATH"))
                        {
                            ScriptService.pathMap[schema.polygons[i].name] = schema.polygons[i];
                        }
                        else if (schema.polygons[i].type.Equals("POINT"))
                        {
                            ScriptService.pointMap[schema.polygons[i].name] = schema.polygons[i];
                        }
                    }
                    
                    // The early return keeps a successful load from reaching the null return that
                    // follows the catch.
                    return schema;
                }
            }
            catch (Exception e)
            {
                schema = null;
                GameData.Instance.logger.Log(-1, ScriptService.className, " loading JSON failed:" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Counts consecutive checks of one pioneer. The first check stores 1 and returns false;
        /// each later check adds 1. It returns true once the count passes 30, which is the 31st
        /// check in a row without a reset.
        /// </summary>
        private static Boolean checkIdleForMoreThan5Seconds(int pioIndex)
        {
            if ( idlePioList.ContainsKey(pioIndex))
            {
                int val = idlePioList[pioIndex];
                GameData.Instance.logger.Log(-1, ScriptService.className, " containing key: value was:" + val + " at " + pioIndex);
                idlePioList[pioIndex] = val + 1;
                GameData.Instance.logger.Log(-1, ScriptService.className, " containing key: value now:" + idlePioList[pioIndex] + " at " + pioIndex);
                // The count is not cleared when this returns true, so it keeps returning true on
                // later checks until removeIdleTimeOutFor runs for this settler.
                return idlePioList[pioIndex] > 30;
            }
            else
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " value for first time checked:" + pioIndex);
                idlePioList[pioIndex] = 1;
                return false;
            }
        }

        /// <summary>
        /// Sets an existing counter back to 0 rather than removing it. The next check then raises
        /// it to 1 and returns false, the same as a first check.
        /// </summary>
        private void removeIdleTimeOutFor(int pioIndex)
        {
            if (idlePioList.ContainsKey(pioIndex))
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " reset Timeout for:" + pioIndex);
                idlePioList[pioIndex] = 0;
            }
            
        }

        /// <summary>
        /// Settler index to the number of idle checks in a row; shared by every pioneer job, since
        /// it is keyed only by settler index.
        /// </summary>
        private static Dictionary<int,int> idlePioList = new Dictionary<int,int>();

        /// <summary>
        /// One game-loop step, returning true whether or not work was done. The fixed order is:
        /// evaluate conditions, run actions, apply condition removals and additions, then teleport
        /// jobs, movement jobs, pioneer jobs and building queues.
        /// </summary>
        unsafe public bool Run()
        {
            this.tickCounter++;
            // Work is done only when the counter is even: calls 1, 3 and 5 return at once, while
            // calls 2 and 4 execute.
            if (this.tickCounter % 2 != 0) { return true; }

            // Work happens only with a loaded script and at least one condition, queued building
            // or movement job. Otherwise the whole step, including teleport and pioneer jobs, is
            // skipped for this call.
            if (ScriptService.mapExt != null && (ScriptService.mapExt.conditions.Length != 0 || ScriptService.buildingQueue != null && ScriptService.buildingQueue.Any(queue => queue.buildings.Count > 0) || (ScriptService.jobs != null && ScriptService.jobs.Count > 0)))
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, "==========================TICK==" + ScriptService.gameDataApi->gameTick+ "==============================================");
                GameData.Instance.logger.Log(-1, ScriptService.className, "==========================Evaluate Conditions============================================");
                // The recorder is started after the conditions so that it runs only while Run is
                // actively executing.
                this.evaluateConditions();

                if (this.enableBuildingLogginToFile)
                {
                    this.checkBuildingLoggign();
                }

                // Keeps the recording thread alive, since it exits once this timestamp is 2000 ms
                // old.
                this.lastExecutionTime = Utilities.CurrentTimeMillis();

                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // mapExt is checked on every pass because an action may have cleared it while
                // running.
                for (int i = 0; ScriptService.mapExt != null && i < ScriptService.mapExt.conditions.Length; i++)
                {
                    bool val = ScriptService.mapExt.conditions[i].cachedEvaluationResult;
                    GameData.Instance.logger.Log(-1, ScriptService.className, " Condition: " + (ScriptService.mapExt.conditions[i].name) + " Evaluated to: " + val);
                    if (val)
                    {
                        try
                        {
                            ScriptAction.NewRunActions(ScriptService.mapExt.conditions[i].populatedActions, ScriptService.mapExt.conditions[i].name);
                            GameData.Instance.logger.Log(-1, ScriptService.className, " returned from action: " + (ScriptService.mapExt.conditions[i].name));
                        }
                        catch (Exception ex)
                        {
                            GameData.Instance.logger.Log(-1, ScriptService.className, " failed to run action: " + (ScriptService.mapExt.conditions[i].name) + " " + ex.Message + " " + ex.StackTrace);
                        }
                    }
                }

                // Removal waits until all actions have run, so removing a condition never changes
                // the array that the loop above is walking.
                if (ScriptService.ConditionsToRemove.Length > 0)
                {
                    for (int i = 0; ScriptService.mapExt != null && i < ScriptService.ConditionsToRemove.Length; i++)
                    {
                        GameData.Instance.logger.Log(-1, ScriptService.className, " remove Condition from evaluationList:" + (ScriptService.ConditionsToRemove[i]));
                        // Each name removes every condition with that name; a name that matches
                        // none leaves the array unchanged.
                        ScriptService.mapExt.conditions = ScriptService.mapExt.conditions.Where(val => val.name != ScriptService.ConditionsToRemove[i]).ToArray();

                        GameData.Instance.logger.Log(-1, ScriptService.className, " removed Condition from evaluationList. new length is" + ScriptService.mapExt.conditions.Length);
                    }
                    ScriptService.ConditionsToRemove = new string[0];
                }
                
                // Additions come after removals, so a condition that is both removed and added in
                // the same tick ends up present.
                if(ScriptService.mapExt != null && ScriptService.conditionsToAdd.Count > 0)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, " add new Conditions" + conditionsToAdd.Count);
                    // New conditions go first. For example, adding C to [A, B] gives [C, A, B].
                    ScriptService.mapExt.conditions = conditionsToAdd.Concat(ScriptService.mapExt.conditions).ToArray();
                    conditionsToAdd.Clear();
                }

                GameData.Instance.logger.Log(-1, ScriptService.className, "teleport jobs:" + ScriptService.teleportJobs.Count);
                // Walks from the end so RemoveAt(i - 1) never shifts an entry that has not been
                // visited yet.
                for (int i = ScriptService.teleportJobs.Count; ScriptService.teleportJobs.Count > 0 && i > 0; i--)
                {
                    if(ScriptService.teleportJobs[i-1].gameTick < ScriptService.gameDataApi->gameTick) // Check if gameTick is not equal, so first execution is in the next tick!
                    {                        
                        Point actualSpawnPoint = ScriptService.teleportJobs[i-1].actualSpawnPoint;
                        
                        List<int> ids = ScriptFunctions.getUnitsAroundPoint(actualSpawnPoint, ScriptService.teleportJobs[i-1].playerToSelect, ScriptService.teleportJobs[i-1].settlerType, ScriptService.teleportJobs[i-1].count);
                        
                        ScriptFunctions.teleportUnits(ids, ScriptService.teleportJobs[i-1].intendedSpawnPoint);

                        // Each teleport job runs once: it selects up to count units of the given
                        // type and player around the actual spawn point, moves them to the
                        // intended point, and is then dropped.
                        ScriptService.teleportJobs.RemoveAt(i-1);
                    }
                }
                


                // nextNode is taken before any removal, because a removed node no longer links to
                // the one after it.
                for (LinkedListNode<MovementJob> node = ScriptService.jobs.First; node != null; )                
                {
                    LinkedListNode<MovementJob> nextNode = node.Next;
                    // checkAndAdvanceSettlers returning false means the job has finished, and it
                    // is unlinked.
                    if (node.Value.checkAndAdvanceSettlers() == false)
                    {
                        GameData.Instance.logger.Log(-1, ScriptService.className, "settler move job with id " + (node.Value.uid) + " done. removing it.");
                        ScriptService.jobs.Remove(node);
                    }
                    node = nextNode;
                }

                // Finished pioneer jobs are collected here and removed after the loop, so the
                // index-based loop over pioJobs is not disturbed.
                List < ScriptedPioJob > spj_to_remove = new List<ScriptedPioJob>();

                for (int i = 0; i < ScriptService.pioJobs.Count; i++)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "check pio Job " + i +" of " + (ScriptService.pioJobs.Count));
                    ScriptedPioJob job = ScriptService.pioJobs.ElementAt(i);
                    //check if cordsToCapture is still valid
                    GameData.Instance.logger.Log(-1, ScriptService.className, "check coords for job " + job.cordsToCapture.Count + " area: " + job.area.name + " " + job.amount + " player:" + job.player);
                    List<Coord> capturedCoords = new List<Coord>();
                    foreach (Coord crd in job.cordsToCapture)
                    {
                        // A tile counts as done when the job's player already owns it or when it
                        // can no longer be captured by that player.
                        if(GameData.Instance.mapView.GetTile(crd.x, crd.y).owningPlayerIndex == job.player.playerIndex || ! GameData.Instance.gameApi.IsTileCapturable((uint)job.player.playerIndex, crd.x, crd.y)){
                            GameData.Instance.logger.Log(-1, ScriptService.className, "Coord is already captured. remove Coord"+crd.x+" / "+crd.y);
                            capturedCoords.Add(crd);
                        }
                    }
                    // Except also removes duplicate coordinates from what remains, because it
                    // returns a set difference.
                    if (job.cordsToCapture != null && job.cordsToCapture.Any())
                    {
                        GameData.Instance.logger.Log(-1, ScriptService.className, "amount of coords before:" + job.cordsToCapture.Count+" want to remove"+capturedCoords.Count+" coords");
                        job.cordsToCapture = job.cordsToCapture.Except(capturedCoords).ToList();
                        GameData.Instance.logger.Log(-1, ScriptService.className, "amount of coords after:" + job.cordsToCapture.Count);
                    }

                    // Every pioneer of the player is used for this job, not only those inside the
                    // area.
                    List<int> indexList = GameData.Instance.settlerFunctions.GetIndexListOfSettlersByTyp(job.player.playerIndex, SettlerType.Pioneer).ToList();
                    GameData.Instance.logger.Log(-1, ScriptService.className, "pios to use: " + indexList.Count);

                    // Missing pioneers are made from free carriers. For example, with amount 5, 2
                    // pioneers and 4 free carriers, 3 carriers are converted and 1 is left as it
                    // is.
                    if (indexList.Count() < job.amount)
                    {
                        List<int> freeCarrier = GameData.Instance.settlerFunctions.GetIndexListOfFreeCarriers(job.player.playerIndex).ToList<int>();
                        GameData.Instance.logger.Log(-1, ScriptService.className, " free carriers of player : " + freeCarrier.Count() + " player:" + job.player.playerIndex);
                        int amount = job.amount - indexList.Count();
                        GameData.Instance.logger.Log(-1, ScriptService.className, "freeCarrier: " + freeCarrier.Count());
                        if (freeCarrier.Any())
                        {
                            for (int j = 0; j < freeCarrier.Count() && amount > 0; j++)
                            {
                                GameData.Instance.logger.Log((sbyte)job.player.playerIndex, ScriptService.className, " carrier to pio: " + j);
                                GameData.Instance.gameApi.ConvertSettler(freeCarrier.ElementAt<int>(j), (ushort)SettlerType.Pioneer);
                                amount--;
                                // Converted carriers are added to indexList at once, so this same
                                // tick they can be sent toward a tile or back to the fortress.
                                indexList.Add(freeCarrier.ElementAt<int>(j));
                            }
                        }
                    }

                    // Runs when nothing is left to capture. This includes a job that was created
                    // with no uncaptured tiles, which ends on its first executing tick.
                    if (job.cordsToCapture == null || job.cordsToCapture.Count == 0)
                    {
                        //remove pio Job
                        spj_to_remove.Add(job);
                        // Without a completed headquarters the pioneers stay where they are.
                        List<Building> headquarters = GameData.Instance.buildingFunctions.GetBuildingsCompletedBy((sbyte)job.player.playerIndex, BuildingType.Fortress).ToList();
                        if (headquarters.Any())
                        {
                            // The first completed fortress returned is used as the gathering point
                            // for all of the player's pioneers.
                            Building headquarter = headquarters.First();
                            GameData.Instance.logger.Log(-1, ScriptService.className, "job is done. move pios to:  " + headquarter.center);
                            int index, count = indexList.Count;
                            unchecked
                            {
                                //move pio to hq
                                for (index = 0; index < count; ++index)
                                    GameData.Instance.gameApi.MoveSettler(indexList.ElementAt<int>(index), headquarter.center.x, headquarter.center.y, MoveMode.DEFAULT, false);
                            }
                        }

                        // Lets conditions read that this job's area is fully captured.
                        ScriptService.variableMapFromGameString[job.variable] = "True";
                    }
                    else
                    {
                        GameData.Instance.logger.Log(-1, ScriptService.className, "first and last coord to capture: " + job.cordsToCapture.First().x + "/" + job.cordsToCapture.First().y + " last: " + job.cordsToCapture.Last().x + "/" + job.cordsToCapture.Last().y);                       
                        foreach(int index in indexList)
                        {
                            //Pio befindet sich nicht mehr innerhalb von der job->Area und ist auch nicht auf dem weg, die jobArea zu betreten (state:55)
                            Settler sett = GameData.Instance.settlerFunctions.GetSettler(index);

                            bool currentPosInside = Utilities.IsPointInPolygon(sett.currentCoord, job.area.points);
                            GameData.Instance.logger.Log(-1, ScriptService.className, "check pio at: " + sett.currentCoord.x + " / " + sett.currentCoord.y + " state:" +sett.currentState + " inside: "+currentPosInside);
                            // Only pioneers in state 55, digging or finished claiming get a new
                            // target. Outside the area any of those states qualifies; inside it
                            // only state 55 does, and only after 31 idle checks in a row.
                            // Short-circuiting means the idle counter advances only for pioneers
                            // inside the area in state 55.
                            if ((!currentPosInside && ((sett.currentState) == 55 || (sett.currentState) == (int)SettlerState.PIONEER_DIGGING || (sett.currentState) == (int)SettlerState.PIONEER_FINISHED_CLAIMING))
                            || (currentPosInside && (sett.currentState) == 55 && checkIdleForMoreThan5Seconds(index)))
                            {
                                Coord? crd;
                                crd = null;
                                // The strategy string "Random" picks any remaining tile; any other
                                // value picks the tile nearest the pioneer.
                                if (job.strat == "Random")
                                {
                                    // The random value is cast to short and range-checked. A value
                                    // outside 0..count-1 leaves crd null, so that pioneer gets no
                                    // move this tick.
                                    short randomIndex = (short)GameData.Instance.gameApi.NextRandomInt(job.cordsToCapture.Count());
                                    if (randomIndex >= 0 && randomIndex < job.cordsToCapture.Count)
                                        crd = job.cordsToCapture.ElementAt(randomIndex);
                                }
                                else
                                {
                                    // The list is not empty here, because the empty case was
                                    // handled by the branch above.
                                    crd = getCoordWithShortestDistance(job.cordsToCapture, sett.currentCoord);
                                }

                                GameData.Instance.logger.Log(-1, ScriptService.className, "found Coord for pio: " + crd);
                                if (crd != null)
                                {
                                    GameData.Instance.gameApi.MoveSettler(index, ((Coord)crd).x, ((Coord)crd).y, MoveMode.PATROL_OR_PERFORM_ACTION_AT_TARGET, false);
                                    
                                    GameData.Instance.logger.Log(-1, ScriptService.className, "move pio to: " + ((Coord)crd).x + "/" + ((Coord)crd).y);
                                }
                            }
                            // Any state other than 55 resets the idle count, so the 31 checks have
                            // to be consecutive.
                            if (((sett.currentState) != 55) )
                            {
                                removeIdleTimeOutFor(index);
                            }
                        }
                    }
                }

                // Remove compares by reference, so the exact job objects collected above are
                // removed.
                for (int i = 0; i < spj_to_remove.Count; i++)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "remove pio Job "+i);
                    ScriptService.pioJobs.Remove(spj_to_remove.ElementAt<ScriptedPioJob>(i));                    
                }
                GameData.Instance.logger.Log(-1, ScriptService.className, "done checking pio Jobs ");

                // Each queue places from its front until the player has maxConcurrentBuildings
                // buildings under construction.
                foreach (BuildingQueue queue in buildingQueue)
                {

                    if (queue.buildings != null && queue.buildings.Count > 0)
                    {
                        // These states count as active buildings against maxConcurrentBuildings.
                        // The list is placed, digging, every construction state
                        // and progress 4, which has no name.
                        List<ConstructionState> constructionStatesToLookFor = new List<ConstructionState>();
                        constructionStatesToLookFor.Add(ConstructionState.Placed);
                        constructionStatesToLookFor.Add(ConstructionState.DiggingInProgress);
                        constructionStatesToLookFor = EvaluationFunctions.addAllBuildingConstructionStates(constructionStatesToLookFor);
                        constructionStatesToLookFor.Add((ConstructionState)4);
                        // Counts the player's buildings that are placed, being dug or in any
                        // construction state; these are compared with maxConcurrentBuildings.
                        List<int> indices = GameData.Instance.buildingFunctions.GetBuildingsFromPlayerInStates((sbyte)queue.player.playerIndex, constructionStatesToLookFor);
                        // A null result counts as zero buildings under construction.
                        if(indices == null || indices.Count < queue.maxConcurrentBuildings)
                        {
                            int buildingsCreated = 0;
                            int currentCount =  0;
                            if (indices != null) {
                                currentCount = indices.Count();
                            }

                            GameData.Instance.logger.Log(-1, ScriptService.className, "set Count to:" + (currentCount));
                            // Example: with max 3 and 1 building under construction, at most 2
                            // entries are handled this tick. If the first one places and the
                            // second fails, buildingsCreated is 1.
                            for (int i = 0; i < queue.buildings.Count && (currentCount+buildingsCreated) < queue.maxConcurrentBuildings; i++)
                            {
                                GameData.Instance.logger.Log(-1, ScriptService.className, "biq:" + queue.buildings[i].building);
                                BuildingInQueue gameQueue = queue.buildings[i];
                                // The placement method is chosen by the first field set, checked
                                // in this order: point, otherBuilding, pointPreference, ressource,
                                // blocker.
                                if (gameQueue.point != null)
                                {                                    
                                    if (!GameData.Instance.buildingFunctions.PlaceBuildingClosestToPoint(ScriptFunctions.getCoordForPoint(gameQueue.point.points[0]), (sbyte)queue.player.playerIndex, gameQueue.building, gameQueue.maxDistance))
                                    {
                                        GameData.Instance.logger.Log(-1, ScriptService.className, "ERROR cannot place building at point " + gameQueue.point.points[0].name + " :"+ gameQueue.point.points[0].x + " /"+ gameQueue.point.points[0].y);
                                        // A failed placement stops the queue for this tick, so the
                                        // entry stays at the front and is retried on the next
                                        // executing tick.
                                        break;
                                    }
                                    else
                                    {
                                        buildingsCreated++;
                                        GameData.Instance.logger.Log(-1, ScriptService.className, "building placed at point:" + queue.player.playerIndex + " " + gameQueue.building + " " + gameQueue.point.points[0].x + "/" + gameQueue.point.points[0].y);
                                    }

                                }
                                else if (gameQueue.otherBuilding != null)
                                {
                                    if (!GameData.Instance.buildingFunctions.PlaceBuildingClosestToOtherBuilding((sbyte)queue.player.playerIndex, gameQueue.building, gameQueue.otherBuilding, gameQueue.maxDiggingEffort, gameQueue.maxDistance, gameQueue.minDistanceToSameBuilding))
                                    {
                                        GameData.Instance.logger.Log(-1, ScriptService.className, "ERROR cannot place building close to other building" + gameQueue.otherBuilding);
                                        break;
                                    }
                                    else
                                    {
                                        buildingsCreated++;
                                        GameData.Instance.logger.Log(-1, ScriptService.className, "building placed at other building:" + queue.player.playerIndex + " " + gameQueue.building + " at " + gameQueue.otherBuilding);
                                    }
                                }
                                else if (gameQueue.pointPreference != null)
                                {
                                    GameData.Instance.logger.Log(-1, ScriptService.className, "about to call placeBuildingClosest " + queue.player.playerIndex + " " + gameQueue.building + " " + gameQueue.pointPreference + " " + gameQueue.maxDiggingEffort + " "+ gameQueue.maxDistance);
                                    GameData.Instance.logger.Log(-1, ScriptService.className, "functions " + GameData.Instance.buildingFunctions);
                                    if (!GameData.Instance.buildingFunctions.PlaceBuildingClosestToPreference((sbyte)queue.player.playerIndex, gameQueue.building, gameQueue.pointPreference, gameQueue.maxDiggingEffort, gameQueue.maxDistance, gameQueue.minDistanceToSameBuilding))
                                    {
                                        GameData.Instance.logger.Log(-1, ScriptService.className, "ERROR cannot place building close to preference" + gameQueue.pointPreference) ;
                                        break;
                                    }
                                    else
                                    {
                                        buildingsCreated++;
                                        GameData.Instance.logger.Log(-1, ScriptService.className, "building placed at preference:" + queue.player.playerIndex + " " + gameQueue.building + " at " + gameQueue.pointPreference);
                                    }
                                }
                                else if (gameQueue.ressource != null)
                                {
                                    GameData.Instance.logger.Log(-1, ScriptService.className, "about to call placeBuilding towards Ressource " + queue.player.playerIndex + " " + gameQueue.building + " " + " " + gameQueue.maxDistance + " " + gameQueue.ressource);
                                    GameData.Instance.logger.Log(-1, ScriptService.className, "functions " + GameData.Instance.buildingFunctions);
                                    if (!GameData.Instance.buildingFunctions.PlaceBuildingExpandingTowardsRessource((sbyte)queue.player.playerIndex, (BuildingType)gameQueue.building, gameQueue.maxDistance, (ImportantResources)gameQueue.ressource))
                                    {
                                        GameData.Instance.logger.Log(-1, ScriptService.className, "ERROR cannot place building at ressource" + gameQueue.ressource);
                                        break;
                                    }
                                    else
                                    {
                                        buildingsCreated++;
                                        GameData.Instance.logger.Log(-1, ScriptService.className, "building placed towards ressource:" + queue.player.playerIndex + " " + gameQueue.building + " to " + gameQueue.ressource);
                                    }
                                }else if (gameQueue.blocker != null)
                                {
                                    GameData.Instance.logger.Log(-1, ScriptService.className, "about to wait until all buildings of type " + queue.player.playerIndex + " " + gameQueue.blocker + " are finished");
                                    GameData.Instance.logger.Log(-1, ScriptService.className, "functions " + GameData.Instance.buildingFunctions);
                                    // A blocker entry holds the queue while any building of the
                                    // blocker type is still in one of the counted states.
                                    List<int> indexesWithBlokingType = GameData.Instance.buildingFunctions.GetBuildingsFromPlayerInStates((sbyte)queue.player.playerIndex, gameQueue.blocker.Value, constructionStatesToLookFor);
                                    if ( indexesWithBlokingType.Count > 0)
                                    {
                                        GameData.Instance.logger.Log(-1, ScriptService.className, "Blocking. waiting for "+indexesWithBlokingType.Count+" buildings to finish");
                                        break;
                                    }
                                    else
                                    {
                                        // A cleared blocker is counted as created only so that it
                                        // is removed with the placed entries; it does not add a
                                        // building.
                                        buildingsCreated++;
                                        GameData.Instance.logger.Log(-1, ScriptService.className, "blocking resolved:" + queue.player.playerIndex + " " + gameQueue.building + " to " + gameQueue.ressource);
                                    }
                                }
                                else
                                {
                                    // An entry with none of the fields set is also counted, so it
                                    // is dropped from the queue instead of being retried.
                                    buildingsCreated++;
                                    GameData.Instance.logger.Log(-1, ScriptService.className, "nothing matched the build style. Is there trash in the queue?:" + (sbyte)queue.player.playerIndex);
                                }
                                
                            }
                            
                            // Handled entries always form an unbroken prefix of the queue, because
                            // the loop starts at 0 and stops at the first failure. That is why
                            // removing buildingsCreated entries from index 0 removes exactly them.
                            for (var i = 0; i < buildingsCreated; i++)
                            {
                                queue.buildings.RemoveAt(0);
                                GameData.Instance.logger.Log(-1, ScriptService.className, "removing Building from in queue");
                            }
                        }
                    }

                }

                stopWatch.Stop();
                GameData.Instance.logger.Log(-1, ScriptService.className, " Execution time needed " + stopWatch.ElapsedMilliseconds + " ms");                              
            }
            else
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " skip execution. nothing to do.");
            }
            return true;
        }

        public ServiceTyp GetServiceTyp()
        {
            return ServiceTyp.SCRIPT_SERVICE;
        }

        /// <summary>
        /// Returns the coordinate with the smallest Utilities.GetDistance to the settler, or null
        /// for an empty list. With the strict comparison, the earliest of two equally near
        /// coordinates wins.
        /// </summary>
        private Coord? getCoordWithShortestDistance(List<Coord> jobCordsToCapture, Coord settlerCoord)
        {
            Coord? selectedCoord = null;
            int currentShortestDistance = int.MaxValue;
            for (int i = 0; i < jobCordsToCapture.Count; i++)
            {
                Coord elementAt = jobCordsToCapture.ElementAt(i);
                int distance = Utilities.GetDistance(settlerCoord, elementAt);
                if (distance < currentShortestDistance)
                {
                    selectedCoord = elementAt;
                    currentShortestDistance = distance;
                }
            }
            GameData.Instance.logger.Log(-1, ScriptService.className, " currentShortestDistance " + currentShortestDistance);
            return selectedCoord;
        }

        /// <summary>
        /// Called from outside this class; the job is advanced on each executing Run until it
        /// reports that it is finished.
        /// </summary>
        public static void addMovementJob(MovementJob job)
        {
            ScriptService.jobs.AddLast(job);
        }

        /// <summary>
        /// Checks every settler entry of every queued movement job and returns true at the first
        /// match for this settler index.
        /// </summary>
        public static bool InMovementJob(int settlerIndex)
        {
            GameData.Instance.logger.Log(-1, ScriptService.className, "check if settler is already in movejob:" + settlerIndex);
            foreach(MovementJob job in ScriptService.jobs)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, "check job :" + job.uid + " with " + job.jobList.Count + " settlers");
                if (job.jobList.Where(set => set.settlerIndex == settlerIndex).Any())
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "=> true");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Captures only tiles the player can capture inside the area and does not yet own. If
        /// there are none at all, no job is created.
        /// </summary>
        public static void addPioJob(PlayerNumber player, Polygon area, int amount, String variableName, String strat)
        {
            GameData.Instance.logger.Log(-1, ScriptService.className, "add pio job for player: " + player.playerIndex + " to capture area: " + area.name + " with pios: " + amount);
            Coord[] coordsInside = area.capturableCoordinatesInside(player.playerIndex);
            if (coordsInside == null)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, "cant add pio job to capture 'nothing' inside the area");
                return;
            }
            GameData.Instance.logger.Log(-1, ScriptService.className, "found coords inside:" + coordsInside.Length);
            List<Coord> coordsToCapture = new List<Coord>();
            // Tiles already owned are skipped. An empty result still creates a job, which ends on
            // the next executing Run and sets the variable to "True".
            foreach (Coord crd in coordsInside)
            {
                if (GameData.Instance.mapView.GetTile(crd.x, crd.y).owningPlayerIndex != player.playerIndex)
                {
                    coordsToCapture.Add(crd);
                }
            }
            ScriptedPioJob job = new ScriptedPioJob(coordsToCapture, player, area, amount, variableName, strat);
            ScriptService.pioJobs.Add(job);
        }

        /// <summary>
        /// Stores the current game tick with the job, so Run carries it out no earlier than the
        /// next tick.
        /// </summary>
        public static unsafe void addTeleportJob(Point actualSpawnPoint, Point intendedSpawnPoint, SettlerType settlerType, PlayerNumber player, int count)
        {            
            ScriptService.teleportJobs.Add(new ScriptedTeleportJob(actualSpawnPoint, intendedSpawnPoint, settlerType, player, count, ScriptService.gameDataApi->gameTick));
        }

        /// <summary>
        /// Starts a background thread that records player 0's building placements once per second
        /// until Run stops executing. When it ends, the thread writes the recorded build order to a
        /// file.
        /// </summary>
        private void checkBuildingLoggign()
        {
            if (!buildinglogThreadactive)
            {
                Thread thread = new Thread(() =>
                {
                    // The flag is set inside the thread and cleared when the thread finishes, so
                    // later calls do not start another recorder while one is running.
                    buildinglogThreadactive = true;
                    Thread.CurrentThread.IsBackground = true;
                    GameData.Instance.logger.Log(-1, ScriptService.className, "Starting BuildingLogging Thread");
                    // The loop ends when the script is cleared or when Run has not executed for
                    // 2000 ms. Then the log file is written once.
                    while (mapExt != null && (Utilities.CurrentTimeMillis() - lastExecutionTime) < 2000)
                    {
                        Thread.Sleep(1000);
                        try
                        {
                            if (enableBuildingLogginToFile)
                            {
                                // The loop runs to GetMaxBuildingIndex inclusive and keeps only
                                // buildings owned by player index 0 that are placed, being dug, or
                                // at BuildingInProgress_3 or later.
                                for(int index = 0; index <= GameData.Instance.buildingFunctions.GetMaxBuildingIndex(); ++index)
                                {
                                    Building building = GameData.Instance.buildingFunctions.GetBuilding(index);
                                    if (building.owningPlayerIndex == 0)
                                    {
                                        if( building.constructionState == ConstructionState.Placed
                                           || building.constructionState == ConstructionState.DiggingInProgress
                                           || building.constructionState >= ConstructionState.BuildingInProgress_3
                                         ){
                                            int currentTime = GameData.Instance.playerFunctions.GetGameTimeSeconds();
                                            var log = new BuildingLog(building.type, building.center.x, building.center.y, building.owningPlayerIndex);
                                            // A building is recorded once, keyed by type and
                                            // center coordinates. Later sightings of the same
                                            // building on later scans are ignored, so the list
                                            // stays in order of first sighting.
                                            if (collectedBuilding.Where(entry => log.building == entry.building && log.x == entry.x && log.y == entry.y).Count() == 0)
                                            {
                                                GameData.Instance.logger.Log(-1, ScriptService.className, "add building to log: "+building.type+" time:"+currentTime +" "+building.center.x+"/"+building.center.y);

                                                collectedBuilding.AddLast(log);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            GameData.Instance.logger.Log(-1, ScriptService.className, "error logging failed: "+e.Message+" "+e.StackTrace);
                        }

                    }
                    // Writing happens on this thread after recording has stopped, so the list is
                    // complete when it is serialized.
                    this.writeLogBuildingJSON();
                    buildinglogThreadactive = false;
                    GameData.Instance.logger.Log(-1, ScriptService.className, "Shutting down buildLogging Thread. Game not running anymore");
                });
                thread.Start();
            }
        }

        private static Boolean buildinglogThreadactive = false;

        private LinkedList<BuildingLog> collectedBuilding = new LinkedList<BuildingLog>();

        /// <summary>
        /// Replaces Map/buildorderlog-&lt;map&gt;.log. It writes one point polygon per recorded
        /// building, each followed by a comma, and then a condition whose actions queue those
        /// buildings in the recorded order.
        /// </summary>
        private void writeLogBuildingJSON()
        {
            GameData.Instance.logger.Log(-1, ScriptService.className, "Writing buildlog file");
            // Backslashes are removed from the map name so that it forms a single file name inside
            // Map.
            String mapNameForFile = ScriptService.mapName.Replace("\\", "");
            if( File.Exists("Map/buildorderlog-" + mapNameForFile + ".log"))
            {
                File.Delete("Map/buildorderlog-" + mapNameForFile + ".log");
            }
            StreamWriter streamWriter = File.AppendText("Map/buildorderlog-" + mapNameForFile+".log");

            if (this.enableBuildingLogginToFile)
            {
                foreach (Polygon poly in this.createPoints(collectedBuilding))
                {
                    String polyToAppend = Newtonsoft.Json.JsonConvert.SerializeObject(poly);
                    streamWriter.WriteLine(polyToAppend + ",\n");
                }

                // conditionString is written as the fixed text REPLACEME and the condition id as
                // 0.
                String json = Newtonsoft.Json.JsonConvert.SerializeObject(new Condition() {
                    name = "RecordedBuildorder",
                    conditionString = "REPLACEME",
                    id = 0,
                    actions = this.generateBuildOrderActionFromLog(collectedBuilding)
                });
                streamWriter.WriteLine(json);
                streamWriter.Close();

            }
        }

        /// <summary>
        /// Builds one single-point polygon per recorded building, numbered by its position in the
        /// list starting at 0.
        /// </summary>
        private Polygon[] createPoints(LinkedList<BuildingLog> collectedBuilding)
        {

            LinkedList<Polygon> polys = new LinkedList<Polygon>();
            int i = 0;
            foreach (BuildingLog log in collectedBuilding)
            {
                //Example Point
                // {"x": 246,"y": 45,"name": "PX1P01"}
                Polygon polygon = new Polygon();
                Point point = new Point();
                point.x = log.x;
                point.y = log.y;
                // Example: the entry at position 2 whose type prints as T gets the point name "T2"
                // and the polygon name "P0T2".
                point.name = log.building.ToString()+i;
                polygon.name = "P0"+log.building.ToString()+i;
                polygon.type = Polygon.TYPE_POINT;
                polygon.points = new Point[1];
                polygon.points[0] = point;
                polys.AddLast(polygon);
                i++;
            }

            return polys.ToArray();
        }

        /// <summary>
        /// Turns each recorded building into an action that adds it to a building queue at its
        /// point polygon. Ids run 0, 1, 2 and so on in recording order.
        /// </summary>
        private ScriptAction[] generateBuildOrderActionFromLog(LinkedList<BuildingLog> collectedBuilding)
        {
            LinkedList<ScriptAction> actions = new LinkedList<ScriptAction>();
            int id = 0;
            int index = 0;
            foreach (BuildingLog log in collectedBuilding)
            {
                ScriptAction action = new ScriptAction();
                action.id = id;
                action.actionName = ScriptAction.listOfActions[ScriptAction.ADD_BUILDING_TO_QUEUE_BY_POINT];
                // The polygon name "P0" + type + index matches the one createPoints gives the same
                // entry, because both walk the same list from index 0. The other fields of the
                // parameter string are fixed.
                action.parameters = ("1;Any;" + log.building + ";P0" + log.building+index + ";3");
                actions.AddLast(action);
                id++;
                index++;
            }

            return actions.ToArray();
        }
    }
}
