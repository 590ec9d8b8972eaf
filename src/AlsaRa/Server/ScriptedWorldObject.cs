using System;
using System.Collections.Generic;
using UnityEngine;
using AlsaRa.Server.Scripts;

namespace AlsaRa.Server
{
    /// <summary>
    /// A world object whose behaviour lives in the BaseScript components on its object: every event
    /// it raises is passed on to each of them, after its own handler.
    /// </summary>
    [Serializable]
    public class ScriptedWorldObject : WorldServerObject
    {
        [NonSerialized]
        public List<BaseScript> Scripts = new List<BaseScript>();

        /// <summary>
        /// Links each script to the script data on this object (as the editor's Reset does when
        /// none was set) and to the object's own data.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            Scripts = new List<BaseScript>(GetComponents<BaseScript>());
            for (int i = 0; i < Scripts.Count; i++)
            {
                if (Scripts[i].DataRef == null)
                {
                    Scripts[i].DataRef = GetComponent<BaseScriptData>();
                }
                Scripts[i].ScriptOwnerRef = GetComponent<ScriptedWorldObjectData>();
            }
        }

        /// <summary>
        /// The data component of type T on this object, or null.
        /// </summary>
        public T MyData<T>() where T : WorldObjectData
        {
            return GetComponent<T>();
        }

        protected override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            base.OnEventTriggered(eventId, eventArgs);
            for (int i = 0; i < Scripts.Count; i++)
            {
                Scripts[i].OnEventTriggered(eventId, eventArgs);
            }
        }
    }
}
