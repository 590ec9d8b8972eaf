/*
 * Declares a trigger type that adds nothing to BaseTrigger.
 */
using UnityEngine;

namespace AlsaRa.Server.Triggers
{
    public class DummyLocationTrigger : BaseTrigger
    {
    }
}
