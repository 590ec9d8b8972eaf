/*
 * Declares victory once the wave manager reports the game finished, checking every frame in
 * Update. The component disables itself before calling Victory, so the check and the victory call
 * happen only once.
 */
using UnityEngine;

namespace AlsaRa.Server.Triggers
{
    public class VictoryWhenAllWavesClearTrigger : GameCompletedTrigger
    {

        protected override void Awake()
        {
            base.Awake();

        }

        void Update()
        {
            if (WaveManagerRef.IsGameFinished())
            {
                enabled = false;
                Victory();
            }
        }
        protected override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            base.OnEventTriggered(eventId, eventArgs);
        }

        

    }
}
