using System;
using UnityEngine;

using AlsaRa.Server.API;

namespace AlsaRa.Server
{
    /// <summary>
    /// World object for a tree, tracked by growth stage.
    /// </summary>
    [Serializable]
    public class Tree : WorldServerObject
    {
        public TreeStageId State;
    }
}
