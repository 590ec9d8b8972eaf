using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server
{
    /// <summary>
    /// Base type for all event payloads. It has no members and is only used as a type.
    /// </summary>
    public abstract class GameObjectEventArgs
    {

    }

    public abstract class GameServerObject : MonoBehaviour, IClientServerUniqueId
    {
        public class EventListenerData
        {
            public GameServerObjectEventId EventId;
            public OnEvenTriggeredDelegate Callback;
        }

        #region IClientServerUniqueId
        public ClientServerUniqueId Identifier { get; set; }
        #endregion

        private List<EventListenerData> EventListeners = new List<EventListenerData>();

        /// <summary>
        /// This is called when a gameobject/monobehaviour is created
        /// </summary>
        protected virtual void Awake()
        {

        }

        /// <summary>
        /// This is called on the frame that a Monobehaviour is enabled before any of the Update methods are called for the first time.
        /// </summary>
        protected virtual void Start()
        {
            // Created is raised in Start, so listeners added in Awake by this or other objects
            // already receive it.
            RaiseEvent(GameServerObjectEventId.Created);
        }

        void Update()
        {
            OnTick();
        }

        protected virtual void OnTick()
        {
        }

        public virtual void Destroy()
        {
        }

        #region Object attach/detach to event emitter

        public void SubscribeEvent(GameServerObjectEventId eventId, OnEvenTriggeredDelegate callback)
        {
            EventListeners.Add(new EventListenerData()
            {
                EventId = eventId,
                Callback = callback
            });
        }
        /// <summary>
        /// Removes only the first entry whose event id and callback both match.
        /// </summary>
        public void UnsubscribeEvent(GameServerObjectEventId eventId, OnEvenTriggeredDelegate callback)
        {
            for (int i = 0; i < EventListeners.Count; i++)
            {
                if (EventListeners[i].EventId == eventId && EventListeners[i].Callback == callback)
                {
                    EventListeners[i].Callback = null;
                    EventListeners.RemoveAt(i);
                    return;
                }
            }

        }
        #endregion

        /// <summary>
        /// The object's own handler runs before external listeners. The listeners are those
        /// subscribed when the event is raised; one unsubscribed during the loop is not called.
        /// </summary>
        public void RaiseEvent(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs = null)
        {
            OnEventTriggered(eventId, eventArgs);

            EventListenerData[] listeners = EventListeners.ToArray();
            for (int i = 0; i < listeners.Length; i++)
            {
                if (listeners[i].EventId == eventId && listeners[i].Callback != null)
                {
                    listeners[i].Callback(this, eventArgs);
                }
            } 
        }

        protected virtual void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
        }
        
    }
}
