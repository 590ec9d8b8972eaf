/*
 * Defines event payloads derived from GameObjectEventArgs: one records a move from a current state
 * to a new state, both set at construction, and the other carries a Projectile reference.
 */
using UnityEngine;


namespace AlsaRa.Server
{
    public class ChangeStateEventData : GameObjectEventArgs
    {
        public StateId CurrentState;
        public StateId NewState;

        public ChangeStateEventData(StateId currentState, StateId newState)
        {
            CurrentState = currentState;
            NewState = newState;
        }
    }

    public class ProjectileEventData : GameObjectEventArgs
    {
        public Projectile ProjectileRef;
    }
}
