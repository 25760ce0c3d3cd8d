/*
 * Moves a group of settlers along a scripted path polygon, one point at a time. addOrUpdateSettler
 * registers or updates a per-settler SettlerMovementJob with its path index and last sent target.
 * checkAndAdvanceSettlers is then called repeatedly and reads each settler from the shared game
 * data. It drops jobs that are finished or whose settler is gone, and sends the next point once
 * the current one is reached. It re-sends the current point when the settler is in a re-send
 * state. The group is still active while checkAndAdvanceSettlers returns true.
 */
using settlers_ai.s3.api;
using settlers_ai.services;
using System.Collections.Generic;
using System.Linq;

namespace settlers_ai.s3.mapScriptModel
{
    public class MovementJob
    {
        /// <summary>
        /// The ordered points the settlers visit; index points.Length - 1 is the end of the route.
        /// </summary>
        private Polygon path;

        public int uid;
        public List<SettlerMovementJob> jobList = new List<SettlerMovementJob>();

        /// <summary>
        /// Passed unchanged to every MoveSettler call this job makes.
        /// </summary>
        private MoveMode mode;

        /// <summary>
        /// Settler states that trigger a re-send of the current target. The list is static, so
        /// every MovementJob shares it, and the constructor fills it.
        /// </summary>
        private static readonly List<ushort> needToMoveAgainStates = new List<ushort>();
        /// <summary>
        /// Counter shared by all instances; each new job takes the next value as its uid, so the
        /// first job gets 1 and the second gets 2.
        /// </summary>
        public static int movementJobCount = 0;

        public MovementJob(Polygon path, MoveMode mode)
        {
            this.path = path;
            this.mode = mode;
            uid = movementJobCount + 1;
            movementJobCount += 1;
            needToMoveAgainStates.Add(55); //unknown?
            needToMoveAgainStates.Add(302); // SettlerState_LostTarget SettlerState_Searching
            needToMoveAgainStates.Add(303); //	SettlerState_IdleCollapse 
        }

        /// <summary>
        /// Jobs are keyed by settlerIndex. When a job already exists, only its path index and last
        /// target change, and the type, player and race arguments are ignored. The settler read
        /// from game data is used only for the log line.
        /// </summary>
        public unsafe void addOrUpdateSettler(int settlerIndex, SettlerType type, int playerIndex, int pathIndex, int lastSendX, int lastSendY, Race race)
        {
            var found = jobList.Where(settlermovementJob => settlermovementJob.settlerIndex == settlerIndex).ToList();

            SettlerMovementJob existing = null;
            if (found.Count > 0)
            {
                existing = found.First();
            }

            GameData.Instance.logger.Log(-1, ScriptService.className, "add or update:" + settlerIndex.ToString() + " found:" + existing + " index:" + pathIndex.ToString() + " x:" + lastSendX.ToString() + " y:" + lastSendY.ToString());

            if (existing == null)
            {
                Settler settler = (*ScriptService.gameDataApi).settlers[settlerIndex];
                SettlerMovementJob job = new SettlerMovementJob(settlerIndex, type, playerIndex, pathIndex, lastSendX, lastSendY, race);

                jobList.Add(job);
                GameData.Instance.logger.Log(-1, ScriptService.className, "add Settlerjob :" + settlerIndex.ToString() + " was not found. Current Settler pos:" + settler.currentCoord.x.ToString() + "/" + settler.currentCoord.y.ToString());
            }
            else
            {
                existing.positionOfPath = pathIndex;
                existing.lastSendX = lastSendX;
                existing.lastSendY = lastSendY;
                GameData.Instance.logger.Log(-1, ScriptService.className, "update Settlerjob :" + settlerIndex.ToString() + " found:" + existing);
            }
        }

