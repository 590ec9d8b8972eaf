/*
 * Declares a serializable world object whose only added data is its TreeStageId state.
 */
using System;
using UnityEngine;


namespace AlsaRa.Server
{
    [Serializable]
    public class Tree : WorldServerObject
    {
        public TreeStageId State;
    }
}
