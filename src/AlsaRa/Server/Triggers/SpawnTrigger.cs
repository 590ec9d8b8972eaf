/*
 * Declares a trigger type with no members beyond those of its base trigger.
 */
using UnityEngine;


namespace AlsaRa.Server.Triggers
{
    public class SpawnTrigger : BaseTrigger
    {
    }
}
