/*
 * Declares a BaseScript subclass whose only member is a private Creature field.
 */
using AlsaRa;
using AlsaRa.Server;
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class PhantomScript : BaseScript
    {
        private Creature CreatureRef;
    }
}
