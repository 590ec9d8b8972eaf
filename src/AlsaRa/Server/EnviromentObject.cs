using System;
using UnityEngine;

using AlsaRa.Server.API;

namespace AlsaRa.Server
{
    /// <summary>
    /// World object used for plain scenery.
    /// </summary>
    [Serializable]
    public class EnviromentObject : WorldServerObject
    {
    }
}
