using UnityEngine;
using AlsaRa.Server;

namespace AlsaRa.Server.Triggers
{
    public class ExitZoneTrigger : BaseTrigger
    {
        private bool IsSubscribedToArrival;

        // Override for registering World Events.
        protected override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            base.OnEventTriggered(eventId, eventArgs);

            // Subscribes to the zone-wide arrival event the first time this event reaches the
            // trigger; later ones add no second subscription.
            if (eventId == GameServerObjectEventId.OnArrivedAtTargetLocation && !IsSubscribedToArrival)
            {
                IsSubscribedToArrival = true;
                SingletonMonoBehaviour<ZoneManager>.Instance.SubscribeToWorldEvent(GameServerObjectEventId.OnArrivedAtTargetLocation, OnWorldEvent_OnArrivedAtTargetLocation);
            }
        }

        // World Event Handlers.
        private void OnWorldEvent_OnArrivedAtTargetLocation(GameServerObject whoRaisedTheEvent, GameObjectEventArgs eventArgs)
        {
        }
    }
}
