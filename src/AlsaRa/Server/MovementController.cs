using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server
{
    /// <summary>
    /// Walks a creature along a path to the point it is MovingTo.
    /// </summary>
    public class MovementController
    {
        private List<Vector2> Path = new List<Vector2>();

        public bool IsMoving { get; private set; }

        /// <summary>
        /// The end of the path being walked.
        /// </summary>
        public Vector2 MovingTo { get; private set; }

        /// <summary>
        /// The next point of the path, where the creature is heading now.
        /// </summary>
        public Vector2 NextPoint
        {
            get { return Path[0]; }
        }

        /// <summary>
        /// Follows the path's points (a path finder's answer) and then goes to the target; with no
        /// path it goes straight.
        /// </summary>
        public void MoveTo(Vector2 target, List<Vector3> path)
        {
            Path.Clear();
            if (path != null)
            {
                foreach (Vector3 point in path)
                {
                    Path.Add(point);
                }
            }
            Path.Add(target);
            MovingTo = target;
            IsMoving = true;
        }

        public void StopMoving()
        {
            IsMoving = false;
            Path.Clear();
        }

        /// <summary>
        /// Moves from the position by up to distance along the path and returns where it gets to;
        /// reaching the target ends the move.
        /// </summary>
        public Vector2 Advance(Vector2 position, float distance)
        {
            while (IsMoving && distance > 0f)
            {
                float toNext = Vector2.Distance(position, Path[0]);
                if (toNext > distance)
                {
                    return Vector2.MoveTowards(position, Path[0], distance);
                }
                distance -= toNext;
                position = Path[0];
                Path.RemoveAt(0);
                IsMoving = Path.Count > 0;
            }
            return position;
        }
    }
}
