/*
 * Reads a script action that moves a player's units, filtered by area, state, type and an optional
 * hit-point test, to another player. parse fills the fields from a ';'-separated string. execute
 * selects the units through settlerFunctions.GetUnitsInArea and writes the new owner and race
 * straight into the game's settler records through the unsafe gameDataApi pointer.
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
	public class ChangeUnitOwnerAction : ScriptActionBase
	{
		private Polygon area;

		private PlayerNumber player;
		private SettlerType[] settlerTypes;
		private int amount;
		private SettlerState[] settlerStates;
		private bool areaNegated;
		/// <summary>
		/// Keeps "&gt;=" with hp 0 unless the optional hit-point fields are present.
		/// </summary>
		private String hpOperator = ">=";
		private int hp;
		private PlayerNumber newPlayer;

		public override String isAction()
		{
			return ScriptAction.listOfActions[ScriptAction.CHANGE_UNIT_OWNER];
		}

		public override bool parse(String parameterString)
		{
			try
			{
				// Fields: player, amount, area (with an optional leading "!"), states, types, then
				// optionally hp operator and hp, with the new owner last.
				String[] split = parameterString.Split(';');

				GameData.Instance.logger.Log(-1, ScriptService.className, " parse Action: ACTION_MOVEUNITSToPoint:" + split[2]);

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
					// Only logged; area stays null and is handed to GetUnitsInArea unchanged.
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

				// Six fields skip this block; eight fields read the operator from field 5 and the
				// hit points from field 6.
				if (split.Length > 6)
				{
					hpOperator = split[5];
					hp = int.Parse(split[6]);
				}
				// The new owner is always read from the last field, with or without the hp fields.
				newPlayer = new PlayerNumber(split[split.Length - 1]);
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
				"UNSAFE change Owner in Area: " + area?.name
				+ " for player: " + player.playerIndex + " settler: " + settlerTypes.Length + " amount:" + amount + " state: " + settlerStates.Length);

			List<int> states = new List<int>();
			// If the list contains SettlerState.Any, null is passed instead of a state list.
			if(settlerStates.Contains(SettlerState.Any))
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

			List<int> settlerNumbers = GameData.Instance.settlerFunctions.GetUnitsInArea(player, settlerTypes, area, amount, states, areaNegated,hpOperator,hp);
			GameData.Instance.logger.Log(-1, ScriptService.className, " selected unit count from Area:" + settlerNumbers.Count);

			if (settlerNumbers.Count == 0)
			{
				return true;
			}

			// A new owner index outside 0 to playerCountInGame-1, or one marked anyPlayer, leaves
			// every unit unchanged but still reports success.
			if (newPlayer.playerIndex >= ScriptService.playerCountInGame || newPlayer.playerIndex < 0 || newPlayer.anyPlayer)
			{
				return true;
			}
			else
			{
				Race race = GameData.Instance.playerFunctions.GetPlayer(newPlayer.playerIndex).race;
				foreach (int i in settlerNumbers)
				{
					Settler settler = GameData.Instance.settlerFunctions.GetSettler(i);
					// Units with owner -1 and units the new player already owns are skipped.
					if (settler.owningPlayerIndex != -1 && settler.owningPlayerIndex != newPlayer.playerIndex)
					{
						// Owner and race are written together, so the unit takes on the new
						// owner's race.
						ScriptService.gameDataApi->settlers[i].owningPlayerIndex = (sbyte)newPlayer.playerIndex;
						ScriptService.gameDataApi->settlers[i].race = race;
					}
				}
			}

			return true;
		}
	}
}
