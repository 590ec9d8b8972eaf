/*
 * Declares a serializable world object type that adds nothing to WorldServerObject.
 */
using System;
using UnityEngine;


namespace AlsaRa.Server
{
    [Serializable]
    public class EnviromentObject : WorldServerObject
    {
    }
}
