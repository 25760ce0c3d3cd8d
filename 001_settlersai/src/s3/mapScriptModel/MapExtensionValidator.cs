/*
 * Checks a loaded MapExtension script and gathers readable warnings and errors into one string.
 * validate runs the polygon, trigger and condition passes in that order and concatenates their
 * text. It returns null when nothing is found, and a version above 6 stops it before any pass
 * runs. The trigger and condition passes get expected parameter names from Parameters. When the
 * counts differ they fall back to a compat list, then check each supplied value, or each '|'
 * alternative, with Parameters.checkPossibleValuesForParam. getVariableNameUsageInSetVariable lets
 * some otherwise unknown values through when a set-variable action elsewhere in the script begins
 * with them.
 */
using settlers_ai.services;
using System;
using System.Linq;

namespace settlers_ai.s3.mapScriptModel
{
    public class MapExtensionValidator
    {
        /// <summary>
        /// Public and mutable; it is used as the logger tag by the exception path and the condition
        /// pass.
        /// </summary>
        public static string className = "ScriptValidation";
        /// <summary>
        /// Callers get null on success, or newline-terminated messages. Each message is prefixed
        /// with its kind in parentheses and the index of the offending polygon, trigger or
        /// condition. The start-of-validation log line uses ScriptService's tag, not this class's.
        /// </summary>
        public static string validate(MapExtension mapExtension)
        {
            GameData.Instance.logger.Log(-1, ScriptService.className, " starting validation.");
            // Versions up to 6 proceed; anything higher returns this single message at once, and
            // no pass runs.
            if (mapExtension.version > 6)
            {
                return "Version: " + mapExtension.version + " not supported. Aborting script execution";
            }
            var returnValue = "";

            // An exception in any pass keeps the text from the earlier passes and skips the later
            // ones. It then appends the exception message and stack trace, so the result is
            // non-null.
            try
            {
                returnValue += validatePolygons(mapExtension);
                returnValue += validateTrigger(mapExtension);
                returnValue += validateConditions(mapExtension);
            }
            catch (Exception e)
            {
                returnValue += "validation failed because of exception: " + e.Message + " " + e.StackTrace;
                GameData.Instance.logger.Log(-1, className, "validation failed because of exception: " + e.Message + " " + e.StackTrace);
            }
            // Empty text becomes null, so callers test for null rather than for an empty string.
            if (returnValue.Equals(""))
            {
                return null;
            }
            else
            {
                return returnValue;
            }
        }


