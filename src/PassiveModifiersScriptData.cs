/*
 * Two stored passive settings, block piercing and stun after an attack, with an empty tooltip.
 */
using UnityEngine;
using AlsaRa.Server;

public class PassiveModifiersScriptData : BaseScriptData
{
    [AbstractStorageField]
    public bool PiercesBlock;
    [AbstractStorageField]
    public float StunAfterAttack;


    public override string GetTooltipDescription()
    {
        string description = string.Empty;

        return description;
    }

}
