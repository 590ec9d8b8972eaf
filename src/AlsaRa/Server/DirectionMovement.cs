using UnityEngine;

namespace AlsaRa.Server
{
    /// <summary>
    /// Steady movement in a direction, as a player's stick or a roll gives it; while it is moving
    /// the creature walks that way each frame at its movement speed.
    /// </summary>
    public class DirectionMovement
    {
        public bool IsMoving { get; private set; }
        public Vector2 Direction { get; private set; }

        public void BeginMove()
        {
            IsMoving = true;
        }

        /// <summary>
        /// Only the way matters: the direction is normalized.
        /// </summary>
        public void UpdateDirection(Vector2 direction)
        {
            Direction = direction.normalized;
        }

        public void StopMoving()
        {
            IsMoving = false;
        }
    }
}
