/*
 * Ground spear trap that damages a creature stepping on it and animates the spear by sliding the
 * mesh's UV offset. A trigger entry while resting starts the cycle; Update then moves the offset
 * down to UVAttack, holds it for SpearStayInAttackPositionTime and moves it back up to UVNoAttack.
 * Because hits are only accepted in the Ground state, each cycle damages at most one creature.
 */
using UnityEngine;
using AlsaRa.Server;

public class TrapGroundSpear : MonoBehaviour
{
    public float DamagePerImpact;
    public float SpearStayInAttackPositionTime;

    public Vector2 UVNoAttack;
    public Vector2 UVAttack;

    public DefaultMeshRenderer SpearMesh;
    public float SpearAttackSpeed;
    public AudioClip[] TriggerFx;

    enum TrapStateId
    {
        Ground,
        Attacked,
        TransitionToAttacked,
        TransitionToGround
    }
    TrapStateId State;
    /// <summary>
    /// Seconds spent in the current state; only the Attacked state reads it.
    /// </summary>
    float StateTimer;

    void Awake()
    {
        SpearMesh.UVOffset = UVNoAttack;
    }

    void Update()
    {
        switch(State)
        {
            case TrapStateId.Attacked:

                StateTimer += Time.deltaTime;

                if(StateTimer >= SpearStayInAttackPositionTime)
                {
                    State = TrapStateId.TransitionToGround;
                    StateTimer = 0;
                }
                break;
            case TrapStateId.TransitionToAttacked:

                // Offset y falls at SpearAttackSpeed per second and is snapped to UVAttack.y so
                // the spear never rests past its end position.
                SpearMesh.UVOffset -= new Vector2(0, Time.deltaTime) * SpearAttackSpeed;

                if(SpearMesh.UVOffset.y <= UVAttack.y)
                {
                    SpearMesh.UVOffset.y = UVAttack.y;
                    State = TrapStateId.Attacked;
                    StateTimer = 0;
                }
                break;
            case TrapStateId.TransitionToGround:

                // Rises back the same way until it reaches UVNoAttack.y, then the trap is ready
                // again.
                SpearMesh.UVOffset += new Vector2(0, Time.deltaTime) * SpearAttackSpeed;

                if(SpearMesh.UVOffset.y >= UVNoAttack.y)
                {
                    SpearMesh.UVOffset.y = UVNoAttack.y;
                    State = TrapStateId.Ground;
                    StateTimer = 0;
                }
                break;
            case TrapStateId.Ground:
                break;
        }
    }


    void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("OnCollisionEnter:" + collision.collider.name);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("OnTriggerEnter:" + other.name);

        // Entries are ignored while the spear is moving or raised; invulnerable, roll-dodging,
        // falling or dead creatures are skipped.
        if(State == TrapStateId.Ground)
        {
            Creature enteringCreature =  other.GetComponentInParent<Creature>();

            if (enteringCreature != null)
            {
                if (!enteringCreature.IsInModifiedState(ModifiedStateId.Invulnerable))
                {
                    if(!enteringCreature.IsInModifiedState(ModifiedStateId.RollDodge))
                    {
                        if (enteringCreature.State != StateId.FlyFall && enteringCreature.State != StateId.Dead)
                        {
                            State = TrapStateId.TransitionToAttacked;
                            SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(TriggerFx);
                            // Divine damage with no attacker, followed by a forced hurt reaction
                            // and vocals.
                            enteringCreature.ReceiveDamageSource(DamagePerImpact, null, DamageType.Divine, false);
                            enteringCreature.Hurt(null, true);
                            enteringCreature.PlayMyHurtVocals();
                        }
                    }

                }
            }



        }
    }

    void OnTriggerStay2D(Collider2D other)
    {

    }

    void OnTriggerExit2D(Collider2D other)
    {

    }
}
