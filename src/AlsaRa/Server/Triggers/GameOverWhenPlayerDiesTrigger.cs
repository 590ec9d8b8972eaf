/*
 * Ends the game in defeat when a creature whose Avatar carries a player reference dies. The
 * trigger only starts listening for the world-wide OnAfterDeath event after it receives
 * OnAfterInitialize. Deaths raised before that point are not seen.
 */
using UnityEngine;

namespace AlsaRa.Server.Triggers
{
    public class GameOverWhenPlayerDiesTrigger : GameCompletedTrigger
    {
        protected override void Awake()
        {
            base.Awake();

            
        }
        protected override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            base.OnEventTriggered(eventId, eventArgs);

            switch(eventId)
            {
                case GameServerObjectEventId.OnAfterInitialize:
                    ZoneManager.Instance.SubscribeToWorldEvent(GameServerObjectEventId.OnAfterDeath, OnAfterDeath);
                    break;
            }
        }


        void OnAfterDeath(GameServerObject whoRaisedTheEvent, GameObjectEventArgs eventArgs)
        {
            // A non-null PlayerRef marks the dead object as a player's avatar. Deaths of any other
            // creature are ignored.
            if(whoRaisedTheEvent.GetComponent<Avatar>().PlayerRef != null)
            {
                Defeat(false);
            }
        }
        

    }
}
