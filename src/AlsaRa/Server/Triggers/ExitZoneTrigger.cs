using UnityEngine;
using AlsaRa.Server;

namespace AlsaRa.Server.Triggers
{
    public class ExitZoneTrigger : BaseTrigger
    {
        // Override for registering World Events.
        protected override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            base.OnEventTriggered(eventId, eventArgs);

            // Subscribes to the zone-wide arrival event each time this event reaches the trigger,
            // so repeated events add repeated subscriptions.
            if (eventId == GameServerObjectEventId.OnArrivedAtTargetLocation)
            {
                SingletonMonoBehaviour<ZoneManager>.Instance.SubscribeToWorldEvent(GameServerObjectEventId.OnArrivedAtTargetLocation, OnWorldEvent_OnArrivedAtTargetLocation);
            }
        }

        // World Event Handlers.
        private void OnWorldEvent_OnArrivedAtTargetLocation(GameServerObject whoRaisedTheEvent, GameObjectEventArgs eventArgs)
        {
        }
    }
}
