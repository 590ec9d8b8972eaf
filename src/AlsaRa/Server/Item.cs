using System;

namespace AlsaRa.Server
{
    /// <summary>
    /// A scripted object that can lie on the ground or be carried.
    /// </summary>
    [Serializable]
    public class Item : ScriptedWorldObject
    {
    }
}
