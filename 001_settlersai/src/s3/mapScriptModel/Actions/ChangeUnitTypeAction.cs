/*
 * Reads a script action that changes the type of selected units in place. parse and the unit
 * selection follow the same field layout as the owner change: player, amount, area, states, types
 * and optional hit-point test. Here field 7 carries the target type. execute writes the new type
 * through the unsafe gameDataApi pointer, but only for units whose current state is in a fixed
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using settlers_ai.common;
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.s3.mapScriptModel;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
	public class ChangeUnitTypeAction : ScriptActionBase
	{
		private Polygon area;

		private PlayerNumber player;
		private SettlerType[] settlerTypes;
		private int amount;
		private SettlerState[] settlerStates;
		private bool areaNegated;
		private String hpOperator = ">=";
		private int hp;
		private SettlerType newType;

		/// <summary>
		/// Units are retyped only while in one of these idle, moving or tower states; units in any
		/// other state keep their type.
		/// </summary>
		private static readonly List<ushort> statesAllowingConvert = new List<ushort>()
		{
			(ushort)SettlerState.SETTLER_STATE_IDLE, (ushort)SettlerState.SETTLER_STATE_MOVING, (ushort)SettlerState.SOLDIER_IDLE_STATE, (ushort)SettlerState.SWORD_IN_TOWER_STATE, (ushort)SettlerState.SOLDIER_ATTACKING_UNIT_IN_TOWER, (ushort)SettlerState.TOWER_SOLDIER_DEFENDING_IN_DOOR
		};


		public override String isAction()
		{
			return ScriptAction.listOfActions[ScriptAction.CHANGE_UNIT_TYPE];
		}

		public override bool parse(String parameterString)
		{
			try
			{
				String[] split = parameterString.Split(';');

				GameData.Instance.logger.Log(-1, ScriptService.className, " parse Action: changeUnitType:" + parameterString);

				player = new PlayerNumber(split[0]);
				amount = int.Parse(split[1]);

				try
				{
					areaNegated = split[2].StartsWith("!");
					if (areaNegated)
					{
						area = ScriptService.areaMap[split[2].Substring(1)];
					}
					else
					{
						area = ScriptService.areaMap[split[2]];
					}
				}
				catch (Exception)
				{
					GameData.Instance.logger.Log(-1, ScriptService.className, split[2] + " area does not exist. asume whole map");
				}

				String[] typeStrings = split[3].Split('|');
				settlerStates = new SettlerState[typeStrings.Length];

				for (int i = 0; i < typeStrings.Length; i++)
				{
					settlerStates[i] = (SettlerState)Enum.Parse(typeof(SettlerState), typeStrings[i]);
				}

				typeStrings = split[4].Split('|');
				settlerTypes = new SettlerType[typeStrings.Length];

				for (int i = 0; i < typeStrings.Length; i++)
				{
					settlerTypes[i] = (SettlerType)Enum.Parse(typeof(SettlerType), typeStrings[i]);
				}

				// The new type is always read from field 7, so at least eight fields are needed; a
				// shorter string throws and parse returns false.
				if (split.Length > 6)
				{
					hpOperator = split[5];
					hp = int.Parse(split[6]);
				}
				newType = (SettlerType)Enum.Parse(typeof(SettlerType), split[7]);
				// Rejecting TowerDoor here makes parse return false, so the action is never built
				// with that target.
				if (newType == SettlerType.TowerDoor)
				{
					throw new Exception("Cant convert to tower doors.");
				}
			}
			catch (Exception e)
			{
				GameData.Instance.logger.Log(-1, ScriptService.className,
					" parsing failed in: " + isAction() + " with: " + parameterString + " error: " + e.StackTrace);
				return false;
			}

			return true;
		}

		public override unsafe bool execute()
		{
			GameData.Instance.logger.Log(-1, ScriptService.className, 
				" change Owner in Area: " + area?.name 
				+ " for player: " + player.playerIndex + " settler: " + settlerTypes.Length + " amount:" + amount + " state: " + settlerStates.Length);

			List<int> states = new List<int>();
			// As in the owner change, SettlerState.Any turns into a null state filter.
			if (settlerStates.Contains(SettlerState.Any))
			{
				states = null;
			}
			else
			{
				foreach (SettlerState settlerState in settlerStates)
				{
					states.Add((int)settlerState);
				}
			}

			List<int> settlerNumbers = GameData.Instance.settlerFunctions.GetUnitsInArea(player, settlerTypes, area, amount, states, areaNegated, hpOperator, hp);
			GameData.Instance.logger.Log(-1, ScriptService.className, " selected unit count from Area:" + settlerNumbers.Count);

			if (settlerNumbers.Count == 0)
			{
				return true;
			}
			foreach (int number in settlerNumbers)
			{
				// The state is read from the live settler record at execute time, not from the
				// selection query, so a unit that has changed state is skipped.
				if (statesAllowingConvert.Contains(ScriptService.gameDataApi->settlers[number].currentState))
				{
					ScriptService.gameDataApi->settlers[number].type = newType;
				}
			}

			return true;
		}
	}
}
