/*
 * Run ability settings: the per-level durations and the bonus movement are stored, while the skite
 * values and the acceleration curve are plain fields.
 */
using UnityEngine;
using AlsaRa.Server;

public class PassiveRunScriptData : BaseScriptData
{          

    public override string GetTooltipDescription()
    {
        string description = string.Empty;

        // Reads TimeLength[0], so the array needs at least one entry.
        description += string.Format("\nI级 时 持 续 {0}秒 " , this.TimeLength[0] );

        description += string.Format("\nII级 时 持 续 到 手 动 停 止 ") ;
        description += string.Format("\nIII级 时 攻 击 会 穿 透 格 挡 ") ;

        return description;
    }

    /// <summary>
    /// Refuses a cast while the creature is already running or rolling, or when it is not in Move
    /// or DirectionalMove; only then does the base check decide.
    /// </summary>
    public override bool CanBeCastedAtAll(Creature creature)
    {
        if (creature.IsInModifiedState(ModifiedStateId.IsRunning))
        {
            return false;
        }

        if (creature.IsInModifiedState(ModifiedStateId.RollDodge))
        {
            return false;
        }

        if (creature.State != StateId.Move && creature.State != StateId.DirectionalMove)
        {
            return false;
        }

        return base.CanBeCastedAtAll(creature);
    }

    public float RunAttackSkiteSpeed;

    public float RunAttackSkiteDistance;

    [AbstractStorageField]
    public float[] TimeLength;

    [AbstractStorageField]
    public float BonusMovement = 2f;
    public AnimationCurve AccelerationDeceleration;

}
