using System;

namespace AlsaRa.Server
{
    /// <summary>
    /// A movement speed amount that a script adds to a creature, or clamps its speed to; the
    /// script removes the same object when it ends.
    /// </summary>
    [Serializable]
    public class MovementBonusModifierData
    {
        public float Amount;
    }
}
