/*
 * The tooltip shows the owner skite speed and distance, 3 and 1 by default, and neither is marked
 * for storage.
 */
using UnityEngine;
using AlsaRa.Server;

public class PushbackAttackScriptData : BaseScriptData
{

    public override string GetTooltipDescription()
    {
		string description = string.Empty;

		description += "\nSpeed: +" + this.OwnerSkiteSpeed.ToString() ;
		description += "\n距 离 ： +" + this.OwnerSkiteDistance.ToString() ;

		return description;
	}

	public float OwnerSkiteSpeed = 3f ;

	public float OwnerSkiteDistance = 1f ;
}
