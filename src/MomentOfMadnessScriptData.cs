/*
 * Stores three timings, each 1 second by default. The tooltip shows only TimeLength, on its own
 * line after a label, and leaves out both stun lengths.
 */
using UnityEngine;
using AlsaRa.Server;

public class MomentOfMadnessScriptData : BaseScriptData
{
	public override string GetTooltipDescription()
    {
		string description = string.Empty;

        description += "\n持 续 时 间 ： " + "\n" + this.TimeLength.ToString() + "秒 "  ;

		return description;
	}
    [AbstractStorageField]
	public float StunLength = 1f ;
    [AbstractStorageField]
    public float StunLengthAtEnd = 1f;
    [AbstractStorageField]
	public float TimeLength = 1f ;
}