        /// <summary>
        /// Minimum point counts depend on the type: AREA needs 3, PATH needs 2, and POINT needs
        /// exactly 1, with zero and more than one each giving their own warning. Polygons of any
        /// other type are not checked. Only warnings come out of this pass.
        /// </summary>
        public static string validatePolygons(MapExtension mapExtension)
        {
            string returnValue = "";
            for (int i = 0; i < mapExtension.polygons.Length; i++)
            {
                if (mapExtension.polygons[i].type == Polygon.TYPE_AREA)
                {
                    if (mapExtension.polygons[i].points.Length < 3)
                    {
                        returnValue += "(Area) WARNING: " + i + "(" + mapExtension.polygons[i].name + ") needs at least 3 points to make sense" + "\n";
                    }
                }
                else if (mapExtension.polygons[i].type == Polygon.TYPE_PATH)
                {
                    if (mapExtension.polygons[i].points.Length < 2)
                    {
                        returnValue += "(Path) WARNING: " + i + "(" + mapExtension.polygons[i].name + ") needs at least 2 points to make sense" + "\n";
                    }
                }
                else if (mapExtension.polygons[i].type == Polygon.TYPE_POINT)
                {
                    if (mapExtension.polygons[i].points.Length < 1)
                    {
                        returnValue += "(Point) WARNING: " + i + "(" + mapExtension.polygons[i].name + ") needs at least 1 points to make sense" + "\n";
                    }
                    if (mapExtension.polygons[i].points.Length > 1)
                    {
                        returnValue += "(Point) WARNING: " + i + "(" + mapExtension.polygons[i].name + ") has too many points. Everything after the first will be ignored " + "\n";
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// For each trigger, checks its operator and then matches the supplied parameters against
        /// the names Parameters expects for its conditionVariable.
        /// </summary>
        public static string validateTrigger(MapExtension mapExtension)
        {
            string returnValue = "";
            for (int i = 0; i < mapExtension.triggers.Length; i++)
            {
                // A conditionVariable outside the built-in trigger list is looked up among
                // set-variable actions, but this lookup adds no message here.
                if (!Trigger.listOfTriggers.Contains(mapExtension.triggers[i].conditionVariable))
                {
                    //search in Variables
                    var search = mapExtension.triggers[i].conditionVariable;
                    getVariableNameUsageInSetVariable(search, mapExtension);
                }

                // This is a substring test against the space-separated operator list, so each
                // listed operator such as ">=" or "%" passes.
                if (!("== >= <= != > < %".Contains(mapExtension.triggers[i].operatorSign)))
                {
                    returnValue += "(Trigger) ERROR:  " + i + "(" + mapExtension.triggers[i].name + ") Operator Sign unknown " + mapExtension.triggers[i].operatorSign + "\n";
                }

                // Parameter lists are ';'-separated with empty entries dropped, so "a;;b" counts
                // as 2 supplied values.
                var neededParameters = Parameters.neededParametersForVariable(mapExtension.triggers[i].conditionVariable).Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                var neededParametersCompat = Parameters.neededParametersForVariableCompat(mapExtension.triggers[i].conditionVariable).Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                var suppliedParameters = mapExtension.triggers[i].parameters.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

                // Counts are first compared against the regular list. If that differs, the compat
                // list is tried and its names are used for the value checks. An "M ERROR" is
                // raised only when both differ, and it reports the regular count. Example: 3
                // needed, 2 compat and 2 supplied takes the compat branch.
                if (neededParameters.Length != suppliedParameters.Length)
                {
                    if (neededParametersCompat.Length != suppliedParameters.Length)
                    {
                        returnValue += "(Trigger) M ERROR: " + i + "(" + mapExtension.triggers[i].name + ") Parameter Count not matching. needed:" + neededParameters.Length + " actual:" + suppliedParameters.Length + "\n";
                    }
                    else
                    {
                        // Lets check if all supplied arguments are strings only... 
                        // thats cool in that case no neededParameters will be checked.
                        for (var x = 0; x < neededParametersCompat.Length; x++)
                        {
                            // A value such as "a|b|c" is checked alternative by alternative, and
                            // each failing alternative adds its own error line.
                            if (suppliedParameters[x] != null && suppliedParameters[x].Contains("|"))
                            {
                                // this is a list of possible values. check each one.
                                var possibleValues = suppliedParameters[x].Split('|');
                                for (var d = 0; d < possibleValues.Length; d++)
                                {
                                    var result = Parameters.checkPossibleValuesForParam(neededParametersCompat[x], possibleValues[d], mapExtension);
                                    if (!result)
                                    {
                                        returnValue += "(Trigger) M ERROR: " + i + "(" + mapExtension.triggers[i].name + ") Parameter: " + x + " Parameter " + neededParametersCompat[x] + " not in known values " + possibleValues[d] + "\n";
                                    }
                                }
                            }
                            else
                            {
                                var result = Parameters.checkPossibleValuesForParam(neededParametersCompat[x], suppliedParameters[x], mapExtension);
                                if (!result)
                                {
                                    returnValue += "(Trigger) M ERROR: " + i + "(" + mapExtension.triggers[i].name + ") Parameter: " + x + " Parameter " + neededParametersCompat[x] + " not in known values " + suppliedParameters[x] + "\n";
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The counts match here, so index x is valid in both arrays.
                    for (var x = 0; x < neededParameters.Length; x++)
                    {
                        if (suppliedParameters[x] != null && suppliedParameters[x].Contains("|"))
                        {
                            // this is a list of possible values. check each one.
                            var possibleValues = suppliedParameters[x].Split('|');
                            for (var d = 0; d < possibleValues.Length; d++)
                            {
                                var result = Parameters.checkPossibleValuesForParam(neededParameters[x], possibleValues[d], mapExtension);
                                if (!result)
                                {
                                    returnValue += "(Trigger) ERROR: " + i + "(" + mapExtension.triggers[i].name + ") Parameter: " + x + " Parameter " + neededParameters[x] + " not in known values " + possibleValues[d] + "\n";
                                }
                            }
                        }
                        else
                        {
                            var result = Parameters.checkPossibleValuesForParam(neededParameters[x], suppliedParameters[x], mapExtension);
                            if (!result)
                            {
                                returnValue += "(Trigger) ERROR: " + i + "(" + mapExtension.triggers[i].name + ") Parameter: " + x + " Parameter " + neededParameters[x] + " not in known values " + suppliedParameters[x] + "\n";
                            }
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Returns true as soon as an action in any condition is the set-variable action and its
        /// whole parameter string begins with searchForName. It is a prefix match, so "Gold"
        /// matches parameters starting "GoldCount". The !found guards end both loops at the first
        /// hit.
        /// </summary>
        private static bool getVariableNameUsageInSetVariable(string searchForName, MapExtension mapExtension)
        {

            var found = false;

            for (int j = 0; !found && j < mapExtension.conditions.Length; j++)
            {
                for (int i2 = 0; !found && i2 < mapExtension.conditions[j].actions.Length; i2++)
                {
                    if (mapExtension.conditions[j].actions[i2].actionName == ScriptAction.listOfActions[ScriptAction.SET_VARIABLE] && mapExtension.conditions[j].actions[i2].parameters.StartsWith(searchForName))
                    {
                        found = true;
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// For each condition, checks that every atomic term of its expression names a trigger,
        /// that each action name is known, and that the action parameters fit the expected names.
        /// </summary>
        public static string validateConditions(MapExtension mapExtension)
        {
            string returnValue = "";
            for (int i = 0; i < mapExtension.conditions.Length; i++)
            {
                //first semantic analysis in Conditions because of their length ;-)

                GameData.Instance.logger.Log(-1, className, "check Condition: " + i);
                // { && and list } { || or list }
                var conditionsANDList = mapExtension.conditions[i].conditionString.Split(new[] { "&&" }, StringSplitOptions.RemoveEmptyEntries);
                // The expression is split on "&&", and each piece is then split on "||", giving
                // atomic terms. Nothing is trimmed or grouped, so a term must equal a trigger name
                // exactly, optionally with a leading '!'. Example: "a&&!b||c" yields the terms
                // "a", "!b" and "c".
                for (int j = 0; j < conditionsANDList.Length; j++)
                {
                    GameData.Instance.logger.Log(-1, className, "check Condition: " + i + " ands: " + j);
                    var triggerORList = (conditionsANDList[j].Split(new[] { "||" }, StringSplitOptions.RemoveEmptyEntries));
                    for (int j2 = 0; j2 < triggerORList.Length; j2++)
                    {
                        GameData.Instance.logger.Log(-1, className, "check Condition: " + i + " ands: " + j + " atomic:" + j2);
                        var triggerFound = false;
                        // Scans the triggers until a name equals the term, or equals the term with
                        // its leading '!' removed.
                        for (int k = 0; !triggerFound && k < mapExtension.triggers.Length; k++)
                        {
                            GameData.Instance.logger.Log(-1, className, "check Condition: " + i + " ands: " + j + " atomic:" + j2 + " search for trigger:" + k + " " + triggerORList[j2]);
                            if (
                                mapExtension.triggers[k].name == triggerORList[j2] ||
                                (
                                    triggerORList[j2].StartsWith("!") &&
                                    mapExtension.triggers[k].name == triggerORList[j2].Substring(1)
                                )
                              )
                            {
                                triggerFound = true;
                            }
                        }

                        // This check sits inside the term loop, so the warning is repeated once
                        // for each atomic term of the condition.
                        if (mapExtension.conditions[i].name.StartsWith("_"))
                        {
                            returnValue += "(Condition) WARNING:  " + i + "(" + mapExtension.conditions[i].name + ") starts with _. This is reserved for runtime Conditions.\n";
                        }

                        if (!triggerFound)
                        {
                            GameData.Instance.logger.Log(-1, className, "check Condition: " + i + " ands: " + j + " atomic:" + j2 + " search for trigger:" + triggerORList[j2] + " did not find it :(");
                            returnValue += "(Condition) ERROR: " + i + " (" + mapExtension.conditions[i].name + ") cant find Trigger in Condition for :" + triggerORList[j2] + " \n";
                        }
                    }
                }
                // Action checks run after all the terms have been checked. An unknown action name
                // is reported, and that action's parameters are not checked.
                for (int j = 0; j < mapExtension.conditions[i].actions.Length; j++)
                {
                    GameData.Instance.logger.Log(-1, className, "check Condition: " + i + " action: " + j);
                    if (!ScriptAction.listOfActions.Contains(mapExtension.conditions[i].actions[j].actionName))
                    {
                        returnValue += "(Condition) ERROR: " + i + " (" + mapExtension.conditions[i].name + ") cant resolve Action in Condition for :" + j + " " + mapExtension.conditions[i].actions[j].actionName + " \n";
                    }
                    else
                    {
                        var neededParameters = Parameters.neededParametersForAction(mapExtension.conditions[i].actions[j].actionName).Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                        var neededParametersCompat = Parameters.neededParametersForActionCompat(mapExtension.conditions[i].actions[j].actionName).Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                        var suppliedParameters = mapExtension.conditions[i].actions[j].parameters.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

                        // The mismatch branch applies only when the counts differ, the action is
                        // not removeCondition, and more than one value is supplied. Zero or one
                        // supplied value, or removeCondition, falls to the matched-count branch,
                        // whose loop guards x against the supplied length.
                        if (neededParameters.Length != suppliedParameters.Length && mapExtension.conditions[i].actions[j].actionName != "removeCondition" && suppliedParameters.Length > 1)
                        {
                            // The repeated removeCondition and length tests are already true at
                            // this point, so only the compat count decides between an error and a
                            // check against the compat names.
                            if (neededParametersCompat.Length != suppliedParameters.Length && mapExtension.conditions[i].actions[j].actionName != "removeCondition" && suppliedParameters.Length > 1)
                            {
                                returnValue += "(Condition) M ERROR: " + i + "(" + mapExtension.conditions[i].name + ") Parameter Count for Action '" + mapExtension.conditions[i].actions[j].actionName + "' not matching. needed:" + neededParameters.Length + " actual:" + suppliedParameters.Length + "\n";
                            }
                            else
                            {
                                // Lets check if all supplied arguments are strings only... 
                                // thats cool in that case no neededParameters will be checked.
                                for (var x = 0; x < neededParametersCompat.Length; x++)
                                {

                                    // Here the compat count equals the supplied count, and that
                                    // count is more than one, so suppliedParameters[x] exists for
                                    // every x.
                                    if (suppliedParameters.Length != 0 && suppliedParameters[x].Contains("|"))
                                    {
                                        // this is a list of possible values. check each one.
                                        var possibleValues = suppliedParameters[x].Split('|');
                                        for (var d = 0; d < possibleValues.Length; d++)
                                        {
                                            var result = Parameters.checkPossibleValuesForParam(neededParametersCompat[x], possibleValues[d], mapExtension);
                                            if (!result)
                                            {
                                                returnValue += "(Condition) ERROR: " + i + "(" + mapExtension.conditions[i].name + ") action:" + j + " (" + mapExtension.conditions[i].actions[j].actionName + ") Parameter: " + x + " Parameter " + neededParametersCompat[x] + " not in known values " + possibleValues[d] + "\n";
                                            }
                                        }

                                    }
                                    else
                                    {
                                        GameData.Instance.logger.Log(-1, className, "check Condition: " + i + " action: " + j + " parameter possible values at:" + x);
                                        if (suppliedParameters.Length != 0 && x < suppliedParameters.Length && suppliedParameters[x] != "")
                                        {
                                            var result = Parameters.checkPossibleValuesForParam(neededParametersCompat[x], suppliedParameters[x], mapExtension);
                                            // A value that Parameters rejects can still pass.
                                            // Text, NewValue and Variable accept any value of 1 to
                                            // 100 characters and only warn outside that range.
                                            // Other names accept a value that some set-variable
                                            // action's parameters start with.
                                            if (!result)
                                            {
                                                //Wildcard allowed everything  else if need to be checked
                                                if (
                                                neededParametersCompat[x] == "Text" ||
                                                neededParametersCompat[x] == "NewValue" ||
                                                neededParametersCompat[x] == "Variable")
                                                {
                                                    // check length
                                                    if (suppliedParameters[x].Length <= 0 || suppliedParameters[x].Length > 100)
                                                    {
                                                        returnValue += "(Condition) WARNING: " + i + "(" + mapExtension.conditions[i].name + ") Parameter: " + x + " Parameter " + neededParametersCompat[x] + " length outside of accepted range (1 - 100 characters) " + suppliedParameters[x].Length + "\n";
                                                    }
                                                }
                                                else if (!getVariableNameUsageInSetVariable(suppliedParameters[x], mapExtension))
                                                {
                                                    returnValue += "(Condition) ERROR: " + i + "(" + mapExtension.conditions[i].name + ") action:" + j + " (" + mapExtension.conditions[i].actions[j].actionName + ") Parameter: " + x + " Parameter " + neededParametersCompat[x] + " not in known values " + suppliedParameters[x] + "\n";
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Iterates the regular names. When fewer values are supplied than
                            // needed, the x < suppliedParameters.Length guards skip the missing
                            // positions without any message.
                            for (var x = 0; x < neededParameters.Length; x++)
                            {

                                if (suppliedParameters.Length != 0 && x < suppliedParameters.Length && suppliedParameters[x].Contains("|"))
                                {
                                    // this is a list of possible values. check each one.
                                    var possibleValues = suppliedParameters[x].Split('|');
                                    for (var d = 0; d < possibleValues.Length; d++)
                                    {
                                        var result = Parameters.checkPossibleValuesForParam(neededParameters[x], possibleValues[d], mapExtension);
                                        if (!result)
                                        {
                                            returnValue += "(Condition) ERROR: " + i + "(" + mapExtension.conditions[i].name + ") action:" + j + " (" + mapExtension.conditions[i].actions[j].actionName + ") Parameter: " + x + " Parameter " + neededParameters[x] + " not in known values " + possibleValues[d] + "\n";
                                        }
                                    }
                                }
                                else
                                {
                                    GameData.Instance.logger.Log(-1, className, "check Condition: " + i + " action: " + j + " parameter possible values at:" + x);
                                    if (suppliedParameters.Length != 0 && x < suppliedParameters.Length && suppliedParameters[x] != "")
                                    {
                                        var result = Parameters.checkPossibleValuesForParam(neededParameters[x], suppliedParameters[x], mapExtension);
                                        // Same fallback as in the compat branch: a free-text name
                                        // gets only a length warning outside 1 to 100 characters,
                                        // and other names pass if a set-variable action's
                                        // parameters start with the value.
                                        if (!result)
                                        {
                                            //Wildcard allowed everything  else if need to be checked
                                            if (neededParameters[x] == "Text" || neededParameters[x] == "NewValue" || neededParameters[x] == "Variable")
                                            {
                                                // check length
                                                if (suppliedParameters[x].Length <= 0 || suppliedParameters[x].Length > 100)
                                                {
                                                    returnValue += "(Condition) WARNING: " + i + "(" + mapExtension.conditions[i].name + ") Parameter: " + x + " Parameter " + neededParameters[x] + " length outside of accepted range (1 - 100 characters) " + suppliedParameters[x].Length + "\n";
                                                }
                                            }
                                            else if (!getVariableNameUsageInSetVariable(suppliedParameters[x], mapExtension))
                                            {
                                                returnValue += "(Condition) ERROR: " + i + "(" + mapExtension.conditions[i].name + ") action:" + j + " (" + mapExtension.conditions[i].actions[j].actionName + ") Parameter: " + x + " Parameter " + neededParameters[x] + " not in known values " + suppliedParameters[x] + "\n";
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }

                }
            }

            // The messages of all conditions concatenated, or an empty string when there are none.
            return returnValue;
        }

    }
}
