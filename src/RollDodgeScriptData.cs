/*
 * Refuses a cast while the creature is already rolling; otherwise the base check decides. Only the
 * per-level Speed array is stored, and the tooltip is empty.
 */
using UnityEngine;
using AlsaRa.Server;

public class RollDodgeScriptData : BaseScriptData
{
	public override string GetTooltipDescription()
    {
		string description = string.Empty;

		return description;
	}

    public override bool CanBeCastedAtAll(Creature creature)
    {
        if( creature.IsInModifiedState(ModifiedStateId.RollDodge))
        {
            return false;
        }

        return base.CanBeCastedAtAll(creature);
    }

	public float Distance ;
	public float RunDistance;

    [AbstractStorageField]
    public float[] Speed;

}