        public unsafe bool checkAndAdvanceSettlers()
        {
            GameData.Instance.logger.Log(-1, ScriptService.className, "checking Settlerjob " + uid.ToString() + " with settlerjobCount:" + jobList.Count.ToString());
            // Iterates backwards so that RemoveAt(i) does not shift entries that have not yet been
            // visited.
            for (int i = jobList.Count - 1; i >= 0; i--)
            {
                SettlerMovementJob job = jobList[i];
                Settler settler = (*ScriptService.gameDataApi).settlers[job.settlerIndex];

                bool reachedDestination = job.reachedDestination();
                // A job is dropped when job.settlerIsSameTypeAndOwner() returns true, or when the
                // settler reached its target at the last path point. It is also dropped when the
                // settler has no owning player (-1) or has zero health.
                if (
                    job.settlerIsSameTypeAndOwner() ||
                    (reachedDestination && job.positionOfPath >= path.points.Length - 1) ||
                    settler.owningPlayerIndex == -1 ||
                    settler.healthPoints == 0
                    )
                {
                    if (reachedDestination && job.positionOfPath == path.points.Length - 1)
                    {
                        GameData.Instance.logger.Log(-1, ScriptService.className, job.settlerIndex.ToString() + " move job reached last point. removing... " + job.settlerIndex.ToString() + " " + job.positionOfPath.ToString());
                    }
                    else if (job.settlerIsSameTypeAndOwner())
                    {
                        GameData.Instance.logger.Log(-1, ScriptService.className, job.settlerIndex.ToString() + " settler at index changed owner or type, remove it");
                    }
                    jobList.RemoveAt(i);
                }
                else
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, job.settlerIndex.ToString() + " check if job reached destination:" + job.reachedDestination().ToString() + " pathIndex:" + job.positionOfPath.ToString() + " lastCommand:" + job.lastSendX.ToString() + "/" + job.lastSendY.ToString() + " current:" + settler.currentCoord.x.ToString() + "/" + settler.currentCoord.y.ToString() + " state:" + settler.currentState.ToString() + " type:" + job.type.ToString() + " player" + job.playerIndex.ToString());

                    // Advancing happens when the current target was reached, or after more than 5
                    // re-sends while another point remains. Example: with 4 points and
                    // positionOfPath 1, a settler that arrived is sent to point 2.
                    if (
                        (job.retryCount > 5 && job.positionOfPath + 1 < path.points.Length) || reachedDestination
                        )
                    {
                        int nextIndex = job.positionOfPath;
                        Settler s = (*ScriptService.gameDataApi).settlers[job.settlerIndex];
                        GameData.Instance.logger.Log(-1, ScriptService.className, job.settlerIndex.ToString() + "advance Settler to point: " + (nextIndex + 1).ToString() + " of possible: " + path.points.Length.ToString() + " health:" + s.healthPoints.ToString());

                        // Each target is shifted on both axes by NextRandomInt(10) minus 5, so the
                        // settlers of one job don't all aim at the same tile. The shifted values
                        // are kept as the last sent target.
                        var randomOffSetPix2X1 = GameData.Instance.gameApi.NextRandomInt(10) - 5;
                        var randomOffSetPix2X2 = GameData.Instance.gameApi.NextRandomInt(10) - 5;

                        GameData.Instance.gameApi.MoveSettler(job.settlerIndex, (ushort)(path.points[nextIndex + 1].x + randomOffSetPix2X1), (ushort)(path.points[nextIndex + 1].y + randomOffSetPix2X2), mode, false);

                        job.lastSendX = path.points[nextIndex + 1].x + randomOffSetPix2X1;
                        job.lastSendY = path.points[nextIndex + 1].y + randomOffSetPix2X2;
                        // retryCount starts again at zero for each new point.
                        job.positionOfPath = nextIndex + 1;
                        job.retryCount = 0;

                        GameData.Instance.logger.Log(-1, ScriptService.className, job.settlerIndex.ToString() + "advanced Settler with pathIndex:" + job.positionOfPath.ToString() + " lastCommand:" + job.lastSendX.ToString() + "/" + job.lastSendY.ToString() + " current:" + settler.currentCoord.x.ToString() + "/" + settler.currentCoord.y.ToString());
                        jobList[i] = job;
                    }
                    else if (needToMoveAgainStates.Contains(settler.currentState))
                    {
                        // A settler in a re-send state is sent to the same path point again with a
                        // fresh random offset. Its path index stays the same and retryCount grows
                        // by one, which eventually forces an advance.
                        var index = job.settlerIndex;
                        Settler s = (*ScriptService.gameDataApi).settlers[job.settlerIndex];

                        GameData.Instance.logger.Log(-1, ScriptService.className, job.settlerIndex.ToString() + "resend Settler with pathIndex:" + job.positionOfPath.ToString() + " last Command:" + job.lastSendX.ToString() + "/" + job.lastSendY.ToString() + " current:" + settler.currentCoord.x.ToString() + "/" + settler.currentCoord.y.ToString() + " state:" + settler.currentState.ToString() + " health:" + s.healthPoints.ToString());

                        var randomOffSetPix2X1 = GameData.Instance.gameApi.NextRandomInt(10) - 5;
                        var randomOffSetPix2X2 = GameData.Instance.gameApi.NextRandomInt(10) - 5;

                        job.lastSendX = path.points[job.positionOfPath].x + randomOffSetPix2X1;
                        job.lastSendY = path.points[job.positionOfPath].y + randomOffSetPix2X2;
                        job.retryCount += 1;
                        jobList[i] = job;
                        GameData.Instance.logger.Log(-1, ScriptService.className, job.settlerIndex.ToString() + "resend Settler with pathIndex:" + job.positionOfPath.ToString() + " new Command:" + job.lastSendX.ToString() + "/" + job.lastSendY.ToString() + " current:" + settler.currentCoord.x.ToString() + "/" + settler.currentCoord.y.ToString());
                        GameData.Instance.gameApi.MoveSettler(index, (ushort)job.lastSendX, (ushort)job.lastSendY, mode, false);
                    }
                }
            }

            // True while any settler is still being moved; false once every job has been removed.
            return jobList.Any();
        }
    }
}
