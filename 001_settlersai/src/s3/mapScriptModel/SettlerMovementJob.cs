/*
 * Tracks a settler sent toward a target and checks it against the live settler table at
 * ScriptService.gameDataApi: whether it has arrived near the last sent point, and whether its slot
 * still holds the same settler.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel {
	public class SettlerMovementJob {
		public int positionOfPath;
		public int settlerIndex;
		public SettlerType type;
		public int playerIndex;
		public int lastSendX;
		public int lastSendY;
		public Race race;
		/// <summary>
		/// Not set by the constructor, so it starts at 0.
		/// </summary>
		public short retryCount;

		public SettlerMovementJob(int settlerIndex, SettlerType type, int playerIndex, int lastSentPositionIndex,
			int lastSendX, int lastSendY, Race race) {
			this.settlerIndex = settlerIndex;
			this.type = type;
			this.positionOfPath = lastSentPositionIndex;
			this.playerIndex = playerIndex;
			this.lastSendX = lastSendX;
			this.lastSendY = lastSendY;
			this.race = race;
		}
		/// <summary>
		/// Arrival means being inside an inclusive box of ±5 around the last sent point, or ±10
		/// while currentState is 55. Sent to (100,100), a settler at (105,95) has arrived; one at
		/// (108,100) has arrived only in state 55. Indexes above maxSettlerIndex give false.
		/// </summary>
		public unsafe bool reachedDestination() {
			if (settlerIndex <= ScriptService.gameDataApi->maxSettlerIndex) {
				Settler s = ScriptService.gameDataApi->settlers[settlerIndex];

				if (((s.currentCoord.x >= lastSendX - 5 &&
				     s.currentCoord.y >= lastSendY - 5 &&
				     s.currentCoord.x <= lastSendX + 5 &&
				     s.currentCoord.y <= lastSendY + 5) || 
				     (s.currentState == 55 &&
				     s.currentCoord.x >= lastSendX - 10 &&
				     s.currentCoord.y >= lastSendY - 10 &&
				     s.currentCoord.x <= lastSendX + 10 &&
				     s.currentCoord.y <= lastSendY + 10))) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true, and logs, when the index is out of range or the slot is dead, empty, or
		/// differs in type, owner or race; false means the same settler is still there.
		/// </summary>
		public unsafe bool settlerIsSameTypeAndOwner() {
			if (settlerIndex < 0 || settlerIndex> ScriptService.gameDataApi->maxSettlerIndex) {
				GameData.Instance.logger.Log(-1, ScriptService.className, settlerIndex.ToString()+" > "+ScriptService.gameDataApi->maxSettlerIndex.ToString());

				return true;
			}
			if (settlerIndex <= ScriptService.gameDataApi->maxSettlerIndex) {
				Settler s = ScriptService.gameDataApi->settlers[settlerIndex];
				if (s.healthPoints == 0 || s.type != type || s.owningPlayerIndex != playerIndex||s.owningPlayerIndex == -1|| s.race != race) {
					GameData.Instance.logger.Log(-1, ScriptService.className, s.type.ToString() + "!=" + type.ToString() + " player: "+s.owningPlayerIndex.ToString()+" !="+playerIndex.ToString());
					
					return true;
				}
			}
			return false;
		}
	}
}
