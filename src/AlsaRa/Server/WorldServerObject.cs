using System;
using UnityEngine;

namespace AlsaRa.Server
{
    /// <summary>
    /// A server object placed in the world. Once the scene's objects are up (every Awake has run,
    /// so in Start) it raises OnActorForSceneInitialized and then OnAfterInitialize on itself.
    /// </summary>
    [Serializable]
    public class WorldServerObject : GameServerObject
    {
        /// <summary>
        /// The ground position, kept in the transform; setting it leaves the transform's z alone.
        /// </summary>
        public Vector2 Position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        protected override void Start()
        {
            base.Start();
            RaiseEvent(GameServerObjectEventId.OnActorForSceneInitialized);
            RaiseEvent(GameServerObjectEventId.OnAfterInitialize);
        }
    }
}
