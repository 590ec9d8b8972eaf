/*
 * Holds the server-side game state: a player list, created with a single ServerPlayer when the
 * singleton wakes, and the current StateId, which callers read and set directly.
 * IsGameCompletedInTermsOfGameplay groups three of those states as finished.
 */
using System.Collections.Generic;

namespace AlsaRa.Server
{
    public class GameServer : SingletonMonoBehaviour<GameServer>
    {
        protected override void Awake()
        {
            base.Awake();
            // Created here, so Players stays null until Awake has run.
            Players = new List<ServerPlayer>();
            Players.Add(new ServerPlayer());
        }

        public List<ServerPlayer> Players { get; private set; }
        public StateId State { get; set; }

        public enum StateId
        {
            EnteringArena,
            Playing,
            PressSpaceToHeadToExit,
            Cutscene,
            CompletedAndReadyToExit,
            CompletedAndWillAutoExit,
            Completed,
            DoNothingJustWait
        }

        /// <summary>
        /// True only for Completed, CompletedAndReadyToExit and CompletedAndWillAutoExit; every
        /// other state, Cutscene included, gives false.
        /// </summary>
        public bool IsGameCompletedInTermsOfGameplay()
        {
            if (State == StateId.Completed)
            {
                return true;
            }

            if (State == StateId.CompletedAndReadyToExit)
            {
                return true;
            }

            if (State == StateId.CompletedAndWillAutoExit)
            {
                return true;
            }

            return false;
        }
    }
}
